/*
 * Explosion that picks one config at random when triggered. It fires that config's bullets in an
 * evenly spaced ring from this object's position, starting at a random angle.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletsExplosionConfig
{
    public string BulletPrefabName = "NormalBullet";
    public int BulletsCount = 16;
    public float DamageFactor = 1.0f;
}

public class BulletsExplosion : Explosion
{
    public List<BulletsExplosionConfig> ConfigList;

    private Bullet CreateABullet(BulletsExplosionConfig config, float angle)
    {
        Bullet bullet = Factory.Instantiate(
            config.BulletPrefabName, transform.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.BulletLayer).GetComponent<Bullet>();
        bullet.SetMaster(null);

        // Rotating the world right axis by the angle about Z gives a unit direction; for example,
        // 90 degrees points up.
        bullet.SetBulletVelocity(Quaternion.Euler(0, 0, angle) * Vector3.right);
        bullet.SetBulletDamageFactor(config.DamageFactor);

        return bullet;
    }

    protected override void OnTrigger()
    {
        var config = ConfigList[Random.Range(0, ConfigList.Count)];
        float randomAngle = Random.Range(-180f, 180f);
        // For example, 16 bullets give a spacing of 22.5 degrees. A count of zero makes this
        // infinity, but the loop then creates no bullets.
        float delta = 360.0f / config.BulletsCount;

        for (int i = 0; i < config.BulletsCount; i++)
        {
            CreateABullet(config, randomAngle + i * delta);
        }
    }
}
