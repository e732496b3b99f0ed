/*
 * Explosion that spawns EnemyCount copies of the named enemy at its position. Each gets an added
 * StraightMover and heads outward in an evenly spaced direction from a random start angle.
 */
using UnityEngine;

public class EnemyExplosion : Explosion
{
    public string EnemyName;
    public int EnemyCount = 3;

    protected override void OnTrigger()
    {
        float randomAngle = Random.Range(-180f, 180f);
        float delta = 360.0f / EnemyCount;
        for(int i=0; i < EnemyCount; i++)
        {
            CreateAnEnemy(EnemyName, randomAngle + i * delta);
        }
    }


    private Enemy CreateAnEnemy(string enemyName, float angle)
    {
        Enemy enemy = Factory.Instantiate(
            enemyName, transform.position,
            Quaternion.identity, MainScene.Instance.LayerSetting.BulletLayer).GetComponent<Enemy>();
        var mover = enemy.gameObject.AddComponent<StraightMover>();
        mover.StraightMoveDirect = Quaternion.Euler(0, 0, angle) * Vector3.right.normalized;
        // Setting the enemy's up axis to the move direction makes it face where it travels.
        enemy.transform.up = mover.StraightMoveDirect;

        return enemy;
    }
}
