/*
 * Keeps, for each enhancement type, how many levels the player has taken, and turns the next level
 * into an Enhancement built from that type's config list. A type's level doubles as the index of
 * its next config entry, so a type is maxed once its level reaches its list's length. Levels must
 * be seeded by ClearEnhancementLevelDict or SetEnhancementLevelDict before any lookup, because
 * lookups use the dictionary indexer and throw on a missing key.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnhancementSetting
{
    public List<ShieldEnhancementConfig> ShieldEnhancementConfig;
    public List<LauncherEnhancementConfig> LauncherEnhancementConfig;
    public List<WaveEnhancementConfig> WaveEnhancementConfig;

    /// <summary>
    /// Current level per type; only keys placed here by ClearEnhancementLevelDict or
    /// SetEnhancementLevelDict can be read or raised.
    /// </summary>
    private Dictionary<EEnhancementType, int> m_enhancementLevelDict = new Dictionary<EEnhancementType, int>();

    #region Inner type define
    public enum EEnhancementType
    {
        Shield,
        Launcher,
        Wave,
        /// <summary>
        /// Count marks the end of the types looped over by integer cast, so Shield, Launcher and
        /// Wave are covered and Weapon, placed after it, never is.
        /// </summary>
        Count,
        Weapon
    }
    #endregion

    #region Property
    /// <summary>
    /// Built fresh on each read by testing every type below Count; an empty list means every looped
    /// type is maxed.
    /// </summary>
    public List<EEnhancementType> GetNotMaxLevelEnhancementTypeList
    {
        get
        {
            List<EEnhancementType> result = new List<EEnhancementType>();
            for (int i = 0; i < (int)EEnhancementType.Count; ++i)
            {
                if (!IsEnhancementMaxLevel((EEnhancementType)i))
                {
                    result.Add((EEnhancementType)i);
                }
            }
            return result;
        }
    }
    #endregion

    public bool IsEnhancementMaxLevel(EEnhancementType enhancementType)
    {
        switch (enhancementType)
        {
            case EEnhancementType.Shield:
                // With three shield configs, level 3 is maxed, while levels 0 to 2 still index a
                // config.
                return m_enhancementLevelDict[enhancementType] >= ShieldEnhancementConfig.Count;
            case EEnhancementType.Launcher:
                return m_enhancementLevelDict[enhancementType] >= LauncherEnhancementConfig.Count;
            case EEnhancementType.Wave:
                return m_enhancementLevelDict[enhancementType] >= WaveEnhancementConfig.Count;
        }
        // Types with no config list, such as Weapon, count as maxed.
        return true;
    }

    public void SetEnhancementLevelDict(Dictionary<int, int> dict)
    {
        // Replaces the dictionary object rather than merging into the current levels.
        m_enhancementLevelDict = dict.ConvertTo<EEnhancementType, int>();
    }

    public Dictionary<int, int> GetEnhancementLevelDict()
    {
        return m_enhancementLevelDict.ConvertTo<int, int>();
    }

    public void ClearEnhancementLevelDict()
    {
        m_enhancementLevelDict.Clear();
        // Every looped type restarts at level 0, which also makes each key present for later
        // lookups.
        for (int i = 0; i < (int)EEnhancementType.Count; ++i)
        {
            m_enhancementLevelDict.Add((EEnhancementType)i, 0);
        }
    }

    public Enhancement GetRandomEnhancement()
    {
        var enhancementList = GetNotMaxLevelEnhancementTypeList;
        if (enhancementList.Count == 0)
        {
            return null;
        }
        // Picks uniformly among non-maxed types; the int overload of Random.Range excludes the
        // upper bound.
        var type = enhancementList[Random.Range(0, enhancementList.Count)];
        // The current level indexes the next config, so Wave at level 1 uses
        // WaveEnhancementConfig[1]. Launcher passes its whole config entry, while the others pass
        // only a prefab name and CD.
        int level = m_enhancementLevelDict[type];
        switch (type)
        {
            case EEnhancementType.Shield:
                return new ShieldEnhancement(ShieldEnhancementConfig[level].ShieldPrefab, ShieldEnhancementConfig[level].CD);
            case EEnhancementType.Launcher:
                return new LauncherEnhancement(LauncherEnhancementConfig[level]);
            case EEnhancementType.Wave:
                return new WaveEnhancement(WaveEnhancementConfig[level].WavePrefab, WaveEnhancementConfig[level].CD);
        }
        return null;
    }

    public void AddEnhancementLevel(EEnhancementType enhancementType, int level = 1)
    {
        // Types never seeded are ignored rather than added.
        if (m_enhancementLevelDict.ContainsKey(enhancementType))
        {
            m_enhancementLevelDict[enhancementType] += level;
        }
    }
}

[System.Serializable]
public class WaveEnhancementConfig
{
    public string WavePrefab;
    public float CD;
}

[System.Serializable]
public class ShieldEnhancementConfig
{
    public string ShieldPrefab;
    public float CD;
}

[System.Serializable]
public class WeaponEnhancementConfig
{
    public string WeaponName;

    public Player.EWeaponType WeaponType;
}

[System.Serializable]
public class LauncherEnhancementConfig
{
    public int TurretModelIndex;

    public int BulletsCount = 3;

    public float DamageFactor = 1;

    public float AngleBetween = 10;
}
