/*
 * Explosion that spawns the named wave prefab at this object's position on the effect layer.
 */
using UnityEngine;

public class WaveExplosion : Explosion
{
    public string WavePrefabName;

    protected override void OnTrigger()
    {
        Factory.Instantiate(WavePrefabName, m_hpContainer.transform.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.EffectLayer);
    }
}
