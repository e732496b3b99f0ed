using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Builds the host example's scene with saves in a folder of its own, removed afterwards.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string m_saves = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"));
    protected readonly MainScene m_scene;
    // The engine stand-in logs a script's exception and goes on, as Unity does: none may occur.
    readonly TextWriter m_oldError = Console.Error;
    readonly StringWriter m_errors = new StringWriter();

    protected SceneTest()
    {
        Console.SetError(m_errors);
        m_scene = GameScene.Build(m_saves);
    }

    public void Dispose()
    {
        Console.SetError(m_oldError);
        Xunit.Assert.Equal("", m_errors.ToString());
        if (Directory.Exists(m_saves))
            Directory.Delete(m_saves, true);
    }

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += GameScene.FrameTime)
            Host.Step(GameScene.FrameTime);
    }

    /// <summary>What the game writes to the log while the action runs.</summary>
    protected static string Log(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    protected static PlayerSaveData RunSave(int stageIndex)
    {
        return new PlayerSaveData
        {
            StageIndex = stageIndex,
            EnhancementsList = new List<EnhancementSave>(),
            EnhancementLevelDict = new Dictionary<int, int> { { 0, 0 }, { 1, 0 }, { 2, 0 } },
            RespawnLimit = 1,
        };
    }

    protected static void SaveGame(int difficulty, int highestScore)
    {
        Singleton<PlayerSave>.Instance.SaveGameData(new GameSaveData { Difficulty = difficulty, HighestScore = highestScore });
    }

    /// <summary>Ends the stage as a boss kill does: no more waves, and the field emptied.</summary>
    protected void ClearStage()
    {
        foreach (var enemy in new List<Enemy>(m_scene.EnemyCreator.GetAllEnemies))
            Factory.Destroy(enemy.transform);
        m_scene.EnemyCreator.BossDie();
        Host.Step(GameScene.FrameTime);
    }

    protected static void ClickGuide(int index)
    {
        GameScene.Find("Guide/guide" + index).GetComponent<UGUIClickHandler>().OnPointerClick(new PointerEventData());
    }
}
