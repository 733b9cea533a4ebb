/*
 * Reward popup for reaching a new highest tower level. It shows that tower's icon and name, a coin
 * reward, and a diamond reward if config has one. Claiming pays both and advances the guide while
 * it is at step 7 or below. Two light images spin forever for decoration.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelNewHero : PanelBase
{
    public Image img_icon;
    public Text text_name;
    public Text text_level;
    public Text text_coin;
    public Text text_dia;
    public Image img_dia;
    public Transform node_coin;
    public Transform node_dia;
    public RawImage img_light1;
    public RawImage img_light2;
    public Text text_guide;
    Data_TowerInfo data;
    BigInt coin = new BigInt();
    private int gem;
    private void Awake()
    {
        // Infinite incremental loops keep turning by 180° per 3 s. SetUpdate(true) keeps them
        // turning when timeScale is 0.
        var t1 = img_light1.transform.DOLocalRotate(new Vector3(0, 0, 180), 3, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        var t2 = img_light2.transform.DOLocalRotate(new Vector3(0, 0, -180), 3, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        t1.SetUpdate(true);
        t2.SetUpdate(true);
    }
    public void Start()
    {
        // Tower config is indexed by level minus one, using the player's current max level.
        data = Singleton<ConfigDataMgr>.Instance.data_TowerInfos[Singleton<UserDataMgr>.Instance.curMaxTowerLv - 1];
        text_name.text = data.heroName;
        text_level.text = "等级" + data.level;
        img_icon.overrideSprite = LayerHome.Instance.spriteList[data.level - 1];
        img_icon.SetNativeSize();
        img_icon.transform.localScale = new Vector3(1.35f, 1.35f);
        //土块到风车奖励钻石
        refreshGem();
        //土块十倍
        refershCoin();
        //第一次大站到大龙翻车的时候
        if (LayerHome.Instance.guideIndex <= 7)
        {
            text_guide.gameObject.SetActive(true);
            text_guide.text = "领取你的奖励";
        }
        else
        {
            text_guide.gameObject.SetActive(false);
        }
        //新武将友盟事件
        UMMgr.UMEvent("unlock", data.level);
    }

    private void refershCoin()
    {
        switch (data.level)
        {
            // Levels 2 to 4 have fixed coin amounts.
            case 2: coin = new BigInt(114);break;
            case 3: coin = new BigInt(140); break;
            case 4: coin = new BigInt(150); break;
            // Higher levels pay the price of the config entry at index level - 4; for example,
            // level 7 reads data_TowerInfos[3].
            default:coin = Singleton<ConfigDataMgr>.Instance.data_TowerInfos[data.level - 4].getPrice(); break;
        }

        text_coin.text = "x" + BigIntExpand.getStr2(coin);
    }
    private void refreshGem()
    {
        // Diamonds are granted only for levels listed in data_LevelupGemDic. Otherwise gem stays 0
        // and its node is hidden.
        if (Singleton<ConfigDataMgr>.Instance.data_LevelupGemDic.ContainsKey(data.level))
        {
            gem = Singleton<ConfigDataMgr>.Instance.data_LevelupGemDic[data.level];
            text_dia.text = "x" + gem.ToString();
        }
        else
        {
            node_dia.gameObject.SetActive(false);
        }
    }

    public void onClaimClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        //获取奖励
        Singleton<UserDataMgr>.Instance.onCoinChange(coin);
        // When gem is 0 this adds nothing, and the check below skips the gem animation.
        Singleton<UserDataMgr>.Instance.onDiaChange(gem);
        //播放宝石动画
        if (gem > 0)
        {
            LayerHome.Instance.rewardAnim.PlayGemAnim();
        }
        // The same step-7 limit as the guide text in Start.
        if (LayerHome.Instance.guideIndex <= 7)
        {
            LayerHome.Instance.onGuideIndexAdd();
        }
      
        LayerHome.Instance.rewardAnim.PlayCoinAnim();
        close();
    }
    public void onCloseClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        close();
    }
}
