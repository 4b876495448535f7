/*
 * Chases the object tagged Player across the ground plane and damages it on contact at most once
 * per attackCooldown. On Die it credits the player and notifies the Spawner before destroying
 * itself.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [Header("Настройки врага")]
    [SerializeField] private float baseSpeed = 2f;
    [SerializeField] private int damage = 10;
    [SerializeField] private float attackCooldown = 1.5f;
    
    /// <summary>
    /// Shared by all enemies and raised by Spawner; it is read only in Start, so changes affect
    /// only enemies spawned afterwards.
    /// </summary>
    public static float speedMultiplier = 1f;
    
    private float currentSpeed;
    private Transform player;
    private PlayerController playerController;
    private float lastAttackTime;
    
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        playerController = FindObjectOfType<PlayerController>();
        currentSpeed = baseSpeed * speedMultiplier;
        currentSpeed += Random.Range(-0.3f, 0.3f);
        // Example: baseSpeed 2 with multiplier 1.03 gives 2.06, jittered into roughly 1.76 to
        // 2.36, then kept within 0.5 to 8.
        currentSpeed = Mathf.Clamp(currentSpeed, 0.5f, 8f);
    }
    
    void Update()
    {
        if (player == null) return;
        
        Vector3 direction = (player.position - transform.position).normalized;
        direction.y = 0;
        
        transform.position += direction * currentSpeed * Time.deltaTime;
        
        Vector3 pos = transform.position;
        // Height is pinned to 0.5 every frame, so enemies stay at ground level whatever the
        // movement step did.
        pos.y = 0.5f;
        transform.position = pos;
        
        if (direction != Vector3.zero)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, 
                Quaternion.LookRotation(direction), 0.1f);
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        // The cooldown is per enemy, since lastAttackTime is an instance field starting at 0.
        if (other.CompareTag("Player") && Time.time > lastAttackTime + attackCooldown)
        {
            PlayerController playerCtrl = other.GetComponent<PlayerController>();
            if (playerCtrl != null)
            {
                playerCtrl.TakeDamage(damage);
                lastAttackTime = Time.time;
            }
        }
    }
    
    public void Die()
    {
        if (playerController != null)
        {
            playerController.AddKill();
            playerController.AddScore(10);
            Spawner spawner = FindObjectOfType<Spawner>();
            if (spawner != null)
            {
                spawner.OnEnemyKilled();
            }
        }
        Destroy(gameObject);
    }
}
