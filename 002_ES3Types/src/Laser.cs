/*
 * A laser beam drawn by the LineRenderers on this object's children. On spawn it resets the master
 * and damage factor, makes each line opaque, and tweens it to transparent over FadeTime, returning
 * the object to the Factory when the tween completes. Shoot handles damage separately from the
 * visuals. It raycasts to a boundary to find the beam's length, then box-casts along that path and
 * damages every living enemy or active shield it crosses.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Laser : MonoBehaviour
{
    public string ShootEffect;
    public string HitEffect;

    protected Player m_master;
    protected List<LineRenderer> m_lineRenderers = new List<LineRenderer>();
    protected float m_damageFactor = 1.0f;

    public float Damage = 1.0f;
    public float Length = 30f;
    public float FadeTime = 0.83f;

    public AudioSet ShootSound;
    public AudioSet HitSound;

    public float GetFactoredDamage => Damage * m_damageFactor;

    protected virtual void Awake()
    {
        // Each child is expected to carry a LineRenderer; the first one's start width later sizes
        // the hit box.
        for (int i = 0; i < transform.childCount; i++)
        {
            m_lineRenderers.Add(transform.GetChild(i).GetComponent<LineRenderer>());
        }
    }

    protected virtual void OnSpawned()
    {
        m_master = null;
        m_damageFactor = 1.0f;
        foreach (var renderer in m_lineRenderers)
        {
            Color startColor = renderer.startColor;
            Color endColor = renderer.endColor;
            startColor.a = 1;
            endColor.a = 1;
            renderer.startColor = startColor;
            renderer.endColor = endColor;
            Color2 sStartColor = new Color2(
                startColor,endColor);
            startColor.a = 0;
            endColor.a = 0;
            Color2 sEndColor = new Color2(
                startColor, endColor);

            // DOColor on a LineRenderer animates the start/end colour pair from fully opaque to
            // the same colours with zero alpha.
            renderer.DOColor(sStartColor, sEndColor, FadeTime).OnComplete(() => Factory.Destroy(transform));
        }
    }

    public virtual void SetPositions(Vector3 startPos, Vector3 direct)
    {
        foreach (var renderer in m_lineRenderers)
        {
            renderer.SetPosition(0, startPos);
            // The drawn end is always Length units along the direction, regardless of where Shoot
            // finds the boundary.
            renderer.SetPosition(1, startPos + direct.normalized * Length);
        }
    }

    public virtual void SetMaster(Player master)
    {
        m_master = master;
    }

    public virtual void Shoot(Vector3 firePos, Vector3 shootDirect)
    {
        // Only colliders on the boundary layer stop the beam; if none lies within 100 units, no
        // damage is dealt.
        int LaserLayerMask = 1 << CommonValue.Layer_Boundary;
        RaycastHit2D hitInfo = Physics2D.Raycast(firePos, shootDirect, 100, LaserLayerMask);
        if (hitInfo.collider != null)
        {
            Vector2 start = firePos;
            float laserLength = (start - hitInfo.point).magnitude;

            // The box is a square as wide as the first line, rotated to the shot's angle from the
            // world right axis, and swept for the boundary distance. This hits every enemy-layer
            // collider along the beam, not just the first.
            RaycastHit2D[] aHits = Physics2D.BoxCastAll(firePos, new Vector2(m_lineRenderers[0].startWidth,
                m_lineRenderers[0].startWidth),
                Vector3.SignedAngle(Vector3.right, shootDirect, Vector3.forward),
                shootDirect, laserLength, 1 << CommonValue.Layer_Enemy);

            for (int i = 0; i < aHits.Length; i++)
            {
                if (aHits[i].collider != null)
                {
                    Enemy enemy = aHits[i].collider.GetComponent<Enemy>();
                    if (enemy != null && enemy.IsAlive)
                    {
                        enemy.GetHPContainer.Damage(GetFactoredDamage);

                        Singleton<EffectManager>.Instance.ShowEffect(HitEffect, aHits[i].point, Quaternion.identity);
                        AudioManager.Instance.PlaySound(HitSound);
                    }
                    else
                    {
                        // A collider with no living Enemy is checked for an active EnemyShield
                        // instead.
                        EnemyShield shield = aHits[i].collider.GetComponent<EnemyShield>();
                        if (shield != null && shield.IsActive)
                        {
                            shield.GetHPContainer.Damage(GetFactoredDamage);

                            Singleton<EffectManager>.Instance.ShowEffect(HitEffect, aHits[i].point, Quaternion.identity);
                            AudioManager.Instance.PlaySound(HitSound);
                        }
                    }
                }
            }


        }
    }


    public virtual void SetLaserDamageFactor(float factor)
    {
        m_damageFactor = factor;
    }
}
