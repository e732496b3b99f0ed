/*
 * Turret weapons that spend a Clip to fire bullets or lasers. BulletAmmoConsumeList gives the ammo
 * cost per prefab name. CanFire looks up that cost and checks the clip, so a name absent from the
 * list can never fire. Launch and Shoot create the projectile at the active turret's firePos along
 * its up axis and pass on the master and DamageFactor. They then reduce the clip and play the
 * muzzle effect and sound, or play the empty-clip sound when firing is refused. SwitchTurretModel
 * must run before any firing, since it is what sets m_firePos. SplashLauncher fires BulletCount
 * projectiles per shot for the cost of one.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletAmmoConsume
{
    /// <summary>
    /// Matched by exact string against the prefab name passed to Launch or Shoot.
    /// </summary>
    public string BulletName;
    public int AmmoConsume;
}

public class Launcher : MonoBehaviour
{
    public string ShootEffectPrefabName;
    public List<BulletAmmoConsume> BulletAmmoConsumeList;
    public List<GameObject> TurretModelList;

    protected Player m_master;

    protected Transform m_firePos;
    protected Clip m_clip;

    public float DamageFactor = 1.0f;
    public AudioSet EmptyClipSound;

    public Clip GetClip => m_clip;

    protected virtual void Awake()
    {
        // The Clip must be on the same GameObject; OnSpawned calls Init on it, which refills it to
        // the max.
        m_clip = gameObject.GetComponent<Clip>();
    }

    protected virtual void OnSpawned()
    {
        m_clip.Init();

    }

    protected virtual void Update()
    {
    }

    protected virtual Bullet CreateABullet(string bulletPrefabName)
    {
        Bullet bullet = Factory.Instantiate(bulletPrefabName, m_firePos.transform.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.BulletLayer).GetComponent<Bullet>();
        bullet.SetMaster(m_master);

        bullet.SetBulletVelocity(m_firePos.up);
        bullet.SetBulletDamageFactor(DamageFactor);

        return bullet;
    }

    protected virtual Laser CreateALaser(string laserName)
    {
        Laser laser = Factory.Instantiate(laserName, m_firePos.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.BulletLayer).GetComponent<Laser>();
        laser.SetMaster(m_master);

        // The line positions and the damage cast both start at firePos and follow its up axis.
        laser.SetPositions(m_firePos.position, m_firePos.up);
        laser.SetLaserDamageFactor(DamageFactor);
        laser.Shoot(m_firePos.position, m_firePos.up);

        // show particles
        Singleton<EffectManager>.Instance.ShowEffect(laser.ShootEffect, m_firePos.position, Quaternion.identity);
        return laser;
    }

    protected virtual bool CanFire(string bulletName, Clip clip)
    {
        // Only the first entry with a matching name counts; later entries with the same name are
        // ignored.
        foreach (var bulletAmmoConsume in BulletAmmoConsumeList)
        {
            if (bulletAmmoConsume.BulletName == bulletName)
            {
                return clip.IsAnyClipRemaining(bulletAmmoConsume.AmmoConsume);
            }
        }
        // An unlisted name cannot fire, while GetAmmoConsume reports a cost of 0 for the same
        // name.
        return false;
    }

    protected virtual int GetAmmoConsume(string bulletName)
    {
        foreach(var bulletAmmoConsume in BulletAmmoConsumeList)
        {
            if(bulletAmmoConsume.BulletName == bulletName)
            {
                return bulletAmmoConsume.AmmoConsume;
            }
        }
        return 0;
    }

    public virtual void Launch(string bulletPrefabName)
    {
        if (CanFire(bulletPrefabName, m_clip))
        {
            var bullet = CreateABullet(bulletPrefabName);
            // ReduceClip clamps at zero, fires the clip event and may start auto-reload.
            m_clip.ReduceClip(GetAmmoConsume(bulletPrefabName));

            // show particles
            var effect = Singleton<EffectManager>.Instance.ShowEffect(ShootEffectPrefabName,
                m_firePos.transform.position, Quaternion.identity);
            effect.transform.up = m_firePos.transform.up;
            // The launch sound comes from the bullet prefab, not from the launcher.
            AudioManager.Instance.PlaySound(bullet.LaunchSound);
        }
        else
        {
            AudioManager.Instance.PlaySound(EmptyClipSound);
        }
    }

    public virtual void Shoot(string laserName)
    {
        if(CanFire(laserName, m_clip))
        {
            var laser = CreateALaser(laserName);
            m_clip.ReduceClip(GetAmmoConsume(laserName));

            // show particles
            var effect = Singleton<EffectManager>.Instance.ShowEffect(ShootEffectPrefabName,
                m_firePos.transform.position, Quaternion.identity);
            effect.transform.up = m_firePos.transform.up;
            AudioManager.Instance.PlaySound(laser.ShootSound);
        }
        else
        {
            AudioManager.Instance.PlaySound(EmptyClipSound);
        }
    }

    public virtual void SetMaster(Player player)
    {
        m_master = player;
    }

    public void SwitchTurretModel(int index)
    {
        // Only the model at index stays active. An index outside the list deactivates every model
        // here, and the lookup below then throws.
        for (int i = 0; i < TurretModelList.Count; i++)
        {
            TurretModelList[i].TrySetActive(index == i);
        }
        // Each turret model needs a direct child named firePos; Transform.Find returns null
        // otherwise.
        m_firePos = TurretModelList[index].transform.Find("firePos");
    }
}

public class SplashLauncher : Launcher
{
    public int BulletCount = 3;
    public float AngleBetween = 10;

    protected virtual Bullet CreateABullet(string bulletPrefabName, int index)
    {
        Bullet bullet = Factory.Instantiate(bulletPrefabName, m_firePos.transform.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.BulletLayer).GetComponent<Bullet>();
        bullet.SetMaster(m_master);
        int k = index * 2;
        // The spread is symmetric about the barrel. With BulletCount 3 and AngleBetween 10,
        // indices 0, 1 and 2 give k-2 = -2, 0 and 2, so the angles are -10, 0 and +10 degrees.
        Quaternion rotation = Quaternion.Euler(0, 0, (k - (BulletCount - 1)) * (AngleBetween / 2));
        bullet.SetBulletVelocity(rotation * m_firePos.up);
        bullet.SetBulletDamageFactor(DamageFactor);

        return bullet;
    }

    public override void Launch(string bulletPrefabName)
    {
        if (CanFire(bulletPrefabName, m_clip))
        {
            // The first bullet is kept only to play its launch sound once for the whole spread.
            Bullet b1 = null;
            for (int i=0; i < BulletCount; i++)
            {

                var b = CreateABullet(bulletPrefabName, i);
                if(i == 0)
                {
                    b1 = b;
                }
            }
            // The whole spread costs one ammo amount, not one per bullet.
            m_clip.ReduceClip(GetAmmoConsume(bulletPrefabName));

            // show particles
            var effect = Singleton<EffectManager>.Instance.ShowEffect(ShootEffectPrefabName,
                m_firePos.transform.position, Quaternion.identity);
            effect.transform.up = m_firePos.transform.up;
            AudioManager.Instance.PlaySound(b1.LaunchSound);
        }
        else
        {
            AudioManager.Instance.PlaySound(EmptyClipSound);
        }
    }

    protected virtual Laser CreateALaser(string laserName, int index)
    {
        Laser laser = Factory.Instantiate(laserName, m_firePos.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.BulletLayer).GetComponent<Laser>();
        laser.SetMaster(m_master);
        int k = index * 2;
        // Lasers are offset sideways instead of rotated. With 3 beams and AngleBetween 10, the
        // offsets along firePos.right are -2, 0 and 2 times 10/34/2, about -0.29, 0 and 0.29
        // units, and every beam stays parallel to firePos.up.
        Vector3 startPos = m_firePos.position + m_firePos.right.normalized * (k - (BulletCount - 1)) * (AngleBetween / 34f / 2);
        laser.SetPositions(startPos, m_firePos.up);
        laser.SetLaserDamageFactor(DamageFactor);
        laser.Shoot(startPos, m_firePos.up);

        // show particles
        Singleton<EffectManager>.Instance.ShowEffect(laser.ShootEffect, startPos, Quaternion.identity);
        return laser;
    }

    public override void Shoot(string laserName)
    {
        if (CanFire(laserName, m_clip))
        {
            Laser laser = null;
            for (int i = 0; i < BulletCount; i++)
            {

                var la = CreateALaser(laserName, i);
                if (i == 0)
                {
                    laser = la;
                }
            }
            // As with bullets, one ammo cost covers every beam in the shot.
            m_clip.ReduceClip(GetAmmoConsume(laserName));

            // show particles
            var effect = Singleton<EffectManager>.Instance.ShowEffect(ShootEffectPrefabName,
                m_firePos.transform.position, Quaternion.identity);
            effect.transform.up = m_firePos.transform.up;
            AudioManager.Instance.PlaySound(laser.ShootSound);
        }
        else
        {
            AudioManager.Instance.PlaySound(EmptyClipSound);
        }
    }
}
