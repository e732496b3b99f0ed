using UnityEngine;
using DG.Tweening;

/// <summary>
/// A shield with its own HP. While active, an enemy that touches it dies and costs it one point;
/// when its HP runs out it hides and raises EventOnShieldDie.
/// </summary>
[RequireComponent(typeof(HPContainer))]
public class Shield : MonoBehaviour
{
    public float ScaleDuration = 0.3f;

    public GameEventArg1<Shield> EventOnShieldDie = new GameEventArg1<Shield>();

    protected HPContainer m_hpContainer;
    protected bool m_isActive = false;
    protected float m_scale;
    protected Tweener m_scaleTweener;

    public HPContainer GetHPContainer { get { return m_hpContainer; } }
    public bool IsActive { get { return m_isActive; } }

    protected virtual void Awake()
    {
        // The prefab's scale is the shown size; hidden is scale 0.
        m_scale = transform.localScale.x;
        m_hpContainer = GetComponent<HPContainer>();
        m_hpContainer.EventOnDie.AddListener(OnDie);
    }

    public void ShowShield(bool isTween)
    {
        m_isActive = true;
        SetScale(m_scale, isTween);
    }

    public void HideShield(bool isTween = false)
    {
        m_isActive = false;
        SetScale(0, isTween);
    }

    void SetScale(float scale, bool isTween)
    {
        if (m_scaleTweener != null)
            m_scaleTweener.Kill();
        m_scaleTweener = null;

        if (isTween)
            m_scaleTweener = transform.DOScale(scale, ScaleDuration);
        else
            transform.localScale = Vector3.one * scale;
    }

    void OnDie(HPContainer hpContainer)
    {
        HideShield(true);
        EventOnShieldDie.Invoke(this);
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (!m_isActive)
            return;
        var enemy = collision.GetComponent<Enemy>();
        if (enemy != null && enemy.IsAlive)
        {
            enemy.GetHPContainer.Kill();
            m_hpContainer.Damage(1);
        }
    }
}
