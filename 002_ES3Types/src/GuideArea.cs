/*
 * Runs a two-step tutorial overlay made of two clickable images, both hidden after Init. Clicking
 * the first image hides both and, one second later, raises the guide-start event with step 2,
 * which StageUI routes back to ShowGuide. Clicking the second image raises the guide-over event,
 * which StageUI answers by hiding the area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class GuideArea : PanelAreaBase
{
    private Image m_guide1;
    private Image m_guide2;

    protected override void Init(Transform tran)
    {
        m_guide1 = tran.Find("guide1").GetComponent<Image>();
        m_guide2 = tran.Find("guide2").GetComponent<Image>();

        m_guide1.gameObject.TrySetActive(false);
        m_guide2.gameObject.TrySetActive(false);
    }

    protected override void InitEvent()
    {
        UGUIClickHandler.Get(m_guide1.transform).OnClick.AddListener(OnClickGuide1);
        UGUIClickHandler.Get(m_guide2.transform).OnClick.AddListener(OnClickGuide2);
    }

    /// <summary>
    /// Only 1 and 2 select an image. Any other index, such as the -1 used on click and on guide
    /// over, hides both.
    /// </summary>
    public void ShowGuide(int index)
    {
        if(index == 1)
        {
            m_guide1.gameObject.TrySetActive(true);
            m_guide2.gameObject.TrySetActive(false);
        }
        else if(index == 2)
        {
            m_guide1.gameObject.TrySetActive(false);
            m_guide2.gameObject.TrySetActive(true);
        }
        else
        {
            m_guide1.gameObject.TrySetActive(false);
            m_guide2.gameObject.TrySetActive(false);
        }
    }

    /// <summary>
    /// Runs on MainScene.Instance through StartCoroutine. WaitForSeconds counts scaled game time.
    /// </summary>
    IEnumerator DelayStart(int index)
    {
        yield return new WaitForSeconds(1);
        Singleton<GameEvent>.Instance.GameEvent_Guide_Start.Invoke(index);
    }

    void OnClickGuide1(GameObject go, PointerEventData data)
    {
        ShowGuide(-1);
        MainScene.Instance.StartCoroutine(DelayStart(2));
    }

    void OnClickGuide2(GameObject go, PointerEventData data)
    {
        Singleton<GameEvent>.Instance.GameEvent_Guide_Over.Invoke();
    }
}
