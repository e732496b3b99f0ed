/*
 * Base for effects fired when the object's HPContainer reports death. Awake subscribes OnDie,
 * which calls Trigger and so the subclass OnTrigger; Trigger can also be called directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(HPContainer))]
public abstract class Explosion : MonoBehaviour
{
    protected HPContainer m_hpContainer;

    protected virtual void Awake()
    {
        m_hpContainer = GetComponent<HPContainer>();
        m_hpContainer.EventOnDie.AddListener(OnDie);
    }

    private void OnDie(HPContainer hpContainer)
    {
        Trigger();
    }

    public void Trigger()
    {
        OnTrigger();
    }

    protected abstract void OnTrigger();

    protected virtual void Update()
    {
    }
}
