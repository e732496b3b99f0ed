using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the mode clicks and each run's figures to UMeng analytics; a run is sent when the player
/// dies, when all stages are cleared, and when the game quits during a run.
/// </summary>
public class UMengSDK : MonoBehaviour
{
    protected const string UMeng_Event_ClickStoryModeBtn = "ClickStoryModeBtn";
    protected const string UMeng_Event_ClickSurvivalModeBtn = "ClickSurvivalModeBtn";
    protected const string UMeng_Event_StoryData = "StoryData";
    protected const string UMeng_Event_SurvivalData = "SurvivalData";

    protected Dictionary<string, string> m_eventDict;

    protected virtual void Awake()
    {
        InitEventDict();
        InitEvent();
    }

    protected void InitEventDict()
    {
        m_eventDict = new Dictionary<string, string>();
    }

    protected virtual void InitEvent()
    {
        Singleton<GameEvent>.Instance.GameEvent_UIClickStoryBtn.AddListener(() =>
        {
            Umeng.Analytics.Event(UMeng_Event_ClickStoryModeBtn);
        });
        Singleton<GameEvent>.Instance.GameEvent_UIClickSurvivalBtn.AddListener(() =>
        {
            Umeng.Analytics.Event(UMeng_Event_ClickSurvivalModeBtn);
        });
        Singleton<GameEvent>.Instance.GameEvent_PlayerDidDie.AddListener(OnPlayerDie);
        Singleton<GameEvent>.Instance.GameEvent_AllStagesClear.AddListener(OnAllStagesClear);
        Application.wantsToQuit += OnApplicationWantsToQuit;
    }

    protected virtual void Upload()
    {
        if (!Singleton<Difficulty>.Instance.IsSurvivalMode)
            Umeng.Analytics.Event(UMeng_Event_StoryData, m_eventDict);
        else
            Umeng.Analytics.Event(UMeng_Event_SurvivalData, m_eventDict);
    }

    /// <summary>
    /// A silent kill is the game leaving a run, not a death, and is not sent.
    /// </summary>
    protected void OnPlayerDie(Player player)
    {
        if (player.IsSlient)
            return;
        SetRunData(player);
        Upload();
    }

    protected void OnAllStagesClear()
    {
        SetRunData(MainScene.Instance.CurrentPlayer);
        Upload();
    }

    protected bool OnApplicationWantsToQuit()
    {
        // An open results panel means the run was already sent.
        if (MainScene.Instance.CurrentPlayer != null && !MainScene.Instance.IsForbidInput)
        {
            SetRunData(MainScene.Instance.CurrentPlayer);
            Upload();
        }
        return true;
    }

    void SetRunData(Player player)
    {
        m_eventDict.Clear();
        m_eventDict["Stage"] = (MainScene.Instance.StageIndex + 1).ToString();
        m_eventDict["Score"] = ((int)player.GetEXPContainer.EXP).ToString();
        m_eventDict["ShootTimes"] = player.ShootTimes.ToString();
        m_eventDict["AmmoRunningOutTimes"] = player.AmmoRunningOutTimes.ToString();
        m_eventDict["RespawnLimit"] = player.RespawnLimit.ToString();
        m_eventDict["StageUnionAd"] = player.StageUnionAd.ToString();
        m_eventDict["PlayTime"] = ((int)(Time.time - MainScene.Instance.ModeStartTime)).ToString();
    }
}
