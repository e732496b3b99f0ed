using System.Collections.Generic;

/// <summary>
/// Saves through Easy Save: the run in progress (story mode, between stages) and the game's
/// difficulty and highest score, each under its own key.
/// </summary>
public class PlayerSave : Singleton<PlayerSave>
{
    private const string PlayerSaveKey = "PlayerSaveData";
    private const string GameSaveKey = "GameSaveData";

    public bool IsHavingSaves
    {
        get { return ES3.KeyExists(PlayerSaveKey); }
    }

    public PlayerSaveData GetPlayerSaveData()
    {
        return ES3.Load<PlayerSaveData>(PlayerSaveKey);
    }

    public void SavePlayerData(PlayerSaveData data)
    {
        ES3.Save(PlayerSaveKey, data);
    }

    /// <summary>
    /// Removes the run only; difficulty and highest score stay.
    /// </summary>
    public void ClearSaves()
    {
        ES3.DeleteKey(PlayerSaveKey);
    }

    public GameSaveData GetGameSaveData()
    {
        if (!ES3.KeyExists(GameSaveKey))
        {
            return new GameSaveData();
        }
        return ES3.Load<GameSaveData>(GameSaveKey);
    }

    public void SaveGameData(GameSaveData data)
    {
        ES3.Save(GameSaveKey, data);
    }
}

/// <summary>
/// A run saved at a stage clear, to go on from StageIndex.
/// </summary>
public class PlayerSaveData
{
    public int StageIndex;
    public float Score;
    public int KillStack;
    public List<EnhancementSave> EnhancementsList;
    public Dictionary<int, int> EnhancementLevelDict;
    public int RespawnLimit;
}
