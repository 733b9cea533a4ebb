/*
 * Offline earnings panel. Closing collects the base amount, an ad doubles it, and 5 diamonds
 * triple it. The onOutlineAdCB broadcast delivers the ad reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelOutline : PanelBase
{
    [Header("资源")]
    public Sprite[] list_sp_btn;
    [Header("显示")]
    public Image img_btn_gem;
    public Text text_coinCount;
    BigInt coinCount;

    private void Awake()
    {
        EventCenter.AddListener(EventType.onOutlineAdCB, onOutlineAdCB);
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.onOutlineAdCB, onOutlineAdCB);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The amount is read once at Start, and every payout path multiplies that stored value.
        coinCount = Singleton<UserDataMgr>.Instance.outlineCoin;
        text_coinCount.text = BigIntExpand.getStr2(coinCount);
        // Sprite 0 if at least 5 diamonds, else sprite 1.
        img_btn_gem.overrideSprite = list_sp_btn[Singleton<UserDataMgr>.Instance.diamond >= 5 ? 0 : 1];
    }

    public void onGemClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        if (Singleton<UserDataMgr>.Instance.diamond >= 5)
        {
            // The 5 diamonds are deducted before the tripled coins are added.
            Singleton<UserDataMgr>.Instance.onDiaChange(-5);
            LayerHome.Instance.rewardAnim.PlayCoinAnim();
            Singleton<UserDataMgr>.Instance.onCoinChange(coinCount * 3);
            close();
        }
        else
        {
            UIMgr.Instance.showTip("钻石不足");
        }
    }
    public void onAdClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        AdManager.showAd("outline");
    }
    void onOutlineAdCB()
    {
        // The ad reward is double the stored amount.
        Singleton<UserDataMgr>.Instance.onCoinChange(coinCount * 2);
        LayerHome.Instance.rewardAnim.PlayCoinAnim();
        close();
    }
    public void onCloseClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // Closing still pays the base amount once, so the earnings are kept either way.
        Singleton<UserDataMgr>.Instance.onCoinChange(coinCount);
        LayerHome.Instance.rewardAnim.PlayCoinAnim();
        close();
    }
}
