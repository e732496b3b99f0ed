/*
 * Build resets the host and every direct Singleton<> subclass and registers all pooled prefabs. It
 * then makes the camera, the boundary walls and an inactive MainScene root, and wires the root's
 * components before switching it on, so their Awake sees every setting. One FrameTime step
 * follows, and MainScene.Instance is returned. The stage lists name enemies only by prefab name,
 * so each name must be one that BuildPrefabs registers. Text, Shown, Click and Find reach objects
 * under the StageUI panel through MainScene.Instance, so they need a finished Build. Node and Ui
 * make objects along slash paths and reuse any object already there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DarkTonic.PoolBoss;
using EZCameraShake;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the game: builds in code what the main scene and its prefabs hold (art
/// and effects are blank placeholders), registers the prefabs with the pool and runs one frame.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Passed to Host.Seed on every Build, so repeated builds all start from this same seed.
    /// </summary>
    public const int Seed = 7;
    /// <summary>
    /// One frame at 60 frames per second, about 0.0167 s. Build steps the host by this amount once.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// BuildPrefabs registers one bare pooled prefab for each of these names. The effect fields set
    /// further down refer to effects only by these strings, so they must match this list exactly.
    /// </summary>
    static readonly string[] s_effectNames =
    {
        "ShootEffect", "BulletHit", "EnemyShow", "EnemyExplosion", "PlayerExplosion", "LevelUP", "LaserShoot",
        "LaserHit", "SummonEffect", "SmallExplosion", "BossExplosion", "BlinkStart", "BlinkEnd", "StartCharge",
        "Charging", "EndCharge", "BulletTrail",
    };

    /// <summary>
    /// When saveFolder is given, it replaces Application.persistentDataPath, the folder ES3 keeps
    /// its save file in. Null leaves that path as it is.
    /// </summary>
    public static MainScene Build(string saveFolder = null)
    {
        // The reset below looks only at each type's direct base class, so only classes declared as
        // ": Singleton<X>" get their static m_instance set to null. Each closed Singleton<X> has
        // its own copy of that field. If the field were renamed, GetField would give null and
        // SetValue would throw.
        Host.Clear();
        // A new scene starts like a new play session: the game's static singletons are made anew.
        foreach (var type in typeof(MainScene).Assembly.GetTypes())
            if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                type.BaseType.GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Seed(Seed);
        // ES3 rebuilds its file path from persistentDataPath on every call, so every save made
        // after this Build lands in saveFolder.
        if (saveFolder != null)
            Application.persistentDataPath = saveFolder;
        // Declared before BuildPrefabs, because Line looks the shader up with Shader.Find when the
        // laser and boss prefabs are built.
        Host.DeclareShader("Laser");
        BuildPrefabs();

        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        // The one camera serves as MainScene's UICamera and also carries the CameraShaker handed
        // over as ShakeCamera.
        var uiCamera = camera.AddComponent<Camera>();
        var shaker = camera.AddComponent<CameraShaker>();

        // Trigger walls around the play field; the spawn circle (radius 14) lies inside them.
        foreach (var (x, y, w, h) in new[] { (0, 19, 42, 4), (0, -19, 42, 4), (19, 0, 4, 42), (-19, 0, 4, 42) })
        {
            // Each wall is centred 19 units out on one axis and scaled 42 by 4. For example, the
            // top wall spans y 17 to 21 and x -21 to 21, so the four unit-sized box triggers close
            // a square whose inner edges lie 17 units from the centre.
            var wall = Node("Wall", null, new Vector3(x, y, 0), CommonValue.Layer_Boundary);
            wall.transform.localScale = new Vector3(w, h, 1);
            wall.AddComponent<BoxCollider2D>().isTrigger = true;
            wall.AddComponent<Boundary>();
            wall.AddComponent<BulletBoundary>();
        }

        var root = new GameObject("MainScene");
        // The root is inactive while components are added, so Unity holds back their Awake and
        // OnEnable until SetActive(true) below, when every field here has been filled.
        root.SetActive(false);
        var progress = root.AddComponent<StageProgress>();
        progress.InsaneStageSettingList = StoryStages();
        progress.EndlessStageSettingList = EndlessStages();
        // AudioManager and FirebaseSDK sit on the root, so they wake in the same activation as
        // MainScene.
        root.AddComponent<AudioManager>();
        root.AddComponent<FirebaseSDK>();
        var scene = root.AddComponent<MainScene>();
        // The layer objects are made at the top level with no parent, so they are not under the
        // inactive root.
        scene.LayerSetting = new LayerSetting
        {
            BulletLayer = Node("BulletLayer", null).transform,
            EnemyLayer = Node("EnemyLayer", null).transform,
            EffectLayer = Node("EffectLayer", null).transform,
            ShieldLayer = Node("ShieldLayer", null).transform,
            WorldCanvas = Ui("WorldCanvas", null).transform,
        };
        scene.UISetting = new UISetting { StageUI = BuildStageUI(root.transform) };
        scene.EnemyCreator = BuildEnemyCreator(root.transform);
        scene.ShakeCamera = shaker;
        scene.UICamera = uiCamera;
        scene.PlayerPrefabName = "Player";
        scene.NextStageDelay = 3f;
        // Switching the root on wakes MainScene, StageUI, EnemyCreator and the other components on
        // the root and under it, with all the settings above already in place.
        root.SetActive(true);

        // One step of FrameTime lets the scene run its first frame before the caller inspects it.
        Host.Step(FrameTime);
        return MainScene.Instance;
    }

    /// <summary>The HUD text at a path under the StageUI panel.</summary>
    public static string Text(string path)
    {
        // A missing path, or an object without TextMeshProUGUI, throws NullReferenceException here
        // instead of giving null.
        return Find(path).GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>Whether the object at a path under the StageUI panel is shown, its parents included.</summary>
    public static bool Shown(string path)
    {
        // Walks from the object through every ancestor up to the scene's top level. A single
        // inactive activeSelf anywhere returns false. For example, Mode/survivalBtn counts as
        // hidden while Mode is inactive, even if the button itself is active.
        for (var tran = Find(path); tran != null; tran = tran.parent)
            if (!tran.gameObject.activeSelf)
                return false;
        return true;
    }

    /// <summary>Clicks the button at a path under the StageUI panel.</summary>
    public static void Click(string path)
    {
        // Invokes the onClick listeners directly, so the click happens even if the button is
        // hidden or not interactable.
        Find(path).GetComponent<Button>().onClick.Invoke();
    }

    public static Transform Find(string path)
    {
        // Transform.Find takes a path relative to the panel, such as "Clear/btnOK". It also finds
        // inactive children, and it gives null when any part of the path is missing.
        return MainScene.Instance.UISetting.StageUI.transform.Find(path);
    }

    static StageUI BuildStageUI(Transform parent)
    {
        var panel = Ui("StageUI", parent);
        var ui = panel.transform;
        // Ui reuses objects that already exist along a path, so a shared prefix such as
        // Mode/btnContent is made only once. The texts come first, so the button loop below finds
        // storyBtn, continueBtn and survivalBtn already made and only adds a Button to them.
        foreach (var path in new[] { "Score/ScoreText", "EXP/FloatingEXPTextContent/FloatingEXPText", "EXP/StackContent/StackText",
            "Progress/WaveTitle", "Progress/StageClearText", "Progress/StageTitle", "Clip/ClipText",
            "Mode/btnContent/storyBtn/text", "Mode/btnContent/continueBtn/text", "Mode/survivalBtn/highestScore",
            "Mode/highest/score", "Clear/bg/score", "Clear/bg/highestScore" })
            Ui(path, ui).AddComponent<TextMeshProUGUI>();
        foreach (var path in new[] { "Mode/btnContent/storyBtn", "Mode/btnContent/continueBtn", "Mode/survivalBtn", "Clear/btnOK" })
            Ui(path, ui).AddComponent<Button>();
        foreach (var path in new[] { "Clip/ClipContent/clip", "Guide/guide1", "Guide/guide2" })
            Ui(path, ui).AddComponent<Image>();
        Ui("EXP/LevelUPText", ui).AddComponent<TextMeshProUGUI>().text = "Level Up!";
        // Every object made by Ui has a RectTransform, which is why the handle's transform can be
        // cast for handleRect. The progress text is then parented to that handle.
        var slider = Ui("Progress/progress/progressSlider", ui).AddComponent<Slider>();
        slider.handleRect = (RectTransform)Ui("Handle Slide Area/Handle", slider.transform).transform;
        Ui("progressText", slider.handleRect).AddComponent<TextMeshProUGUI>();
        // The panel sits under the still-inactive root, so StageUI wakes only when Build switches
        // the root on.
        return panel.AddComponent<StageUI>();
    }

    static EnemyCreator BuildEnemyCreator(Transform parent)
    {
        var creator = Node("EnemyCreator", parent).AddComponent<EnemyCreator>();
        var tran = creator.transform;
        creator.RandomCircleSite = Node("RandomCircleSite", tran).AddComponent<RandomCircleSite>();
        creator.NearLineSite = Node("NearLineSite", tran).AddComponent<NearLineSite>();
        creator.FarLineSite = Node("FarLineSite", tran).AddComponent<FarLineSite>();
        // Each line site gets four pivots at y = 14, offset from the site's world position at the
        // origin. The near line gets x = -4.5, -2.5, 4.5 and 6.5, and the far line gets x = -12,
        // -9, 9 and 12. Both sites use the same pivot names, but under different parents, so Node
        // does not reuse them.
        for (int i = 0; i < 4; i++)
        {
            Node("pivot" + i, creator.NearLineSite.transform, new Vector3(i < 2 ? -4.5f + 2 * i : 0.5f + 2 * i, 14, 0));
            Node("pivot" + i, creator.FarLineSite.transform, new Vector3(i < 2 ? -12 + 3 * i : 9 + 3 * (i - 2), 14, 0));
        }
        creator.OrbitalSite = Node("OrbitalSite", tran).AddComponent<OrbitalSite>();
        creator.StasisCircleSite = Node("StasisCircleSite", tran).AddComponent<StasisCircleSite>();
        creator.StasisCircleSite.Radius = 4f;
        // Blink enemies blink away when they come this close to the player.
        var blink = Node("RandomCircleBlinkSite", tran);
        blink.transform.localScale = new Vector3(12, 12, 1);
        // The default CircleCollider2D radius of 0.5, scaled by 12, gives a trigger of radius 6
        // around the site.
        blink.AddComponent<CircleCollider2D>().isTrigger = true;
        creator.RandomCircleBlinkSite = blink.AddComponent<RandomCircleBlinkSite>();
        return creator;
    }

    /// <summary>
    /// The arguments fill the EnemyWave fields in order, and the title may be null. The enemy names
    /// are copied into a new list.
    /// </summary>
    static EnemyWave Wave(EnemyCreator.EBornSiteType site, float start, float duration, float period, int count, string title, params string[] enemies)
    {
        return new EnemyWave { BornSiteType = site, StartTime = start, Duration = duration, Period = period, Count = count, WaveTitle = title, EnemyPrefabNameList = new List<string>(enemies) };
    }

    static StageSetting Stage(float timeLimit, params EnemyWave[] waves)
    {
        return new StageSetting { TimeLimit = timeLimit, WaveList = new List<EnemyWave>(waves) };
    }

    /// <summary>
    /// Three story stages of 20, 25 and 30 seconds. Each wave reads: site, start time, duration,
    /// period, count, title, then enemy prefab names, all of which BuildPrefabs registers. Duration
    /// values of 0 and -1 are passed on unchanged.
    /// </summary>
    static List<StageSetting> StoryStages()
    {
        return new List<StageSetting>
        {
            Stage(20,
                Wave(EnemyCreator.EBornSiteType.NearLine, 0, 12, 2, 1, "Wave 1", "Enemy"),
                Wave(EnemyCreator.EBornSiteType.StasisCircle, 3, 0, 1, 2, null, "Enemy"),
                Wave(EnemyCreator.EBornSiteType.NearLine, 8, 6, 2, 1, "Wave 2", "ArmoredEnemy")),
            Stage(25,
                Wave(EnemyCreator.EBornSiteType.FarLine, 0, -1, 3, 1, "Wave 1", "WeaponEnemy", "RotateEnemy"),
                Wave(EnemyCreator.EBornSiteType.Orbital, 4, 12, 5, 1, "Wave 2", "BulletsEnemy", "SplitEnemy"),
                Wave(EnemyCreator.EBornSiteType.RandomCircleBlink, 8, -1, 6, 1, "Wave 3", "WaveEnemy", "Enemy")),
            Stage(30,
                Wave(EnemyCreator.EBornSiteType.Orbital, 0, 0, 1, 1, "Boss", "BossCarrier"),
                Wave(EnemyCreator.EBornSiteType.NearLine, 2, -1, 3, 1, null, "Enemy", "ArmoredEnemy"),
                Wave(EnemyCreator.EBornSiteType.RandomCircleBlink, 12, 0, 1, 1, "Boss", "BossBlinkShooter")),
        };
    }

    /// <summary>
    /// Two stages for the endless list. They use the same prefab names as the story stages.
    /// </summary>
    static List<StageSetting> EndlessStages()
    {
        return new List<StageSetting>
        {
            Stage(20,
                Wave(EnemyCreator.EBornSiteType.NearLine, 0, -1, 1.5f, 1, "Wave 1", "Enemy", "ArmoredEnemy", "WaveEnemy"),
                Wave(EnemyCreator.EBornSiteType.RandomCircle, 4, -1, 4, 1, "Wave 2", "Enemy", "BulletsEnemy")),
            Stage(25,
                Wave(EnemyCreator.EBornSiteType.RandomCircleBlink, 0, 0, 1, 1, "Boss", "BossBlinkShooter"),
                Wave(EnemyCreator.EBornSiteType.FarLine, 2, -1, 2, 2, null, "Enemy", "SplitEnemy")),
        };
    }

    static void BuildPrefabs()
    {
        // Only Charging and BulletTrail get a ParticleSystem. The other effects stay empty
        // inactive objects.
        foreach (var name in s_effectNames)
        {
            var effect = Prefab(name, 0);
            if (name == "Charging" || name == "BulletTrail")
                effect.AddComponent<ParticleSystem>();
        }

        BuildPlayer();

        MakeBullet("NormalBullet", typeof(Bullet));
        // TrailTracker refers to the BulletTrail effect registered above by name.
        MakeBullet("FollowBullet", typeof(FollowBullet)).AddComponent<TrailTracker>().TrailParticleName = "BulletTrail";
        // AccelerateBullet and AOEBullet keep a plain Bullet as the component MakeBullet adds, and
        // get their own behaviour as a second component beside it.
        var accelerate = MakeBullet("AccelerateBullet", typeof(Bullet));
        accelerate.AddComponent<AccelerateBullet>();
        var trail = Node("trail", accelerate.transform);
        trail.AddComponent<TrailRenderer>();
        trail.AddComponent<TrailPoolCorrect>();
        MakeBullet("AOEBullet", typeof(Bullet)).AddComponent<AOEBullet>().Radius = 3f;

        var laser = Prefab("Laser", CommonValue.Layer_Bullet);
        var beam = Node("beam", laser.transform);
        Line(beam, 0.5f);
        beam.AddComponent<LaserBeam>();
        var laserComp = laser.AddComponent<Laser>();
        laserComp.ShootEffect = "LaserShoot";
        laserComp.HitEffect = "LaserHit";

        // The arguments are HP, kill EXP and move speed. Size keeps its default of 1.4 here and is
        // passed only for the two bosses.
        MakeEnemy<Enemy>("Enemy", 1, 5, 1.2f);
        MakeEnemy<Enemy>("ArmoredEnemy", 3, 10, 1.5f);
        MakeEnemy<Enemy>("BulletsEnemy", 2, 10, 1.5f).gameObject.AddComponent<BulletsExplosion>().ConfigList =
            new List<BulletsExplosionConfig> { new BulletsExplosionConfig { BulletsCount = 12 } };
        // SplitEnemy names the Enemy prefab made just above as the enemy it produces.
        var split = MakeEnemy<Enemy>("SplitEnemy", 2, 10, 1.5f).gameObject.AddComponent<EnemyExplosion>();
        split.EnemyName = "Enemy";
        MakeEnemy<Enemy>("WaveEnemy", 1, 10, 2f).gameObject.AddComponent<WaveExplosion>().WavePrefabName = "ElectricWave";
        // Each WeaponName matches a bullet or laser prefab made above, and only Laser uses the
        // Laser weapon type.
        MakeEnemy<Enemy>("WeaponEnemy", 1, 10, 2f).gameObject.AddComponent<WeaponExplosion>().WeaponConfigList = new List<WeaponEnhancementConfig>
        {
            new WeaponEnhancementConfig { WeaponName = "NormalBullet", WeaponType = Player.EWeaponType.Bullet },
            new WeaponEnhancementConfig { WeaponName = "FollowBullet", WeaponType = Player.EWeaponType.Bullet },
            new WeaponEnhancementConfig { WeaponName = "AccelerateBullet", WeaponType = Player.EWeaponType.Bullet },
            new WeaponEnhancementConfig { WeaponName = "AOEBullet", WeaponType = Player.EWeaponType.Bullet },
            new WeaponEnhancementConfig { WeaponName = "Laser", WeaponType = Player.EWeaponType.Laser },
        };
        MakeEnemy<Enemy>("RotateEnemy", 1, 10, 2f).gameObject.AddComponent<PlayerRotateExplosion>().SetFactorType = PlayerRotateExplosion.ESetFactorType.Multiple;

        // The carrier has 30 HP, 100 EXP, speed 1 and size 1.5. With HP above 1, it gets the HPBar
        // prefab name.
        var carrier = MakeEnemy<BossCarrier>("BossCarrier", 30, 100, 1f, 1.5f);
        carrier.ExplosionEffectPrefabName = "BossExplosion";
        carrier.CarrierSetting = new CarrierSetting { RandomSummonEnemiesList = new List<string> { "Enemy" }, SummonEffect = "SummonEffect", SmallExplosionEffect = "SmallExplosion", SummonPeriod = 6 };
        var summon = Node("SummonSite", carrier.transform);
        Node("site0", summon.transform, new Vector3(-2, 0, 0));
        Node("site1", summon.transform, new Vector3(2, 0, 0));
        // This path also creates "body" and "trail" as plain objects on the way to trail0.
        Node("body/trail/trail0", carrier.transform).AddComponent<TrailRenderer>();

        var shooter = MakeEnemy<BossBlinkShooter>("BossBlinkShooter", 20, 100, 1f, 1.2f);
        shooter.ExplosionEffectPrefabName = "BossExplosion";
        shooter.BlinkShooterSetting = new BlinkShooterSetting { BlinkStartEffect = "BlinkStart", BlinkEndEffect = "BlinkEnd", SmallExplosionEffect = "SmallExplosion", BlinkDelay = 2 };
        shooter.BlinkShooterAttackSetting = new BlinkShooterAttackSetting { StartChargeEffect = "StartCharge", ChargingEffect = "Charging", EndChargeEffect = "EndCharge", ChargeTime = 8 };
        Node("firePos", shooter.transform, new Vector3(0, 1.5f, 0));
        Line(Node("laser", shooter.transform), 5f);
        // The shield is a child on the enemy layer with its own 5-HP container, separate from the
        // boss's 20 HP. Its trigger radius is 0.5 × 4 = 2.
        var shield = Node("shield", shooter.transform, Vector3.zero, CommonValue.Layer_Enemy);
        shield.transform.localScale = new Vector3(4, 4, 1);
        shield.AddComponent<CircleCollider2D>().isTrigger = true;
        shield.AddComponent<HPContainer>().MaxHP = 5;
        shield.AddComponent<EnemyShield>();

        // The energy shield is on layer 0, with 3 HP and a trigger of radius 0.5 × 3 = 1.5.
        var energyShield = Prefab("EnergyShield", 0);
        energyShield.transform.localScale = new Vector3(3, 3, 1);
        energyShield.AddComponent<CircleCollider2D>().isTrigger = true;
        energyShield.AddComponent<HPContainer>().MaxHP = 3;
        energyShield.AddComponent<Shield>();

        // ElectricWave and FlameWave are built identically under two names, each with an
        // ElectricWave component and a trigger of radius 5.
        foreach (var name in new[] { "ElectricWave", "FlameWave" })
        {
            var wave = Prefab(name, 0);
            wave.transform.localScale = new Vector3(10, 10, 1);
            wave.AddComponent<CircleCollider2D>().isTrigger = true;
            wave.AddComponent<ElectricWave>();
        }

        // HPBar needs a RectTransform, which Prefab does not add, so this code repeats Prefab's
        // deactivate and register steps on an object made by Ui.
        var hpBar = Ui("HPBar", null);
        hpBar.SetActive(false);
        hpBar.AddComponent<Slider>();
        hpBar.AddComponent<HPBar>();
        PoolBoss.Register(hpBar);
    }

    static void BuildPlayer()
    {
        var player = Prefab("Player", CommonValue.Layer_Player);
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<HPContainer>().MaxHP = 1;
        // Five level-up thresholds, in rising order: 10, 60, 200, 400 and 800.
        player.AddComponent<EXPContainer>().LevelUpEXPList = new List<LevelUpSetting>
        {
            new LevelUpSetting { NeedEXP = 10 }, new LevelUpSetting { NeedEXP = 60 }, new LevelUpSetting { NeedEXP = 200 },
            new LevelUpSetting { NeedEXP = 400 }, new LevelUpSetting { NeedEXP = 800 },
        };

        var launcherGo = Node("launcher", player.transform);
        var clip = launcherGo.AddComponent<Clip>();
        clip.MaxClip = 6;
        clip.AutoReloadPeriod = 0.5f;
        var launcher = launcherGo.AddComponent<SplashLauncher>();
        launcher.ShootEffectPrefabName = "ShootEffect";
        launcher.BulletAmmoConsumeList = new List<BulletAmmoConsume>();
        // Every bullet name here matches a bullet or laser prefab made in BuildPrefabs. AOEBullet
        // and Laser have a cost of 2, and the rest a cost of 1.
        foreach (var (name, cost) in new[] { ("NormalBullet", 1), ("FollowBullet", 1), ("AccelerateBullet", 1), ("AOEBullet", 2), ("Laser", 2) })
            launcher.BulletAmmoConsumeList.Add(new BulletAmmoConsume { BulletName = name, AmmoConsume = cost });
        launcher.TurretModelList = new List<GameObject>();
        // The enhancement settings below use TurretModelIndex 1 and 2 into this list, so it needs
        // at least three models. Each model has a firePos child 0.9 units above it.
        for (int i = 0; i < 3; i++)
        {
            var model = Node("turret" + i, launcherGo.transform);
            Node("firePos", model.transform, new Vector3(0, 0.9f, 0));
            launcher.TurretModelList.Add(model);
        }

        var comp = player.AddComponent<Player>();
        comp.BulletPrefabName = "NormalBullet";
        comp.LaserPrefabName = "Laser";
        comp.ExplosionEffectPrefabName = "PlayerExplosion";
        // Each enhancement list holds two entries. The shield cooldown goes from 8 to 5, and the
        // wave cooldown goes from 6 to 4.
        comp.EnhancementSetting = new EnhancementSetting
        {
            ShieldEnhancementConfig = new List<ShieldEnhancementConfig>
            {
                new ShieldEnhancementConfig { ShieldPrefab = "EnergyShield", CD = 8 },
                new ShieldEnhancementConfig { ShieldPrefab = "EnergyShield", CD = 5 },
            },
            LauncherEnhancementConfig = new List<LauncherEnhancementConfig>
            {
                new LauncherEnhancementConfig { TurretModelIndex = 1, BulletsCount = 2, AngleBetween = 12 },
                new LauncherEnhancementConfig { TurretModelIndex = 2, BulletsCount = 3, DamageFactor = 1.5f },
            },
            WaveEnhancementConfig = new List<WaveEnhancementConfig>
            {
                new WaveEnhancementConfig { WavePrefab = "ElectricWave", CD = 6 },
                new WaveEnhancementConfig { WavePrefab = "ElectricWave", CD = 4 },
            },
        };
    }

    /// <summary>
    /// Returns the GameObject so callers can add more components. The 0.3 scale gives a collider of
    /// radius 0.15. A type that does not derive from Bullet makes the cast throw
    /// InvalidCastException.
    /// </summary>
    static GameObject MakeBullet(string name, Type type)
    {
        var bullet = Prefab(name, CommonValue.Layer_Bullet);
        bullet.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        bullet.AddComponent<CircleCollider2D>();
        bullet.AddComponent<HPContainer>().MaxHP = 1;
        ((Bullet)bullet.AddComponent(type)).ExplosionEffectPrefabName = "BulletHit";
        return bullet;
    }

    static T MakeEnemy<T>(string name, float hp, float exp, float speed, float size = 1.4f) where T : Enemy
    {
        var go = Prefab(name, CommonValue.Layer_Enemy);
        go.transform.localScale = new Vector3(size, size, 1);
        go.AddComponent<CircleCollider2D>();
        go.AddComponent<HPContainer>().MaxHP = hp;
        var enemy = go.AddComponent<T>();
        enemy.EXPSetting = new EXPSetting { KillEXP = exp };
        enemy.MoveSpeed = speed;
        enemy.ShowEffect = "EnemyShow";
        enemy.ExplosionEffectPrefabName = "EnemyExplosion";
        // Only enemies with more than 1 HP name an HP bar. Enemy (1 HP) shows none, while
        // ArmoredEnemy (3 HP) does.
        if (hp > 1)
            enemy.HPBarPrefabName = "HPBar";
        return enemy;
    }

    static void Line(GameObject go, float width)
    {
        var line = go.AddComponent<LineRenderer>();
        // Each call makes its own Material from the Laser shader that Build declares before any
        // prefab is built.
        line.sharedMaterial = new Material(Shader.Find("Laser"));
        line.startWidth = line.endWidth = width;
        line.startColor = line.endColor = Color.white;
    }

    static GameObject Prefab(string name, int layer)
    {
        var go = new GameObject(name);
        // The prefab is deactivated before any component is added, so the components added later
        // never run Awake on the template itself.
        go.SetActive(false);
        go.layer = layer;
        PoolBoss.Register(go);
        return go;
    }

    /// <summary>An object at a path under a parent, made along with any missing object on the way.</summary>
    static GameObject Node(string path, Transform parent, Vector3 position = default, int layer = 0, bool ui = false)
    {
        // Each name is looked up under the current parent and made only when it is missing, so the
        // same path twice gives the same object. With a null parent, the first name is always made
        // new at the top level. Layer, ui and position apply only to newly made objects.
        foreach (var name in path.Split('/'))
        {
            var child = parent != null ? parent.Find(name) : null;
            if (child == null)
            {
                var go = new GameObject(name);
                if (ui)
                    go.AddComponent<RectTransform>();
                go.layer = layer;
                go.transform.SetParent(parent);
                // The offset is set in world space from the parent's world position and applies to
                // each new object in turn. For example, "a/b" with offset (1,0,0) under the origin
                // puts a at x = 1 and b at x = 2, whatever the parent's scale.
                go.transform.position = (parent != null ? parent.position : Vector3.zero) + position;
                child = go.transform;
            }
            parent = child;
        }
        return parent.gameObject;
    }

    static GameObject Ui(string path, Transform parent)
    {
        // Ui objects sit exactly at their parent's position on layer 0.
        return Node(path, parent, Vector3.zero, 0, true);
    }
}
