/*
 * Builds one enemy on a home layer whose waves are switched off, hits it with each debuff in turn
 * and checks the shown hp, the walk animation and movement as frames run, then kills it and checks
 * the coin paid.
 */
using DragonBones;
using UnityEngine;
using Xunit;

// Job 8's hits: Enemy.changeHp with the debuffs a dragon's skill gives.
[Collection("world")]
public class EnemyTests
{
    [Fact]
    public void Crit_doubles_a_hit_slow_and_stun_wear_off_and_a_kill_pays_80_to_119_percent()
    {
        World.Reset();
        var u = UserDataMgr.Instance;
        u.coin = new BigInt(0);
        u.accumulativeCoin = new BigInt(0);
        // The home layer the enemy reads its path and tip parent from, without its Start or waves.
        var home = Object.Instantiate(Resources.Load<GameObject>("ui/prefab/home/LayerHome")).GetComponent<LayerHome>();
        home.enabled = false;
        Object.Destroy(home.GetComponentInChildren<EnemyGenerator>());
        // Lets the pending Destroy take effect before the enemy is made.
        Player.EndOfFrame();
        var enemy = Object.Instantiate(Resources.Load<GameObject>("ui/prefab/game/Enemy")).GetComponent<Enemy>();
        enemy.init(World.Config().data_EnemyInfoDic[1], 0);   // hp 30, reward 20
        enemy.posLsit = new[] { World.Rect(0, 0).transform, World.Rect(5000, 0).transform };
        var walk = enemy.dragonNode.GetChild(0).GetComponent<UnityArmatureComponent>().animation;

        enemy.changeHp(new BigInt(5), Debuff.crit);
        // A crit doubles 5 to 10: 30 - 10 = 20.
        Assert.Equal("血量20", enemy.text_hp.text);
        enemy.changeHp(new BigInt(1), Debuff.slowDown);
        Assert.Equal("freeze", walk.lastAnimationName);
        enemy.changeHp(new BigInt(1), Debuff.faint);
        Assert.True(enemy.dragon_faint.gameObject.activeSelf);
        Assert.Equal(0, walk.timeScale);
        float x = enemy.transform.position.x;
        // The stun lasts more than 0.5 s and no more than 1 s of run time.
        Player.Run(0.5f);
        Assert.Equal(x, enemy.transform.position.x);           // stunned: it stands
        Player.Run(0.5f);
        Assert.Equal("walk", walk.lastAnimationName);
        Assert.False(enemy.dragon_faint.gameObject.activeSelf);
        Assert.True(enemy.transform.position.x > x);            // and walks again

        enemy.changeHp(new BigInt(100));
        Assert.True(enemy.m_isDead);
        // A reward of 20 at 80 to 119 % gives 16 to 23 coins, counted from the zero set above.
        Assert.InRange(int.Parse(u.coin.value), 16, 23);
    }
}
