// Stand-in for the Umeng analytics SDK: each call is logged, nothing is sent.
namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => UnityEngine.Debug.Log("Umeng start " + channelId);
        public static void Event(string eventId) => UnityEngine.Debug.Log("Umeng event " + eventId);
        public static void Event(string eventId, string label) => UnityEngine.Debug.Log("Umeng event " + eventId + " " + label);
    }
}
