/*
 * Shows the player's remaining ammo as a number plus a row of clip icons cloned from a hidden
 * prototype. Init caches the container, prototype and text. SetClipText then grows the icon set on
 * demand and leaves exactly the first ammo children visible.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class ClipArea : PanelAreaBase
{
    // 弹夹贴图
    private Transform m_clipContent = null;
    // 弹夹Prototype
    private GameObject m_clipGO = null;
    // 子弹剩余槽位
    private TextMeshProUGUI m_clipText = null;

    private Tweener m_textColorTweener;

    protected override void Init(Transform tran)
    {
        // 从UI Prefab中寻找引用
        this.m_clipContent = tran.Find("ClipContent");
        this.m_clipGO = this.m_clipContent.Find("clip").gameObject;
        this.m_clipGO.TrySetActive(false);
        this.m_clipText = tran.Find("ClipText").GetComponent<TextMeshProUGUI>();
    }

    protected override void InitEvent()
    {
    }

    void KillTweener()
    {
        if(this.m_textColorTweener != null)
        {
            this.m_textColorTweener.Kill();
        }
        this.m_textColorTweener = null;
    }

    /// 设置子弹的文本显示
    public void SetClipText(int ammo, int direct, int max)
    {
        this.m_clipText.SetText(ammo.ToString());

        // 如果发现当前的ammo数量超过了已有UI的数量，则再进行部分补充
        int curCount = this.m_clipContent.childCount;
        // Icons only ever grow: with ammo 5 and 3 existing children, 2 clones are added, giving 5.
        if(ammo > curCount)
        {
            int lastCount = ammo - curCount;
            for(int i = 0; i < lastCount; i++)
            {
                GameObject.Instantiate(this.m_clipGO, this.m_clipContent);
            }
        }

        // The prototype is also a child of the container, so it fills slot 0. Ammo 2 then leaves
        // children 0 and 1 active and hides the rest.
        for(int i = 0; i < this.m_clipContent.childCount; i++)
        {
            this.m_clipContent.GetChild(i).gameObject.TrySetActive(i < ammo);
        }
    }
}
