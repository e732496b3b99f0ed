using UnityEngine;

public class WaveExplosion : Explosion
{
    public string WavePrefabName;

    protected override void OnTrigger()
    {
        var wave = Factory.Instantiate(WavePrefabName, m_hpContainer.transform.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.EffectLayer).GetComponent<Wave>();
    }
}
