using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the game scene and plays one run with seeded randomness and a fixed frame
/// time, tapping to fire at a steady rate. Arguments: `survival` plays survival mode, `samples`
/// runs the sample components.
/// </summary>
public static class Program
{
    const int MaxSeconds = 300;
    const int FramesPerTap = 27;

    public static void Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "story";
        if (mode == "samples")
        {
            Samples.Run();
            return;
        }

        // A fresh save folder per run, so every run starts from the same state.
        string saves = Path.Combine(Path.GetTempPath(), "GameRun-" + Guid.NewGuid().ToString("N"));
        GameScene.Build(saves);
        Console.WriteLine($"Menu: {GameScene.Text("Mode/btnContent/continueBtn/text")}, {GameScene.Text("Mode/survivalBtn/highestScore")}");
        GameScene.Click(mode == "survival" ? "Mode/survivalBtn" : "Mode/btnContent/storyBtn");

        int frame = 0;
        int framesPerSecond = (int)Math.Round(1f / GameScene.FrameTime);
        while (!GameScene.Shown("Clear") && frame < MaxSeconds * framesPerSecond)
        {
            if (++frame % FramesPerTap == 0)
                Host.Tap();
            Host.Step(GameScene.FrameTime);
            if (frame % framesPerSecond == 0)
                Console.WriteLine(HudLine(frame / framesPerSecond));
        }

        if (GameScene.Shown("Clear"))
        {
            Console.WriteLine($"Results: score {GameScene.Text("Clear/bg/score")}, highest {GameScene.Text("Clear/bg/highestScore")}");
            GameScene.Click("Clear/btnOK");
        }
        else
            Console.WriteLine($"Stopped after {MaxSeconds} seconds");
        Console.WriteLine($"Menu: {GameScene.Text("Mode/btnContent/continueBtn/text")}");
        Console.WriteLine($"Quit: {Host.Quit()}");
        if (Directory.Exists(saves))
            Directory.Delete(saves, true);
    }

    static string HudLine(int second)
    {
        string line = $"[{second,3}s] {GameScene.Text("Progress/StageTitle")} | {GameScene.Text("Progress/progress/progressSlider/Handle Slide Area/Handle/progressText")}"
            + $" | score {GameScene.Text("Score/ScoreText")} | stack {GameScene.Text("EXP/StackContent/StackText")} | clip {GameScene.Text("Clip/ClipText")}";
        foreach (var path in new[] { "Progress/WaveTitle", "Progress/StageClearText", "EXP/LevelUPText" })
            if (GameScene.Shown(path))
                line += " | " + GameScene.Text(path);
        return line;
    }
}
