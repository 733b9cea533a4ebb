/*
 * Air-drop offer panel. The player pays 3 diamonds or watches an ad, and either way the same
 * coroutine drops the reward. The onAirAdCB broadcast is the ad's completion path. getSupply hides
 * the panel's visuals, calls the supply drop count times at 0.1 s real-time spacing, then closes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelAir : PanelBase
{
    [Header("资源")]
    public Sprite[] list_sp_btn;//资源数组(0宝石正常图片 1宝石禁用图片)
    [Header("显示")]
    public Image img_btn_gem;
    public Text text_info;//钻石购买信息
    public Text text_cost;//钻石直接获取信息

    private BigInt cost;//价格
    private int count;//数量

    private void Awake()
    {
        EventCenter.AddListener(EventType.onAirAdCB, onAirAdCB);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.onAirAdCB, onAirAdCB);
    }

    // Start is called before the first frame update
    void Start()
    {
        //设置冷却时间
        Singleton<UserDataMgr>.Instance.airCdTime = 10000;
        // The fixed offer is 4 drops for 3 diamonds.
        count = 4;
        cost = new BigInt(3);
        text_cost.text = BigIntExpand.getStr2(cost);
        text_info.text = string.Format("获得<color=#B40000><size=40>{0}</size></color>个萌龙", count);
        // Sprite 0 when diamonds cover the cost, otherwise sprite 1; this is checked only once, at
        // Start.
        img_btn_gem.overrideSprite = list_sp_btn[Singleton<UserDataMgr>.Instance.diamond >= cost ? 0 : 1];
    }

    public void onBuyClick()
    {
        if (Singleton<UserDataMgr>.Instance.diamond >= cost)
        {
            Singleton<UserDataMgr>.Instance.onDiaChange(cost.getOpposite());
            StartCoroutine("getSupply");
        }
        else
        {
            UIMgr.Instance.showTip("宝石不足");
        }
    }

    public void onAdClick()
    {
        AdManager.showAd("air");
    }

    private void onAirAdCB()
    {
        StartCoroutine("getSupply");
    }

    IEnumerator getSupply()
    {
        transform.Find("panel").gameObject.SetActive(false);
        transform.Find("mask").gameObject.SetActive(false);
        // With count 4 this makes four drop calls about 0.4 s apart. Real-time waits keep working
        // if timeScale is 0.
        for (int i = 0; i < count; i++)
        {
            LayerHome.Instance.airSupplyTowerCyclical();
            yield return new WaitForSecondsRealtime(0.1f);
        }
        close();
    }
    public void onCloseClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // Dismissing without buying leaves a cooldown of 100 instead of the 10000 set in Start.
        Singleton<UserDataMgr>.Instance.airCdTime = 100;
        close();
    }
}
