/*
 * Singleton holding the difficulty level and whether survival mode is on.
 */
using UnityEngine;

public class Difficulty : Singleton<Difficulty>
{
    public int GameDifficulty;
    public bool IsSurvivalMode;
}
