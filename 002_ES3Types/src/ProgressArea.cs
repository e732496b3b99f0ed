/*
 * Shows stage progress and the timed titles for stages, waves and stage clear. SetProgress maps
 * the current and max timer values onto a slider and a percentage. ShowStageTitle and
 * ShowWaveTitle each build a reusable tween sequence on their first call and Restart it
 * afterwards, hiding their text when the sequence finishes. The stage-clear text stays visible
 * until HideStageClearText is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ProgressArea : PanelAreaBase
{
    // 进度条
    private Slider m_progressSlider = null;
    private TextMeshProUGUI m_progressText = null;

    // 每波怪兽的标题 Wave 1 etc.
    private TextMeshProUGUI m_titleText = null;
    private TextMeshProUGUI m_stageClearText = null;
    private TextMeshProUGUI m_stageTitleText = null;

    private Sequence m_waveTitleAnimSeq;
    private Sequence m_stageTitleAnimSeq;

    protected override void Init(Transform tran)
    {
        // 从UI Prefab中寻找引用
        this.m_progressSlider = tran.Find("progress/progressSlider").GetComponent<Slider>();
        // The percentage label sits under the slider's handle, so it moves along with the handle.
        this.m_progressText = this.m_progressSlider.handleRect.Find("progressText").GetComponent<TextMeshProUGUI>();
        this.m_titleText = tran.Find("WaveTitle").GetComponent<TextMeshProUGUI>();
        this.m_titleText.gameObject.TrySetActive(false);
        this.m_stageClearText = tran.Find("StageClearText").GetComponent<TextMeshProUGUI>();
        this.m_stageClearText.gameObject.TrySetActive(false);
        this.m_stageTitleText = tran.Find("StageTitle").GetComponent<TextMeshProUGUI>();
        this.m_stageTitleText.gameObject.TrySetActive(false);
    }

    protected override void InitEvent()
    {
    }

    // 展示阶段标题
    public void ShowStageTitle(int index)
    {
        this.m_stageTitleText.gameObject.TrySetActive(true);
        
        // 显示文本：显示阶段下标
        m_stageTitleText.SetText($"Stage {(index + 1).ToString()}");

        // 动画过程
        this.m_stageTitleText.rectTransform.anchoredPosition = new Vector2(-1460f, 230f + 26);
        // Timeline: the title slides in from x -1460 to 0 in 0.5 s, pulses to 1.2 and back in 0.4
        // s, holds for 2 s, then slides out to x 1460 in 0.5 s. It is hidden at 3.4 s. Auto-kill
        // is off so the same sequence can be restarted.
        if(m_stageTitleAnimSeq == null)
        {
            m_stageTitleAnimSeq = DOTween.Sequence();
            m_stageTitleAnimSeq.SetAutoKill(false);
            m_stageTitleAnimSeq.Append(this.m_stageTitleText.rectTransform.DOAnchorPosX(0, .5f));
            m_stageTitleAnimSeq.Append(this.m_stageTitleText.rectTransform.DOScale(1.2f, .2f));
            m_stageTitleAnimSeq.Append(this.m_stageTitleText.rectTransform.DOScale(1, .2f));
            m_stageTitleAnimSeq.AppendInterval(2f);
            m_stageTitleAnimSeq.Append(this.m_stageTitleText.rectTransform.DOAnchorPosX(1460, .5f));
            m_stageTitleAnimSeq.AppendCallback(() => 
                this.m_stageTitleText.gameObject.TrySetActive(false));
        }
        else
        {
            m_stageTitleAnimSeq.Restart();
        }
    }

    // 展示结束文本（全通关、单关通关）
    public void ShowStageClearText()
    {
        this.m_stageClearText.gameObject.TrySetActive(true);
        
        // 显示文本
        if(MainScene.Instance.IsLastStage)
        {
            m_stageClearText.SetText($"All Stages Clear! <size=60>Well Done!</size>");
        }
        else
        {
            m_stageClearText.SetText("Stage Clear!");
        }
    }

    public void HideStageClearText()
    {
        this.m_stageClearText.gameObject.TrySetActive(false);
    }

    // 播放进度条
    public void SetProgress(float current, float max)
    {
        // Example: current 30 and max 120 give 0.25 and 25%, while 150 of 120 clamps to 1 and
        // 100%. The format rounds to a whole percent.
        float value = Mathf.Clamp01(current / max);
        this.m_progressSlider.value = value;
        this.m_progressText.SetText($"{value * 100f:0}%");
    }

    // 显示下一波怪物文本（wave1，wave2...
    public void ShowWaveTitle(EnemyWave wave)
    {
        // 播放提示音效
        this.PlayWaveSound(wave.WaveWarnSound);

        // 获取Sentence
        string str = wave.WaveTitle;
        // The warning sound has already played by this point, so a wave with no title still plays
        // it.
        if(string.IsNullOrEmpty(str) || str == string.Empty)
        {
            return;
        }

        // 显示波次标题：淡入并从大变小
        this.m_titleText.SetText(str);
        this.m_titleText.gameObject.TrySetActive(true);

        {
            Color tmpColor = this.m_titleText.color;
            tmpColor.a = 0f;
            this.m_titleText.color = tmpColor;
        }
        // Timeline: the title fades in while growing to scale 2 over 0.2 s, shrinks to 1 by 0.4 s
        // and holds for 2 s. It fades out by 2.6 s and is then hidden.
        if(m_waveTitleAnimSeq == null)
        {
            m_waveTitleAnimSeq = DOTween.Sequence();
            m_waveTitleAnimSeq.SetAutoKill(false);
            m_waveTitleAnimSeq.Append(this.m_titleText.DOFade(1f, .2f));
            m_waveTitleAnimSeq.Insert(0f, this.m_titleText.DOScale(2f, .2f));
            m_waveTitleAnimSeq.Append(this.m_titleText.DOScale(1f, .2f));
            m_waveTitleAnimSeq.AppendInterval(2f);
            m_waveTitleAnimSeq.Append(this.m_titleText.DOFade(0f, .2f));
            m_waveTitleAnimSeq.OnComplete(() =>
            {
                this.m_titleText.gameObject.TrySetActive(false);
            });
        }
        else
        {
            m_waveTitleAnimSeq.Restart();
        }
    }
    
    private void PlayWaveSound(AudioSet sound)
    {
        // A missing sound set and a set without a clip are both skipped silently.
        if(sound == null)
            return;
        
        if(sound.Sound != null)
            AudioManager.Instance.PlaySound(sound);
    }
}
