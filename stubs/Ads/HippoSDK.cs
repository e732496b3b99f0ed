// Stand-in for the HippoSDK ad service: no ad is loaded unless a test sets IsAdLoaded; Host.Clear resets it.
using UnityEngine;

public class HippoSDK
{
    static HippoSDK s_instance;

    public static HippoSDK Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new HippoSDK();
                Host.Cleared += () => s_instance.IsAdLoaded = false;
            }
            return s_instance;
        }
    }

    public bool IsAdLoaded { get; set; }
}
