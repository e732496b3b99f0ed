/*
 * Tracks experience, levels and a kill stack that multiplies experience gains. Setting EXP raises
 * EventOnEXPChanged with the change, then CheckLevel applies every level threshold now reached.
 * Kills added to the stack reset a grace timer, and once it runs out, Update drains the stack one
 * point at a time.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.PoolBoss;

public class EXPContainer : MonoBehaviour
{
    public AudioSet LevelUPSound;
    public AudioSet LevelUPSound2;
    /// <summary>
    /// CheckLevel expects NeedEXP to rise with the index; reaching index i means level i+1.
    /// </summary>
    public List<LevelUpSetting> LevelUpEXPList;

    private float m_exp;
    private float m_killStackWaitTimer = 0;
    private int m_killStack;
    /// <summary>
    /// Number of levels gained, which is also the index of the next threshold to reach.
    /// </summary>
    private int m_level = 0;

    public GameEventArg2<EXPContainer, float> EventOnEXPChanged = new GameEventArg2<EXPContainer, float>();
    public GameEventArg1<EXPContainer> EventOnKillStackChanged = new GameEventArg1<EXPContainer>();
    public GameEventArg3<EXPContainer, LevelUpSetting, int> EventOnLevelUP = new GameEventArg3<EXPContainer, LevelUpSetting, int>();

    public float MaxWaitKillStackDuration = 4;
    public float KillStackReductionPS = 10;
    public string LevelUPEffectPrefabName = "LevelUP";
    public float LevelUPSound2Delay = 0.5f;

    public float EXP
    {
        get
        {
            return m_exp;
        }
        set
        {
            float deltaEXP = value - m_exp;
            m_exp = value;
            EventOnEXPChanged.Invoke(this, deltaEXP);
            CheckLevel();
        }
    }
    public int KillStack
    {
        get
        {
            return m_killStack;
        }
        set
        {
            m_killStack = value;
            EventOnKillStackChanged.Invoke(this);
        }
    }

    public void Init()
    {
        // The first grace period grows with difficulty: with the default duration it is 4 seconds
        // at difficulty 0 and 12 at difficulty 2.
        m_killStackWaitTimer = MaxWaitKillStackDuration * (Singleton<Difficulty>.Instance.GameDifficulty + 1);
        m_level = 0;
        // SetEXP(0) still runs CheckLevel, so a first threshold of 0 or less gives a level at
        // once.
        SetEXP(0);
        SetKillStack(0);
    }

    void Update()
    {
        m_killStackWaitTimer -= Time.deltaTime;
        if (m_killStackWaitTimer > 0)
        {
            return;
        }

        if (m_killStack > 0)
        {
            // After the grace ends, one point is taken off each time the timer falls
            // 1/KillStackReductionPS below zero (0.1 s by default), at most once a frame.
            if (m_killStackWaitTimer <= -1.0f/KillStackReductionPS)
            {
                m_killStackWaitTimer = 0;
                ReduceKillStack(1);
            }
        }
    }

    void CheckLevel()
    {
        if (m_level >= LevelUpEXPList.Count)
        {
            return;
        }

        // Searches downward for the highest threshold met, then levels up through every level
        // passed on the way: with NeedEXP 10, 30, 60 and EXP 35 at level 0, it calls LevelUP for
        // indices 0 and 1 and ends at level 2.
        for (int i = LevelUpEXPList.Count - 1; i >= m_level; i--)
        {
            if (LevelUpEXPList[i].NeedEXP <= EXP)
            {
                for (int j = m_level; j <= i; j++)
                {
                    LevelUP(j, LevelUpEXPList[j]);
                }
                break;
            }
        }
    }

    public void LevelUP(int levelIndex, LevelUpSetting level)
    {
        m_level = levelIndex+1;
        EventOnLevelUP.Invoke(this, level, m_level);
        Singleton<EffectManager>.Instance.ShowEffect(LevelUPEffectPrefabName, transform.position);
        StartCoroutine(PlayLevelUPSounds());
    }
    IEnumerator PlayLevelUPSounds()
    {
        AudioManager.Instance.PlaySound(LevelUPSound);
        yield return new WaitForSeconds(LevelUPSound2Delay);
        AudioManager.Instance.PlaySound(LevelUPSound2);
    }

    float GetEXPWithKillStack(float exp)
    {
        // The multiplier is the raw stack, so a stack of 3 turns 5 into 15 and a stack of 0 gives
        // nothing.
        return exp * m_killStack;
    }
    public void SetEXP(float exp)
    {
        EXP = exp;
    }
    public float AddEXP(float deltaEXP, bool isWithKillStack)
    {
        float addEXPValue = deltaEXP;
        if (isWithKillStack == true)
        {
            addEXPValue = GetEXPWithKillStack(deltaEXP);
        }
        SetEXP(EXP + addEXPValue);
        return addEXPValue;
    }
    public float ReduceEXP(float deltaEXP, bool isWithKillStack)
    {
        float addEXPValue = deltaEXP;
        if (isWithKillStack == true)
        {
            addEXPValue = GetEXPWithKillStack(deltaEXP);
        }
        // Losing experience never lowers the level, because CheckLevel only raises it.
        SetEXP(EXP - addEXPValue);
        return addEXPValue;
    }

    public void SetKillStack(int stack)
    {
        KillStack = stack;
    }
    public void AddKillStack(int delta)
    {
        SetKillStack(KillStack+delta);
        // A fresh kill resets the grace to MaxWaitKillStackDuration, without the difficulty factor
        // used in Init.
        m_killStackWaitTimer = MaxWaitKillStackDuration;
    }
    public void ReduceKillStack(int delta)
    {
        SetKillStack(KillStack - delta);
    }
}

[System.Serializable]
public class LevelUpSetting
{
    public float NeedEXP;
}
