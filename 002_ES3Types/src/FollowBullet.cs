/*
 * Homing bullet: at launch it locks onto the first enemy within SearchEnemyAngle of its heading,
 * then each frame bends its velocity toward that enemy while it is alive.
 */
using UnityEngine;
using DarkTonic.PoolBoss;

public class FollowBullet : Bullet
{
    public float SearchEnemyAngle = 20;
    public float ApproachEnemySpeed = 3;

    protected Enemy m_targetEnemy;

    public override void SetBulletVelocity(Vector3 direct)
    {
        base.SetBulletVelocity(direct);

        m_targetEnemy = null;
        foreach (var enemy in MainScene.Instance.EnemyCreator.GetAllEnemies)
        {
            Vector3 enemyDirect = (enemy.transform.position - transform.position).normalized;
            if (Mathf.Abs(Vector3.SignedAngle(direct, enemyDirect, Vector3.forward)) <= SearchEnemyAngle)
            {
                m_targetEnemy = enemy;
                float zAngle = transform.rotation.eulerAngles.z;
                // Only the facing is jittered, by up to three times the search angle either way
                // (±60° at 20); Update turns from this facing, so homing shots curve in.
                transform.rotation = Quaternion.Euler(0, 0, Random.Range(zAngle - 3 * SearchEnemyAngle, zAngle + 3 * SearchEnemyAngle));
                break;
            }
        }
    }

    protected override void Update()
    {
        if (m_targetEnemy != null && m_targetEnemy.IsAlive == true)
        {
            Vector3 enemyDirect = (m_targetEnemy.transform.position - transform.position).normalized;
            // Turns part of the way each frame: ApproachEnemySpeed 3 at 60 fps gives 0.05.
            Vector3 newDirect = Vector3.Slerp(transform.up.normalized, enemyDirect, Time.deltaTime * ApproachEnemySpeed);
            base.SetBulletVelocity(newDirect);
        }
        else
        { 
            m_targetEnemy = null;
        }

        base.Update();
    }
}
