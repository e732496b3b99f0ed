/*
 * Speeds a bullet up each frame along its current heading, by Accelerate units per second squared.
 */
using UnityEngine;

[RequireComponent(typeof(Bullet))]
public class AccelerateBullet : MonoBehaviour
{
    private Bullet m_bullet;
    public float Accelerate = 15.0f;

    void Awake()
    {
        m_bullet = gameObject.GetComponent<Bullet>();
    }

    void Update()
    {
        // At 15 and 60 fps this adds 0.25 per frame, and a zero velocity stays zero.
        m_bullet.Rigid2D.velocity += m_bullet.Rigid2D.velocity.normalized * Accelerate * Time.deltaTime;
    }
}
