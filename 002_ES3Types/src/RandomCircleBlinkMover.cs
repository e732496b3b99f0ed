/*
 * Picks each blink destination in a random direction, at distance MaxCircleRadius.
 */
using UnityEngine;

public class RandomCircleBlinkMover : BlinkMover
{
    public float MaxCircleRadius = 10.0f;

    protected override Vector3 CalculateBlinkDestination()
    {
        // Normalizing moves the point onto the circle's edge.
        return Random.insideUnitCircle.normalized * MaxCircleRadius;
    }
}
