/*
 * Tracks a launcher's ammunition and refills it over time. Every change goes through SetClip,
 * which clamps the value to 0..GetMaxClipSize and assigns CurrentClip. That setter raises
 * EventOnClipChanged with the delta, the new value and the max, then starts or stops the
 * auto-reload coroutine depending on whether the clip is full. The coroutine adds one round every
 * AutoReloadPeriod seconds through the same path, so it stops itself once the clip is full. The
 * maximum is MaxClip plus a difficulty bonus set on spawn plus a level bonus changed through the
 * extra-clip methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clip : MonoBehaviour
{
    public int MaxClip;

    public float AutoReloadPeriod = 2.2f;

    public GameEventArg3<int, int, int> EventOnClipChanged = new GameEventArg3<int, int, int>();

    private int m_currentClip;
    Coroutine m_autoReloadCoroutine = null;

    private int m_extraClipFromDifficulty = 0;
    private int m_extraClipFromLevel = 0;


    public int CurrentClip
    {
        get { return m_currentClip; }
        set {
            // The delta is taken before the store, so listeners get the signed change; for
            // example, going from 5 to 3 reports -2.
            int delta = value - CurrentClip;
            m_currentClip = value;
            EventOnClipChanged.Invoke(delta, CurrentClip, GetMaxClipSize);
            CheckAutoReload();
        }
    }

    public bool IsAnyClipRemaining(int clipConsume)
    {
        return CurrentClip >= clipConsume;
    }

    public bool IsClipFull => m_currentClip >= GetMaxClipSize;

    public int GetMaxClipSize => MaxClip + m_extraClipFromDifficulty + m_extraClipFromLevel;

    private void OnSpawned()
    {
        m_extraClipFromDifficulty = 2;
    }

    private void CheckAutoReload()
    {
        if(IsClipFull)
        {
            if(m_autoReloadCoroutine != null)
            {
                StopCoroutine(m_autoReloadCoroutine);
            }
            // The handle is cleared so that a later shortfall starts a fresh coroutine instead of
            // being blocked by a stopped one.
            m_autoReloadCoroutine = null;
        }
        else
        {
            if (m_autoReloadCoroutine == null)
            {
                m_autoReloadCoroutine = StartCoroutine(AutoReload());
            }
        }
    }

    public void Init()
    {
        Recover();
    }

    IEnumerator AutoReload()
    {
        while(true)
        {
            yield return new WaitForSeconds(AutoReloadPeriod);
            AddClip(1);
        }
    }

    public void SetClip(int clip)
    {
        // Clamping keeps over-adds and over-reductions in range; for example, with max 10,
        // AddClip(5) at 8 yields 10.
        CurrentClip = Mathf.Clamp(clip, 0, GetMaxClipSize);
    }

    public void AddClip(int delta)
    {
        SetClip(CurrentClip + delta);
    }

    public void ReduceClip(int delta)
    {
        SetClip(CurrentClip - delta);
    }

    public void Recover()
    {
        SetClip(GetMaxClipSize);
    }

    public void ClearExtraClip()
    {
        SetExtraClip(0);
    }

    public void SetExtraClip(int clip)
    {
        m_extraClipFromLevel = clip;
        // Changing the max can make a full clip short, or a short clip full, so the reload state
        // is rechecked.
        CheckAutoReload();
    }

    public void AddExtraClip(int delta)
    {
        SetExtraClip(m_extraClipFromLevel + delta);
    }

    public void ReduceExtraClip(int delta)
    {
        SetExtraClip(m_extraClipFromLevel - delta);
    }
}
