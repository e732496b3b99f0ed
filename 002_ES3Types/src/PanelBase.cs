/*
 * MonoBehaviour panel base whose Awake runs Init, then InitEvent, on its own transform.
 */
using UnityEngine;

public abstract class PanelBase : MonoBehaviour
{
    /// <summary>
    /// Looked up through MainScene's instance on every access.
    /// </summary>
    public Camera UICamera { get { return MainScene.Instance.UICamera; } }

    protected abstract void Init(Transform tran);

    protected abstract void InitEvent();

    private void Awake()
    {
        Init(transform);
        InitEvent();
    }

    public void ShowPanel(bool isShow)
    {
        gameObject.TrySetActive(isShow);
    }
}
