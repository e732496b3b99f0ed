/*
 * Main-menu panel with three buttons; each sets the shared difficulty and mode state and then
 * starts the game. Story and continue end in the same path, which takes the difficulty from the
 * saved game and turns survival mode off. Endless forces difficulty 0 with survival mode on.
 * RefreshBtnText fills in the continue label and the highest score, and hides the continue button
 * when no save exists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ModeChooseArea : PanelAreaBase
{
    private Button m_storyBtn;
    private Button m_endlessBtn;
    private Button m_continueBtn;
    private TextMeshProUGUI m_storyText;
    private TextMeshProUGUI m_highestScore;
    private TextMeshProUGUI m_continueText;
    private TextMeshProUGUI m_highestScoreText;

    protected override void Init(Transform tran)
    {
        m_storyBtn = tran.Find("btnContent/storyBtn").GetComponent<Button>();
        m_endlessBtn = tran.Find("survivalBtn").GetComponent<Button>();
        m_continueBtn = tran.Find("btnContent/continueBtn").GetComponent<Button>();

        this.m_storyText = this.m_storyBtn.transform.Find("text").GetComponent<TextMeshProUGUI>();
        this.m_highestScore = this.m_endlessBtn.transform.Find("highestScore").GetComponent<TextMeshProUGUI>();
        this.m_continueText = this.m_continueBtn.transform.Find("text").GetComponent<TextMeshProUGUI>();
        this.m_highestScoreText = tran.Find("highest/score").GetComponent<TextMeshProUGUI>();
    }

    protected override void InitEvent()
    {
        m_storyBtn.onClick.AddListener(OnClickStory);
        m_endlessBtn.onClick.AddListener(OnClickEndless);
        m_continueBtn.onClick.AddListener(OnClickContinue);
    }

    /// <summary>
    /// A new story wipes the saves and resets the stage to 0, then reuses the continue path. The
    /// difficulty that path reads therefore comes from the save data as it stands after ClearSaves.
    /// </summary>
    private void OnClickStory()
    {
        Singleton<PlayerSave>.Instance.ClearSaves();
        MainScene.Instance.StageIndex = 0;
        OnClickContinue();
    }

    private void OnClickEndless()
    {
        Singleton<Difficulty>.Instance.GameDifficulty = 0;
        Singleton<Difficulty>.Instance.IsSurvivalMode = true;
        Singleton<GameEvent>.Instance.GameEvent_UIClickSurvivalBtn.Invoke();
        MainScene.Instance.SetModeStartTime();
        MainScene.Instance.StartGame();
    }

    /// <summary>
    /// Difficulty and mode are set before the story event fires and before StartGame runs, so both
    /// see the chosen values.
    /// </summary>
    private void OnClickContinue()
    {
        Singleton<Difficulty>.Instance.GameDifficulty = Singleton<PlayerSave>.Instance.GetGameSaveData().Difficulty;
        Singleton<Difficulty>.Instance.IsSurvivalMode = false;
        Logger.LogCyan(Singleton<Difficulty>.Instance.GameDifficulty);
        Singleton<GameEvent>.Instance.GameEvent_UIClickStoryBtn.Invoke();
        MainScene.Instance.SetModeStartTime();
        MainScene.Instance.StartGame();
    }

    /// <summary>
    /// The text argument sets only the continue label. Both score texts read HighestScore directly
    /// from the save data.
    /// </summary>
    public void RefreshBtnText(string text)
    {
        m_continueText.SetText(text);
        m_highestScore.SetText($"Highest Score: {Singleton<PlayerSave>.Instance.GetGameSaveData().HighestScore}");
        m_continueBtn.gameObject.TrySetActive(Singleton<PlayerSave>.Instance.IsHavingSaves);

        m_highestScoreText.SetText(Singleton<PlayerSave>.Instance.GetGameSaveData().HighestScore.ToString());
    }
}
