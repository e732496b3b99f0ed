/*
 * Explosion that gives the current player a weapon enhancement picked at random from
 * WeaponConfigList.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponExplosion : Explosion
{
    public List<WeaponEnhancementConfig> WeaponConfigList;

    protected override void OnTrigger()
    {
        int randomIndex = Random.Range(0, WeaponConfigList.Count);

        if (MainScene.Instance.CurrentPlayer != null)
        {
            if(MainScene.Instance.CurrentPlayer.CurrentWeaponType == WeaponConfigList[randomIndex].WeaponType
                && MainScene.Instance.CurrentPlayer.CurrentWeaponName == WeaponConfigList[randomIndex].WeaponName )
            {
                // If the pick matches the player's current weapon, the next entry is taken,
                // wrapping to 0; with a single entry, the same weapon is given again.
                randomIndex += 1;
                randomIndex %= WeaponConfigList.Count;
            }

            MainScene.Instance.CurrentPlayer.GainEnhancement(new BulletEnhancement(
                    WeaponConfigList[randomIndex].WeaponName, WeaponConfigList[randomIndex].WeaponType));
        }
    }
}
