/*
 * Boss that charges a deadly laser while shielded: OnBlink pauses movement, raises a fully healed
 * shield and starts charging from firePos. If the charge finishes, OnEndCharge draws and fades the
 * laser and kills the player. If the shield dies first, StopCharge cancels the charge and starts a
 * blink to the stored position. Death stops both coroutines, plays a staged explosion and only
 * then runs Boss removal.
 */
using System.Collections;
using UnityEngine;
using DarkTonic.PoolBoss;

public class BossBlinkShooter : Boss
{
    public BlinkShooterSetting BlinkShooterSetting;
    public BlinkShooterAttackSetting BlinkShooterAttackSetting;

    /// <summary>
    /// Handles to the running coroutines, so the charge and blink can be stopped on shield death,
    /// despawn or death.
    /// </summary>
    protected Coroutine m_chargeCo;
    protected Coroutine m_blinkCo;

    protected Transform m_firePos;
    
    /// <summary>
    /// Blink target, stored by OnBlink and used once the shield breaks.
    /// </summary>
    protected Vector3 m_blinkPos;
    
    protected LineRenderer m_laserRenderer;

    protected EnemyShield m_shield;

    protected override void Awake()
    {
        base.Awake();
        // Children are looked up by name, so the prefab needs children called firePos, laser and
        // shield.
        m_firePos = transform.Find("firePos");
        m_laserRenderer = transform.Find("laser").GetComponent<LineRenderer>();

        m_shield = transform.Find("shield").GetComponent<EnemyShield>();

        // These two hooks decide how a charge ends: completion fires the laser, and shield death
        // interrupts it.
        BlinkShooterAttackSetting.EventOnChargeEnd.AddListener(OnEndCharge);
        m_shield.EventOnShieldDie.AddListener(StopCharge);
    }

    protected override void OnSpawned()
    {
        base.OnSpawned();
        // Hidden whenever OnSpawned runs, so the boss starts with no visible laser or shield.
        m_laserRenderer.gameObject.TrySetActive(false);
        m_shield.gameObject.TrySetActive(false);
    }
    
    public virtual bool OnBlink(Vector3 pos)
    {
        m_blinkPos = pos;
        gameObject.GetComponent<EnemyMover>().PauseMove(true);

        m_shield.gameObject.TrySetActive(true);
        // The shield is revived to full HP before it is shown, so an earlier break does not carry
        // over.
        m_shield.GetHPContainer.Recover(true);
        m_shield.HideShield();
        m_shield.ShowShield(true);

        m_chargeCo = StartCoroutine(BlinkShooterAttackSetting.Charging(m_firePos.position));

        return false;
    }

    protected virtual void OnEndCharge()
    { 
        m_laserRenderer.gameObject.TrySetActive(true);
        m_laserRenderer.SetPosition(0, m_firePos.position);
        if (MainScene.Instance.CurrentPlayer != null)
        {
            Vector3 direct = (MainScene.Instance.CurrentPlayer.transform.position - m_firePos.position).normalized;
            // The beam is a fixed 40 units long, aimed at the player or, with no player, along
            // firePos.up.
            m_laserRenderer.SetPosition(1, m_firePos.position + direct * 40);
        }
        else
        {
            m_laserRenderer.SetPosition(1, m_firePos.position + m_firePos.up.normalized * 40);
        }

        LaserFade();

        if (MainScene.Instance.CurrentPlayer != null)
        {
            MainScene.Instance.CurrentPlayer.GetHPContainer.Kill();
        }
    }

    void LaserFade()
    {
        m_laserRenderer.startWidth = BlinkShooterSetting.LaserStartWidth;
        m_laserRenderer.endWidth = BlinkShooterSetting.LaserStartWidth;
        // Both widths tween from LaserStartWidth to 0 over LaserFadeDuration.
        DG.Tweening.DOTween.To(() => m_laserRenderer.startWidth, (x) => m_laserRenderer.startWidth = x, 0, BlinkShooterSetting.LaserFadeDuration);
        DG.Tweening.DOTween.To(() => m_laserRenderer.endWidth, (x) => m_laserRenderer.endWidth = x, 0, BlinkShooterSetting.LaserFadeDuration);
    }
    
    protected virtual void StopCharge(Shield shield)
    {
        BlinkShooterAttackSetting.StopCharge();
        if (m_chargeCo != null)
        {
            StopCoroutine(m_chargeCo);
        }
        m_chargeCo = null;

        // The blink runs from the current position to the target saved in OnBlink.
        m_blinkCo = StartCoroutine(BlinkShooterSetting.StartBlink(transform.position, m_blinkPos, gameObject.GetComponent<BlinkMover>(), m_shield));

        AudioManager.Instance.PlaySound(BlinkShooterAttackSetting.StopChargeSound);
    }

    public override void CheckIn()
    {
        Singleton<EffectManager>.Instance.ShowEffect(ShowEffect, transform.position, Quaternion.identity, MainScene.Instance.LayerSetting.EffectLayer);
        AudioManager.Instance.PlaySound(ShowSound);
    }

    /// <summary>
    /// Left empty so the Boss removal and stage-clear check do not run directly; they run at the
    /// end of the death coroutine.
    /// </summary>
    protected override void DestroyByFactory()
    {
    }

    protected override void PlayDieEffectAndSound()
    {
        StartCoroutine(StartPlayDieEffectAndSound());
    }
    IEnumerator StartPlayDieEffectAndSound()
    {
        if (m_blinkCo != null)
        {
            StopCoroutine(m_blinkCo);
        }
        m_blinkCo = null;
        BlinkShooterAttackSetting.StopCharge();
        if (m_chargeCo != null)
        {
            StopCoroutine(m_chargeCo);
        }
        m_chargeCo = null;
        
        // Waits for the small explosions to finish before the big one.
        yield return StartCoroutine(BlinkShooterSetting.StartPlaySmallExplosionEffect(transform));
        
        GameObject effect = Singleton<EffectManager>.Instance.ShowEffect(ExplosionEffectPrefabName, transform.position);
        Vector3 playerPos = MainScene.Instance.CurrentPlayer != null ? MainScene.Instance.CurrentPlayer.transform.position : Vector3.zero;
        // Points the effect away from the player, or away from the world origin when there is no
        // player.
        effect.transform.up = -(playerPos - transform.position).normalized;

        MainScene.Instance.ShakeCamera.ShakeOnce(4.0f, 10, 0.1f, 0.5f, new Vector3(0.15f, 0.15f, 0.15f), new Vector3(1.0f, 1.0f, 1.0f));

        AudioManager.Instance.PlaySound(DieSound);

        base.DestroyByFactory();
    }
    
    protected override void OnDespawned()
    {
        base.OnDespawned();

        // Stops the charge on despawn so it does not go on after the boss is removed.
        BlinkShooterAttackSetting.StopCharge();
    }
}
