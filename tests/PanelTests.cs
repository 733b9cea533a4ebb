/*
 * Exercises the panels opened from the home layer: shop, air ship, settings, lucky wheel, red
 * packet and buff. Each run's screens are checked, and some tests also check the saved prefs or
 * the request lines the host prints. Tests that need the test tools or an ad-free reward pass
 * "Develop" as the host mode. Every test but the shop and buff ones adds NoWaves so that kills
 * leave coins and diamonds unchanged. Some tests start from a save written by Returning.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Play;

// Jobs 11 to 17: the shop, the air ship, settings, the lucky wheel, the red packet, stats, sound.
public class PanelTests
{
    /// <summary>
    /// Shop items are numbered from 0; item i sells a level i + 1 dragon, as the buys below show.
    /// </summary>
    const string Shop = Panels + "PanelShop/panel/scroll/content/";

    [Fact]
    public void The_shop_shows_how_each_level_is_had_and_sells_for_coins_diamonds_or_an_ad()
    {
        // Cells 0..2 are empty and 3..4 filled, so exactly three buys fit; the highest level is 9
        // and 30 diamonds are held.
        using var play = new Play().Returning(("cellList", Cells(0, 0, 0, 1, 1)), ("curMaxTowerLv", 9), ("diamond", new BigInt(30)), NoWaves);
        var screens = Screens(play.Run("wait 3\n" + $"click {Home} OnShopClick\nwait 1\nscreen\n" +
            $"click {Shop}8 onBuyClick\nclick {Shop}0 onBuyClick\nclick {Shop}7 onBuyClick\nscreen\nclick {Shop}8 onBuyClick\nscreen\n"));
        var s = screens[0];
        Assert.Equal("100", s[Shop + "0/node_btn_buy/text_btnCost"]);             // M: coins
        Assert.True(s.ContainsKey(Shop + "0/node_btn_buy/img_coin"));
        Assert.Equal("26", s[Shop + "8/node_btn_buy/text_btnCost"]);              // G: diamonds
        Assert.True(s.ContainsKey(Shop + "8/node_btn_buy/img_gem"));
        Assert.Equal("免费", s[Shop + "7/node_btn_buy/text_btnType"]);            // AD
        Assert.Equal("未解锁", s[Shop + "9/node_btn_buy/text_btnType"]);          // U: above the highest
        s = screens[1];
        // Buys fill the empty cells in order: item 8 gives Lv.9 in cell 0, item 0 Lv.1 in cell 1,
        // item 7 Lv.8 in cell 2.
        Assert.Equal(new[] { "Lv.9", "Lv.1", "Lv.8" }, new[] { 0, 1, 2 }.Select(i => s[Lv(i)]));
        // Item 8 took 26 of the 30 diamonds and item 0 took 100 of the 2K coins; the ad item cost
        // nothing.
        Assert.Equal("4", s[Dia]);
        Assert.Equal("1.9K", s[Coin]);
        // A fourth buy with the grid full brings the full-grid tip, not the diamond tip, though 4
        // diamonds are also too few.
        Assert.Equal("位置已满，请合成或回收萌龙", screens[2][TipText]);
        play.Set(("cellList", Cells(0)));
        // With the grid emptied, 4 diamonds against the 26 price brings the diamond tip.
        Assert.Equal("宝石不足", Screen(play.Run("wait 3\n" + $"click {Home} OnShopClick\nwait 1\nclick {Shop}8 onBuyClick\nscreen\n"))[TipText]);
    }

    [Fact]
    public void The_air_ship_flies_by_and_its_panel_drops_four_dragons()
    {
        // All twelve cells open: the supply drops every 30 s leave some free for the air drops.
        using var play = new Play().Returning(NoWaves, ("cellList", Cells(new int[12])));
        string air = Home + "/airPath/Air(Clone)";
        // The ship is absent at about 75 s and present at 78 s; buying with no diamonds fails,
        // then after 80 s more the ship is back and the ad button is used.
        var screens = Screens(play.Run("wait 3\nwait 72\nscreen\nwait 3\nscreen\n" + $"click {air} onBtnClick\nwait 0.5\n" +
            $"click {Panels}PanelAir onBuyClick\nclick {Panels}PanelAir onCloseClick\nscreen\nwait 80\nscreen\n" +
            $"click {air} onBtnClick\nwait 0.5\nclick {Panels}PanelAir onAdClick\nwait 1\nscreen\nwait 4\nscreen\n"));
        Assert.False(screens[0].ContainsKey(air));
        Assert.True(screens[1].ContainsKey(air));
        Assert.Equal("宝石不足", screens[2][TipText]);
        Assert.False(screens[2].ContainsKey(Panels + "PanelAir"));
        Assert.True(screens[3].ContainsKey(air));
        // Counts the cells that show a dragon's level text.
        int Dragons(int screen) => Enumerable.Range(0, 12).Count(i => screens[screen].ContainsKey(Lv(i)));
        // The ad drop puts boxes in four cells at once.
        Assert.Equal(4, Enumerable.Range(0, 12).Count(i => screens[4].ContainsKey(Cell(i) + "/TowerBox(Clone)")));
        // Four seconds later those four boxes have become four more dragons.
        Assert.Equal(Dragons(3) + 4, Dragons(5));
    }

    [Fact]
    public void Settings_switch_and_save_sound_and_in_develop_mode_set_levels()
    {
        using var play = new Play().Returning(NoWaves);
        string p = Panels + "PanelSetting";
        // Tower level 12 is accepted; wave 61 lies outside 1..60 and "x1" is not a number, so both
        // bring the range tip.
        string output = play.Run("wait 3\n" + $"click {Home} OnSettingClick\nwait 0.5\nscreen\n" +
            $"click {p} onMusicClick\nclick {p} onAudioClick\nclick {p} onShockClick\n" +
            $"type {p}/panel/node_develop/input_tower 12\nclick {p} OnClick_Tower\ntype {p}/panel/node_develop/input_wave 61\nclick {p} OnClick_wave\nscreen\n" +
            $"type {p}/panel/node_develop/input_wave x1\nclick {p} OnClick_wave\nclick {p} onCloseClick\nwait 0.5\nclick {Home} OnShopClick\nscreen\n", "Develop");
        // Screens: 0 on opening settings, 1 after the develop inputs, 2 after the bad wave and the
        // shop click.
        var screens = Screens(output);
        Assert.True(screens[0].ContainsKey(p + "/panel/node_develop/input_tower"));
        Assert.True(screens[0].ContainsKey("SceneHome/AudioSourceManager/button"));   // effects play by name
        Assert.True(screens[0].ContainsKey("SceneHome/AudioSourceManager/BGM"));      // the music loops on
        Assert.Equal("请输入1-60的正整数", screens[1][TipText]);
        Assert.Equal("请输入1-60的正整数", screens[2][TipText]);
        Assert.False(screens[2].ContainsKey("SceneHome/AudioSourceManager/button"));  // sound off: none
        // The host logs this line when a sound is asked for while sound is switched off.
        Assert.Contains("不播放", output);
        var saved = play.Saved();
        // One click each stores 1 in all three switches; playerLv stays at the 61 from NoWaves,
        // since the 61 typed in was refused.
        Assert.Equal(new[] { "1", "1", "1", "12", "61" }, new[] { "_music", "_audio", "_shock", "curMaxTowerLv", "playerLv" }.Select(k => saved[k].ToString()));
        // Outside Develop mode the test tools are hidden; the switches come back as saved.
        var s = Screen(play.Run("wait 3\n" + $"click {Home} OnSettingClick\nwait 0.5\nclick {p} onAudioClick\nscreen\n"));
        Assert.False(s.ContainsKey(p + "/panel/node_develop"));
        Assert.False(s.ContainsKey("SceneHome/AudioSourceManager/BGM"));              // music off: not started
        // A second click on the audio switch stores 0 again.
        Assert.Equal("0", play.Saved()["_audio"].ToString());
    }

    [Fact]
    public void The_lucky_wheel_spins_five_times_a_day_for_a_red_packet_or_diamonds()
    {
        // A login day count of 1 marks a new player, whose first spin gives the red packet.
        using var play = new Play().Returning(NoWaves, ("sum_loginDayCount", 1));
        string p = Panels + "PanelLucky";
        // Each full spin is given 3.5 s to stop before the next command.
        string spin = $"click {p} onStartClick\nwait 3.5\n";
        string open = $"click {Home} onLuckyClick\nwait 0.5\n";
        // The first spin is closed while the wheel still turns.
        string output = play.Run("wait 3\n" + open + "screen\n" + $"click {p} onStartClick\nwait 1\nclick {p} onCloseClick\nwait 0.5\nscreen\n" +
            $"click {Panels}PanelRed onCloseClick2\nwait 1\n" + open + spin + spin + spin + spin + "screen\n" + $"click {p} onStartClick\nscreen\n", "Develop");
        var screens = Screens(output);
        // A fresh day offers all five spins.
        Assert.Equal("剩余次数5/5", screens[0][p + "/panel/text_count"]);
        // A new player's first spin of the day is the red packet: 0.5 yuan.
        Assert.True(screens[1].ContainsKey(Panels + "PanelRed/panel/node_red2"));
        Assert.False(screens[1].ContainsKey(p));
        // The packet's amount is saved as 50 under "red".
        Assert.Equal("50", play.Saved()["red"].ToString());
        // The closed first spin still used a turn; with the four spins after it, none are left.
        Assert.Equal("剩余次数0/5", screens[2][p + "/panel/text_count"]);
        // Four diamond slices: 5, 10 or 20 each.
        Assert.InRange(int.Parse(screens[2][Dia]), 20, 80);
        Assert.Equal(0, int.Parse(screens[2][Dia]) % 5);
        // A sixth start is refused with the used-up tip.
        Assert.Equal("今日次数已用尽", screens[3][TipText]);
        // All five spins were counted as ads for today.
        Assert.Equal("5", play.Saved()["today_luckyAdCount"].ToString());
    }

    [Fact]
    public void The_red_packet_opens_for_an_ad_and_withdrawing_under_30_shows_the_notice()
    {
        // Without coin or diamond changes from waves, only the red packet flow runs.
        using var play = new Play().Returning(NoWaves);
        string p = Panels + "PanelRed";
        string output = play.Run("wait 3\n" + $"click {Home} onRedClick\nwait 0.5\nclick {p} onTiXClick\nscreen\nclick {p} onConfirmClick\n" +
            $"click {p} onCloseClick\nwait 1\nscreen\nclick {Home} onRedClick\nwait 0.5\nscreen\nclick {p} onOpenClick\nwait 1\nscreen\n" +
            $"click {p} onCloseClick2\nwait 1\nscreen\nclick {Home} onRedClick\nwait 0.5\nclick {p} onCloseClick\nwait 1\n" +
            $"click {Home} onRedClick\nwait 0.5\nclick {p} onOpenClick\nwait 1\n", "Develop");
        var screens = Screens(output);
        var u = new UserDataMgr();
        // The withdraw tip is put together from UserDataMgr's strings around the 30.00 threshold.
        Assert.Equal(u.str_red + u.str_jin + "额达到30.00" + u.str_yuan + "方可" + u.str_ti, screens[0][p + "/panel/node_tip/text_tip_tix"]);
        Assert.True(screens[1].ContainsKey(Home + "/btn_red/img_red2"));          // kept: the button holds a packet
        Assert.True(screens[2].ContainsKey(p + "/panel/node_red1/btn_open"));
        // Each packet counts one ad and one packet paid; the stats request carries the count.
        var first = Regex.Match(output, @"rlg\.php\?device=.*&cnt=1&mm=(\d+)&num=\1\s");
        int red = int.Parse(first.Groups[1].Value);
        Assert.InRange(red, 100, 300);                                           // Data_RedReward's first row
        var second = Regex.Match(output, @"&cnt=2&mm=(\d+)&num=(\d+)");
        Assert.InRange(int.Parse(second.Groups[2].Value), 80, 200);              // and its second
        // The second request's mm is the running total: the first packet plus the second.
        Assert.Equal(red + int.Parse(second.Groups[2].Value), int.Parse(second.Groups[1].Value));
        Assert.Equal("2", play.Saved()["sum_redAdCount"].ToString());
        // The amount is shown in yuan as red / 100, so 150 would show as 1.5元.
        Assert.Equal(red / 100f + "元", screens[3][p + "/panel/node_red2/text_yuan"]);
        Assert.Contains("rlg.php?device=", output);
        Assert.Contains("请求成功--red", output);
        // Once claimed, the home button switches to its other image and shows the first packet's
        // amount.
        Assert.True(screens[4].ContainsKey(Home + "/btn_red/img_red1"));          // cleared
        Assert.Equal(red / 100f + "元", screens[4][Home + "/btn_red/text_red1"]);
    }

    [Fact]
    public void Going_to_the_background_sends_the_players_figures()
    {
        using var play = new Play().Returning(("curMaxTowerLv", 7), NoWaves);
        // Watching the buff's ad counts one ad, then pause and resume send the app to the
        // background and back.
        string output = play.Run("wait 3\n" + $"click {Home} OnBuffClick\nwait 0.5\nclick {Panels}PanelBuff onAdBtnClick\nwait 1\npause\nresume\n");
        Assert.Contains("进入后台", output);
        // The figures sent match the save: tower level 7, player level 61, wave 1, no diamonds or
        // packet money, and adv=1 for the one ad.
        Assert.Contains("ping.php?device=stand-in-device&ua=U3RhbmRJbg==&os=0&version=1.0.0&tower=7&playerlv=61&wave=1&gem=0&mm=0&adv=1&", output);
        Assert.Contains("请求成功--data", output);
        Assert.Contains("进入前台", output);
    }
}
