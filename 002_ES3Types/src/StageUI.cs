/*
 * Top-level HUD panel that builds seven sub-areas from named children and routes game events to
 * them. Init must run before InitEvent, because the guide-start listener is bound to a method on
 * m_guideArea and needs that instance to exist. Stage init shows only the mode chooser, and stage
 * start hides it and shows the gameplay areas. Death, or clearing every stage, blocks input and
 * opens the result area unless the player is flagged IsSlient. The panel hides when the player is
 * about to die and reappears after an ad completes or is cancelled.
 */
using UnityEngine;
using System;

// 游戏HUD的UI界面
public class StageUI : PanelBase
{
    // 得分信息区域
    private ScoreArea m_scoreArea = null;
    public ScoreArea AreaScore { get { return m_scoreArea; } }

    // 经验值信息区域
    private EXPArea m_expArea = null;
    public EXPArea AreaEXP { get { return m_expArea; } }

    // 刷怪进度（也代表此局游戏时间）
    private ProgressArea m_progressArea = null;
    public ProgressArea AreaProgress { get { return m_progressArea; } }

    // 弹匣区域，用于呈现玩家的射击剩余子弹
    private ClipArea m_clipArea = null;
    public ClipArea AreaClip { get { return m_clipArea; } }

    // 游戏模式选择区域
    private ModeChooseArea m_modeChooseArea = null;
    public ModeChooseArea AreaModeChoose { get { return m_modeChooseArea; } }

    // 单局游戏结算面板
    private StageClearArea m_stageClearArea = null;

    // 引导区
    private GuideArea m_guideArea = null;

    /// <summary>
    /// The tran argument is not used; the children are looked up on this panel's own transform.
    /// </summary>
    protected override void Init(Transform tran)
    {
        // 初始化各个UI区域
        this.m_scoreArea      = PanelAreaBase.Create<ScoreArea>(this.transform.Find("Score"));
        this.m_expArea        = PanelAreaBase.Create<EXPArea>(this.transform.Find("EXP"));
        this.m_progressArea   = PanelAreaBase.Create<ProgressArea>(this.transform.Find("Progress"));
        this.m_clipArea       = PanelAreaBase.Create<ClipArea>(this.transform.Find("Clip"));
        this.m_modeChooseArea = PanelAreaBase.Create<ModeChooseArea>(this.transform.Find("Mode"));
        this.m_stageClearArea = PanelAreaBase.Create<StageClearArea>(this.transform.Find("Clear"));
        this.m_guideArea      = PanelAreaBase.Create<GuideArea>(this.transform.Find("Guide"));
    }

    protected override void InitEvent()
    {
        // 监听玩家得分发生改变
        Singleton<GameEvent>.Instance.GameEvent_PlayerEXPChanged.AddListener(OnPlayerEXPChanged);
        // 监听玩家杀敌数发生改变
        Singleton<GameEvent>.Instance.GameEvent_PlayerKillStackChanged.AddListener(OnPlayerKillStackChanged);
        // 监听玩家的境界发生改变
        Singleton<GameEvent>.Instance.GameEvent_PlayerLevelUP.AddListener(OnPlayerLevelUP);
        // 监听游戏的进度发生改变
        Singleton<GameEvent>.Instance.GameEvent_StageTimerUpdate.AddListener(OnStageTimeUpdate);
        // 监听新一波怪物来袭
        Singleton<GameEvent>.Instance.GameEvent_StageWaveComing.AddListener(OnStageWaveComing);
        // 监听游戏阶段开始
        Singleton<GameEvent>.Instance.GameEvent_StageStart.AddListener(OnStageStart);
        // 监听游戏阶段完成
        Singleton<GameEvent>.Instance.GameEvent_StageClear.AddListener(OnStageClear);
        // 监听玩家子弹改变
        Singleton<GameEvent>.Instance.GameEvent_PlayerClipChanged.AddListener(OnPlayerClipChanged);
        // 监听游戏初始化阶段
        Singleton<GameEvent>.Instance.GameEvent_StageInit.AddListener(OnStageInit);

        // 监听玩家即将死亡，隐藏面板
        Singleton<GameEvent>.Instance.GameEvent_PlayerWillDie.AddListener((player) =>
        {
            this.ShowPanel(false);
        });
        // 监听玩家死亡
        Singleton<GameEvent>.Instance.GameEvent_PlayerDidDie.AddListener(OnPlayerDidDie);

        // 监听玩家通过所有阶段
        Singleton<GameEvent>.Instance.GameEvent_AllStagesClear.AddListener(() =>
        {
            // Clearing all stages reuses the death handler with the current player, so the result
            // panel appears the same way.
            OnPlayerDidDie(MainScene.Instance.CurrentPlayer);
        });

        // 监听是否观看广告
        Singleton<GameEvent>.Instance.GameEvent_AdComplete.AddListener(() =>
        {
            ShowPanel(true);
        });

        Singleton<GameEvent>.Instance.GameEvent_AdCancel.AddListener(() =>
        {
            ShowPanel(true);
        });

        // 监听游戏引导开始
        Singleton<GameEvent>.Instance.GameEvent_Guide_Start.AddListener(m_guideArea.ShowGuide);
        // 监听游戏引导结束
        Singleton<GameEvent>.Instance.GameEvent_Guide_Over.AddListener(OnGuideOver);
    }

    /// <summary>
    /// The score display follows EXP: the same value feeds the score text.
    /// </summary>
    private void OnPlayerEXPChanged(Player player, float exp)
    {
        this.m_scoreArea.SetScoreText(exp);
    }

    private void OnPlayerKillStackChanged(Player player, int killStack)
    {
        this.m_expArea.ShowKillStack(killStack);
    }

    private void OnPlayerLevelUP(Player player, LevelUpSetting levelSetting, int level)
    {
        this.m_expArea.ShowLevelUPText(level);
    }

    private void OnStageTimeUpdate(float current, float max)
    {
        this.m_progressArea.SetProgress(current, max);
    }

    private void OnStageWaveComing(EnemyWave wave)
    {
        this.m_progressArea.ShowWaveTitle(wave);
    }

    /// <summary>
    /// The previous stage's clear text is hidden first; the result area is left as it is.
    /// </summary>
    private void OnStageStart(int index)
    {
        this.m_progressArea.HideStageClearText();
        this.ShowPanel(true);
        this.m_progressArea.ShowStageTitle(index);
        this.m_modeChooseArea.ShowArea(false);
        this.m_scoreArea.ShowArea(true);
        this.m_expArea.ShowArea(true);
        this.m_progressArea.ShowArea(true);
        this.m_clipArea.ShowArea(true);
        this.m_guideArea.ShowArea(true);
    }

    private void OnStageClear()
    {
        this.m_progressArea.ShowStageClearText();
    }

    /// <summary>
    /// The event's delta goes into the direct parameter, and current is the ammo count shown.
    /// </summary>
    private void OnPlayerClipChanged(Player player, int delta, int current, int max)
    {
        this.m_clipArea.SetClipText(current, delta, max);
    }

    /// <summary>
    /// Resets to the menu state: only the mode chooser is shown. Its continue label names the saved
    /// stage one-based, so a saved index of 2 reads Continue: Stage 3.
    /// </summary>
    private void OnStageInit()
    {
        this.ShowPanel(true);
        this.m_modeChooseArea.ShowArea(true);
        this.m_scoreArea.ShowArea(false);
        this.m_expArea.ShowArea(false);
        this.m_progressArea.ShowArea(false);
        this.m_clipArea.ShowArea(false);
        this.m_stageClearArea.ShowArea(false);
        this.m_guideArea.ShowArea(false);

        if(Singleton<PlayerSave>.Instance.IsHavingSaves)
        {
            string continueStr = $"Continue: Stage {Singleton<PlayerSave>.Instance.GetPlayerSaveData().StageIndex + 1}";
            m_modeChooseArea.RefreshBtnText(continueStr);
        }
        else
        {
            m_modeChooseArea.RefreshBtnText("New Journey");
        }
    }

    /// <summary>
    /// Input stays blocked until the result area's OK button clears IsForbidInput. An IsSlient
    /// player skips the result panel entirely.
    /// </summary>
    private void OnPlayerDidDie(Player player)
    {
        if(!player.IsSlient)
        {
            MainScene.Instance.IsForbidInput = true;
            m_stageClearArea.ShowArea(true);
            m_stageClearArea.UpdateInfo(player);
        }
    }

    /// <summary>
    /// Both guide images are hidden before the area itself, so when the next stage start shows the
    /// area again, no old step reappears.
    /// </summary>
    private void OnGuideOver()
    {
        m_guideArea.ShowGuide(-1);
        m_guideArea.ShowArea(false);
    }
}
