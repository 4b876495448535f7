/*
 * Moves the object from its Awake position toward that position plus TargetPosOffset over
 * TravelDuration seconds, then snaps back and starts again.
 */
using UnityEngine;

public class EmissiveSphere : MonoBehaviour
{
    public Vector3 TargetPosOffset;
    public float TravelDuration;

    private Vector3 initialPos;
    private float travelTimer;

    void Awake()
    {
        initialPos = transform.position;
    }

    void Update()
    {
        transform.position = Vector3.Lerp(initialPos, initialPos + TargetPosOffset, travelTimer / TravelDuration);

        travelTimer += Time.deltaTime;

        if (travelTimer > TravelDuration)
            travelTimer = 0;
    }
}
