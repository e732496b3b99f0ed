/*
 * Trigger that sends every object on the bullet layer to Factory.Destroy; objects on other layers
 * pass through.
 */
using UnityEngine;

public class BulletBoundary : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision != null && collision.transform != null)
        {
            if (collision.gameObject.layer == CommonValue.Layer_Bullet)
            {
                Factory.Destroy(collision.transform);
            }
        }
    }
}
