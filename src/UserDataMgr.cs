/*
 * Holds the player's persistent state as a singleton and mirrors changes into PlayerPrefs, storing
 * BigInt amounts, the cell array and the buy-count dictionary as JSON strings. initUser must run
 * first: it measures offline seconds, seeds or loads saved data by a per-device login counter,
 * then derives the offline coin reward and the daily counters. Methods such as onCoinChange,
 * onDiaChange and onCellChange write the new value at once and broadcast an EventCenter event. The
 * offline reward multiplies a per-second rate from tower prices, credited seconds from an hourly
 * table, and a ratio over occupied cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class UserDataMgr : Singleton<UserDataMgr>
{
    public string uuid;

    public int loginCount;

    public string deviceModel;

    /// <summary>
    /// The str_ fields are filled by the constructor from characters of one literal.
    /// </summary>
    public string str_xian;

    public string str_red;

    public string str_ti;

    public string str_yuan;

    public string str_jin;

    public int red = 0;

    /// <summary>
    /// When nonzero, this overrides the amount from getRedByRedAdCount. onRedChange resets it to 0.
    /// </summary>
    public int customRed = 0;
    public int playerLv;

    //存贮努力钱
    public  BigInt coin;

    //生涯获得的金币
    public BigInt accumulativeCoin;
    //生涯获得的钻石
    public BigInt accumulativeDia;
    //存储的钻石
    public  BigInt diamond;

    //格子
    public  data_cell[] cellList = new data_cell[12];

    public  Dictionary<int, int> towerBuyCountDic = new Dictionary<int, int>();
    public  int curMaxTowerLv = 1;

    public  int curMaxWave;
    //离线收益
    public  BigInt outlineCoin = new BigInt();

    //是否有红包
    public bool haveRedBag = false;

    /// <summary>
    /// End of the buff in Tools.GetCurTime units, extended by onBuffTimeChange.
    /// </summary>
    public int buffTargetTime;

    public float buffSpeed = 1;
    public float airCdTime = 100;

    public string adName = "";
    public int adTowerLv;
    public int lastExitTime;

    /// <summary>
    /// Reward minutes credited per real offline hour for the first eight hours. Every later hour
    /// credits 1 minute; see getOutlineRewardTime.
    /// </summary>
    private int[] list = new int[] { 50, 30, 20, 15, 10, 5, 3, 2 };
    //离线时间
    public int outlineTime;

    public float EnemySpeed = 5;

    public float WeaponSpeed = 600;

    public float timeScale_game = 1;

    #region 活动和成就数值

    //累计登陆天数（已登陆天数
    public int sum_loginDayCount;
    //累计走完一次转盘（累计使用转盘次数
    public int sum_rewardAdCount;
    //累计到账x元红包
    public int sum_redAdCount = 0;
    //累计点击x次原生广告
    public int sum_nativeAdCount;
    //累计转动转盘x次（每日转盘次数 
    public int sum_turnCount;
    //累计到账红包次数（已累计次数)
    public int sum_redCount;
    //今天已转动转盘x次
    public int today_luckyAdCount ;
    //今天已到账红包金额
    public int today_redAdCount;
    //最近一次登陆的时间
    public int lastLoginDayTime;
    #endregion

    //初始化数据
    public void initUser()
    {
        uuid = SystemInfo.deviceUniqueIdentifier;
        // Computed before loading and before getOutlineCoin, which uses it. The data load must
        // also precede getOutlineCoin, since the reward reads cellList and curMaxTowerLv.
        outlineTime = getOutlineTime();
        getDeviceUrlEncode();
        //已有存贮数据的话直接调用，没有则初始化
        if (isFirstLogin())
        {
            initPlayerData();
        }
        else
        {
            getPlayerData();
        }
        getOutlineCoin();
        getDailyData();
    }

    //获取设备型号并Base64编码
    public void getDeviceUrlEncode()
    {
        deviceModel = Tools.getBase64ByString(SystemInfo.deviceModel);
    }

    private int getOutlineTime()
    {
        // GetInt returns 0 when the key is absent. On first run the current time is stored, so the
        // offline time comes out as 0.
        lastExitTime = PlayerPrefs.GetInt("lastExitTime");
        if (lastExitTime == 0)
        {
            lastExitTime = Tools.GetCurTime();
            PlayerPrefs.SetInt("lastExitTime", lastExitTime);
        }
        return Tools.GetCurTime() - lastExitTime;
    }


    //刷新最近退出的时间
    public void refreshLastExitTime()
    {
        lastExitTime = Tools.GetCurTime();
        PlayerPrefs.SetInt("lastExitTime", lastExitTime);
    }

    //是否为首次登陆（本地机器）
    private bool isFirstLogin()
    {
        // The counter is incremented and saved on every call, so this is true only on the device's
        // first run; a second call in the same session would also count.
        loginCount = PlayerPrefs.GetInt("LoginCount") + 1;
        PlayerPrefs.SetInt("LoginCount", loginCount);
        return loginCount <= 1;
    }

    //初始化新的数据
    private void initPlayerData()
    {
        Debug.Log("初始化本地数据");
        playerLv = 1;
        PlayerPrefs.SetInt("playerLv", playerLv);

        // A new player starts with 2000 coins and no diamonds; the lifetime totals are seeded with
        // the same amounts.
        coin = new BigInt(2000);
        diamond = new BigInt();

        PlayerPrefs.SetString("coin", JsonConvert.SerializeObject(coin));
        PlayerPrefs.SetString("diamond", JsonConvert.SerializeObject(diamond));

        accumulativeCoin = coin;
        accumulativeDia = diamond;

        PlayerPrefs.SetString("accumulativeCoin", JsonConvert.SerializeObject(coin));
        PlayerPrefs.SetString("accumulativeDia", JsonConvert.SerializeObject(diamond));

        for (int i = 0; i < 12; i++)
        {
            // The first five cells are empty slots (level 0); cells 5 to 11 start at -1.
            if (i < 5)
            {
                cellList[i] = new data_cell(i, 0);
            }
            else
            {
                cellList[i] = new data_cell(i,-1);
            }
        }
        PlayerPrefs.SetString("cellList", JsonConvert.SerializeObject(cellList));

        buffTargetTime = 0;
        PlayerPrefs.SetInt("buffTargetTime", buffTargetTime);
        // curMaxTowerLv still holds its field default of 1 here.
        PlayerPrefs.SetInt("curMaxTowerLv", curMaxTowerLv);

    }

    //获取已有的数据
    private void getPlayerData()
    {
        Debug.Log("获取已有本地数据");
        playerLv = PlayerPrefs.GetInt("playerLv");
        Debug.Log(PlayerPrefs.GetString("coin"));
        // Reads the keys that initPlayerData wrote on the first run.
        coin = JsonConvert.DeserializeObject<BigInt>(PlayerPrefs.GetString("coin"));
        diamond = JsonConvert.DeserializeObject<BigInt>(PlayerPrefs.GetString("diamond")) ;

        accumulativeCoin = JsonConvert.DeserializeObject<BigInt>(PlayerPrefs.GetString("accumulativeCoin"));
        accumulativeDia = JsonConvert.DeserializeObject<BigInt>(PlayerPrefs.GetString("accumulativeDia"));
        
        // The null check inside gives an empty dictionary when nothing was stored yet.
        getTowerBuyCountDic();
        cellList = JsonConvert.DeserializeObject<data_cell[]>(PlayerPrefs.GetString("cellList"));
        buffTargetTime = PlayerPrefs.GetInt("buffTargetTime");
        curMaxTowerLv = PlayerPrefs.GetInt("curMaxTowerLv");
    }

    //当玩家等级增加
    public void onPlayerLvup()
    {
        playerLv += 1;
        PlayerPrefs.SetInt("playerLv", playerLv);
        EventCenter.Broadcast(EventType.onPlayerLvChange);

        UMMgr.UMEvent("level", playerLv);
    }

    //当金币变化
    public void onCoinChange(int num)
    {
        onCoinChange(new BigInt(num));
    }

    //当金币变化
    public void onCoinChange(BigInt num)
    {
        // A gain raises both the lifetime and current totals. A loss never takes the balance below
        // zero: for example, coin 100 with num -150 leaves coin at 0.
        if (num.positiveNumber)
        {
            accumulativeCoin += num;
            PlayerPrefs.SetString("accumulativeCoin", JsonConvert.SerializeObject(accumulativeCoin));
            coin += num;
        }
        else
        {
            if (coin >= num.getOpposite())
            {
                coin += num;
            }
            else
            {
                coin = new BigInt();
            }
        }

        PlayerPrefs.SetString("coin", JsonConvert.SerializeObject(coin));
        EventCenter.Broadcast(EventType.onCoinChange);
    }

    //当钻石数量改变
    public void onDiaChange(int num)
    {
        onDiaChange(new BigInt(num));
    }

    //当钻石数量改变
    public  void onDiaChange(BigInt num)
    {
        // Same rules as onCoinChange, applied to diamonds and the lifetime diamond total.
        if (num.positiveNumber)
        {
            accumulativeDia += num;

            PlayerPrefs.SetString("accumulativeDia", JsonConvert.SerializeObject(accumulativeDia));
            diamond += num;
        }
        else
        {
            if (diamond >= num.getOpposite())
            {
                diamond += num;
            }
            else
            {
                diamond = new BigInt();
            }
        }

        PlayerPrefs.SetString("diamond", JsonConvert.SerializeObject(diamond));

        EventCenter.Broadcast(EventType.onDiaChange);
    }

    //当格子数据改变
    public  void onCellChange(data_cell cell,bool isbox=false)
    {
        // Overwrites the slot by the cell's own Index, saves and broadcasts. refreshMaxTowerLv may
        // then raise curMaxTowerLv and open the level-up view.
        cellList[cell.Index] = cell;
        PlayerPrefs.SetString("cellList", JsonConvert.SerializeObject(cellList));
        EventCenter.Broadcast(EventType.onCellChange, cellList[cell.Index], isbox);
        refreshMaxTowerLv(cell);
    }


    //检查是不是更新塔的Lv
    public void refreshMaxTowerLv(data_cell data)
    {
        if (data.Lv > curMaxTowerLv)
        {
            curMaxTowerLv = data.Lv;
            LayerHome.Instance.OpenLevelup();
            PlayerPrefs.SetInt("curMaxTowerLv", data.Lv);
        }
    }

    //保存格子链表
    public  void saveCellList()
    {
        PlayerPrefs.SetString("cellList", JsonConvert.SerializeObject(cellList));
    }

    //获取所有空格子
    public  int[] getNullCellList()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < cellList.Length; i++)
        {
            if (cellList[i].Lv == 0)
                list.Add(cellList[i].Index);
        }
        return list.ToArray();
    }

    //当格子数据改变
    public  void onCellChange(data_cell cell1, data_cell cell2,bool isbox=false)
    {
        // Merge: equal levels move one level up into cell2's slot and empty cell1. For example,
        // two level-3 towers in slots 2 and 7 leave slot 7 at level 4 and slot 2 at 0. Unequal
        // levels leave the array unchanged, yet both cells are still saved and broadcast. This
        // overload does not call refreshMaxTowerLv.
        if(cell1.Lv == cell2.Lv)
        {
            cellList[cell2.Index] = new data_cell(cell2.Index, cell2.Lv + 1);
            cellList[cell1.Index] = new data_cell(cell1.Index, 0);
        }

        PlayerPrefs.SetString("cellList", JsonConvert.SerializeObject(cellList));
        EventCenter.Broadcast(EventType.onCellChange, cellList[cell2.Index],isbox);
        EventCenter.Broadcast(EventType.onCellChange, cellList[cell1.Index],isbox);
    }

    //塔购买次数发生改变
    public void onTowerBuyCountChange(int index)
    {
        int curCount = 0;
        // TryGetValue leaves curCount at 0 on a miss, so a new entry starts at 1.
        if (towerBuyCountDic.TryGetValue(index, out curCount))
        {
            towerBuyCountDic[index] = curCount+1;
        }
        else
        {
            towerBuyCountDic.Add(index, curCount + 1);
        }
        PlayerPrefs.SetString("towerBuyCountDic", JsonConvert.SerializeObject(towerBuyCountDic));
        EventCenter.Broadcast(EventType.onTowerBuyCountChange, index);
    }

    //获取塔购买次数的字典
    public void getTowerBuyCountDic()
    {
        towerBuyCountDic = JsonConvert.DeserializeObject<Dictionary<int, int>>(PlayerPrefs.GetString("towerBuyCountDic"));
        if (towerBuyCountDic == null)
        {
            towerBuyCountDic = new Dictionary<int, int>();
        }
    }

    //获取塔的购买次数
    public int getTowerBuyCount(int index)
    {
        int result = 0;
        towerBuyCountDic.TryGetValue(index, out result);
        return result;
    }

    //获取塔购买价格增加倍率
    public float getTowerPriceRatio(int index)
    {
        // Each purchase multiplies the price by 1.07 for tower index 1 and by 1.175 for any other,
        // rounded to two decimals. For example, 3 buys of tower 2 give 1.175³ ≈ 1.622, which
        // rounds to 1.62.
        if(index == 1)
        {
            return (float)Math.Round(Math.Pow(1.07f, getTowerBuyCount(index)), 2);
        }
        else
        {
            return (float)Math.Round(Math.Pow(1.175f, getTowerBuyCount(index)), 2);
        }
    }

    //刷新buff的结束时间
    public void onBuffTimeChange()
    {
        // While the buff is active, 30 is added to its end. Otherwise it restarts 30 from now, so
        // unused remaining time is never lost.
        if(buffTargetTime > Tools.GetCurTime())
        {
            buffTargetTime += 30;
        }
        else
        {
            buffTargetTime = Tools.GetCurTime() + 30;
        }
        PlayerPrefs.SetInt("buffTargetTime", buffTargetTime);
    }

    //获取塔的购买价格
    public BigInt getBuyPrice(Data_TowerInfo data)
    {
        // The tower's level serves as the buy-count key.
        return data.getPrice() * Singleton<UserDataMgr>.Instance.getTowerPriceRatio(data.level);
    }

    //获取离线收益
    public void getOutlineCoin()
    {
        // Coins per second × credited seconds × occupancy ratio.
        outlineCoin = getRewardBySecond() * getOutlineRewardTime()* getOutLineRewardRatio();
    }

    /// <summary>
    /// 获取每秒钟离线获益金币数
    /// </summary>
    /// <returns></returns>
    private BigInt getRewardBySecond()
    {
        // For example, a top price of 10000 gives 10000 / 1000 × 0.33 = 3.3 coins per second.
        return getMaxCostTower() / 1000 * 0.33f;
    }

    /// <summary>
    /// 离线加成系数
    /// </summary>
    /// <returns></returns>
    private float getOutLineRewardRatio()
    {
        float result = 0;
        for (int i = 0; i < UserDataMgr.Instance.cellList.Length; i++)
        {
            if (UserDataMgr.Instance.cellList[i].Lv > 0)
            {
                // Each occupied cell adds 1/2.1^(levels below the max), rounded to two decimals:
                // the max level adds 1, one below adds 0.48, and two below adds 0.23. Math.Max
                // keeps the exponent at 0 or above.
                result +=(float) Math.Round(1 / Math.Pow(2.1f, Math.Max(0, UserDataMgr.Instance.curMaxTowerLv - UserDataMgr.Instance.cellList[i].Lv)),2);
            }
        }

        return result;
    }

    /// <summary>
    /// 每种时间得到的离线收益
    /// </summary>
    /// <returns></returns>
    private int getOutlineRewardTime()
    {
        // Splits offline seconds into whole hours and leftover seconds.
        int time = UserDataMgr.Instance.outlineTime / 3600;
        int tempOutlineTime = UserDataMgr.Instance.outlineTime % 3600;
        int result = 0;
        for (int i = 0; i < time; i++)
        {
            if (i < list.Length)
            {
                // Table minutes converted to seconds. For example, 1.5 hours offline gives 3000
                // here for the first hour.
                result += list[i] * 60;
            }
            else
            {
                result += 60;
            }
        }

        int endTime = 0;
        if (time < list.Length)
        {
            // The partial hour earns pro rata at the next hour's rate. Continuing the example, a
            // remainder of 1800 s at rate 30 gives 900, for a total of 3900.
            endTime = (int)(((float)list[time] / 60) * tempOutlineTime);
        }
        else
        {
            endTime = (int)((1f / 60) * tempOutlineTime);
        }
        return result + endTime;
    }

    /// <summary>
    /// Starts from the first tower's price at index 1's ratio, then keeps the largest price×ratio
    /// among levels 1 to curMaxTowerLv whose type is "M".
    /// </summary>
    private BigInt getMaxCostTower()
    {
        BigInt resultPrice = ConfigDataMgr.Instance.data_TowerInfos[0].getPrice() * Singleton<UserDataMgr>.Instance.getTowerPriceRatio(1);
        BigInt tempResultPrice = new BigInt();

        Data_ShopBuyType curBuyType = ConfigDataMgr.Instance.data_ShopBuyTypes[UserDataMgr.Instance.curMaxTowerLv - 1];
        for (int i = 1; i <= UserDataMgr.Instance.curMaxTowerLv ; i++)
        {
            string getType = refreshGetType(ConfigDataMgr.Instance.data_TowerInfos[i -1]);
            if (getType == "M")
            {
                //基础价格*购买价格增加倍数
                tempResultPrice = ConfigDataMgr.Instance.data_TowerInfos[i - 1].getPrice() * Singleton<UserDataMgr>.Instance.getTowerPriceRatio(i);
                resultPrice = resultPrice > tempResultPrice ? resultPrice : tempResultPrice;
            }
        }

        return resultPrice;
    }

    //检查塔名是否发生改变
    private string refreshGetType(Data_TowerInfo data)
    {
        // Levels above the current max get "U" and levels more than 8 below get "M". Otherwise the
        // type is read from the shop row for curMaxTowerLv, in the column for the distance below
        // max. For example, max 10 and level 7 give Max_3.
        string towerType = "M";
        Data_ShopBuyType curBuyType = ConfigDataMgr.Instance.data_ShopBuyTypes[UserDataMgr.Instance.curMaxTowerLv - 1];
        if (data.level > UserDataMgr.Instance.curMaxTowerLv)
        {
            towerType = "U";
        }
        else if (data.level < UserDataMgr.Instance.curMaxTowerLv - 8)
        {
            towerType = "M";
        }
        else
        {
            switch (UserDataMgr.Instance.curMaxTowerLv - data.level)
            {
                case 0:
                    towerType = curBuyType.Max;
                    break;
                case 1:
                    towerType = curBuyType.Max_1;
                    break;
                case 2:
                    towerType = curBuyType.Max_2;
                    break;
                case 3:
                    towerType = curBuyType.Max_3;
                    break;
                case 4:
                    towerType = curBuyType.Max_4;
                    break;
                case 5:
                    towerType = curBuyType.Max_5;
                    break;
                case 6:
                    towerType = curBuyType.Max_6;
                    break;
                case 7:
                    towerType = curBuyType.Max_7;
                    break;
                case 8:
                    towerType = curBuyType.Max_8;
                    break;
            }
        }
        return towerType;
    }


    #region 红包相关

    //当红包数量增加
    /// <summary>
    /// 主红包
    /// </summary>
    /// <param name="value"> 元*100  </param>
    public void onRedChange(int value)
    {
        // Fires only on the call that crosses 2800: for example, red 2700 plus 150 sets
        // today_redAdCount to 10.
        if (red < 2800 && red + value >= 2800)
        {
            today_redAdCount = 10;
            PlayerPrefs.SetInt("today_redAdCount", today_redAdCount);
        }
        red += value;
        PlayerPrefs.SetInt("red", red);
        customRed = 0;
    }

    //当广告次数改变
    public void onRedAdCountChange()
    {
        sum_redAdCount++;
        PlayerPrefs.SetInt("sum_redAdCount", sum_redAdCount);
    }

    //当领取奖励次数改变（转动转盘次数
    public void onRewardAdCountChange()
    {
        sum_rewardAdCount++;
        PlayerPrefs.SetInt("sum_rewardAdCount", sum_rewardAdCount);
    }

    //当原生广告次数改变
    public void onNativeAdCountChange()
    {
        sum_nativeAdCount++;
        PlayerPrefs.SetInt("sum_nativeAdCount", sum_nativeAdCount);
    }

    //当转盘使用次数改变
    public void onTodayLuckyCountChange()
    {
        today_luckyAdCount++;
        PlayerPrefs.SetInt("today_luckyAdCount", today_luckyAdCount);

        // Each spin raises both the daily and the lifetime counters.
        sum_turnCount++;
        PlayerPrefs.SetInt("sum_turnCount", sum_turnCount);
    }

    //当获取红包钱数改变
    public void onRedCountChange()
    {
        sum_redCount ++;
        PlayerPrefs.SetInt("sum_redCount", sum_redCount);
    }
    #endregion

    //获取Datetime动作记录
    public void getDailyData()
    {
        // red and the lifetime counters load on every start. The daily counters load only when the
        // day has not changed.
        red = PlayerPrefs.GetInt("red");

        lastLoginDayTime = PlayerPrefs.GetInt("lastLoginDayTime");
        sum_loginDayCount = PlayerPrefs.GetInt("sum_loginDayCount");
        sum_rewardAdCount = PlayerPrefs.GetInt("sum_rewardAdCount");
        sum_redAdCount = PlayerPrefs.GetInt("sum_redAdCount");
        sum_turnCount = PlayerPrefs.GetInt("sum_turnCount");
        sum_nativeAdCount = PlayerPrefs.GetInt("sum_nativeAdCount");
        sum_redCount = PlayerPrefs.GetInt("sum_redCount");

        //每天的首次登陆
        if (Tools.GetCurDayTime() > lastLoginDayTime)
        {
            Debug.Log("当日首次登陆");
            lastLoginDayTime = Tools.GetCurDayTime();
            PlayerPrefs.SetInt("lastLoginDayTime", lastLoginDayTime);

            sum_loginDayCount ++;
            PlayerPrefs.SetInt("sum_loginDayCount", sum_loginDayCount);

            today_luckyAdCount = 0;
            PlayerPrefs.SetInt("today_luckyAdCount", today_luckyAdCount);
            today_redAdCount = 0;
            PlayerPrefs.SetInt("today_redAdCount", today_redAdCount);
        }
        else
        {
            Debug.Log("当日非首次登陆");
            today_luckyAdCount = PlayerPrefs.GetInt("today_luckyAdCount");
            today_redAdCount = PlayerPrefs.GetInt("today_redAdCount");
        }
    }

    //根据红包广告次数获取红包的数量
    /// <summary>
    /// 结果是元*100
    /// </summary>
    /// <returns></returns>
    public int getRedByRedAdCount()
    {
        // Priority runs customRed first, then a fixed 1 once sum_redAdCount exceeds the table
        // length, otherwise a random amount from row sum_redAdCount - 1. For example, a count of 3
        // reads row 2.
        int result = 0;
        if (customRed != 0)
        {
            result = customRed;
        }
        else if (sum_redAdCount > ConfigDataMgr.Instance.data_RedRewards.Length)
        {
            result = 1;
        }
        else
        {
            Data_RedReward data = ConfigDataMgr.Instance.data_RedRewards[sum_redAdCount -1];
            // The int overload of Random.Range excludes its max, so the +1 makes data.max
            // reachable.
            result = UnityEngine.Random.Range(data.min, data.max + 1);
        }
        return result;
    }

    public UserDataMgr()
    {
        // Each field is built from characters picked by index from the same literal.
        str_xian = "提红现包元金"[2] + "" + "提红现包元金"[5];
        str_red = "提红现包元金"[1] + "" + "提红现包元金"[3];
        str_ti = "提红现包元金"[0] + "" + "提红现包元金"[2];
        str_yuan = "" + "提红现包元金"[4];
        str_jin = "" + "提红现包元金"[5];

    }
}
