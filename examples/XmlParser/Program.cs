// The XML helper's example: loads Assets/Config/settings.xml (copied beside the program), prints one
// value of each kind, saves a change and reads it back, then reads a missing path.
using System;
using System.IO;
using UnityEngine;
using XMLParser;

public static class Program
{
    public static void Main()
    {
        // Points Application.dataPath at the Assets folder beside the program, so the folder and
        // file names given to load below are found under it.
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");

        var parser = new e_xmlparser();
        parser.load("Config", "settings");
        int level = parser.getInt("settings/level");
        Console.WriteLine("level (int): " + level);
        Console.WriteLine("speed (float): " + parser.getFloat("settings/speed"));
        Console.WriteLine("music (bool): " + parser.getBool("settings/music"));
        Console.WriteLine("player (string): " + parser.getString("settings/player"));
        Console.WriteLine("scores (int[]): " + string.Join(", ", parser.getIntArray("settings/scores/score")));
        Console.WriteLine("weights (float[]): " + string.Join(", ", parser.getFloatArray("settings/weights/weight")));
        Console.WriteLine("colors (string[]): " + string.Join(", ", parser.getStringArray("settings/colors/color")));

        parser.setInt("settings/level", level + 1);
        var reloaded = new e_xmlparser();
        // A fresh parser reads the file again, so the printed level comes from what setInt wrote,
        // not from the first parser's memory.
        reloaded.load("Config", "settings.xml");
        Console.WriteLine("level after setInt and a new load: " + reloaded.getInt("settings/level"));
        // Writes the first level back, so the file ends as it began and every run prints the same
        // numbers.
        parser.setInt("settings/level", level);

        Console.WriteLine("reading a missing path:");
        // The value is dropped on purpose; the call only shows how the parser handles a path that
        // is not there.
        parser.getString("settings/missing");
    }
}
