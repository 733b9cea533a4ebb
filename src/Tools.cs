/*
 * Static helpers with no shared state. They cover Base64 and JSON decoding, seconds-to-DateTime
 * conversions and countdown splitting. They also provide a point-in-polygon test, bounded normal
 * random numbers, a device-model check and a digits-only test. The time helpers measure from the
 * Unix epoch passed through ToLocalTime.
 */
using UnityEngine;
using System;
using System.Text;
using Random = UnityEngine.Random;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;

public class Tools {

	public static JObject getJsonByBase64 (string jsonStr)
	{
        byte[] bytes = Convert.FromBase64String (jsonStr);
        return JObject.Parse(Encoding.Default.GetString(bytes));
	}

	public static string getStringByBase64(string base64str)
	{
		byte[] pFileData = Convert.FromBase64String(base64str);
		return System.Text.Encoding.Default.GetString(pFileData);
	}

    public static JObject getJsonByString(string str)
    {
        return JObject.Parse(str);
    }

    public static string getBase64ByString(string str)
    {
        // Encoding.ASCII turns each non-ASCII character into '?', so only ASCII text encodes
        // faithfully.
        byte[] bytes = Encoding.ASCII.GetBytes(str);
        return Convert.ToBase64String(bytes, 0, bytes.Length);
    }

    public static DateTime ConvertLongToDateTime(Int64 timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies seconds by ten million ticks; 90 becomes 900000000
        // ticks, which is 90 seconds.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }

    public static int ConvertDateTimeToInt(DateTime time)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        TimeSpan toNow = time - dtStart;
        return (int)toNow.TotalSeconds;
    }

    //获取今日零点
    public static int GetCurDayTime()
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        DateTime now = DateTime.Now;
        // ToLocalTime treats these unspecified-kind dates as UTC, so the difference counts seconds
        // up to UTC midnight of today's local date, before the eight-hour shift.
        DateTime zeroDay = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(now.Year,now.Month,now.Day));
        TimeSpan toZeroDay = zeroDay - dtStart;
        return (int)toZeroDay.TotalSeconds - 28800;//再减8小时
    }
	//获取当前秒
	public static int GetCurTime ()
	{
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		DateTime now = DateTime.Now;
		TimeSpan toToday = now - dtStart;
		return (int)toToday.TotalSeconds;
	}

    //按时间点计算倒计时
    public static TimeCount getTimeD_value(int curTime, int endTime)
    {
        TimeCount getCount = new TimeCount();
        // 90061 seconds left splits into 1 day, 1 hour, 1 minute and 1 second.
        getCount.timeStamp = endTime - curTime;
        getCount.day = (int)Mathf.Floor(getCount.timeStamp / (3600 * 24));
        getCount.hour = (int)(Mathf.Floor(getCount.timeStamp % (3600 * 24) / 3600));
        getCount.min = (int)(Mathf.Floor(getCount.timeStamp % (3600 * 24) % 3600 / 60));
        getCount.second = (int)(Mathf.Floor(getCount.timeStamp % (3600 * 24) % 3600 % 60));
        return getCount;
    }

    //射线检查是否经过了遮罩
    public static bool CheckPointInGrap(Vector2[] points, Vector2 p)
    {
        int nCross = 0;
        int n = 0;
        for (int i = 0; i < points.Length; i++)
        {
            // n is the vertex after i and wraps to 0 on the last vertex, so each pass tests edge
            // i→n of the closed polygon.
            n = (i == points.Length - 1) ? 0 : n + 1;
            // Horizontal edges are skipped, and the half-open y range counts a vertex shared by
            // two edges only once.
            if ((points[i].y != points[n].y))
            {
                if ((p.y >= points[i].y && p.y < points[n].y) ||
                    (p.y >= points[n].y && p.y < points[i].y))
                {
                    // The edge counts only when it crosses p's horizontal line to the right of p,
                    // and an odd total means p is inside.
                    if (p.x < ((points[n].x - points[i].x)
                        * (p.y - points[i].y)
                        / (points[n].y - points[i].y) + points[i].x))
                    {
                        nCross++;
                    }
                }
            }
        }

        return nCross % 2 <= 0 ? false : true;
    }
    public static float getRandomFloat(float min, float max)
    {
        return Random.Range(min, max);
    }

    public static float Normal(float x, float miu, float sigma)
    {
        // A Gaussian density with sqrt(6.28) approximating sqrt(2π); it peaks at x equal to miu.
        return (float)(1.0 / (Mathf.Sqrt(6.28f) * sigma) * Mathf.Exp(-1.0f * (x - miu) * (x - miu) / (2 * sigma * sigma)));
    }

    public static float Random_Normal(float miu, float sigma, float min, float max)
    {
        float x;
        float dScope;
        float y;
        // Rejection sampling draws x between min and max and a height under the peak, keeping x
        // only when the height falls under the curve. Fewer draws succeed as sigma narrows or miu
        // moves away from the range.
        do
        {
            x = getRandomFloat(min, max);
            y = Normal(x, miu, sigma);
            dScope = getRandomFloat(0, Normal(miu, miu, sigma));
        } while (dScope > y);
        return x;
    }

    public static string CurrentDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    public static bool Flag_ExternScreen()
    {
        // Returns true only when the model exactly equals one of these three strings.
        if (CurrentDeviceModel().CompareTo("iPhone10,3") == 0 || CurrentDeviceModel().CompareTo("iPhone10,6") == 0 || CurrentDeviceModel().CompareTo("vivo vivo Y85A") == 0)
            return true;
        return false;
    }

    public static bool IsNumber(string s)
    {
        if (string.IsNullOrWhiteSpace(s))
        {
            return false;
        }
        // Empty and blank input is already rejected, so this accepts only non-empty all-digit
        // strings; "-5" and "1.5" give false.
        Regex regex = new Regex("^[0-9]*$");
        return regex.IsMatch(s);
    }

}
