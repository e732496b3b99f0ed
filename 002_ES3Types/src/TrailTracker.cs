/*
 * Gets a trail particle from Factory when spawned, moves it along with the object every frame, and
 * stops it on despawn.
 */
using UnityEngine;

public class TrailTracker : MonoBehaviour
{
    public string TrailParticleName;

    ParticleSystem m_particle;

    void OnSpawned()
    {
        m_particle = Factory.Instantiate(TrailParticleName, transform.position, Quaternion.identity, MainScene.Instance.LayerSetting.EffectLayer).GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (m_particle != null)
        {
            m_particle.transform.position = transform.position;
        }
    }

    void OnDespawned()
    {
        if (m_particle != null)
        {
            m_particle.Stop();
        }
        // Dropping the reference ends tracking; the particle object itself is not destroyed here.
        m_particle = null;
    }
}
