/*
 * Drives the HUD feedback for score gains, the kill streak count and level-up announcements. Init
 * caches the child UI objects and hides the prototypes, and other code then calls the show methods
 * with fresh values. Floating score texts are pooled: a call reuses a parked object or clones the
 * prototype, and the object parks itself back into the list when its tween sequence ends. The
 * level-up animation is built once and replayed with Restart.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

// 浮动的积分与境界显示
public class EXPArea : PanelAreaBase
{
    public enum EStackTextMoveState
    {
        Sleep, SlideIn, SlideOut, Awake
    }

    // 浮动的经验值文本容器
    private Transform m_floatingEXPTextContent = null;
    // 浮动的经验值文本预制体
    private GameObject m_floatingTextPrototype = null;
    // 浮动的经验值文本组
    private List<GameObject> m_floatingEXPTextList = new List<GameObject>();

    // 杀戮连斩文本滑动状态机
    private EStackTextMoveState m_killStackMoveState;
    // 杀戮连斩文本容器
    private RectTransform m_stackContent = null;
    // 杀戮连斩文本
    private TextMeshProUGUI m_stackText = null;
    private Tweener m_stackTextAnimTweener;
    private Tweener m_stackTextSlideInTweener;
    private Tweener m_stackTextSlideOutTweener;

    // 境界变化显示文本
    private TextMeshProUGUI m_levelUPText = null;
    private Sequence m_levelUpAnimSeq;

    protected override void Init(Transform tran)
    {
        this.m_floatingEXPTextContent = tran.Find("FloatingEXPTextContent");
        this.m_floatingTextPrototype = this.m_floatingEXPTextContent.Find("FloatingEXPText").gameObject;
        this.m_floatingTextPrototype.TrySetActive(false);

        this.m_stackContent = tran.Find("StackContent") as RectTransform;
        this.m_stackText = this.m_stackContent.Find("StackText").GetComponent<TextMeshProUGUI>();
        this.m_killStackMoveState = EStackTextMoveState.Sleep;
        
        this.m_levelUPText = tran.Find("LevelUPText").GetComponent<TextMeshProUGUI>();
        this.m_levelUPText.gameObject.TrySetActive(false);
    }

    protected override void InitEvent()
    {
       
    }

    /// <summary>
    /// The sequence is built on the first call with auto-kill off so that later calls can Restart
    /// it. Timeline: the text scales from 5 to 1 while fading in over 0.3 s and holds for 1 s. At
    /// 1.3 s it fades out and shrinks to 0 over 0.2 s, and it is hidden at 1.5 s.
    /// </summary>
    public void ShowLevelUPText(int level)
    {
        this.m_levelUPText.gameObject.TrySetActive(true);

        {
            Color tmpColor = this.m_levelUPText.color;
            tmpColor.a = 0f;
            this.m_levelUPText.color = tmpColor;
        }
        this.m_levelUPText.transform.localScale = 5f * Vector3.one;
        if(m_levelUpAnimSeq == null)
        {
            m_levelUpAnimSeq = DOTween.Sequence();
            m_levelUpAnimSeq.SetAutoKill(false);
            m_levelUpAnimSeq.Append(this.m_levelUPText.transform.DOScale(1f, .3f));
            m_levelUpAnimSeq.Insert(0f, this.m_levelUPText.DOFade(1f, .3f));
            m_levelUpAnimSeq.AppendInterval(1f);
            m_levelUpAnimSeq.Append(this.m_levelUPText.DOFade(0f, .2f));
            m_levelUpAnimSeq.Insert(1.3f, this.m_levelUPText.transform.DOScale(0f, .2f));
            m_levelUpAnimSeq.OnComplete(() =>
            {
                this.m_levelUPText.gameObject.TrySetActive(false);
            });
        }
        else
            m_levelUpAnimSeq.Restart();
    }

    public void ShowKillStack(int stack)
    {
        // 改变杀戮连斩文本
        this.m_stackText.SetText(stack.ToString());
    }

    // 在指定位置展示浮动的经验值
    public void ShowFloatingEXPText(Vector3 pos, float exp)
    {
        // 将世界坐标转为UI坐标
        Vector2 screenPoint = Camera.main.WorldToScreenPoint(pos);
        Vector2 localPoint = screenPoint;
        // The screen point is converted into the content rect's own local space, so the anchored
        // position lands over the world point. A null camera is the form used for a screen-space
        // overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.m_floatingEXPTextContent as RectTransform, screenPoint, null, out localPoint);
        
        // 实例化一个浮动的积分文本
        GameObject go = null;
        // Reuse the oldest parked text when one exists; otherwise clone the prototype under the
        // same container.
        if(this.m_floatingEXPTextList.Count > 0)
        {
            go = this.m_floatingEXPTextList[0];
            this.m_floatingEXPTextList.RemoveAt(0);
        }
        else
            go = GameObject.Instantiate(this.m_floatingTextPrototype, this.m_floatingEXPTextContent);
        go.gameObject.TrySetActive(true);
        go.GetRectTransform().anchoredPosition = localPoint;

        // 为了更好的表现频繁攻击时的反馈，在此使用Tween来做动画
        Sequence seq = DOTween.Sequence();
        {
            // 先从0变成1.5大，再变成1大
            go.transform.localScale = Vector3.zero;
            seq.Append(go.transform.DOScale(1.5f, .3f));
            seq.Append(go.transform.DOScale(1f, .2f));

            // 同时让字符浮动起来，先快后慢
            TextMeshProUGUI text = go.gameObject.GetComponent<TextMeshProUGUI>();
            text.color = Color.white;
            seq.Append(text.rectTransform.DOAnchorPos(new Vector2(0f, 150f) + text.rectTransform.anchoredPosition, .5f));
            seq.Insert(.5f, text.DOColor(new Color(1f, 1f, 1f, 0f), .5f));

            // 恢复默认值，并返回对象池
            seq.AppendCallback(()=>
            {
                text.gameObject.TrySetActive(false);
                this.m_floatingEXPTextList.Add(text.gameObject);
            });

            // The value is truncated toward zero, but the sign test uses the unrounded float: 12.7
            // shows +12, 0.5 shows +0 and -3.9 shows -3.
            int value = (int)exp;
            string str = value.ToString();
            text.SetText(exp > 0 ? "+" + str : str);
        }
    }
}
