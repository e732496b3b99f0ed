/*
 * Gives a bullet area damage: DoAoeDamage hits every enemy-layer collider around a point with the
 * bullet's factored damage.
 */
using UnityEngine;

[RequireComponent(typeof(Bullet))]
public class AOEBullet : MonoBehaviour
{
    private Bullet m_bullet;

    public float Radius = 5.0f;

    void Awake()
    {
        m_bullet = gameObject.GetComponent<Bullet>();
    }
    
    public void DoAoeDamage(Vector3 center)
    {
        // A zero direction and zero distance make the cast a plain circle overlap at center, and 1
        // << Layer_Enemy limits it to that layer.
        RaycastHit2D[] result = Physics2D.CircleCastAll(center, Radius, Vector2.zero, 0, 1 << CommonValue.Layer_Enemy);
        foreach (RaycastHit2D ele in result)
        {
            HPContainer hp = ele.collider.gameObject.GetComponent<HPContainer>();
            if (hp != null)
            {
                hp.Damage(m_bullet.GetFactoredDamage);
            }
        }
    }
}
