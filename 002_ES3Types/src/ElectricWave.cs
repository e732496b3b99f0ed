/*
 * Sets any enemy the wave collides with to the Electric error state.
 */
using UnityEngine;

public class ElectricWave : Wave
{
    protected override void OnEnemyCollide(Enemy enemy)
    {
        enemy.SetErrorState(Enemy.EErrorState.Electric);
    }
}
