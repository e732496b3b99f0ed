/*
 * Forwards game events to Firebase Analytics. Awake records whether Firebase dependencies are
 * available, builds the event dictionary and subscribes to game events. Each Firebase log call
 * runs only when that flag is true, so nothing is sent when dependencies are missing. Upload turns
 * each dictionary entry into a Parameter and logs them as one event, story or survival, chosen by
 * the current difficulty mode.
 */
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine.Events;

public class FirebaseSDK : UMengSDK
{
    bool m_isOK;

    protected override void Awake()
    {
        // The check runs once, before any listener is attached, so the flag is already set when
        // handlers fire.
        m_isOK = Firebase.FirebaseApp.CheckDependencies() == Firebase.DependencyStatus.Available;
        InitEventDict();
        InitEvent();
    }

    protected override void InitEvent()
    {
        Singleton<GameEvent>.Instance.GameEvent_UIClickStoryBtn.AddListener(()=> 
        {            
            if (m_isOK)
                FirebaseAnalytics.LogEvent(UMeng_Event_ClickStoryModeBtn);
        });
        Singleton<GameEvent>.Instance.GameEvent_UIClickSurvivalBtn.AddListener(()=>
        {
            if (m_isOK)
                FirebaseAnalytics.LogEvent(UMeng_Event_ClickSurvivalModeBtn);
        });
        Singleton<GameEvent>.Instance.GameEvent_PlayerDidDie.AddListener(OnPlayerDie);
        Singleton<GameEvent>.Instance.GameEvent_AllStagesClear.AddListener(OnAllStagesClear);
        UnityEngine.Application.wantsToQuit += OnApplicationWantsToQuit;
    }

    protected override void Upload()
    {
        if (m_isOK)
        {
            List<Parameter> paramList = new List<Parameter>();
            foreach (var kv in m_eventDict)
            {
                paramList.Add(new Parameter(kv.Key, kv.Value));
            }

            if (!Singleton<Difficulty>.Instance.IsSurvivalMode)
                FirebaseAnalytics.LogEvent(UMeng_Event_StoryData, paramList.ToArray());
            else
                FirebaseAnalytics.LogEvent(UMeng_Event_SurvivalData, paramList.ToArray());
        }
    }
}
