/*
 * Scrolls the laser texture along a two-point line and tiles it by the line's length.
 */
using UnityEngine;

public class LaserBeam : MonoBehaviour
{
    LineRenderer m_line;
    public float TextureScrollSpeed = 8.0f;
    public float TextureLengthScale = 3;

    void Awake()
    {
        m_line = gameObject.GetComponent<LineRenderer>();
    }

    void Update()
    {
        Vector3 p1 = m_line.GetPosition(0);
        Vector3 p2 = m_line.GetPosition(1);
        float distance = Vector3.Distance(p1, p2);

        // A 12-unit line with TextureLengthScale 3 repeats the texture 4 times; sharedMaterial
        // changes reach every renderer using that material.
        m_line.sharedMaterial.mainTextureScale = new Vector2(distance / TextureLengthScale, 1.0f);
        m_line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * TextureScrollSpeed, 0);
    }
}
