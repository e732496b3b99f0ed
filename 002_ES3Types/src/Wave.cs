using UnityEngine;
using DG.Tweening;

/// <summary>
/// On each spawn it grows from nothing to its prefab size over Duration, meets every live enemy
/// its trigger reaches, then despawns itself.
/// </summary>
public abstract class Wave : MonoBehaviour
{
    public float Duration = 1f;

    private float m_scale;

    void Awake()
    {
        m_scale = transform.localScale.x;
    }

    void OnSpawned()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(m_scale, Duration).OnComplete(() => Factory.Destroy(transform));
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var enemy = collision.GetComponent<Enemy>();
        if (enemy != null && enemy.IsAlive)
        {
            OnEnemyCollide(enemy);
        }
    }

    protected abstract void OnEnemyCollide(Enemy enemy);
}
