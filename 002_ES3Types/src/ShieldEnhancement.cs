/*
 * Timer enhancement that keeps a shield on the player. Each trigger creates the shield on first
 * use, or re-shows it and restores its HP. When the shield dies, the triggered flag is cleared, so
 * the base timer waits m_timer seconds and triggers again.
 */
using UnityEngine;

public class ShieldEnhancement : TimerEnhancement
{
    public string ShieldPrefabName = "EnergyShield";
    protected Shield m_shield;

    public ShieldEnhancement(string shieldPrefabName, float timerPeriod)
    {
        ShieldPrefabName = shieldPrefabName;
        m_timer = timerPeriod;
    }

    protected override void OnTrigger()
    {
        base.OnTrigger();
        if (m_shield == null)
        {
            m_shield = Factory.Instantiate(ShieldPrefabName, m_master.transform.position,
                Quaternion.identity, MainScene.Instance.LayerSetting.ShieldLayer).GetComponent<Shield>();
            // The listener is added only when the shield is created, so re-showing it never
            // subscribes twice.
            m_shield.EventOnShieldDie.AddListener(OnShieldDie);
        }
        m_shield.HideShield(false);
        m_shield.ShowShield(true);
        m_shield.GetHPContainer.Recover(true);
    }

    protected virtual void OnShieldDie(Shield shield)
    {
        m_isTriggered = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // m_shield exists here once the enhancement has been applied, because applying triggers
        // once by default; the listener is removed before the shield goes back to the Factory.
        m_shield.EventOnShieldDie.RemoveListener(OnShieldDie);
        Factory.Destroy(m_shield.transform);
        m_shield = null;
    }

    public override EnhancementSetting.EEnhancementType GetEnhancementType()
    {
        return EnhancementSetting.EEnhancementType.Shield;
    }

    protected override object[] GetSavedParams()
    {
        return new object[] { ShieldPrefabName, m_timer };
    }

}
