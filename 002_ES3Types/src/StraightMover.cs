/*
 * Drives the enemy's rigidbody along StraightMoveDirect, setting its velocity again every frame so
 * a changed GetMoveSpeed takes effect.
 */
using UnityEngine;

public class StraightMover : EnemyMover
{
    public Vector3 StraightMoveDirect = new Vector3(0, -1, 0);

    protected override void OnStartMove()
    {
        StraightMove();
    }

    protected override void Update()
    {
        StraightMove();
        base.Update();
    }

    protected virtual void StraightMove()
    {
        // Normalized, so length is ignored: (0,-2,0) at speed 3 gives (0,-3,0).
        m_targetEnemy.Rigid2D.velocity = StraightMoveDirect.normalized * GetMoveSpeed();
    }

    public override void CorrectUpDirect()
    {
        transform.up = StraightMoveDirect;
    }
}
