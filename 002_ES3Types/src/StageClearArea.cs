/*
 * End-of-run result panel. UpdateInfo shows the current score and the larger of it and the saved
 * highest score. OK lifts the input block and reinitializes the game.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StageClearArea : PanelAreaBase
{
    private TextMeshProUGUI m_scoreText;
    private TextMeshProUGUI m_highestScoreText;
    private Button m_okBtn;

    protected override void Init(Transform tran)
    {
        m_scoreText = tran.Find("bg/score").GetComponent<TextMeshProUGUI>();
        m_highestScoreText = tran.Find("bg/highestScore").GetComponent<TextMeshProUGUI>();
        m_okBtn = tran.Find("btnOK").GetComponent<Button>();
    }

    protected override void InitEvent()
    {
        m_okBtn.onClick.AddListener(OnClickOK);
    }

    void OnClickOK()
    {
        MainScene.Instance.IsForbidInput = false;
        MainScene.Instance.InitGame();
    }

    public void UpdateInfo(Player player)
    {
        float curScore = (int)player.GetEXPContainer.EXP;
        m_scoreText.SetText(curScore.ToString());
        float highestScore = Singleton<PlayerSave>.Instance.GetGameSaveData().HighestScore;
        // Example: a current score of 120 over a saved 90 shows 120. The saved value itself is not
        // written here.
        highestScore = curScore < highestScore ? highestScore : curScore;

        m_highestScoreText.SetText(highestScore.ToString());
    }
}
