/*
 * Clears the trail when OnSpawned runs, so old trail points are not drawn.
 */
using UnityEngine;

public class TrailPoolCorrect : MonoBehaviour
{
    TrailRenderer m_trailRenderer;

    void Awake()
    {
        m_trailRenderer = GetComponent<TrailRenderer>();
    }

    void OnSpawned()
    {
        m_trailRenderer.Clear();
    }
}
