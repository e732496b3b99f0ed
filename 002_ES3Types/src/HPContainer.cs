/*
 * Holds hit points clamped to 0..MaxHP and raises a change event while alive and one death event
 * on reaching zero; after that, changes are ignored until Recover.
 */
using UnityEngine;
using DarkTonic.PoolBoss;

public class HPContainer : MonoBehaviour
{
    public float MaxHP;

    private float m_currentHP;
    private bool m_isDead = false;

    public GameEventArg1<HPContainer> EventOnDie = new GameEventArg1<HPContainer>();
    public GameEventArg3<HPContainer, float, float> EventOnHPChanged = new GameEventArg3<HPContainer, float, float>();

    public bool IsDead
    {
        get
        {
            return m_isDead;
        }
    }
    public float HP
    {
        get
        {
            return m_currentHP;
        }
        set
        {
            m_currentHP = value;
            if (m_isDead == false)
            {
                EventOnHPChanged.Invoke(this, m_currentHP, MaxHP);
            }
            if (m_isDead == false && m_currentHP <= 0)
            {
                m_isDead = true;
                EventOnDie.Invoke(this);
            }
        }
    }

    void OnSpawned()
    {
        Recover(true);
    }

    public void SetHP(float hp)
    {
        if (m_isDead == false)
        {
            // Example: MaxHP 10, HP 3, Damage 5 clamps to 0, sends the change (0, 10), then death.
            HP = Mathf.Clamp(hp, 0, MaxHP);
        }
    }
    public void Damage(float dmg)
    {
        // A negative value here heals; a negative heal damages, and both are still clamped.
        SetHP(HP - dmg);
    }
    public void Heal(float heal)
    {
        SetHP(HP + heal);
    }

    public void Kill()
    {
        SetHP(0);
    }
    public void Recover(bool isRecoverAllHP)
    {
        // Clearing the flag first lets SetHP run again; with false, HP keeps its old value, which
        // can be 0.
        m_isDead = false;
        if (isRecoverAllHP == true)
        {
            SetHP(MaxHP);
        }
    }
}
