/*
 * Drives a car along its local forward axis in an endless loop. Once its world z drops below
 * destroyZ, it is teleported to respawnZ at a random x within the road bounds. Movement begins
 * after an optional startDelay, with speed either fixed or drawn from a range.
 */
using UnityEngine;

public class CarMover : MonoBehaviour
{
    [Header("Настройки движения")]
    [SerializeField] private float speed = 5f;
    [SerializeField] private float destroyZ = -15f;
    [SerializeField] private float respawnZ = 15f;
    
    [Header("Задержка старта")]
    [SerializeField] private float startDelay = 0f;
    
    [Header("Визуал")]
    [SerializeField] private bool randomizeSpeed = true;
    [SerializeField] private float minSpeed = 3f;
    [SerializeField] private float maxSpeed = 8f;
    
    [Header("Границы дороги")]
    [SerializeField] private float minX = -4f;
    [SerializeField] private float maxX = 4f;
    
    private float currentSpeed;
    private Vector3 startPosition;
    private bool isMoving = false;
    
    void Start()
    {
        startPosition = transform.position;
        
        Collider col = GetComponent<Collider>();
        if (col != null)
        {
            // The collider is forced to be a trigger, so the car reports overlaps without
            // physically pushing other bodies.
            col.isTrigger = true;
        }
        
        currentSpeed = 0;
        isMoving = false;

        if (startDelay > 0)
        {
            Invoke(nameof(StartMoving), startDelay);
        }
        else
        {
            StartMoving();
        }
    }
    
    void StartMoving()
    {
        if (randomizeSpeed)
        {
            currentSpeed = Random.Range(minSpeed, maxSpeed);
        }
        else
        {
            currentSpeed = speed;
        }
        isMoving = true;
        Debug.Log($"Машина {gameObject.name} поехала! Скорость: {currentSpeed}");
    }
    
    void Update()
    {
        if (!isMoving) return;
        
        // Translate uses local space, so the car heads toward negative world z, and so reaches
        // destroyZ, only if it is rotated to face that way.
        transform.Translate(Vector3.forward * currentSpeed * Time.deltaTime);
        
        if (transform.position.z < destroyZ)
        {
            Respawn();
        }
    }
    
    void Respawn()
    {
        float randomX = Random.Range(minX, maxX);
        // Height is kept from the starting position; for example, minX -4 and maxX 4 place the car
        // anywhere on an 8-unit-wide strip.
        transform.position = new Vector3(randomX, startPosition.y, respawnZ);
        
        if (randomizeSpeed)
        {
            currentSpeed = Random.Range(minSpeed, maxSpeed);
        }
        
        isMoving = true;
        
        Debug.Log($"Машина {gameObject.name} перезаспавнена на {transform.position}");
    }
    
    public void SetSpeed(float newSpeed)
    {
        currentSpeed = Mathf.Max(0.1f, newSpeed);
    }
}
