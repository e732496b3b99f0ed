using UnityEngine;

/// <summary>
/// A boss's shield. It sits on the enemy layer so lasers find it; while active, a live player
/// bullet that hits it is spent and deals its factored damage to the shield.
/// </summary>
public class EnemyShield : Shield
{
    protected override void Awake()
    {
        base.Awake();
        gameObject.layer = CommonValue.Layer_Enemy;
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (!m_isActive || collision.gameObject.layer != CommonValue.Layer_Bullet)
            return;
        var bullet = collision.GetComponent<Bullet>();
        if (bullet != null && bullet.IsAlive)
        {
            m_hpContainer.Damage(bullet.GetFactoredDamage);
            bullet.GetHPContainer.Kill();
        }
    }
}
