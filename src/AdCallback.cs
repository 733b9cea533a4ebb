/*
 * Grants the reward for a finished rewarded video. When the "audio" preference is 0 it first stops
 * audio through AudioSourceManager. It then branches on UserDataMgr.adName, records an event with
 * UMMgr.UMEvent, and either broadcasts an event or, for "shop", fills one cell.
 */
using UnityEngine;

public class AdCallback : MonoBehaviour
{
    public static void rewardAdCB()
    {
        if(PlayerPrefs.GetInt("audio") == 0)
        {
            AudioSourceManager.Instance.StopAudio(false);
        }
        switch (Singleton<UserDataMgr>.Instance.adName)
        {
            case "rage":
                UMMgr.UMEvent("video_kuangbao");
                EventCenter.Broadcast(EventType.addBuff);
                break;
            case "air":
                UMMgr.UMEvent("video_gift");
                EventCenter.Broadcast(EventType.onAirAdCB);
                break;
            case "shop":
                UMMgr.UMEvent("video_shop");
                for (int i = 0; i < Singleton<UserDataMgr>.Instance.cellList.Length; i++)
                {
                    // Only the first cell with Lv 0 gets a data_cell at adTowerLv; when no cell is
                    // empty, nothing changes.
                    if (Singleton<UserDataMgr>.Instance.cellList[i].Lv == 0)
                    {
                        Singleton<UserDataMgr>.Instance.onCellChange(new data_cell(i, Singleton<UserDataMgr>.Instance.adTowerLv), false);
                        break;
                    }
                }
                break;
            case "outLine":
                UMMgr.UMEvent("video_offline");
                EventCenter.Broadcast(EventType.onOutlineAdCB);
                break;
        }
    }
}
