/*
 * Checks static Tools helpers: time-stamp conversion, countdown splitting, point-in-polygon,
 * clamped normal draws, digit checks and base64. The class shares the "world" collection because
 * Random_Normal draws from UnityEngine.Random.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Tools shares UnityEngine.Random with the world's tests.
[Collection("world")]
public class ToolsTests
{
    [Fact]
    public void Time_stamps_round_trip_and_a_countdown_splits_into_days_hours_minutes_seconds()
    {
        Assert.Equal(1600000000, Tools.ConvertDateTimeToInt(Tools.ConvertLongToDateTime(1600000000)));
        // Stamps are seconds: 60 apart gives one minute.
        Assert.Equal(TimeSpan.FromMinutes(1), Tools.ConvertLongToDateTime(60) - Tools.ConvertLongToDateTime(0));
        var t = Tools.getTimeD_value(0, 90061);
        // 90061 = 86400 + 3600 + 60 + 1, so one day, hour, minute and second.
        Assert.Equal((90061, 1, 1, 1, 1), (t.timeStamp, t.day, t.hour, t.min, t.second));
    }

    [Fact]
    public void Point_in_polygon_and_normal_draws_stay_in_range()
    {
        var square = new[] { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10), new Vector2(0, 10) };
        Assert.True(Tools.CheckPointInGrap(square, new Vector2(5, 5)));
        Assert.False(Tools.CheckPointInGrap(square, new Vector2(15, 5)));
        // An empty polygon contains no point.
        Assert.False(Tools.CheckPointInGrap(new Vector2[0], new Vector2(5, 5)));
        // Each of 1000 draws stays within the bounds 3 and 6.
        Assert.All(Enumerable.Range(0, 1000).Select(_ => Tools.Random_Normal(5, 1, 3, 6)), x => Assert.InRange(x, 3f, 6f));
    }

    [Fact]
    public void IsNumber_takes_digits_only_and_base64_round_trips()
    {
        Assert.True(Tools.IsNumber("123"));
        // Empty, blank, signed, decimal and lettered strings are all refused.
        Assert.All(new[] { "", " ", "-1", "1.5", "12a" }, s => Assert.False(Tools.IsNumber(s), s));
        Assert.Equal("YWJj", Tools.getBase64ByString("abc"));
        Assert.Equal("Model 7,1", Tools.getStringByBase64(Tools.getBase64ByString("Model 7,1")));
    }
}
