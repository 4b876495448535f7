/*
 * Holds the player's health, clamped to 0 through maxHealth, and the kill and score counters that
 * other scripts raise.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Header("Здоровье игрока")]
    [SerializeField] private int maxHealth = 100;

    public int Health { get; private set; }
    public int Kills { get; private set; }
    public int Score { get; private set; }

    void Start()
    {
        // Health stays 0 until the first Engine.Step runs Start; at 70, Heal(25) gives 95.
        Health = maxHealth;
    }

    public void TakeDamage(int amount)
    {
        Health = Mathf.Max(0, Health - amount);
        Debug.Log($"Игрок получил урон {amount}, здоровье: {Health}");
    }

    public void Heal(int amount)
    {
        Health = Mathf.Min(maxHealth, Health + amount);
    }

    public void AddKill()
    {
        Kills++;
    }

    public void AddScore(int points)
    {
        Score += points;
    }
}
