/// <summary>
/// 倒计时：剩余秒数及其拆分的天、时、分、秒
/// </summary>
public class TimeCount
{
    /// <summary>
    /// Plain fields with no logic; nothing here keeps the parts in step with timeStamp.
    /// </summary>
    public int timeStamp;
    public int day;
    public int hour;
    public int min;
    public int second;
}
