using System.Collections;
using UnityEngine;

public class EffectManager : Singleton<EffectManager>
{
    public GameObject ShowEffect(string effectName, Vector3 pos)
    {
        return ShowEffect(effectName, pos, Quaternion.identity);
    }

    /// <summary>
    /// Without a parent the effect goes under the effect layer; the overload below takes null as
    /// no parent.
    /// </summary>
    public GameObject ShowEffect(string effectName, Vector3 pos, Quaternion rot)
    {
        return ShowEffect(effectName, pos, rot, MainScene.Instance.LayerSetting.EffectLayer);
    }

    public GameObject ShowEffect(string effectName, Vector3 pos, Quaternion rot, Transform parent)
    {
        return Factory.Instantiate(effectName, pos, rot, parent).gameObject;
    }

    /// <summary>
    /// The delay runs on MainScene, since this class is no MonoBehaviour.
    /// </summary>
    public void DestroyEffect(GameObject effect, float delay)
    {
        MainScene.Instance.StartCoroutine(DelayDestroy(effect, delay));
    }

    IEnumerator DelayDestroy(GameObject effect, float delay)
    {
        yield return new WaitForSeconds(delay);
        Factory.Destroy(effect.transform);
    }
}
