/*
 * Base for plain-object panel regions: Create builds one, stores its transform, then runs Init
 * before InitEvent.
 */
using UnityEngine;

public abstract class PanelAreaBase
{
    protected Transform m_tran;

    protected abstract void Init(Transform tran);

    protected abstract void InitEvent();

    /// <summary>
    /// 创建物体
    /// </summary>
    public static TArea Create<TArea>(Transform areaTran)
        where TArea : PanelAreaBase, new()
    {
        TArea panel = new TArea();
        // Assigned before Init, so subclasses can already use m_tran inside Init.
        panel.m_tran = areaTran;
        panel.Init(areaTran);
        panel.InitEvent();
        return panel;
    }

    public virtual void ShowArea(bool isShow)
    {
        m_tran.gameObject.TrySetActive(isShow);
    }
}
