/*
 * Base for player enhancements and their save form. ApplyToPlayer stores the player as m_master
 * before calling the subclass hook, so OnTrigger can use m_master. InstantEnhancement triggers
 * once on apply. PeriodicEnhancement optionally triggers once, then calls OnStart for ongoing
 * behaviour. ConvertToSave records the runtime type name and the arguments from GetSavedParams.
 * ConvertFromSave resolves that name with Type.GetType and constructs an instance with those
 * arguments, so a saved subclass needs a constructor whose parameters match its saved array in
 * order and type.
 */
using UnityEngine;

public abstract class Enhancement
{
    protected Player m_master;

    protected abstract void OnTrigger();
    protected abstract void OnApplyToPlayer(Player player);
    protected abstract void OnDestroy();
    protected abstract object[] GetSavedParams();

    public static Enhancement ConvertFromSave(EnhancementSave save)
    {
        string name = save.EnhancementType;
        System.Type t = System.Type.GetType(name);
        // The rebuilt object has no master until ApplyToPlayer is called on it.
        Enhancement enhancement = (Enhancement)System.Activator.CreateInstance(t, save.SavedParams);
        return enhancement;
    }

    public void ApplyToPlayer(Player player)
    {
        m_master = player;
        OnApplyToPlayer(player);
    }

    public EnhancementSave ConvertToSave()
    {
        return new EnhancementSave() { EnhancementType = this.GetType().Name, SavedParams = this.GetSavedParams() };
    }

    public abstract EnhancementSetting.EEnhancementType GetEnhancementType();

    public void Destroy()
    {
        OnDestroy();
    }
}

public abstract class InstantEnhancement : Enhancement
{
    protected override void OnApplyToPlayer(Player player)
    {
        OnTrigger();
    }
}

public class LauncherEnhancement : InstantEnhancement
{
    LauncherEnhancementConfig m_config;

    public LauncherEnhancement(LauncherEnhancementConfig config)
    {
        m_config = config;
    }

    public override EnhancementSetting.EEnhancementType GetEnhancementType()
    {
        return EnhancementSetting.EEnhancementType.Launcher;
    }

    protected override object[] GetSavedParams()
    {
        return new object[] { m_config};
    }

    protected override void OnDestroy()
    {
    }

    protected override void OnTrigger()
    {
        // The config's count, damage and spread apply only when the current launcher is a
        // SplashLauncher; the turret model is switched either way.
        SplashLauncher splashLauncher = m_master.CurrentLauncher as SplashLauncher;
        if (splashLauncher != null)
        {
            splashLauncher.BulletCount = m_config.BulletsCount;
            splashLauncher.DamageFactor = m_config.DamageFactor;
            splashLauncher.AngleBetween = m_config.AngleBetween;
        }
        m_master.SwitchTurretModel(m_config.TurretModelIndex);
    }
}

public abstract class PeriodicEnhancement : Enhancement
{
    protected bool m_isApplied = false;
    /// <summary>
    /// Defaults to true, so a periodic enhancement acts immediately on apply and then continues
    /// through OnStart.
    /// </summary>
    protected bool m_isTriggerOnceWhenApply = true;

    protected override void OnApplyToPlayer(Player player)
    {
        m_isApplied = true;
        if (m_isTriggerOnceWhenApply)
        {
            OnTrigger();
        }
        OnStart();
    }

    protected abstract void OnStart();
}
