/*
 * Enemy mover that circles CenterPos. Each frame it turns to face the tangent of the circle, and
 * after the base late update it rotates about the centre by an angle derived from move speed.
 */
using UnityEngine;

public class OrbitalMover : EnemyMover
{
    protected float m_startAngle;
    public float OrbitalRadius = 7.0f;
    public Vector3 CenterPos = Vector3.zero;
    public bool IsClockwise = true;
    protected int m_rotateDirect = -1;

    protected override void OnStartMove()
    {
        m_rotateDirect = IsClockwise ? -1 : 1;
        CorrectUpDirect();
    }

    protected override void Update()
    {
        CorrectUpDirect();
        base.Update();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        RotateOrbital();
    }

    protected virtual void RotateOrbital()
    {
        // The angle is speed divided by radius in radians, times 57.29578 for degrees. For
        // example, speed 7 on radius 7 gives about 57.3 degrees per second, negated when
        // clockwise.
        transform.RotateAround(CenterPos, Vector3.forward, m_rotateDirect * GetMoveSpeed() / OrbitalRadius * 57.29578f * Time.deltaTime);
    }

    public override void CorrectUpDirect()
    {
        Vector3 OrbitalCenter = CenterPos - transform.position;
        // Forward crossed with the vector to the centre lies in the XY plane at right angles to
        // it, so up points along the orbit.
        transform.up = Vector3.Cross(Vector3.forward, OrbitalCenter);
    }
}
