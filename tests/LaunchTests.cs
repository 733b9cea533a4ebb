/*
 * Runs the launcher as a new player. Starting without the privacy toggle is refused, and starting
 * with it reaches the first home screen. A second run from a save shows what a returning player
 * gets back.
 */
using System.Linq;
using Xunit;
using static Play;

public class LaunchTests
{
    [Fact]
    public void New_player_needs_the_toggle_then_reaches_home_and_comes_back_with_saved_coins()
    {
        using var play = new Play();
        // The policy button opens a URL (seen as "OpenURL" in the output); the first start click
        // comes before the toggle is ticked.
        string output = play.Run("click Launcher onBtnZhengCeClick\nclick Launcher onStartClick\nwait 2\nscreen\n" + Start + "screen\n");
        var screens = Screens(output);
        // Without the toggle: no loading bar, no scene.
        Assert.True(screens[0].ContainsKey("Launcher/node_btn"));
        Assert.False(screens[0].ContainsKey("Launcher/node_bar"));
        Assert.Contains("OpenURL http", output);
        var s = screens[1];
        Assert.Equal("2K", s[Coin]);
        Assert.Equal("0", s[Dia]);
        Assert.Equal(new[] { "0", "1", "2" }, new[] { "text_lastLv", "text_curLv", "text_nextLv" }.Select(t => s[Home + "/node_lv/" + t]));
        Assert.Equal("100", s[Home + "/btn_buy/text_buyTowerCost"]);
        Assert.Equal("点击这里招募一条萌龙", s[Home + "/guide/guide_imgMask/text_guide"]);
        // Of the twelve cells, only five start open.
        Assert.Equal(5, Enumerable.Range(0, 12).Count(i => s.ContainsKey(Cell(i) + "/img_cell")));
        // Cells 5 to 11 each show their unlock price, rising from 1K to 300K.
        Assert.Equal(new[] { "1K", "3K", "8K", "20K", "50K", "120K", "300K" }, Enumerable.Range(5, 7).Select(i => s[Cell(i) + "/btn_unlock/text_unlockCost"]));

        // A returning player who finished the guide: the bar runs at once, saved coins come back.
        play.Set(("guide", 8), ("coin", new BigInt(1234)));
        screens = Screens(play.Run("screen\nwait 3\nscreen\n"));
        Assert.True(screens[0].ContainsKey("Launcher/node_bar"));
        // The saved 1234 coins come back and are formatted as 1.23K.
        Assert.Equal("1.23K", screens[1][Coin]);
        Assert.False(screens[1].ContainsKey(Home + "/guide/guide_imgMask/text_guide"));
    }
}
