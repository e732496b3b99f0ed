/*
 * Drives the player turret for one life: it wires the launcher, HP and EXP components in Awake,
 * resets per-life state on spawn, and turns kills, level-ups and clip changes into global game
 * events. Enhancements are tracked both as live objects in a list and as per-type levels in
 * EnhancementSetting, and GainEnhancement keeps the two in step. On death, a player may be offered
 * one ad-based respawn. The ad's cancel and completion events then either finish the death or
 * revive the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    #region AttributeSettings
    public float RotatePeriod = 4.0f;
    #endregion

    #region PrefabSettings
    public EWeaponType WeaponType;
    public string BulletPrefabName;
    public string LaserPrefabName;
    public string ExplosionEffectPrefabName;
    #endregion

    #region SoundSettings
    public AudioSet DieSound;
    #endregion

    /// <summary>
    /// Shared with enhancement creation: its level dictionary is reset on spawn and advanced each
    /// time GainEnhancement accepts one.
    /// </summary>
    public EnhancementSetting EnhancementSetting;

    #region ComponentProperty
    public HPContainer GetHPContainer
    {
        get { return m_hpContainer; }
    }

    public EXPContainer GetEXPContainer
    {
        get { return m_expContainer; }
    }
    #endregion

    Launcher m_launcher;
    HPContainer m_hpContainer;
    EXPContainer m_expContainer;

    bool m_canRotate = false;
    float m_rotateFactor = 1.0f;
    string m_bulletPrefabName;
    string m_laserPrefabName;
    EWeaponType m_weaponType;
    /// <summary>
    /// Active enhancements; GainEnhancement keeps at most one per type by removing an older one of
    /// the same type first.
    /// </summary>
    List<Enhancement> m_enhancementList = new List<Enhancement>();
    /// <summary>
    /// Lowered during save restore so that OnLevelUP grants no random enhancement meanwhile.
    /// </summary>
    bool m_canGainRandomEnhancement = true;
    /// <summary>
    /// A silent kill skips the respawn offer and the death effects.
    /// </summary>
    bool m_isSlientKill;

    int m_shootTimes;
    int m_ammoRunningOutTimes;
    int m_respawnLimit = 1;     //复活次数
    int m_stageUnionAd = 0;     //Union Ad

    public bool IsAlive
    {
        get { return !m_hpContainer.IsDead; }
    }

    public float RotateFactor
    {
        get { return m_rotateFactor; }
    }

    public Launcher CurrentLauncher
    {
        get { return m_launcher; }
    }

    public EWeaponType CurrentWeaponType
    {
        get { return m_weaponType; }
    }

    public string CurrentWeaponName
    {
        get
        {
            switch (CurrentWeaponType)
            {
                case EWeaponType.Bullet:
                    return m_bulletPrefabName;
                case EWeaponType.Laser:
                    return m_laserPrefabName;
            }
            // Any other weapon value falls back to the bullet prefab name.
            return m_bulletPrefabName;
        }
    }

    public int ShootTimes
    {
        get { return m_shootTimes; }
    }

    public int AmmoRunningOutTimes
    {
        get { return m_ammoRunningOutTimes; }
    }

    public int RespawnLimit
    {
        get { return m_respawnLimit; }
    }

    public int StageUnionAd
    {
        get { return m_stageUnionAd; }
    }

    public bool IsSlient
    {
        get
        {
            return m_isSlientKill;
        }
    }

    #region Life circle
    private void Awake()
    {
        // Awake needs a child named "launcher" holding a Launcher and an HPContainer on this
        // object; the Clip and EXPContainer are added if missing.
        m_launcher = transform.Find("launcher").GetComponent<Launcher>();
        m_launcher.SetMaster(this);
        m_launcher.gameObject.GetMissingComponent<Clip>().EventOnClipChanged.AddListener(OnClipChanged);
        m_hpContainer = GetComponent<HPContainer>();
        m_hpContainer.EventOnDie.AddListener(OnDie);
        m_expContainer = gameObject.GetMissingComponent<EXPContainer>();
        m_expContainer.EventOnEXPChanged.AddListener(OnEXPChanged);
        m_expContainer.EventOnKillStackChanged.AddListener(OnKillStackChanged);
        m_expContainer.EventOnLevelUP.AddListener(OnLevelUP);

        // Global events: enemy deaths feed EXP, ad cancellation ends a pending death, and ad
        // completion revives.
        Singleton<GameEvent>.Instance.GameEvent_EnemyDie.AddListener(OnEnemyDie);
        Singleton<GameEvent>.Instance.GameEvent_AdCancel.AddListener(OnDidDie);
        Singleton<GameEvent>.Instance.GameEvent_AdComplete.AddListener(OnDidRecover);
    }

    private void OnSpawned()
    {
        // Per-life state is copied from the inspector fields, so runtime setters such as
        // SetWeaponType last only until the next spawn.
        m_weaponType = WeaponType;
        m_bulletPrefabName = BulletPrefabName;
        m_laserPrefabName = LaserPrefabName;
        m_canRotate = true;
        m_canGainRandomEnhancement = true;
        m_isSlientKill = false;
        m_launcher.transform.rotation = Quaternion.identity;

        m_shootTimes = 0;
        m_ammoRunningOutTimes = 0;
        m_respawnLimit = 1;
        m_stageUnionAd = 0;

        m_launcher.GetClip.SetExtraClip(0);
        SetRotateFactor(1.0f);
        // Clearing before GetDifficultyBonus zeroes the level dictionary that GetRandomEnhancement
        // reads; launcher defaults are also set first, so bonus enhancements applied afterwards
        // override them.
        ClearEnhancements();
        m_expContainer.Init();

        var launcher = m_launcher as SplashLauncher;
        launcher.BulletCount = 1;
        launcher.DamageFactor = 1.0f;
        launcher.AngleBetween = 7;
        SwitchTurretModel(0);
        GetDifficultyBonus();
    }

    void Update()
    {
        // Degrees per second are 360 / RotatePeriod times the factor, so 4.0 and 1.0 give 90.
        if (m_canRotate)
            m_launcher.transform.Rotate(Vector3.forward, 360 / RotatePeriod * Time.deltaTime * m_rotateFactor);
    }
    #endregion

    void GetDifficultyBonus()
    {
        if (Singleton<PlayerSave>.Instance.IsHavingSaves && !Singleton<Difficulty>.Instance.IsSurvivalMode)
        {
            m_canGainRandomEnhancement = false;
            var saveData = Singleton<PlayerSave>.Instance.GetPlayerSaveData();
            GetEXPContainer.SetEXP(saveData.Score);
            GetEXPContainer.SetKillStack(saveData.KillStack);
            foreach (var item in saveData.EnhancementsList)
            {
                GainEnhancement(Enhancement.ConvertFromSave(item));
            }
            // Set after the loop because each GainEnhancement above also raised levels; the saved
            // dictionary replaces those increments.
            EnhancementSetting.SetEnhancementLevelDict(saveData.EnhancementLevelDict);
            m_respawnLimit = saveData.RespawnLimit;
            m_canGainRandomEnhancement = true;
        }
        else
        {
            // One random enhancement per difficulty point: difficulty 2 gives two draws, and a
            // null draw, returned when all types are maxed, is ignored.
            for (int i = 0; i < Singleton<Difficulty>.Instance.GameDifficulty; i++)
            {
                GainEnhancement(EnhancementSetting.GetRandomEnhancement());
            }
        }
    }

    void ClearEnhancements()
    {
        EnhancementSetting.ClearEnhancementLevelDict();
        // Each enhancement is destroyed before the list is emptied.
        foreach (var item in m_enhancementList)
        {
            item.Destroy();
        }
        m_enhancementList.Clear();
    }

    #region MessageResponse
    private void OnDie(HPContainer hpContainer)
    {
        // A respawn is offered only when the kill is not silent, respawns remain and an ad is
        // loaded; otherwise death completes at once. The offer decrements the limit and sets
        // m_stageUnionAd from the stage, so index 2 gives 30.
        if (m_isSlientKill == false && m_respawnLimit > 0 && HippoSDK.Instance.IsAdLoaded)
        {
            m_respawnLimit--;
            m_stageUnionAd = (MainScene.Instance.StageIndex + 1) * 10;
            Singleton<GameEvent>.Instance.GameEvent_PlayerWillDie.Invoke(this);
            return;
        }
        else
        {
            OnDidDie();
        }
    }

    private void OnDidDie()
    {
        // The died event fires before enhancements are cleared and the object is handed back to
        // Factory.
        Singleton<GameEvent>.Instance.GameEvent_PlayerDidDie.Invoke(this);
        ClearEnhancements();
        if (!m_isSlientKill)
            PlayDieAnim();
        Factory.Destroy(transform);
    }

    private void OnDidRecover()
    {
        GetHPContainer.Recover(true);
        Factory.Instantiate("FlameWave", this.transform.position, Quaternion.identity, MainScene.Instance.LayerSetting.EffectLayer);
        // After a respawn at stage index 2, this turns 30 into 31.
        m_stageUnionAd += 1;
    }

    private void PlayDieAnim()
    {
        Singleton<EffectManager>.Instance.ShowEffect(ExplosionEffectPrefabName, transform.position, Quaternion.identity, null);
        MainScene.Instance.ShakeCamera.ShakeOnce(4f, 10f, 0.1f, 2.5f, new Vector3(1, 1, 1), new Vector3(2, 2, 2));
        AudioManager.Instance.PlaySound(DieSound);
    }

    private void OnEXPChanged(EXPContainer expContainer, float deltaEXP)
    {
        Singleton<GameEvent>.Instance.GameEvent_PlayerEXPChanged.Invoke(this, expContainer.EXP);
    }

    private void OnKillStackChanged(EXPContainer expContainer)
    {
        Singleton<GameEvent>.Instance.GameEvent_PlayerKillStackChanged.Invoke(this, expContainer.KillStack);
    }

    private void OnLevelUP(EXPContainer expContainer, LevelUpSetting levelSetting, int level)
    {
        if (m_canGainRandomEnhancement)
            GainEnhancement(EnhancementSetting.GetRandomEnhancement());
        // Each level-up adds one extra clip, whether or not an enhancement was granted.
        m_launcher.GetClip.AddExtraClip(1);
        Singleton<GameEvent>.Instance.GameEvent_PlayerLevelUP.Invoke(this, levelSetting, level);
    }

    private void OnEnemyDie(Enemy enemy)
    {
        // Kills that land after this player died earn nothing.
        if (IsAlive)
        {
            m_expContainer.AddKillStack(1);
            float delta_exp = m_expContainer.AddEXP(enemy.EXPSetting.KillEXP, true);
            MainScene.Instance.UISetting.StageUI.AreaEXP.ShowFloatingEXPText(enemy.transform.position, delta_exp);

            m_launcher.GetClip.AddClip(enemy.KillAddClip);
        }
    }

    private void OnClipChanged(int delta, int current, int max)
    {
        Singleton<GameEvent>.Instance.GameEvent_PlayerClipChanged.Invoke(this, delta, current, max);
        // Counts each change that leaves the clip at zero or below, so repeated changes at an
        // empty clip each count.
        if (current <= 0)
        {
            m_ammoRunningOutTimes += 1;
        }
    }
    #endregion

    #region Public
    public void SetRotateFactor(float factor)
    {
        m_rotateFactor = factor;
    }

    public void StartRotate()
    {
        m_canRotate = true;
    }

    public void StopRotate()
    {
        m_canRotate = false;
    }

    public void SetWeaponType(EWeaponType type)
    {
        m_weaponType = type;
    }

    public void SetBulletPrefabName(string name)
    {
        m_bulletPrefabName = name;
    }

    public void SetLaserPrefabName(string name)
    {
        m_laserPrefabName = name;
    }

    public void Fire()
    {
        switch (m_weaponType)
        {
            case EWeaponType.Bullet:
                m_launcher.Launch(m_bulletPrefabName);
                break;
            case EWeaponType.Laser:
                {
                    m_launcher.Shoot(m_laserPrefabName);
                    break;
                }
        }
        // Counts every call, for either weapon type.
        m_shootTimes += 1;
    }

    public void GainEnhancement(Enhancement enhance)
    {
        if (enhance != null)
        {
            // Removing the same type first replaces rather than stacks, yet the level still rises
            // by one each time.
            ClearEnhancementByType(enhance.GetEnhancementType());
            enhance.ApplyToPlayer(this);
            EnhancementSetting.AddEnhancementLevel(enhance.GetEnhancementType());

            m_enhancementList.Add(enhance);
        }
    }

    public void SwitchLauncher(string launcherTypeName)
    {
        // The launcher type is looked up by name and added to the same GameObject, and four
        // settings are copied before the old component is destroyed. The Clip listener from Awake
        // stays, since the Clip component is not removed.
        var launcher = m_launcher.gameObject.AddComponent(System.Type.GetType(launcherTypeName)) as Launcher;
        launcher.ShootEffectPrefabName = m_launcher.ShootEffectPrefabName;
        launcher.DamageFactor = m_launcher.DamageFactor;
        launcher.EmptyClipSound = m_launcher.EmptyClipSound;
        launcher.BulletAmmoConsumeList = m_launcher.BulletAmmoConsumeList;
        Destroy(m_launcher);
        m_launcher = launcher;
    }

    public void SwitchTurretModel(int index)
    {
        m_launcher.SwitchTurretModel(index);
    }

    public void ClearEnhancementByType(EnhancementSetting.EEnhancementType type)
    {
        // Walks backward so that RemoveAt does not shift entries not yet visited.
        for (int i = m_enhancementList.Count - 1; i >= 0; --i)
        {
            if (m_enhancementList[i].GetEnhancementType() == type)
            {
                m_enhancementList[i].Destroy();
                m_enhancementList.RemoveAt(i);
            }
        }
    }

    public List<EnhancementSave> GetAllEnhancementSaves()
    {
        var result = new List<EnhancementSave>();
        foreach (var item in m_enhancementList)
        {
            result.Add(item.ConvertToSave());
        }
        return result;
    }

    public void SetSlientKill(bool isSlient)
    {
        m_isSlientKill = isSlient;
    }
    #endregion

    #region Inner type define
    public enum EWeaponType
    {
        Bullet,
        Laser,
    }
    #endregion
}
