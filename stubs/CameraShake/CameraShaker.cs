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
            public Vector3 Position, Rotation;
        }

        readonly List<Shake> m_shakes = new List<Shake>();
        Vector3 m_positionOffset = Vector3.zero, m_rotationOffset = Vector3.zero;
        bool m_isShaken;

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime, Vector3 posInfluence, Vector3 rotInfluence)
        {
            m_shakes.Add(new Shake { Magnitude = magnitude, Roughness = roughness, FadeIn = fadeInTime, FadeOut = fadeOutTime, Position = posInfluence, Rotation = rotInfluence });
        }

        static Quaternion Turn(Vector3 r, float sign)
        {
            Quaternion x = Quaternion.Euler(sign * r.x, 0f, 0f), y = Quaternion.Euler(0f, sign * r.y, 0f), z = Quaternion.Euler(0f, 0f, sign * r.z);
            return sign > 0f ? x * y * z : z * y * x;
        }

        // The last frame's offset is taken off before this frame's is put on, so other movers of the camera are kept.
        void Update()
        {
            if (m_shakes.Count == 0 && !m_isShaken)
                return;
            Vector3 position = Vector3.zero, rotation = Vector3.zero;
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
                rotation += new Vector3(noise.x * s.Rotation.x, noise.y * s.Rotation.y, noise.z * s.Rotation.z);
            }
            transform.position += position - m_positionOffset;
            transform.rotation = transform.rotation * Turn(m_rotationOffset, -1f) * Turn(rotation, 1f);
            m_positionOffset = position;
            m_rotationOffset = rotation;
            m_isShaken = m_shakes.Count > 0;
        }
    }
}
