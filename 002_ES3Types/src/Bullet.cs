/*
 * Base projectile: sets its velocity from a direction and MoveSpeed, scales damage by a per-shot
 * factor, and removes itself with an effect and a sound when its HPContainer reports death.
 * OnSpawned resets the destroyed flag and the damage factor, so each spawn starts fresh.
 */
using UnityEngine;
using DarkTonic.PoolBoss;

[RequireComponent(typeof(Rigidbody2D))]
public class Bullet : MonoBehaviour
{
    public float Damage = 1.0f;
    public float MoveSpeed = 12.0f;

    public bool IsAlwaysFaceVelocity = true;
    public string ExplosionEffectPrefabName;

    public AudioSet LaunchSound;
    public AudioSet DieSound;

    protected Player m_master;
    protected Rigidbody2D m_rigid2D;
    protected bool m_isDestroyed = false;
    protected HPContainer m_hpContainer;

    protected float m_damageFactor = 1.0f;

    /// <summary>
    /// Damage times the per-shot factor: Damage 1 with factor 2.5 gives 2.5.
    /// </summary>
    public float GetFactoredDamage
    {
        get
        {
            return Damage * m_damageFactor;
        }
    }

    public Rigidbody2D Rigid2D
    {
        get
        {
            return m_rigid2D;
        }
    }
    public bool IsAlive
    {
        get
        {
            return !m_isDestroyed;
        }
    }
    public HPContainer GetHPContainer
    {
        get
        {
            return m_hpContainer;
        }
    }

    protected virtual void Awake()
    {
        m_rigid2D = transform.GetComponent<Rigidbody2D>();

        m_hpContainer = gameObject.GetComponent<HPContainer>();
        // Bullet death is driven by the HPContainer: reaching zero HP calls OnDie.
        m_hpContainer.EventOnDie.AddListener(OnDie);
    }
    
    protected virtual void OnSpawned()
    {
        m_isDestroyed = false;
        m_damageFactor = 1.0f;
    }

    protected virtual void Update()
    {
        if (IsAlwaysFaceVelocity == true)
        {
            // Keeps the sprite's up axis along the flight path.
            transform.up = m_rigid2D.velocity;
        }
    }

    protected virtual void OnDie(HPContainer hpContainer)
    {
        m_isDestroyed = true;
        GameObject ef = Singleton<EffectManager>.Instance.ShowEffect(ExplosionEffectPrefabName, transform.position);
        // The explosion faces against the flight direction.
        ef.transform.up = -m_rigid2D.velocity.normalized;
        AudioManager.Instance.PlaySound(DieSound);
        Factory.Destroy(transform);
    }
    public virtual void SetMaster(Player player)
    {
        m_master = player;
    }
    public virtual void SetBulletVelocity(Vector3 direct)
    {
        // Only the direction counts: the input is normalized and then scaled to MoveSpeed, so a
        // zero vector leaves the bullet still.
        m_rigid2D.velocity = direct.normalized * MoveSpeed;
        if (IsAlwaysFaceVelocity == true)
        {
            transform.up = m_rigid2D.velocity;
        }
    }
    public virtual void SetBulletDamageFactor(float factor)
    {
        m_damageFactor = factor;
    }
}
