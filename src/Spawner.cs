/*
 * Runs two endless coroutines. One spawns enemies at random spawn points while fewer than
 * maxEnemies exist; the other periodically drops health pickups near the player while fewer than
 * maxHealthPickups exist. Kills reported through OnEnemyKilled shorten the enemy spawn interval
 * and raise the shared enemy speed multiplier.
 */
using System.Collections;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [Header("Настройки спавна врагов")]
    [SerializeField] private GameObject enemyPrefab;
    [SerializeField] private float initialSpawnInterval = 2f;
    [SerializeField] private float minSpawnInterval = 0.5f;
    [SerializeField] private int maxEnemies = 20;
    [SerializeField] private Transform[] spawnPoints;
    
    [Header("Настройки аптечек")]
    [SerializeField] private GameObject healthPickupPrefab;
    [SerializeField] private float healthPickupSpawnInterval = 10f;
    [SerializeField] private int maxHealthPickups = 3;
    
    private float currentSpawnInterval;
    private int enemiesKilled = 0;
    private Transform player;
    
    void Start()
    {
        if (spawnPoints == null || spawnPoints.Length == 0)
        {
            Debug.Log("Spawner: авто-создание точек");
            // With no points assigned, eight are created on a 12-unit circle, 45 degrees apart;
            // for example, i = 2 gives angle 90 and position (12, 0.5, 0).
            spawnPoints = new Transform[8];
            for (int i = 0; i < 8; i++)
            {
                GameObject point = new GameObject($"SpawnPoint_{i}");
                float angle = i * 45f;
                float radius = 12f;
                point.transform.position = new Vector3(
                    Mathf.Sin(angle * Mathf.Deg2Rad) * radius, 
                    0.5f, 
                    Mathf.Cos(angle * Mathf.Deg2Rad) * radius
                );
                spawnPoints[i] = point.transform;
            }
        }
        
        player = GameObject.FindGameObjectWithTag("Player").transform;
        currentSpawnInterval = initialSpawnInterval;
        // The static multiplier outlives scene reloads, so it is reset here before spawning
        // begins.
        Enemy.speedMultiplier = 1f;
        
        StartCoroutine(SpawnLoop());
        StartCoroutine(SpawnHealthPickups());
    }
    
    IEnumerator SpawnLoop()
    {
        while (true)
        {
            int currentEnemies = FindObjectsOfType<Enemy>().Length;
            
            if (currentEnemies < maxEnemies && player != null)
            {
                SpawnEnemy();
            }
            
            // Example: 30 kills give 1.3, turning a 2-second interval into about 1.54 seconds; the
            // result never goes below minSpawnInterval.
            float difficultyMultiplier = 1f + (enemiesKilled / 30f) * 0.3f;
            float actualInterval = Mathf.Max(minSpawnInterval, currentSpawnInterval / difficultyMultiplier);
            yield return new WaitForSeconds(actualInterval);
        }
    }
    
    void SpawnEnemy()
    {
        // Picks uniformly among spawn points; the integer Random.Range excludes its upper bound,
        // so every index is valid.
        if (enemyPrefab == null || spawnPoints.Length == 0) return;
        
        int randomIndex = Random.Range(0, spawnPoints.Length);
        Transform spawnPoint = spawnPoints[randomIndex];
        
        Instantiate(enemyPrefab, spawnPoint.position, spawnPoint.rotation);
    }
    
    IEnumerator SpawnHealthPickups()
    {
        while (true)
        {
            // The wait comes first, so the first pickup appears no earlier than
            // healthPickupSpawnInterval seconds after start.
            yield return new WaitForSeconds(healthPickupSpawnInterval);
            
            int currentPickups = FindObjectsOfType<HealthPickup>().Length;
            if (currentPickups < maxHealthPickups)
            {
                if (player != null)
                {
                    SpawnHealthPickup();
                }
            }
        }
    }
    
    void SpawnHealthPickup()
    {
        if (healthPickupPrefab == null || player == null) return;
        
        // Zeroing y of a point inside a 10-unit sphere leaves a horizontal offset of up to 10
        // units around the player.
        Vector3 randomPos = Random.insideUnitSphere * 10f;
        randomPos.y = 0;
        Vector3 spawnPos = player.position + randomPos;
        spawnPos.y = 0.5f;
        
        Instantiate(healthPickupPrefab, spawnPos, Quaternion.identity);
    }
    
    public void OnEnemyKilled()
    {
        enemiesKilled++;
        
        // Every tenth kill shrinks the base interval by 5 percent, floored at minSpawnInterval,
        // and raises enemy speed by 3 percent, capped at 3.
        if (enemiesKilled % 10 == 0)
        {
            currentSpawnInterval = Mathf.Max(minSpawnInterval, currentSpawnInterval * 0.95f);
            Enemy.speedMultiplier = Mathf.Min(Enemy.speedMultiplier * 1.03f, 3f);
            Debug.Log($"Сложность: интервал {currentSpawnInterval:F2}, множитель {Enemy.speedMultiplier:F2}");
        }
    }
}
