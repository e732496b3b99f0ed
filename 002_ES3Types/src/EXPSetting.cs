using UnityEngine;

/// <summary>
/// 關於敵人相關EXP的設定
/// </summary>
[System.Serializable]
public class EXPSetting
{
    /// <summary>
    /// 擊殺敵人可以得到的EXP
    /// </summary>
    public float KillEXP;
}
