/*
 * Spins the object continuously at RotationSpeed degrees per second on each axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 RotationSpeed;

    void Update()
    {
        transform.Rotate(RotationSpeed * Time.deltaTime);
    }
}
