using Xunit;

public class LaunchTests
{
    [Fact]
    public void New_player_needs_the_toggle_then_reaches_home_and_comes_back_with_saved_coins()
    {
        using var play = new Play();
        string first = play.Run("click Launcher onBtnZhengCeClick\nclick Launcher onStartClick\nwait 2\nscreen\n" + Play.Start + "screen\n");
        int home = first.IndexOf("SceneHome\n");
        Assert.True(home > 0, first);
        string before = first.Substring(0, home), after = first.Substring(home);
        // Without the toggle: no loading bar, no scene.
        Assert.DoesNotContain("node_bar", before);
        Assert.Equal("2K", Play.Text(after, "text_coin"));
        Assert.Equal("0", Play.Text(after, "text_dia"));
        Assert.Equal("0", Play.Text(after, "text_lastLv"));
        Assert.Equal("2", Play.Text(after, "text_nextLv"));
        Assert.Equal("100", Play.Text(after, "text_buyTowerCost"));
        Assert.Equal("点击这里招募一条萌龙", Play.Text(after, "text_guide"));
        Assert.Equal(5, after.Split("img_cell").Length - 1);
        Assert.Equal(7, after.Split("btn_unlock").Length - 1);
        Assert.Equal("1K", Play.Text(after, "text_unlockCost"));
        Assert.Contains("OpenURL http", before);

        // A returning player who finished the guide: the bar runs at once, saved coins come back.
        var prefs = System.IO.File.ReadAllText(play.Prefs);
        System.IO.File.WriteAllText(play.Prefs, prefs.Replace("\"guide\": 1", "\"guide\": 8").Replace("\"coin\": \"{\\\"value\\\":\\\"2000\\\"", "\"coin\": \"{\\\"value\\\":\\\"1234\\\""));
        string second = play.Run("screen\nwait 3\nscreen\n");
        Assert.Contains("node_bar", second.Substring(0, second.IndexOf("SceneHome")));
        Assert.Equal("1.23K", Play.Text(second, "text_coin"));
        Assert.DoesNotContain("text_guide", second.Substring(second.IndexOf("SceneHome")));
    }
}
