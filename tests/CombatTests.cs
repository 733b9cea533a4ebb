/*
 * Runs whole play sessions through Play, imported statically: a test seeds saved values with
 * Returning or Set, runs a script of wait, click and screen lines, and checks the screens parsed
 * from the output, which map object paths to shown text, plus the raw output and values read back
 * through Saved. The waits fix each screen's time, so changing them changes what each screen must
 * show.
 */
using System.Linq;
using Xunit;
using static Play;

// Jobs 8 to 10: waves and combat, the rage buff, offline earnings.
public class CombatTests
{
    const string Enemies = Home + "/node_enemyParent/";

    /// <summary>
    /// Counts keys directly under the prefix whose next name starts with Enemy; a deeper key, such
    /// as one below an enemy, or the prefix itself, is skipped.
    /// </summary>
    static int Count(System.Collections.Generic.Dictionary<string, string> s, string under) =>
        s.Keys.Count(k => k.StartsWith(under) && k.Length > under.Length && !k.Substring(under.Length).Contains('/') && k.Substring(under.Length).StartsWith("Enemy"));

    [Fact]
    public void Dragons_win_the_waves_then_the_boss_wave_levels_the_player_up()
    {
        using var play = new Play().Returning(("cellList", Cells(3, 3, 3, 3, 3)), ("curMaxTowerLv", 3), ("coin", new BigInt(0)));
        // 3 s, then 30 screens 0.3 s apart and 42 a second apart, about 54 s in all, then the
        // reward claim and a last screen.
        string output = play.Run("wait 3\n" + string.Concat(Enumerable.Repeat("wait 0.3\nscreen\n", 30)) +
            string.Concat(Enumerable.Repeat("wait 1\nscreen\n", 42)) + $"click {Panels}PanelRound onClaimClick\nscreen\n");
        var screens = Screens(output);
        // A kill shows a coin tip of 80-119 % of the reward (20).
        var tips = screens.SelectMany(s => s.Where(p => p.Key.Contains("Tip(Clone)") && p.Key.EndsWith("/desc")).Select(p => int.Parse(p.Value.TrimStart('+')))).ToList();
        Assert.NotEmpty(tips);
        // 80 to 119 % of 20 is 16 to 23.8, so the whole-number tips lie in 16 to 23.
        Assert.All(tips, t => Assert.InRange(t, 16, 23));
        Assert.Contains(screens, s => s.ContainsKey(Panels + "PanelRound/panel/node_normal"));
        Assert.DoesNotContain("本次失败", output);
        Assert.Contains(screens, s => s.ContainsKey(Panels + "PanelBoss"));
        // The screen before the claim; the last one comes after it.
        var won = screens[screens.Count - 2];
        Assert.Equal(new[] { "1", "2", "3" }, new[] { "text_lastLv", "text_curLv", "text_nextLv" }.Select(t => won[Home + "/node_lv/" + t]));
        int reward = int.Parse(won[Panels + "PanelRound/panel/node_bossWin/text_coin"].TrimStart('x'));
        Assert.InRange(reward, 80, 120);
        Assert.Equal(int.Parse(won[Coin]) + reward, int.Parse(screens.Last()[Coin]));
        Assert.Equal("2", play.Saved()["playerLv"].ToString());
    }

    [Fact]
    public void Enemies_spawn_apart_and_one_reaching_the_end_loses_the_wave()
    {
        using var play = new Play().Returning(("cellList", Cells()));
        // Screens at 3, 5, 37 and 41 s.
        string output = play.Run("wait 3\nscreen\nwait 2\nscreen\nwait 32\nscreen\nwait 4\nscreen\n");
        var screens = Screens(output);
        Assert.Equal(1, Count(screens[0], Enemies));
        Assert.Equal(2, Count(screens[1], Enemies));
        Assert.True(screens[2].ContainsKey(Panels + "PanelRound/panel/node_normal"));
        Assert.Contains("本次失败 再来一轮", output);
        // After the loss the wave counter stays at the first wave and one enemy is out again.
        Assert.Equal("1/3", screens[3][Home + "/node_lv/text_wave"]);
        Assert.Equal(1, Count(screens[3], Enemies));
        Assert.Equal("1", play.Saved()["CanChangeWaveState"].ToString());

        // A dragon (weapon type 0) bought after the first arrival kills the other two: still lost.
        using var late = new Play().Returning(("cellList", Cells(-1, -1, -1, -1)), ("curMaxTowerLv", 20), ("coin", new BigInt(new string('9', 30))));
        output = late.Run($"wait 3\nwait 27.5\nclick {Home} OnBuyTowerClick\nwait 15\n");
        Assert.DoesNotContain("[error]", output);
        Assert.DoesNotContain("抵达次数2", output);
        Assert.Contains("本次失败 再来一轮", output);
    }

    [Fact]
    public void The_rage_buff_costs_three_diamonds_or_an_ad_and_doubles_the_fire_rate()
    {
        using var play = new Play().Returning(("cellList", Cells(1)), ("diamond", new BigInt(3)), NoWaves);
        string buff = $"click {Home} OnBuffClick\nwait 0.5\n";
        // The first buy spends the three diamonds, the second finds none and shows the tip, and
        // the ad then gives the buff without diamonds.
        var screens = Screens(play.Run("wait 3\n" + buff + $"click {Panels}PanelBuff onBuyBtnClick\nwait 1\nscreen\n" +
            buff + $"click {Panels}PanelBuff onBuyBtnClick\nscreen\nclick {Panels}PanelBuff onAdBtnClick\nwait 1\nscreen\n"));
        Assert.Equal("0", screens[0][Dia]);
        Assert.Matches("^00:(29|30)$", screens[0][Home + "/dragon_buff/text_buffTime"]);
        Assert.True(screens[0].ContainsKey(Tower(0) + "/dragonFireNode"));
        Assert.False(screens[0].ContainsKey(Panels + "PanelBuff"));
        Assert.Equal("宝石不足", screens[1][TipText]);
        Assert.Matches("^(00:59|01:00)$", screens[2][Home + "/dragon_buff/text_buffTime"]);
    }

    [Fact]
    public void Offline_earnings_pay_once_twice_or_thrice()
    {
        // 100 hours and 30 s away: 13620 weighted seconds at 1 coin a second (the dearest coin
        // dragon for highest level 9 costs 5020) with one dragon of the highest level.
        using var play = new Play().Returning(("cellList", Cells(9)), ("curMaxTowerLv", 9), NoWaves);
        // Moves the exit time 100 h 30 s back before each run, so each run finds the same time
        // away.
        string away() { play.Set(("lastExitTime", Tools.GetCurTime() - 100 * 3600 - 30)); return "wait 3\nscreen\n"; }
        long coin() => long.Parse(Newtonsoft.Json.JsonConvert.DeserializeObject<BigInt>((string)play.Saved()["coin"]).value);

        var s = Screen(play.Run(away() + $"click {Panels}PanelOutline onCloseClick\n"));
        Assert.Equal("13.62K", s[Panels + "PanelOutline/panel/text_coinCount"]);
        Assert.Equal(2000 + 13620, coin());
        // The gem choice fails with no diamonds, so only the ad pays, adding twice the sum: 2000 +
        // 13620 + 2 × 13620.
        s = Screen(play.Run(away() + $"click {Panels}PanelOutline onGemClick\nscreen\nclick {Panels}PanelOutline onAdClick\n"));
        Assert.Equal("钻石不足", s[TipText]);
        Assert.Equal(2000 + 3 * 13620, coin());
        play.Set(("diamond", new BigInt(5)));
        // With five diamonds the gem choice adds three times the sum, 3 × 13620 on top of the
        // earlier 3 × 13620, and all five diamonds go.
        play.Run(away() + $"click {Panels}PanelOutline onGemClick\n");
        Assert.Equal(2000 + 6 * 13620, coin());
        Assert.Equal("0", Newtonsoft.Json.JsonConvert.DeserializeObject<BigInt>((string)play.Saved()["diamond"]).value);
    }
}
