/*
 * Instant enhancement that switches the player's weapon. Applying it sets the weapon type, then
 * passes the stored prefab name to the bullet or laser setter for that type.
 */
using UnityEngine;

public class BulletEnhancement : InstantEnhancement
{
    public string BulletPrefabName;
    public Player.EWeaponType WeaponType;

    public BulletEnhancement(string bulletPrefabName, Player.EWeaponType weaponType)
    {
        BulletPrefabName = bulletPrefabName;
        WeaponType = weaponType;
    }

    public override EnhancementSetting.EEnhancementType GetEnhancementType()
    {
        return EnhancementSetting.EEnhancementType.Weapon;
    }

    protected override object[] GetSavedParams()
    {
        // The order must match the constructor's parameters, because ConvertFromSave passes this
        // array to Activator.CreateInstance.
        return new object[] { BulletPrefabName, WeaponType };
    }

    protected override void OnDestroy()
    {
    }

    protected override void OnTrigger()
    {
        m_master.SetWeaponType(WeaponType);
        // Any other weapon type changes only the type and leaves both prefab names untouched.
        if(WeaponType == Player.EWeaponType.Bullet)
        {
            m_master.SetBulletPrefabName(BulletPrefabName);
        }
        else if (WeaponType == Player.EWeaponType.Laser)
        {
            m_master.SetLaserPrefabName(BulletPrefabName);
        }
    }
}
