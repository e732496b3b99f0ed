/*
 * Periodic enhancement whose coroutine runs on the master. It waits m_timer seconds, then triggers
 * whenever m_isTriggered is false. A non-repeating subclass sets the flag on trigger and then
 * idles frame by frame until something clears it. A repeating subclass never sets the flag, so it
 * triggers every m_timer seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TimerEnhancement : PeriodicEnhancement
{
    protected bool m_isRepeat = false;
    protected bool m_isTriggered = false;
    protected Coroutine m_timerCoroutine = null;

    protected float m_timer = 1.0f;

    protected override void OnTrigger()
    {
        if (!m_isRepeat)
        {
            m_isTriggered = true;
        }
    }

    protected override void OnStart()
    {
        // Running the coroutine on the player ties it to that MonoBehaviour, since this class is
        // not one.
        m_timerCoroutine = m_master.StartCoroutine(StartTimer());
    }

    protected virtual IEnumerator StartTimer()
    {
        while(true)
        {
            if(!m_isTriggered)
            {
                yield return new WaitForSeconds(m_timer);
                OnTrigger();
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }

    }

    protected override void OnDestroy()
    {
        if(m_timerCoroutine != null)
        {
            m_master.StopCoroutine(m_timerCoroutine);
        }
    }

}
