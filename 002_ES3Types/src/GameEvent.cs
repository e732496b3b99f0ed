using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Central hub for game-wide UnityEvents that other scripts subscribe to. Each field's comment
/// lists its arguments in order.
/// </summary>
public class GameEvent : Singleton<GameEvent> 

{
    /// <summary>
    /// Player
    /// 1. Player player
    /// </summary>
    public GameEventArg1<Player> GameEvent_PlayerDidDie = new GameEventArg1<Player>();

    /// <summary>
    /// EXP Changed
    /// 1. Player player
    /// 2. float CurrentEXP change value
    /// </summary>
    public GameEventArg2<Player, float> GameEvent_PlayerEXPChanged = new GameEventArg2<Player, float>();

    /// <summary>
    /// KillStack Changed
    /// 1. Player player
    /// 2. int CurrentKillStack change value
    /// </summary>
    public GameEventArg2<Player, int> GameEvent_PlayerKillStackChanged = new GameEventArg2<Player, int>();

    /// <summary>
    /// level up
    /// 1. Player player
    /// 2. LevelSetting current level setting
    /// 3. int current level
    /// </summary>
    public GameEventArg3<Player, LevelUpSetting, int> GameEvent_PlayerLevelUP = new GameEventArg3<Player, LevelUpSetting, int>();

    /// <summary>
    /// Arguments: the player, then the three ints passed on from Clip.EventOnClipChanged, which are
    /// delta, current and max.
    /// </summary>
    public GameEventArg4<Player, int, int, int> GameEvent_PlayerClipChanged = new GameEventArg4<Player, int, int, int>();

    public GameEventArg0 GameEvent_PlayerShoot = new GameEventArg0();

    public GameEventArg1<Player> GameEvent_PlayerWillDie = new GameEventArg1<Player>();

    /// <summary>
    /// Enemy
    /// 1. Enemy enemy
    /// </summary>
    public GameEventArg1<Enemy> GameEvent_EnemyDie = new GameEventArg1<Enemy>();

    /// <summary>
    /// Stage
    /// 1. float max time
    /// 2. float current time length
    /// </summary>
    public GameEventArg2<float, float> GameEvent_StageTimerUpdate = new GameEventArg2<float, float>();

    /// <summary>
    /// 1. EnemyWave coming wave
    /// </summary>
    public GameEventArg1<EnemyWave> GameEvent_StageWaveComing = new GameEventArg1<EnemyWave>();

    public GameEventArg0 GameEvent_StageInit = new GameEventArg0();

    /// <summary>
    /// 1. int current stage id
    /// </summary>
    public GameEventArg1<int> GameEvent_StageStart = new GameEventArg1<int>();

    public GameEventArg0 GameEvent_StageClear = new GameEventArg0();

    public GameEventArg0 GameEvent_AllStagesClear = new GameEventArg0();

    public GameEventArg0 GameEvent_UIMainMenuClickNewGame = new GameEventArg0();

    public GameEventArg0 GameEvent_UIModeClickBack = new GameEventArg0();

    public GameEventArg0 GameEvent_UIClickStoryBtn = new GameEventArg0();

    public GameEventArg0 GameEvent_UIClickSurvivalBtn = new GameEventArg0();


    /// <summary>
    /// 1. int start guide step
    /// </summary>
    public GameEventArg1<int> GameEvent_Guide_Start = new GameEventArg1<int>();

    public GameEventArg0 GameEvent_Guide_Over = new GameEventArg0();

    public GameEventArg0 GameEvent_AdComplete = new GameEventArg0();

    public GameEventArg0 GameEvent_AdCancel = new GameEventArg0();
}

/// <summary>
/// Named non-generic subclasses of UnityEvent so that instances can be created and reused with
/// fixed argument counts.
/// </summary>
public class GameEventArg0 : UnityEvent
{ }
public class GameEventArg1<T0> : UnityEvent<T0>
{}
public class GameEventArg2<T0, T1> : UnityEvent<T0, T1> { }
public class GameEventArg3<T0, T1, T2> : UnityEvent<T0, T1, T2> { }
public class GameEventArg4<T0, T1, T2, T3> : UnityEvent<T0, T1, T2, T3> { }
