/*
 * Shows the running score as an integer; StageUI calls SetScoreText whenever the player's EXP
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreArea : PanelAreaBase
{
    // 分数信息文本
    private TextMeshProUGUI m_scoreText = null;

    protected override void Init(Transform tran)
    {
        // 从UI Prefab中寻找引用
        this.m_scoreText = tran.Find("ScoreText").GetComponent<TextMeshProUGUI>();
    }

    protected override void InitEvent()
    {
        // 当玩家的分数发生改变时，其实也就等同于经验值发生了改变
        // 因此这里无需对事件进行注册，而是在StageUI中自行进行了调用
    }

    /// 修改分数文本
    public void SetScoreText(float score)
    {
        // The score is truncated toward zero, so 99.9 shows 99.
        string str = ((int)score).ToString();
        this.m_scoreText.SetText(str);
    }
}
