/*
 * Base for bosses: after normal enemy removal, it tells the enemy creator that a boss died when
 * the current stage ends on a boss kill.
 */
using UnityEngine;
using DarkTonic.PoolBoss;

public abstract class Boss : Enemy
{
    protected override void DestroyByFactory()
    {
        base.DestroyByFactory();
        // 보스를 잡으면 바로 스테이지 클리어가 되도록 함
        if (MainScene.Instance.CurrentStageSetting != null && MainScene.Instance.CurrentStageSetting.IsOverAfterKillBoss == true)
        {
            MainScene.Instance.EnemyCreator.BossDie();
        }
    }
}
