// Stand-in for EZ Camera Shake's CameraShaker: each shake offsets the camera's transform, fading in and out, then puts it back.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        class Shake
        {
            public float Magnitude, Roughness, FadeIn, FadeOut, Time, Tick;
            public Vector3 Position;
        }

        readonly List<Shake> m_shakes = new List<Shake>();
        Vector3 m_positionOffset = Vector3.zero;
        bool m_isShaken;

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime, Vector3 posInfluence, Vector3 rotInfluence)
        {
            m_shakes.Add(new Shake { Magnitude = magnitude, Roughness = roughness, FadeIn = fadeInTime, FadeOut = fadeOutTime, Position = posInfluence });
        }

        // The last frame's offset is taken off before this frame's is put on, so other movers of the camera are kept.
        void Update()
        {
            if (m_shakes.Count == 0 && !m_isShaken)
                return;
            Vector3 position = Vector3.zero;
            for (int i = m_shakes.Count - 1; i >= 0; i--)
            {
                Shake s = m_shakes[i];
                s.Time += Time.deltaTime;
                s.Tick += Time.deltaTime * s.Roughness;
                float fade = s.Time < s.FadeIn ? s.Time / s.FadeIn : 1f - (s.Time - s.FadeIn) / s.FadeOut;
                if (fade <= 0f)
                {
                    m_shakes.RemoveAt(i);
                    continue;
                }
                float amount = s.Magnitude * fade;
                Vector3 noise = new Vector3(Mathf.Sin(s.Tick), Mathf.Sin(1.3f * s.Tick + 2f), Mathf.Sin(1.7f * s.Tick + 4f)) * amount;
                position += new Vector3(noise.x * s.Position.x, noise.y * s.Position.y, noise.z * s.Position.z);
            }
            transform.position += position - m_positionOffset;
            m_positionOffset = position;
            m_isShaken = m_shakes.Count > 0;
        }
    }
}
