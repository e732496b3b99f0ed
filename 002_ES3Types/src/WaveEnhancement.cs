/*
 * Repeating timer enhancement that spawns the named wave prefab at the player's position on apply
 * and then every timerPeriod seconds.
 */
using UnityEngine;

public class WaveEnhancement : TimerEnhancement
{
    public string WavePrefabName = "ElectricWave";

    public WaveEnhancement(string wavePrefabName, float timerPeriod )
    {
        WavePrefabName = wavePrefabName;
        m_timer = timerPeriod;
        // Repeat mode keeps m_isTriggered false, so the timer never pauses.
        m_isRepeat = true;
    }

    protected override void OnTrigger()
    {
        base.OnTrigger();
        Factory.Instantiate(WavePrefabName, m_master.transform.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.EffectLayer);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override EnhancementSetting.EEnhancementType GetEnhancementType()
    {
        return EnhancementSetting.EEnhancementType.Wave;
    }

    protected override object[] GetSavedParams()
    {
        // The order matches the constructor so the object can be rebuilt from a save.
        return new object[] { WavePrefabName, m_timer };
    }
}
