/// <summary>
/// Holds a difficulty and a highest score as plain public fields.
/// </summary>
public class GameSaveData
{
    public int Difficulty;
    public int HighestScore;
}
