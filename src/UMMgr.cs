/*
 * Static wrappers over the analytics SDK: one starts it, and two log named events.
 */
using Umeng;
public class UMMgr
{
    public static void UMInit()
    {
        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "umeng");
    }

    public static void UMEvent(string name)
    {
        Analytics.Event(name);
    }

    public static void UMEvent(string name, int count)
    {
        Analytics.Event(name, count.ToString());
    }
}
