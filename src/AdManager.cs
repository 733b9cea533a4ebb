/// <summary>
/// Routes ad requests by GlobalConst.gameMode. showAd(string) stores the placement name in
/// UserDataMgr.adName. Outside Release it calls rewardAdCB at once; in Release it goes through the
/// private showAd(int) retry loop. rewardAdCB reads adName back to pick the reward, so the name
/// must be set before the callback runs. adState and nativeAdState report availability from the
/// game mode alone.
/// </summary>
public class AdManager
{
    public static void initBuadsdk()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    public static void loadAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    /// <summary>
    /// True only in Release mode; Develop and Test always get false.
    /// </summary>
    public static bool adState()
    {
        if (GlobalConst.gameMode != GameMode.Release)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Setting adName first matters, because rewardAdCB branches on it whether it is reached
    /// directly here or later. Example: showAd("rage") in Develop mode records video_kuangbao and
    /// broadcasts addBuff immediately.
    /// </summary>
    public static void showAd(string name)
    {
        Singleton<UserDataMgr>.Instance.adName = name;
        if (GlobalConst.gameMode == GameMode.Release)
        {
            showAd(0);
        }
        else
        {
            rewardAdCB();
        }
    }

    /// <summary>
    /// Retries while adState is false, calling loadAd before each step. Trace from 0: indexes 0 to
    /// 3 each call loadAd and recurse, so four loads happen before index 4 shows the tip and loads
    /// once more. When adState is true the method returns without further action.
    /// </summary>
    static void showAd(int index)
    {

        if (index <= 3)
        {
            if (adState() == false)
            {
                index++;
                loadAd();
                showAd(index);
            }
        }
        else
        {
            UIMgr.Instance.showTip("暂无广告");
            loadAd();
        }
    }
    public static void loadNativeAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    /// <summary>
    /// Same rule as adState: true only in Release mode.
    /// </summary>
    public static bool nativeAdState()
    {
        if (GlobalConst.gameMode != GameMode.Release)
        {
            return false;
        }
        return true;
    }

    public static void showNativeAd()
    {
        if (GlobalConst.gameMode == GameMode.Release)
        {
            if (nativeAdState() == false)
            {
                loadNativeAd();
            }
        }
    }

    public static void cleanNativeAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    public static void loadBannerAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    public static void showBannerAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    public static void reshowBannerAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    public static void hideBannerAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    public static void cleanBannerAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }
    public static void loadInterstitialAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    public static void showInterstitialAd()
    {
        switch (GlobalConst.gameMode)
        {
            case GameMode.Develop:
                break;
            case GameMode.Test:
                break;
            case GameMode.Release:
                break;
        }
    }

    /// <summary>
    /// The reward count is raised for every name, including names with no case, before the switch
    /// runs, and loadAd runs after it in all cases.
    /// </summary>
    public static void rewardAdCB()
    {
        Singleton<UserDataMgr>.Instance.onRewardAdCountChange();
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
                // Places one data_cell at adTowerLv in the first cell whose Lv is 0; the break
                // leaves the loop, so only a single cell is filled.
                for (int i = 0; i < Singleton<UserDataMgr>.Instance.cellList.Length; i++)
                {
                    if (Singleton<UserDataMgr>.Instance.cellList[i].Lv == 0)
                    {
                        Singleton<UserDataMgr>.Instance.onCellChange(new data_cell(i, Singleton<UserDataMgr>.Instance.adTowerLv), false);
                        break;
                    }
                }
                break;
            // Matching is case-sensitive, so only the exact lowercase "outline" reaches this
            // branch.
            case "outline":
                UMMgr.UMEvent("video_offline");
                EventCenter.Broadcast(EventType.onOutlineAdCB);
                break;
            case "lucky":
                UMMgr.UMEvent("video_turn");
                EventCenter.Broadcast(EventType.onLuckyAdCB);
                break;
            // The red-specific count is updated before onRedAdCB is broadcast, so listeners run
            // after both counters have changed.
            case "red":
                UMMgr.UMEvent("video_rp");
                Singleton<UserDataMgr>.Instance.onRedAdCountChange();
                EventCenter.Broadcast(EventType.onRedAdCB);
                break;
        }
        loadAd();
    }


   
}
