using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZCameraShake;

/// <summary>
/// Runs the game: the menu state, starting a run, stage after stage, saving between stages, and
/// the end of a run. StageProgress sits on the same object.
/// </summary>
public class MainScene : MonoBehaviour
{
    private static MainScene m_instance;
    public static MainScene Instance { get { return m_instance; } }

    public LayerSetting LayerSetting;
    public UISetting UISetting;
    public EnemyCreator EnemyCreator;
    public CameraShaker ShakeCamera;
    public Camera UICamera;
    public string PlayerPrefabName = "Player";
    public float NextStageDelay = 3f;
    public int StageIndex;
    public bool IsForbidInput;

    private StageProgress m_stageProgress;
    private Player m_currentPlayer;
    private StageSetting m_currentStageSetting;
    private Coroutine m_nextStageCoroutine;
    private float m_modeStartTime;

    public float ModeStartTime { get { return m_modeStartTime; } }

    public Player CurrentPlayer { get { return m_currentPlayer; } }
    public StageSetting CurrentStageSetting { get { return m_currentStageSetting; } }

    public bool IsLastStage
    {
        get
        {
            return !Singleton<Difficulty>.Instance.IsSurvivalMode
                && StageIndex == m_stageProgress.StageSettingList.Count - 1;
        }
    }

    void Awake()
    {
        m_instance = this;
        m_stageProgress = GetComponent<StageProgress>();
        Singleton<GameEvent>.Instance.GameEvent_StageClear.AddListener(OnStageClear);
        Singleton<GameEvent>.Instance.GameEvent_PlayerDidDie.AddListener(OnPlayerDidDie);
        Singleton<GameEvent>.Instance.GameEvent_PlayerWillDie.AddListener(OnPlayerWillDie);
    }

    void Start()
    {
        InitGame();
    }

    void Update()
    {
        if (m_currentPlayer != null && m_currentPlayer.IsAlive && !IsForbidInput && Input.GetMouseButtonDown(0))
        {
            m_currentPlayer.Fire();
        }
    }

    public void SetModeStartTime()
    {
        m_modeStartTime = Time.time;
    }

    /// <summary>
    /// Back to the menu: a player still in the game leaves by a silent kill, leftover enemies are
    /// removed, and the saved stage (or 0) is the one to continue from.
    /// </summary>
    public void InitGame()
    {
        if (m_currentPlayer != null)
        {
            m_currentPlayer.SetSlientKill(true);
            m_currentPlayer.GetHPContainer.Kill();
        }
        // There is no stage before the first run, and StopCreateEnemy reads it.
        if (EnemyCreator.GetCurrentStage != null)
            EnemyCreator.StopCreateEnemy();
        foreach (var enemy in new List<Enemy>(EnemyCreator.GetAllEnemies))
        {
            Factory.Destroy(enemy.transform);
        }

        StageIndex = Singleton<PlayerSave>.Instance.IsHavingSaves ? Singleton<PlayerSave>.Instance.GetPlayerSaveData().StageIndex : 0;
        Singleton<GameEvent>.Instance.GameEvent_StageInit.Invoke();
    }

    /// <summary>
    /// Difficulty and StageIndex must be set first: the player reads them when it spawns.
    /// </summary>
    public void StartGame()
    {
        if (Singleton<Difficulty>.Instance.IsSurvivalMode)
            StageIndex = 0;
        m_currentPlayer = Factory.Instantiate(PlayerPrefabName, transform.position, Quaternion.identity, null).GetComponent<Player>();
        StartStage();
        if (!Singleton<Difficulty>.Instance.IsSurvivalMode && StageIndex == 0)
            Singleton<GameEvent>.Instance.GameEvent_Guide_Start.Invoke(1);
    }

    /// <summary>
    /// Survival mode loops over the endless list.
    /// </summary>
    void StartStage()
    {
        if (Singleton<Difficulty>.Instance.IsSurvivalMode)
        {
            var endlessList = m_stageProgress.EndlessStageSettingList;
            m_currentStageSetting = endlessList[StageIndex % endlessList.Count];
        }
        else
        {
            m_currentStageSetting = m_stageProgress.StageSettingList[StageIndex];
        }
        EnemyCreator.StartCreateEnemy(m_currentStageSetting);
        Singleton<GameEvent>.Instance.GameEvent_StageStart.Invoke(StageIndex);
    }

    /// <summary>
    /// StageIndex changes only after the delay, because the HUD reads IsLastStage on this same
    /// event.
    /// </summary>
    void OnStageClear()
    {
        if (m_currentPlayer == null || !m_currentPlayer.IsAlive)
            return;

        if (IsLastStage)
        {
            var gameSave = Singleton<PlayerSave>.Instance.GetGameSaveData();
            gameSave.Difficulty += 1;
            Singleton<PlayerSave>.Instance.SaveGameData(gameSave);
            SaveHighestScore(m_currentPlayer);
            Singleton<PlayerSave>.Instance.ClearSaves();
            Singleton<GameEvent>.Instance.GameEvent_AllStagesClear.Invoke();
            return;
        }

        if (!Singleton<Difficulty>.Instance.IsSurvivalMode)
        {
            Singleton<PlayerSave>.Instance.SavePlayerData(new PlayerSaveData()
            {
                StageIndex = StageIndex + 1,
                Score = m_currentPlayer.GetEXPContainer.EXP,
                KillStack = m_currentPlayer.GetEXPContainer.KillStack,
                EnhancementsList = m_currentPlayer.GetAllEnhancementSaves(),
                EnhancementLevelDict = m_currentPlayer.EnhancementSetting.GetEnhancementLevelDict(),
                RespawnLimit = m_currentPlayer.RespawnLimit
            });
        }
        m_nextStageCoroutine = StartCoroutine(StartNextStage());
    }

    IEnumerator StartNextStage()
    {
        yield return new WaitForSeconds(NextStageDelay);
        m_nextStageCoroutine = null;
        if (m_currentPlayer != null && m_currentPlayer.IsAlive)
        {
            StageIndex++;
            StartStage();
        }
    }

    /// <summary>
    /// A pending next stage is dropped, so it cannot start in a later run.
    /// </summary>
    void OnPlayerDidDie(Player player)
    {
        if (m_nextStageCoroutine != null)
            StopCoroutine(m_nextStageCoroutine);
        m_nextStageCoroutine = null;
        EnemyCreator.StopCreateEnemy();
        if (!player.IsSlient)
            SaveHighestScore(player);
        m_currentPlayer = null;
    }

    /// <summary>
    /// A watched ad revives the player; a closed one ends the run.
    /// </summary>
    void OnPlayerWillDie(Player player)
    {
        HippoSDK.Instance.ShowRewardedAd(Singleton<GameEvent>.Instance.GameEvent_AdComplete.Invoke,
            Singleton<GameEvent>.Instance.GameEvent_AdCancel.Invoke);
    }

    void SaveHighestScore(Player player)
    {
        var gameSave = Singleton<PlayerSave>.Instance.GetGameSaveData();
        int score = (int)player.GetEXPContainer.EXP;
        if (score > gameSave.HighestScore)
        {
            gameSave.HighestScore = score;
            Singleton<PlayerSave>.Instance.SaveGameData(gameSave);
        }
    }
}

[System.Serializable]
public class LayerSetting
{
    public Transform BulletLayer;
    public Transform EnemyLayer;
    public Transform EffectLayer;
    public Transform ShieldLayer;
    public Transform WorldCanvas;
}

[System.Serializable]
public class UISetting
{
    public StageUI StageUI;
}
