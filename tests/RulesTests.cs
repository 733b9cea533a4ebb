/*
 * Calls the rules other tests rest on in-process, as the game calls them. These cover price
 * ratios, offline coins, red packet amounts, currency changes, buff time, the object pool and
 * panel opening. Each test first runs World.Reset, so the shared UserDataMgr singleton and the
 * scene start the same for every test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 19: the rules other jobs rest on, called as the game calls them.
[Collection("world")]
public class RulesTests
{
    readonly UserDataMgr u = UserDataMgr.Instance;

    public RulesTests() => World.Reset();

    [Fact]
    public void Tower_price_ratio_grows_7_percent_a_purchase_at_level_1_and_17_5_above()
    {
        u.towerBuyCountDic = new Dictionary<int, int>();
        // With no purchases recorded the ratio is exactly 1.
        Assert.Equal(1f, u.getTowerPriceRatio(1));
        for (int i = 0; i < 10; i++) u.onTowerBuyCountChange(1);
        u.onTowerBuyCountChange(2);
        u.onTowerBuyCountChange(2);
        // The ratio compounds and is rounded to two places: 1.07^10 = 1.967 gives 1.97 for level
        // 1, and 1.175^2 = 1.3806 gives 1.38 for level 2.
        Assert.Equal(1.97f, u.getTowerPriceRatio(1));
        Assert.Equal(1.38f, u.getTowerPriceRatio(2));
    }

    [Fact]
    public void Offline_coins_weight_each_hour_and_each_dragon()
    {
        // Rate: level 1's price 100 x 1.07^100 (867.72) = 86772, / 1000 x 0.33 = 28 coins a second.
        u.towerBuyCountDic = new Dictionary<int, int> { [1] = 100 };
        u.curMaxTowerLv = 2;
        u.cellList = Play.Cells(2, 1);   // ratio 1 + 1/2.1 (0.48)
        u.outlineTime = 5400;            // 3600 x 50/60 + 1800 x 30/60 = 3900
        u.getOutlineCoin();
        // Integer maths: 28 coins/s × 3900 weighted seconds × 148 / 100, where 148 is the 1.48
        // dragon ratio.
        Assert.Equal(new BigInt(28 * 3900 * 148 / 100), u.outlineCoin);
        u.outlineTime = 9 * 3600 + 1800; // 60 x (50+30+20+15+10+5+3+2) + 60 + 30 = 8190
        u.getOutlineCoin();
        Assert.Equal(new BigInt(28 * 8190 * 148 / 100), u.outlineCoin);
    }

    [Fact]
    public void Red_packets_pay_a_custom_amount_else_1_past_the_table_else_a_draw_from_the_row()
    {
        // A count one past the table's last row takes the past-the-table branches.
        u.sum_redAdCount = World.Config().data_RedRewards.Length + 1;
        u.customRed = 50;
        Assert.Equal(50, u.getRedByRedAdCount());
        u.customRed = 0;
        Assert.Equal(1, u.getRedByRedAdCount());
        u.sum_redAdCount = 15;
        var row = World.Config().data_RedRewards[14];
        // With count 15, 300 draws from row 14 are expected to hit every whole number from min to
        // max inclusive, and nothing else.
        var seen = Enumerable.Range(0, 300).Select(_ => u.getRedByRedAdCount()).Distinct().OrderBy(x => x);
        Assert.Equal(Enumerable.Range(row.min, row.max - row.min + 1), seen);
    }

    [Fact]
    public void Coin_and_diamond_gains_add_to_the_lifetime_totals_and_spending_floors_at_zero()
    {
        u.coin = new BigInt(100);
        u.accumulativeCoin = new BigInt(1000);
        u.diamond = new BigInt(10);
        u.accumulativeDia = new BigInt(40);
        u.onCoinChange(50);
        u.onCoinChange(-30);
        u.onDiaChange(5);
        // This change acts as −3: 10 + 5 − 3 = 12, while the lifetime total takes only the +5,
        // giving 45.
        u.onDiaChange(new BigInt("3", false));
        // Coins: 100 + 50 − 30 = 120, and only the +50 reaches the total, 1050.
        Assert.Equal(new[] { 120, 1050, 12, 45 }.Select(n => new BigInt(n)), new[] { u.coin, u.accumulativeCoin, u.diamond, u.accumulativeDia });
        // Spending more than is held leaves zero.
        u.onCoinChange(-500);
        u.onDiaChange(-500);
        Assert.Equal(new[] { 0, 0 }.Select(n => new BigInt(n)), new[] { u.coin, u.diamond });
    }

    [Fact]
    public void Buff_time_extends_a_running_buff_by_30_s_or_starts_one()
    {
        u.buffTargetTime = 0;
        u.onBuffTimeChange();
        // A new buff ends 30 s from now; the 29 allows the clock to tick between the call and the
        // check.
        Assert.InRange(u.buffTargetTime - Tools.GetCurTime(), 29, 30);
        int end = u.buffTargetTime;
        u.onBuffTimeChange();
        // A running buff is extended from its current end, not from now.
        Assert.Equal(end + 30, u.buffTargetTime);
    }

    [Fact]
    public void Pool_instantiates_when_empty_and_reuses_what_joined()
    {
        var pool = ObjectPoolSingleton.Instance;
        pool.init();
        Transform p1 = new GameObject().transform, p2 = new GameObject().transform, p3 = new GameObject().transform;
        // The pool is empty after init, so the prefab is instantiated under p1.
        var tip = pool.OutPool("Tip", p1);
        Assert.Equal("Tip(Clone)", tip.name);
        Assert.Same(p1, tip.transform.parent);
        // Joining deactivates the object and moves it under p2.
        pool.JoinPool(tip, p2);
        Assert.False(tip.activeSelf);
        Assert.Same(p2, tip.transform.parent);
        // OutPool hands back the same pooled object, active again and under p3.
        Assert.Same(tip, pool.OutPool("Tip", p3));
        Assert.True(tip.activeSelf);
        Assert.Same(p3, tip.transform.parent);
        // The pool is empty again, so a new instance is made.
        Assert.NotSame(tip, pool.OutPool("Tip", p3));
    }

    [Fact]
    public void A_panel_open_twice_is_refused_until_all_panels_are_destroyed()
    {
        Object.Instantiate(Resources.Load<GameObject>("ui/prefab/home/SceneHome"));
        var ui = UIMgr.Instance;
        ui.AddPanelByName("PanelBoss");
        ui.AddPanelByName("PanelBoss");
        Assert.Equal(1, ui.panelParent.childCount);
        // The second open is refused, so one child and one index entry remain.
        Assert.Equal(new Dictionary<string, int> { ["PanelBoss"] = 0 }, ui.openPanelIndexDic);
        ui.DestroyAllPanel();
        // Destruction takes effect only at the end of the frame, hence this call before counting
        // children.
        Player.EndOfFrame();
        Assert.Equal(0, ui.panelParent.childCount);
        ui.AddPanelByName("PanelBoss");
        Assert.Equal("PanelBoss", ui.panelParent.GetChild(0).name);
        Assert.Equal(new Dictionary<string, int> { ["PanelBoss"] = 0 }, ui.openPanelIndexDic);
    }
}
