// Stand-in for the HippoSDK ad service: no ad is loaded unless a test sets IsAdLoaded; a shown
// rewarded ad waits until the host's CloseAd ends it; Host.Clear resets both.
using System;
using UnityEngine;

public class HippoSDK
{
    static HippoSDK s_instance;

    Action m_onAdComplete;
    Action m_onAdCancel;

    public static HippoSDK Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new HippoSDK();
                Host.Cleared += () =>
                {
                    s_instance.IsAdLoaded = false;
                    s_instance.m_onAdComplete = s_instance.m_onAdCancel = null;
                };
            }
            return s_instance;
        }
    }

    public bool IsAdLoaded { get; set; }

    public void ShowRewardedAd(Action onComplete, Action onCancel)
    {
        m_onAdComplete = onComplete;
        m_onAdCancel = onCancel;
    }

    /// Host: ends the ad shown, as watched to the end or closed early.
    public void CloseAd(bool watched)
    {
        var callback = watched ? m_onAdComplete : m_onAdCancel;
        m_onAdComplete = m_onAdCancel = null;
        callback?.Invoke();
    }
}
