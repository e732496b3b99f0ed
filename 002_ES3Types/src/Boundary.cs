/*
 * Trigger that sends every entering object carrying PoolableInfo to Factory.Destroy; objects
 * without it are ignored.
 */
using UnityEngine;
using DarkTonic.PoolBoss;

public class Boundary : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision != null && collision.transform != null && collision.gameObject.GetComponent<PoolableInfo>() != null)
        {
            Factory.Destroy(collision.transform);
        }
    }
}
