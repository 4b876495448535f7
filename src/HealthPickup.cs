/*
 * On contact with a Player-tagged collider that has a PlayerController, heals it by healAmount, 25
 * by default, and destroys its own GameObject; other colliders change nothing.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    [Header("Настройки аптечки")]
    [SerializeField] private int healAmount = 25;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerController playerCtrl = other.GetComponent<PlayerController>();
            if (playerCtrl != null)
            {
                playerCtrl.Heal(healAmount);
                Destroy(gameObject);
            }
        }
    }
}
