/*
 * Drives the home grid through the out-of-process Play host. Each test writes a save and sends
 * click, drag, wait and screen commands. It then reads the captured screens as maps from object
 * path to shown text. Most tests start from Returning, which finishes the guide, and add NoWaves
 * so that no enemy kills change the coin counts being checked. The prices and payouts asserted
 * here follow from the 2K starting coins and each step traced below.
 */
using System.Linq;
using Xunit;
using static Play;

// Jobs 2 to 7: the home screen's grid, as a player runs them from the launcher.
public class HomeTests
{
    /// <summary>
    /// One press of the home layer's buy button; tests repeat it to buy several dragons.
    /// </summary>
    const string Buy = "click " + Home + " OnBuyTowerClick\n";

    [Fact]
    public void Buying_takes_coins_fills_the_first_empty_cell_and_raises_the_price()
    {
        using var play = new Play().Returning(NoWaves);
        // The first "wait 3" lets the launcher's loading bar finish before any click reaches the
        // home layer.
        var screens = Screens(play.Run("wait 3\n" + Buy + "screen\n" + Buy + "screen\n"));
        var s = screens[0];
        // The first dragon costs 100, so the starting 2K drops to 1.9K.
        Assert.Equal("1.9K", s[Coin]);
        Assert.Equal("Lv.1", s[Lv(0)]);
        Assert.Equal("Lv.1", s[Tower(0) + "/text_lv"]);
        // After one purchase the price is 100 × 1.07 = 107; a second purchase squares the ratio,
        // giving 114.
        Assert.Equal("107", s[Home + "/btn_buy/text_buyTowerCost"]);
        Assert.Equal("114", screens[1][Home + "/btn_buy/text_buyTowerCost"]);   // 100 × round(1.07², 2)

        play.Set(("coin", new BigInt(50)));
        // 50 coins cannot pay the current price, so the tip shows and nothing is bought.
        Assert.Equal("金币不足", Screen(play.Run("wait 3\n" + Buy + "screen\n"))[TipText]);
        // All five open cells are full, so the buy is refused for space even with 5000 coins, and
        // the coin text stays at 5K.
        play.Set(("coin", new BigInt(5000)), ("cellList", Cells(1, 1, 1, 1, 1)));
        s = Screen(play.Run("wait 3\n" + Buy + "screen\n"));
        Assert.Equal("位置已满，请合成或回收萌龙", s[TipText]);
        Assert.Equal("5K", s[Coin]);
        // A save without the highest level offers level 1 and still shows the grid.
        play.Set(("curMaxTowerLv", 0));
        Assert.True(Screen(play.Run("wait 3\nscreen\n")).ContainsKey(Tower(0)));
    }

    [Fact]
    public void Dragging_moves_merges_swaps_and_sells()
    {
        // Open cells 0..4 start at levels 1, 1, 3, 3 and empty, with 3 as the saved highest level.
        using var play = new Play().Returning(("cellList", Cells(1, 1, 3, 3, 0)), ("curMaxTowerLv", 3), NoWaves);
        string output = play.Run("wait 3\n" +
            $"drag {Tower(0)} -\nscreen\n" +           // dropped over nothing: back to its cell
            $"drag {Tower(0)} {Cell(4)}/img_cell\n" +   // move onto an empty cell
            $"drag {Tower(1)} {Tower(4)}\n" +           // same level: merge to 2
            $"drag {Tower(4)} {Tower(2)}\n" +           // other level: swap
            $"drag {Tower(2)} {Home}/btn_delete\n" +    // sell level 2 (price 220) for 176
            $"drag {Tower(3)} {Home}/btn_delete\nscreen\n" + // the highest level is kept
            $"wait 1\ndrag {Tower(3)} {Tower(4)}\nscreen\n");  // a new highest level
        // Screen 0 follows the drag over nothing, screen 1 the two sells, screen 2 the final
        // merge.
        var screens = Screens(output);
        Assert.True(screens[0].ContainsKey(Tower(0)));
        Assert.False(screens[0].ContainsKey(Cell(1) + "/selectNode"));
        var refused = screens[1];
        Assert.Equal("最高等级的萌龙可不想被卖掉", refused[TipText]);
        Assert.Equal("Lv.3", refused[Lv(3)]);
        Assert.False(refused.ContainsKey(Tower(2)));
        var s = screens[2];
        // Selling the level-2 dragon adds 176 to the 2K held: 2176, shown as 2.18K.
        Assert.Equal("2.18K", s[Coin]);
        Assert.Equal("Lv.4", s[Lv(4)]);
        // Trace: cell 0 moves to 4, cell 1 merges into it (level 2), that swaps with cell 2's
        // level 3, cell 2's level 2 is sold, then cell 3's level 3 merges into cell 4, leaving
        // cells 0 to 3 empty.
        Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.False(s.ContainsKey(Tower(i)), "cell " + i));
        Assert.Equal("等级4", s[Panels + "PanelNewHero/panel/text_level"]);
        // The new highest level is written to the prefs file, not only shown.
        Assert.Contains("\"curMaxTowerLv\": 4", System.IO.File.ReadAllText(play.Prefs));
    }

    [Fact]
    public void Unlocking_a_cell_costs_its_price_or_tips()
    {
        using var play = new Play().Returning(NoWaves);
        // Cell 5 costs 1K, leaving 1K of the 2K; cell 6 costs 3K, so its unlock is refused with
        // the coin tip.
        var s = Screen(play.Run("wait 3\n" + $"click {Cell(5)} onUnlockClick\nclick {Cell(6)} onUnlockClick\nscreen\n"));
        Assert.Equal("1K", s[Coin]);
        Assert.True(s.ContainsKey(Cell(5) + "/img_cell"));
        Assert.False(s.ContainsKey(Cell(5) + "/btn_unlock"));
        Assert.True(s.ContainsKey(Cell(6) + "/btn_unlock"));
        Assert.Equal("金币不足", s[TipText]);
    }

    [Fact]
    public void The_guide_runs_eight_steps_and_is_not_shown_again()
    {
        using var play = new Play();
        string guide = Home + "/guide/guide_imgMask/text_guide";
        // A fresh player from the launcher, so the guide starts at its first step; each screen
        // between steps reads the guide text.
        string output = play.Run(Start + "screen\n" + Buy + Buy + "screen\n" +
            $"drag {Tower(1)} {Tower(0)}\nwait 1\nclick {Panels}PanelNewHero onClaimClick\nwait 1\nscreen\n" +
            // At step 5 a supply drop's level-1 dragon, in whichever cell it landed, is sold.
            "wait 35\n" + string.Concat(new[] { 1, 2, 3, 4 }.Select(i => $"drag {Tower(i)} {Home}/btn_delete\n")) + "screen\n" +
            $"drag {Tower(0)} {Cell(3)}/img_cell\n" + Buy + "screen\n" + Buy + "screen\n");
        var screens = Screens(output);
        // Screen 3, taken after the sells, is skipped; the other first four screens show the guide
        // texts in step order.
        Assert.Equal(new[] { "点击这里招募一条萌龙", "拖动到这里合成一条新萌龙", "移动萌龙来抵御怪物", "招募更多萌龙并抵御怪物来袭" },
            screens.Where((s, i) => i != 3).Take(4).Select(s => s[guide]));
        // After the sells only the merged dragon in cell 0 remains on the grid.
        Assert.Equal(new[] { Tower(0) }, screens[3].Keys.Where(k => k.EndsWith("Tower(Clone)")));
        Assert.False(screens[5].ContainsKey(guide));
        Assert.Equal("Lv.2", screens[5][Lv(3)]);
        // After the last buy the guide's saved step is 8, the value that stops it from showing
        // again.
        Assert.Equal("8", play.Saved()["guide"].ToString());
        Assert.False(Screen(play.Run("wait 3\nscreen\n")).ContainsKey(guide));
    }

    [Fact]
    public void Supply_drops_land_in_an_empty_cell_and_open_into_a_dragon()
    {
        using var play = new Play().Returning(("cellList", Cells(1, 1, 1, 1, 0)));
        // Screens fall at about 29, 32 and 35.5 seconds in: no box yet, a box in the one free
        // cell, then the box opened into a level-1 dragon.
        var screens = Screens(play.Run("wait 3\nwait 26\nscreen\nwait 3\nscreen\nwait 3.5\nscreen\n"));
        Assert.False(screens[0].ContainsKey(Cell(4) + "/TowerBox(Clone)"));
        Assert.True(screens[1].ContainsKey(Cell(4) + "/TowerBox(Clone)"));
        Assert.False(screens[2].ContainsKey(Cell(4) + "/TowerBox(Clone)"));
        Assert.Equal("Lv.1", screens[2][Lv(4)]);
    }

    [Fact]
    public void Air_drops_wait_for_a_free_cell()
    {
        // Every open cell is full, and the 3 diamonds are just enough for one air drop.
        using var play = new Play().Returning(("cellList", Cells(1, 1, 1, 1, 1)), ("curMaxTowerLv", 2), ("diamond", new BigInt(3)));
        var screens = Screens(play.Run("wait 3\n" + $"click {Home} OnAirClick\nwait 1\nclick {Panels}PanelAir onBuyClick\nwait 1\nscreen\n" +
            $"drag {Tower(0)} {Home}/btn_delete\nwait 0.2\nscreen\nwait 4\nscreen\n"));
        // The air drop takes all 3 diamonds and its panel closes, even though no cell is free yet.
        Assert.Equal("0", screens[0][Dia]);
        Assert.False(screens[0].ContainsKey(Panels + "PanelAir"));
        // Selling cell 0's dragon frees the cell, and 0.2 s later the waiting box sits there; it
        // opens into a Lv.1 within 4 s.
        Assert.True(screens[1].ContainsKey(Cell(0) + "/TowerBox(Clone)"));
        Assert.Equal("Lv.1", screens[2][Lv(0)]);
    }

    [Fact]
    public void The_new_dragon_panel_pays_on_claim_and_nothing_on_close()
    {
        // Cells 0..2 hold levels 1, 1 and 2, so the first merge makes a new level 2 and the second
        // a new level 3.
        using var play = new Play().Returning(("cellList", Cells(1, 1, 2)), NoWaves);
        var screens = Screens(play.Run("wait 3\n" + $"drag {Tower(1)} {Tower(0)}\nwait 0.5\nscreen\nclick {Panels}PanelNewHero onClaimClick\nwait 0.1\nscreen\nwait 2\n" +
            $"drag {Tower(2)} {Tower(0)}\nwait 0.5\nclick {Panels}PanelNewHero onCloseClick\nwait 2\nscreen\n"));
        var panel = Panels + "PanelNewHero/panel/";
        Assert.Equal("寒冰萌龙", screens[0][panel + "text_name"]);
        Assert.Equal("x114", screens[0][panel + "node_coin/text_coin"]);
        Assert.Equal("x5", screens[0][panel + "node_dia/text_dia"]);
        // Claiming pays the panel's 114 coins and 5 diamonds: 2000 + 114 = 2114, shown as 2.11K.
        Assert.Equal("2.11K", screens[1][Coin]);
        Assert.Equal("5", screens[1][Dia]);
        Assert.Contains(screens[1].Keys, k => k.EndsWith("AnimCoin(Clone)"));
        Assert.Contains(screens[1].Keys, k => k.EndsWith("AnimGem(Clone)"));
        // The second merge reaches level 3, but closing its panel pays nothing, so coins stay at
        // 2.11K.
        Assert.Equal("Lv.3", screens[2][Lv(0)]);
        Assert.Equal("2.11K", screens[2][Coin]);
        Assert.False(screens[2].ContainsKey(Panels + "PanelNewHero"));
    }
}
