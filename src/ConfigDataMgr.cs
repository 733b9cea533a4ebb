/*
 * Loads game configuration from JSON text assets. init resets the cursor and the list of file
 * names, then loadConfigData reads each Resources asset config/<name> in list order. It hands the
 * text to onFileLoaded, which deserializes it with Json.NET into a public array and, for most
 * files, also fills a keyed dictionary for lookups. These arrays and dictionaries are the shared
 * state that other code reads once init returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfigDataMgr : Singleton<ConfigDataMgr>
{
    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="fileName">文件名称</param>
    /// <param name="dataStr">文件数据</param>
    private void onFileLoaded(string fileName, string dataStr)
    {
        // The cases match the exact names from initNameList; a file whose name has no case is read
        // and its data discarded.
        switch (fileName)
        {
            case "Data_BuyTowerLv":
                data_BuyTowerLvs = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_BuyTowerLv[]>(dataStr);
                for (int i = 0; i < data_BuyTowerLvs.Length; i++)
                {
                    // Dictionary.Add throws ArgumentException if two rows share a key, so key
                    // columns must be unique within each file.
                    data_BuyTowerLvDic.Add(data_BuyTowerLvs[i].lv, data_BuyTowerLvs[i]);
                }
                break;
            case "Data_EnemyInfo":
                data_EnemyInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_EnemyInfo[]>(dataStr);
                for (int i = 0; i < data_EnemyInfos.Length; i++)
                {
                    data_EnemyInfoDic.Add(data_EnemyInfos[i].id, data_EnemyInfos[i]);
                }
                break;
            case "Data_LvEnemyInfo":
                data_LvEnemyInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_LvEnemyInfo[]>(dataStr);
                for (int i = 0; i < data_LvEnemyInfos.Length; i++)
                {
                    // The key joins player level and wave with a slash, e.g. playerLv 3 and wave 2
                    // give "3/2"; lookups must build the same string.
                    data_LvEnemyInfoDic.Add(data_LvEnemyInfos[i].playerLv + "/" + data_LvEnemyInfos[i].wave, data_LvEnemyInfos[i]);
                }
                break;
            case "Data_SupplyTowerLv":
                data_SupplyTowerLvs = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_SupplyTowerLv[]>(dataStr);
                for (int i = 0; i < data_SupplyTowerLvs.Length; i++)
                {
                    data_SupplyTowerLvDic.Add(data_SupplyTowerLvs[i].lv, data_SupplyTowerLvs[i]);
                }
                break;
            case "Data_TowerInfo":
                data_TowerInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_TowerInfo[]>(dataStr);
                for (int i = 0; i < data_TowerInfos.Length; i++)
                {
                    data_TowerInfoDic.Add(data_TowerInfos[i].level, data_TowerInfos[i]);
                }
                break;
            case "Data_UnlockCell":
                // Kept only as an array, so callers scan it rather than look entries up by key.
                data_UnlockCells = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_UnlockCell[]>(dataStr);
                break;
            case "Data_LevelupGem":
                data_LevelupGems = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_LevelupGem[]>(dataStr);
                for (int i = 0; i < data_LevelupGems.Length; i++)
                {
                    // Unlike the other dictionaries, this one stores only the gem value for each
                    // level, not the whole row.
                    data_LevelupGemDic.Add(data_LevelupGems[i].level, data_LevelupGems[i].gem);
                }
                break;
            case "Data_ShopBuyType":
                data_ShopBuyTypes = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_ShopBuyType[]>(dataStr);
                break;

            case "Data_RedReward":
                data_RedRewards = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_RedReward[]>(dataStr);
                break;
        }
    }
    //所有数据
    int idx;
    ArrayList jsonNameList;
    public Data_BuyTowerLv[] data_BuyTowerLvs;
    public Data_EnemyInfo[] data_EnemyInfos;
    public Data_LvEnemyInfo[] data_LvEnemyInfos;
    public Data_SupplyTowerLv[] data_SupplyTowerLvs;
    public Data_TowerInfo[] data_TowerInfos;
    public Data_UnlockCell[] data_UnlockCells;
    public Data_RedReward[] data_RedRewards;
    public Data_LevelupGem[] data_LevelupGems;
    public Data_ShopBuyType[] data_ShopBuyTypes;

    /// <summary>
    /// Created once with the object and never cleared, so loaded rows are added to whatever entries
    /// are already present.
    /// </summary>
    public Dictionary<int, Data_BuyTowerLv> data_BuyTowerLvDic = new Dictionary<int, Data_BuyTowerLv>();
    public Dictionary<int, Data_EnemyInfo> data_EnemyInfoDic = new Dictionary<int, Data_EnemyInfo>();
    public Dictionary<string, Data_LvEnemyInfo> data_LvEnemyInfoDic = new Dictionary<string, Data_LvEnemyInfo>();
    public Dictionary<int, Data_SupplyTowerLv> data_SupplyTowerLvDic = new Dictionary<int, Data_SupplyTowerLv>();
    public Dictionary<int, Data_TowerInfo> data_TowerInfoDic = new Dictionary<int, Data_TowerInfo>();
    public Dictionary<int, int> data_LevelupGemDic = new Dictionary<int, int>();
    public Dictionary<int, Data_ShopBuyType> data_ShopBuyTypeDic = new Dictionary<int, Data_ShopBuyType>();
    /// <summary>
    /// Must run before any data field is read; it loads every file synchronously before returning.
    /// </summary>
    public void init()
    {
        initNameList();
        loadConfigData();
    }
    /// <summary>
    /// 单个的读取配置文件
    /// </summary>
    void loadConfigData()
    {
        // idx is the cursor into jsonNameList; initNameList sets it to 0.
        string name = (string)jsonNameList[idx];
        string path = "config/" + name;
        Resources.Load(path);

        // A missing asset makes the as cast yield null, and reading .text then throws
        // NullReferenceException, which stops the remaining files from loading.
        string dataStr = (Resources.Load(path) as TextAsset).text;
        onFileLoaded(name, dataStr);
        idx++;
        // Recursion acts as the loop: with the nine names below, the ninth call raises idx to 9
        // and stops.
        if (idx < jsonNameList.Count)
        {
            loadConfigData();
        }
    }

    void initNameList()
    {
        idx = 0;
        jsonNameList = new ArrayList();
        jsonNameList.Add("Data_BuyTowerLv");
        jsonNameList.Add("Data_EnemyInfo");
        jsonNameList.Add("Data_LvEnemyInfo");
        jsonNameList.Add("Data_SupplyTowerLv");
        jsonNameList.Add("Data_TowerInfo");
        jsonNameList.Add("Data_UnlockCell");
        jsonNameList.Add("Data_LevelupGem");
        jsonNameList.Add("Data_ShopBuyType");
        jsonNameList.Add("Data_RedReward");
    }
}
