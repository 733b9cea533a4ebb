using DG.Tweening;
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LayerHome : LayerBase
{
    #region init        
    private static LayerHome _instance;
    [Space]
    [Header("game")]
    public Transform node_cellParent;
    public Transform node_bullectParent;
    public Transform node_enemyParent;
    public Transform[] posList;
    public Transform[] airTransList;
    public Image guide_eventMask, guide_imgMask;
    public Text text_guide;

    [Space]
    [Header("UI")]
    public Transform btn_img_buy, btn_img_red;
    public GameObject btn_red, btn_lucky;
    public Image img_red1, img_red2;
    public Text text_red1, text_red2;
    private Vector3[] airPosList;
    public Image img_coin, img_gem;
    public Text text_coin, text_dia, text_buyTowerCost, text_buffTime;
    public UnityArmatureComponent dragon_delete, dragon_buff;
    //切换图片图层
    public Sprite[] maskImgList;
    public Text text_lastLv, text_curLv, text_nextLv, text_wave;
    public Image img_jiantou1, img_jiantou2;
    public Sprite[] spriteList, bullectSpriteList;
    //购买按钮龙的图片
    public Image img_buyBtn_tower;
    public Transform airParent;

    private Data_TowerInfo data_buyTower;
    public Data_TowerInfo data_supplyTower;

    public Transform node_red_anim, node_hand;
    float supplyTimer;
    private int factoryIndex;
    float buffTimer = 1;
    public RewardAnim rewardAnim;
    private Dictionary<int, int> nodeLvDic = new Dictionary<int, int>();
    bool canRefreshWave = true;
    BigInt buyTowerPrice;

    List<Data_TowerInfo> data_AirTowerWaitList = new List<Data_TowerInfo>();    //随机等待列表
    Queue<Data_TowerInfo> data_AirTowerWaitQueue = new Queue<Data_TowerInfo>(); //生成等待队列

    public static LayerHome Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LayerHome>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        Debug.Log(Screen.width / 750f);
        _instance = this;
        registerEvent();
        nodecellPosList = new List<Vector3>();
        if (GlobalConst.gameMode == GameMode.Normal)
        {
            btn_lucky.SetActive(false);
            btn_red.SetActive(false);
        }
    }
    private void OnDestroy()
    {
        removeEvent();
    }
    void registerEvent()
    {
        EventCenter.AddListener(EventType.onCoinChange, onCoinChange);
        EventCenter.AddListener(EventType.onDiaChange, onDiaChange);
        EventCenter.AddListener(EventType.onPlayerLvChange, onPlayerLvChange);
        EventCenter.AddListener<int>(EventType.onTowerBuyCountChange, onTowerBuyCountChange);
    }
    void removeEvent()
    {
        EventCenter.RemoveListener(EventType.onCoinChange, onCoinChange);
        EventCenter.RemoveListener(EventType.onDiaChange, onDiaChange);
        EventCenter.RemoveListener(EventType.onPlayerLvChange, onPlayerLvChange);
        EventCenter.RemoveListener<int>(EventType.onTowerBuyCountChange, onTowerBuyCountChange);
    }
    private void Start()
    {
        AudioSourceManager.Instance.PlayAudio("BGM", 0);
        onPlayerLvChange();
        initNodeCell();
        onCoinChange();
        onDiaChange();
        showBuyBtnGuide();
        showNodeLvAnim();
        initAirPosList();
        InvokeRepeating("supplyTowerCyclical", 30, 30);
        InvokeRepeating("refreshAdState", 5, 5);
        rewardAnim = UIMgr.Instance.panelMask.Find("RewardAnim").GetComponent<RewardAnim>();
        getMaxWaveInfo();
        Invoke("checkOutLine", 1f);
        checkGuide();
        initBullectPool();
        loadAd();
        onRedBtnChange();
        showBuffAnim(2);
        UMMgr.UMInit();
    }

    void loadAd()
    {
        AdManager.loadAd();
        AdManager.loadNativeAd();
        AdManager.loadInterstitialAd();
        AdManager.loadBannerAd();
    }

    void initBullectPool()
    {
        ObjectPoolSingleton.Instance.initPool("Bullect", Instance.node_bullectParent, 10);
    }

    void initAirPosList()
    {
        airPosList = new Vector3[airTransList.Length];
        for (int i = 0; i < airTransList.Length; i++)
        {
            airPosList[i] = airTransList[i].localPosition;
        }
    }

    bool redPlaying = false;

    void playRedAnim(Transform trs)
    {
        if (!redPlaying)
        {
            redPlaying = true;
            Sequence sequence = DOTween.Sequence();
            node_red_anim.DOKill();
            node_red_anim.localPosition = trs.localPosition;
            node_red_anim.gameObject.SetActive(true);
            node_red_anim.localScale = Vector3.zero;
            sequence.Append(node_red_anim.DOLocalMove(Vector3.zero, 0.3f));
            sequence.Insert(0, node_red_anim.DOScale(Vector3.one, 0.3f));
            sequence.AppendInterval(0.1f);
            sequence.Append(node_red_anim.DOMove(img_red1.transform.position, 0.4f));
            sequence.Insert(0.4f, node_red_anim.DOScale(new Vector3(0.2f, 0.2f), 0.4f));
            sequence.AppendCallback(() =>
            {
                node_red_anim.gameObject.SetActive(false);
                node_red_anim.localScale = Vector3.zero;
                redPlaying = false;
            });
        }
    }

    void showNodeLvAnim()
    {
        img_jiantou1.transform.DOBlendableLocalMoveBy(new Vector3(252, 0), 5).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        img_jiantou2.transform.DOBlendableLocalMoveBy(new Vector3(252, 0), 5).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }
    void onCoinChange()
    {
        text_coin.text = Singleton<UserDataMgr>.Instance.coin.value.getStr2();
    }
    void onDiaChange()
    {
        text_dia.text = Singleton<UserDataMgr>.Instance.diamond.value.getStr2();
    }
    /// <summary>
    /// 初始化cell
    /// </summary>
    void initNodeCell()
    {
        for (int i = 0; i < Singleton<UserDataMgr>.Instance.cellList.Length; i++)
        {
            GameObject obj = ObjectPoolSingleton.Instance.OutPool("NodeCell", node_cellParent);
            obj.transform.SetParent(node_cellParent.GetChild(Singleton<UserDataMgr>.Instance.cellList.Length - 1 - i).transform);
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<NodeCell>().init(Singleton<UserDataMgr>.Instance.cellList[i]);
            obj.transform.SetAsFirstSibling();
            nodecellPosList.Add(obj.transform.parent.localPosition);
        }
    }

    void getSameCell()
    {
        if (!haveSameCell)
        {
            sameCellList = IsSameWithForeach(Singleton<UserDataMgr>.Instance.cellList);
            if (sameCellList[0] != sameCellList[1])
            {
                haveSameCell = true;
                sameCell_timer = 0;
            }
        }
    }

    public void hechengSame()
    {
        haveSameCell = false;
        sameCell_timer = 0;
        isShowSameGuide = false;
        hideHandGuide();
    }


    int[] sameCellList = new int[2];

    /// <summary>
    /// 返回数组内重复元素
    /// </summary>
    /// <param name="arr">待重复数组.</param>
    /// <returns></returns>
    int[] IsSameWithForeach(data_cell[] arr)
    {
        int[] repeat = new int[2];
        for (int i = 0; i < arr.Length - 1; i++)
        {
            for (int j = i + 1; j < arr.Length; j++)
            {
                if (arr[i].Lv == arr[j].Lv && arr[i].Lv >= 1 && arr[j].Lv >= 1)
                {
                    repeat[0] = i;
                    repeat[1] = j;
                    return repeat;
                }
            }
        }
        return repeat;
    }




    public void onRedBtnChange()
    {
        img_red1.gameObject.SetActive(!Singleton<UserDataMgr>.Instance.haveRedBag);
        img_red2.gameObject.SetActive(Singleton<UserDataMgr>.Instance.haveRedBag);
        text_red1.gameObject.SetActive(!Singleton<UserDataMgr>.Instance.haveRedBag);
        text_red1.text = Singleton<UserDataMgr>.Instance.red / 100f + Singleton<UserDataMgr>.Instance.str_yuan;
        text_red2.gameObject.SetActive(Singleton<UserDataMgr>.Instance.haveRedBag);
    }

    void refreshAdState()
    {
        if (!AdManager.adState())
            AdManager.loadAd();
    }

    void checkOutLine()
    {
        if (guideIndex > 7 && Singleton<UserDataMgr>.Instance.outlineTime >= 60 && Singleton<UserDataMgr>.Instance.outlineCoin > 0 && !showedOutLine)
        {
            Debug.Log("离线时间" + Singleton<UserDataMgr>.Instance.outlineTime + "秒");
            UIMgr.Instance.AddPanelByName("PanelOutline", 2);
            showedOutLine = true;
        }
        else
            showedOutLine = true;
    }
    bool showedOutLine = false;

    void Update()
    {
        airUpdate();
        if (Instance.guideIndex > 7 && !isShowSameGuide && haveSameCell)
        {
            sameCell_timer += Time.deltaTime;
            if (sameCell_timer >= 30)
            {
                isShowSameGuide = true;
                showHandGuide(nodecellPosList[sameCellList[0]], nodecellPosList[sameCellList[1]]);
            }
        }

        if (img_jiantou1.transform.localPosition.x >= 252)
        {
            img_jiantou1.transform.localPosition = new Vector3(-252, 0);
        }
        if (img_jiantou2.transform.localPosition.x >= 252)
        {
            img_jiantou2.transform.localPosition = new Vector3(-252, 0);
        }

        buffTimer -= Time.deltaTime;
        if (buffTimer <= 0)
        {
            buffTimer = 0.5f;
            if (Singleton<UserDataMgr>.Instance.buffTargetTime > Tools.GetCurTime())
            {
                if (Singleton<UserDataMgr>.Instance.buffSpeed != 2)
                {
                    Singleton<UserDataMgr>.Instance.buffSpeed = 2;
                    EventCenter.Broadcast<bool>(EventType.onFire, true);
                }
                buffTime = Singleton<UserDataMgr>.Instance.buffTargetTime - Tools.GetCurTime();
                min = (buffTime / 60) >= 10 ? (buffTime / 60) + "" : "0" + (buffTime / 60);
                second = (buffTime % 60) >= 10 ? (buffTime % 60) + "" : "0" + (buffTime % 60);
                text_buffTime.text = min + ":" + second;
            }
            else
            {
                if (Singleton<UserDataMgr>.Instance.buffSpeed != 1)
                {
                    Singleton<UserDataMgr>.Instance.buffSpeed = 1;
                    EventCenter.Broadcast<bool>(EventType.onFire, false);
                }
                if (text_buffTime.text != "")
                    text_buffTime.text = "";
            }
            Singleton<UserDataMgr>.Instance.refreshLastExitTime();
            if (Instance.guideIndex > 7)
            {
                getSameCell();
            }
        }
    }

    private int buffTime;
    string min = "00";
    string second = "00";
    #endregion

    #region 刷新节点信息

    /// <summary>
    /// 玩家等级改变
    /// </summary>
    void onPlayerLvChange()
    {
        refreshBuyBtnShow();
        refreshSupplyTowerData();
        refreshNodeLvShow();
    }

    /// <summary>
    /// 刷新购买按钮状态
    /// </summary>
    void refreshBuyBtnShow()
    {
        Data_BuyTowerLv data;
        //购买按钮刷新
        if (Singleton<ConfigDataMgr>.Instance.data_BuyTowerLvDic.TryGetValue(Singleton<UserDataMgr>.Instance.curMaxTowerLv, out data))
        {
            data_buyTower = Singleton<ConfigDataMgr>.Instance.data_TowerInfos[data.towerLv - 1];
        }
        else
        {
            data_buyTower = Singleton<ConfigDataMgr>.Instance.data_TowerInfos[0];
        }
        buyTowerPrice = data_buyTower.getPrice() * Singleton<UserDataMgr>.Instance.getTowerPriceRatio(data_buyTower.level);
        text_buyTowerCost.text = buyTowerPrice.getStr2();
        if (data_buyTower.level <= 60)
        {
            img_buyBtn_tower.overrideSprite = spriteList[data_buyTower.level - 1];
            img_buyBtn_tower.SetNativeSize();
            img_buyBtn_tower.transform.localScale = new Vector3(.4f, .4f);
        }
    }

    /// <summary>
    /// 刷新空投箱等级
    /// </summary>
    void refreshSupplyTowerData()
    {
        Data_SupplyTowerLv data;
        if (Singleton<ConfigDataMgr>.Instance.data_SupplyTowerLvDic.TryGetValue(Singleton<UserDataMgr>.Instance.curMaxTowerLv, out data))
        {
            int level = Random.Range(0, 100) >= 50 ? data.tower1 : data.tower2 == 0 ? data.tower1 : data.tower2;
            data_supplyTower = Singleton<ConfigDataMgr>.Instance.data_TowerInfos[level - 1];
            return;
        }
        data_supplyTower = Singleton<ConfigDataMgr>.Instance.data_TowerInfos[0];
    }

    /// <summary>
    /// 刷新节点等级显示
    /// </summary>
    void refreshNodeLvShow()
    {
        text_lastLv.text = (Singleton<UserDataMgr>.Instance.playerLv - 1).ToString();
        text_curLv.text = Singleton<UserDataMgr>.Instance.playerLv.ToString();
        text_nextLv.text = (Singleton<UserDataMgr>.Instance.playerLv + 1).ToString();
    }

    /// <summary>
    /// 刷新节点波数等信息
    /// </summary>
    /// <param name="maxWave"></param>
    /// <param name="curWave"></param>
    public void refreshNodeLvWaveShow(int maxWave, int curWave)
    {
        text_wave.text = curWave + "/" + maxWave;
    }
    #region 空投箱
    /// <summary>
    /// 生成周期性触发空投事件
    /// </summary>
    public void supplyTowerCyclical()
    {
        int[] nullIndex = Singleton<UserDataMgr>.Instance.getNullCellList();
        if (nullIndex == null || nullIndex.Length == 0)
        {
            //无空位等待
            return;
        }
        int index = nullIndex.OrderBy(t => System.Guid.NewGuid()).Take(1).ToArray()[0];
        EventCenter.Broadcast<data_cell>(EventType.onCellAirDrop, new data_cell(index, data_supplyTower.level));
        refreshSupplyTowerData();
    }

    /// <summary>
    /// 生成周期飞艇空投事件
    /// </summary>
    public void airSupplyTowerCyclical()
    {
        int[] nullIndex = Singleton<UserDataMgr>.Instance.getNullCellList();
        if (nullIndex == null)
        {
            //棋盘已满 加入等待队列
            data_AirTowerWaitQueue.Enqueue(data_supplyTower);
        }
        else
        {
            if (nullIndex.Length == 0)
            {
                //棋盘已满 加入等待队列
                data_AirTowerWaitQueue.Enqueue(data_supplyTower);
            }
            else
            {
                int index = nullIndex.OrderBy(t => System.Guid.NewGuid()).Take(1).ToArray()[0];
                EventCenter.Broadcast<data_cell>(EventType.onCellAirDrop, new data_cell(index, data_supplyTower.level));
            }
        }
        refreshSupplyTowerData();
    }

    /// <summary>
    /// 生成等待的空投事件
    /// </summary>
    public void spawnWaitAirBox()
    {
        if (data_AirTowerWaitQueue.Count <= 0)
        {//无等待空投
            return;
        }
        int[] nullIndex = Singleton<UserDataMgr>.Instance.getNullCellList();
        if (nullIndex == null || nullIndex.Length == 0)
        {
            //无空位等待
            return;
        }
        else
        {
            int index = nullIndex.OrderBy(t => System.Guid.NewGuid()).Take(1).ToArray()[0];
            var data_Tower = data_AirTowerWaitQueue.Dequeue();
            EventCenter.Broadcast<data_cell>(EventType.onCellAirDrop, new data_cell(index, data_Tower.level));
        }
        refreshSupplyTowerData();
    }
    #endregion
    #region 刷新事件
    /// <summary>
    /// 购买次数改变的事件
    /// </summary>
    void onTowerBuyCountChange(int index)
    {
        if (index == data_buyTower.level)
        {
            buyTowerPrice = data_buyTower.getPrice() * Singleton<UserDataMgr>.Instance.getTowerPriceRatio(data_buyTower.level);
            text_buyTowerCost.text = buyTowerPrice.getStr2();
        }
    }

    #endregion
    #endregion
    #region 刷新飞艇
    void airUpdate()
    {
        Singleton<UserDataMgr>.Instance.airCdTime -= Time.deltaTime;
        if (Singleton<UserDataMgr>.Instance.airCdTime <= 25 && Singleton<UserDataMgr>.Instance.airCdTime > 0)
        {
            if (!isFlying)
            {
                isFlying = true;
                showAir();
                Singleton<UserDataMgr>.Instance.airCdTime = 100;
            }
        }
        else if (Singleton<UserDataMgr>.Instance.airCdTime <= 0)
        {
            Singleton<UserDataMgr>.Instance.airCdTime = 100;
        }
    }

    public void showAir()
    {
        Invoke("playAirAudio", 3);
        fly = Instantiate(Resources.Load("ui/prefab/game/Air")) as GameObject;
        fly.transform.SetParent(airParent);
        fly.transform.localPosition = airPosList[0];
        fly.transform.localRotation = Quaternion.Euler(0, 0, 0);
        fly.transform.localScale = Vector3.one;
        fly.transform.DOLocalPath(airPosList, 25, PathType.CatmullRom, PathMode.TopDown2D, 10, null).SetEase(Ease.Linear).
            OnWaypointChange(OnWayPointChangeCallBack).
            OnComplete(() =>
            {
                isFlying = false;
                stopAirAudio();
                Singleton<UserDataMgr>.Instance.airCdTime = 100;
                Destroy(fly);
            });
    }
    bool isFlying = false;
    GameObject fly;
    void playAirAudio()
    {
        AudioSourceManager.Instance.PlayAudio("wurenji", 0, false);
    }
    public void stopAirAudio()
    {
        AudioSourceManager.Instance.DeleteAudio("wurenji");
    }
    void OnWayPointChangeCallBack(int point)
    {
    }
    public void onDragonDeletePlay()
    {
        AudioSourceManager.Instance.PlayAudio("delete", 1, false);
        dragon_delete.gameObject.SetActive(true);
        dragon_delete.animation.Play("Sprite", 1);
    }
    #endregion
    #region 引导  
    //引导步骤，8为结束
    public int guideIndex;

    void checkGuide()
    {
        if (PlayerPrefs.GetInt("guide") != 0)
        {
            guide_imgMask.gameObject.SetActive(false);
            guide_eventMask.gameObject.SetActive(false);
            guideIndex = 8;
            PlayerPrefs.SetInt("guide", guideIndex);
        }
        else
        {
            guide_imgMask.gameObject.SetActive(true);
            guide_eventMask.gameObject.SetActive(true);
            //开启引导
            onGuideIndexAdd();
        }
    }

    void onGuideIndexChange()
    {
        switch (guideIndex)
        {
            case 1:
                text_guide.text = "点击这里招募一条萌龙";
                showBuyBtnGuide();
                break;
            case 2:
                text_guide.text = "再点一次";
                showBuyBtnGuide();
                break;
            case 6:
                rewardAnim.hideHandGuide();
                text_guide.text = "招募更多萌龙并抵御怪物来袭";
                showBuyBtnGuide();
                break;
            case 7:
                text_guide.text = "招募更多萌龙并抵御怪物来袭";
                showBuyBtnGuide();
                break;
            case 3:
                text_guide.text = "拖动到这里合成一条新萌龙";
                rewardAnim.showHandGuide(nodecellPosList[1], nodecellPosList[0]);
                showNode2Guide();
                break;
            case 4:
                rewardAnim.hideHandGuide();
                showClaimNewHeroGuide();
                EnemyGenerator.Instance.refreshWaveInfo();
                break;
            case 5:
                text_guide.text = "移动萌龙来抵御怪物";
                rewardAnim.showHandGuide(nodecellPosList[0], nodecellPosList[3]);
                showNode1Guide();
                break;
            case 8:
                hideGuide();
                break;
        }
    }

    public void onGuideIndexAdd()
    {
        Debug.Log("引导第" + guideIndex + "步");
        guideIndex++;
        onGuideIndexChange();
        PlayerPrefs.SetInt("guide", guideIndex);
    }
    #endregion
    List<Vector3> nodecellPosList = new List<Vector3>();
    #region 狂暴相关

    public void showBuffAnim(int state)
    {
        dragon_buff.animation.Play(state.ToString(), -1);
    }
    #endregion
    #region button
    public void spawnRed(Transform trs)
    {
        if (GlobalConst.gameMode != GameMode.Release)
        {
            return;
        }
        if (Singleton<UserDataMgr>.Instance.red >= 2800 && Singleton<UserDataMgr>.Instance.today_redAdCount >= 10)
        {
            return;
        }
        if (Singleton<UserDataMgr>.Instance.red < 2980)
        {
            if (Singleton<UserDataMgr>.Instance.haveRedBag)
            {
                playRedAnim(trs);
            }
            else
                UIMgr.Instance.AddPanelByName("PanelRed", 1, () =>
                  {
                      UIMgr.Instance.panelParent.GetComponentInChildren<PanelRed>().init(0);
                  });
        }
    }
    /// <summary>
    /// 指向手
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="targetPos"></param>
    public void showHandGuide(Vector3 startPos, Vector3 targetPos)
    {
        node_hand.DOKill();
        node_hand.gameObject.SetActive(true);
        node_hand.localPosition = startPos;
        node_hand.DOLocalMove(targetPos, 2).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
    }
    bool isShowSameGuide = false;
    float sameCell_timer = 0;
    bool haveSameCell = false;
    public void hideHandGuide()
    {
        node_hand.gameObject.SetActive(false);
        node_hand.DOKill();
    }

    public void OnSettingClick()
    {
        AudioSourceManager.Instance.PlayAudio("button", 1, false);
        UIMgr.Instance.AddPanelByName("PanelSetting", 2, () =>
        {
        });
    }
    public void onLuckyClick()
    {
        AudioSourceManager.Instance.PlayAudio("button", 1, false);
        UIMgr.Instance.AddPanelByName("PanelLucky", 0, () =>
        {
        });
    }
    /// <summary>
    /// 红包按钮
    /// </summary>
    public void onRedClick()
    {
        AudioSourceManager.Instance.PlayAudio("button", 1, false);
        if (Singleton<UserDataMgr>.Instance.haveRedBag)
        {
            UIMgr.Instance.AddPanelByName("PanelRed", 1, () => { UIMgr.Instance.panelParent.GetComponentInChildren<PanelRed>().init(0); });
        }
        else
        {
            UIMgr.Instance.AddPanelByName("PanelRed", 1, () => { UIMgr.Instance.panelParent.GetComponentInChildren<PanelRed>().init(1); });
        }
    }
    public void OnAirClick()
    {
        isFlying = false;
        if (fly != null)
            Destroy(fly);
        AudioSourceManager.Instance.PlayAudio("button", 1, false);
        UIMgr.Instance.AddPanelByName("PanelAir", 2);
    }
    public void onDeleteClick()
    {
        AudioSourceManager.Instance.PlayAudio("button", 1, false);
        UIMgr.Instance.showTip("将不需要的萌⻰拖到这⾥卖掉");
    }
    /// <summary>
    /// 购买按钮
    /// </summary>
    public void OnBuyTowerClick()
    {
        AudioSourceManager.Instance.PlayAudio("button", 1, false);
        if (guideIndex <= 7)
        {
            onGuideIndexAdd();
        }
        if (Singleton<UserDataMgr>.Instance.coin >= data_buyTower.getPrice() * Singleton<UserDataMgr>.Instance.getTowerPriceRatio(data_buyTower.level))
        {
            for (int i = 0; i < Singleton<UserDataMgr>.Instance.cellList.Length; i++)
            {
                if (Singleton<UserDataMgr>.Instance.cellList[i].Lv == 0)
                {
                    Singleton<UserDataMgr>.Instance.cellList[i] = new data_cell(i, data_buyTower.level);
                    Singleton<UserDataMgr>.Instance.onCellChange(Singleton<UserDataMgr>.Instance.cellList[i]);
                    Singleton<UserDataMgr>.Instance.onCoinChange(BigIntExpand.getOpposite(buyTowerPrice));
                    Singleton<UserDataMgr>.Instance.onTowerBuyCountChange(data_buyTower.level);
                    return;
                }
            }
            UIMgr.Instance.showTip("位置已满，请合成或回收萌龙");
        }
        else
        {
            UIMgr.Instance.showTip("金币不足");
        }
    }

    /// <summary>
    /// 商店按钮
    /// </summary>
    public void OnShopClick()
    {
        AudioSourceManager.Instance.PlayAudio("button", 1, false);

        UIMgr.Instance.AddPanelByName("PanelShop", 2);
    }
    /// <summary>
    /// tower buff按钮
    /// </summary>
    public void OnBuffClick()
    {
        AudioSourceManager.Instance.PlayAudio("button", 1, false);
        UIMgr.Instance.AddPanelByName("PanelBuff", 2);
    }
    public void OpenLevelup()
    {
        UIMgr.Instance.AddPanelByName("PanelNewHero", 2);
    }
    #endregion
    #region 引导
    public void showBuyBtnGuide()
    {
        guide_eventMask.overrideSprite = null;
        guide_imgMask.overrideSprite = maskImgList[0];
        guide_eventMask.rectTransform.sizeDelta = new Vector2(350, 130);
        guide_imgMask.SetNativeSize();
        guide_imgMask.transform.localRotation = Quaternion.Euler(0, 0, 0);
        guide_eventMask.transform.localRotation = Quaternion.Euler(0, 0, 0);
        guide_eventMask.transform.position = btn_img_buy.position;
        guide_imgMask.transform.position = btn_img_buy.position;
    }
    public void showNode2Guide()
    {
        guide_eventMask.overrideSprite = null;
        guide_imgMask.overrideSprite = maskImgList[1];
        guide_eventMask.rectTransform.sizeDelta = new Vector2(240, 100);
        guide_imgMask.SetNativeSize();
        guide_eventMask.transform.localRotation = Quaternion.Euler(0, 0, 35);
        guide_eventMask.transform.localPosition = new Vector2(116, -40);
        guide_imgMask.transform.localPosition = new Vector2(124, -50);
    }
    public void showNode1Guide()
    {
        guide_eventMask.overrideSprite = null;
        guide_imgMask.overrideSprite = maskImgList[1];
        guide_eventMask.rectTransform.sizeDelta = new Vector2(100, 240);
        guide_imgMask.SetNativeSize();
        guide_imgMask.transform.localRotation = Quaternion.Euler(0, 0, 0);
        guide_eventMask.transform.localRotation = Quaternion.Euler(0, 0, 55);
        guide_eventMask.transform.localPosition = new Vector2(6, -50);
        guide_imgMask.transform.localPosition = new Vector2(0, -50);
    }
    public void showClaimNewHeroGuide()
    {
    }
    public void hideGuide()
    {
        guide_eventMask.gameObject.SetActive(false);
        guide_imgMask.gameObject.SetActive(false);
    }
    #endregion
    #region 轮询
    void OnApplicationPause(bool focus)
    {
        if (focus)
        {
            Debug.Log("进入后台");
            pollingData();
        }
        else
        {
            Debug.Log("进入前台");
        }
    }
    public void pollingData()
    {
        StartCoroutine("SendRequest_Data");
    }
    public void pollingRed(int curReward)
    {
        StartCoroutine("SendRequest_Red", curReward + "");
    }

    IEnumerator SendRequest_Data()
    {
        string deviceModel = SystemInfo.deviceUniqueIdentifier; //设备id	
        int os = 0;//	操作系统
#if UNITY_IOS || UNITY_IPHONE
        os = 0;
#elif UNITY_ANDROID
os = 1;
#endif
        string device = Singleton<UserDataMgr>.Instance.deviceModel; //设备型号	iphone7p
        string version = GlobalConst.Version; //	版本
        int tower = Singleton<UserDataMgr>.Instance.curMaxTowerLv; //	最高购买等级	
        int playerlv = Singleton<UserDataMgr>.Instance.playerLv; //	玩家等级	
        int wave = Singleton<UserDataMgr>.Instance.curMaxWave; //	最高通过关卡
        string gem = Singleton<UserDataMgr>.Instance.diamond.getStr2();//	钻石数量（弃）	
        int mm = Singleton<UserDataMgr>.Instance.red; //红包余额	
        int adv = Singleton<UserDataMgr>.Instance.sum_rewardAdCount; //视频次数（总）
        int adi = Singleton<UserDataMgr>.Instance.sum_nativeAdCount; //原生次数
        int turn = Singleton<UserDataMgr>.Instance.sum_turnCount; //总次数

        string url = "https://stats.example/game/ping.php?device=" + deviceModel + "&ua=" + device + "&os=" + os + "&version=" + version + "&tower=" + tower + "&playerlv=" + playerlv + "&wave=" + wave + "&gem=" + gem + "&mm=" + mm + "&adv=" + adv + "&adi=" + adi + "&turn=" + turn;
        UnityEngine.Networking.UnityWebRequest webRequest = new UnityEngine.Networking.UnityWebRequest(url);
        webRequest.timeout = 5;
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            Debug.LogError(webRequest.error);
        }
        else
            Debug.Log("请求成功--data");
    }
    IEnumerator SendRequest_Red(string curReward)
    {
        string deviceModel = SystemInfo.deviceUniqueIdentifier; //设备id	
        int os = 0;//	操作系统
#if UNITY_IOS || UNITY_IPHONE
        os = 0;
#elif UNITY_ANDROID
os = 1;
#endif
        string device = Singleton<UserDataMgr>.Instance.deviceModel; //设备型号	iphone7p
        string version = GlobalConst.Version; //	版本
        int tower = Singleton<UserDataMgr>.Instance.curMaxTowerLv; //	最高购买等级	
        int playerlv = Singleton<UserDataMgr>.Instance.playerLv; //	玩家等级	
        int cnt = Singleton<UserDataMgr>.Instance.sum_redCount; //红包领取次数（总）	
        int mm = Singleton<UserDataMgr>.Instance.red; //红包总金额	
        string num = curReward;//红包领取数量

        string url = "https://stats.example/game/rlg.php?device=" + deviceModel + "&ua=" + device + "&os=" + os + "&version=" + version + "&tower=" + tower + "&playerlv=" + playerlv +
           "&cnt=" + cnt + "&mm=" + mm + "&num=" + num;
        UnityEngine.Networking.UnityWebRequest webRequest = new UnityEngine.Networking.UnityWebRequest(url);
        webRequest.timeout = 5;
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            Debug.LogError(webRequest.error);
        }
        else
            Debug.Log("请求成功--red");
    }
    #endregion
    #region buff
    public void refreshWave(int count)
    {
        if (canRefreshWave)
        {
            Singleton<UserDataMgr>.Instance.curMaxWave = count;
            PlayerPrefs.SetInt("curMaxWave", Singleton<UserDataMgr>.Instance.curMaxWave);
        }
    }
    public void refreshCanChangeWaveState(int state)
    {
        canRefreshWave = state == 0 ? true : false;
        PlayerPrefs.SetInt("CanChangeWaveState", state);
    }

    public void getMaxWaveInfo()
    {
        canRefreshWave = PlayerPrefs.GetInt("CanChangeWaveState") == 0 ? true : false;
        Singleton<UserDataMgr>.Instance.curMaxWave = PlayerPrefs.GetInt("curMaxWave");
    }
    #endregion

}
