/*
 * Rage buff panel costing 3 diamonds, or an ad. The addBuff broadcast is the ad's completion path,
 * and it runs the same grant-and-close step as a paid buy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBuff : PanelBase
{
    [Header("资源")]
    public Sprite[] list_sp_btn;
    [Header("显示")]
    public Image img_btn_gem;
    public Text text_cost;

    private void Awake()
    {
        EventCenter.AddListener(EventType.addBuff, addBuff);
        text_cost.text = 3.ToString();
        // Sprite 0 if the player can afford 3 diamonds, otherwise sprite 1; this is evaluated
        // once, in Awake.
        img_btn_gem.overrideSprite = list_sp_btn[Singleton<UserDataMgr>.Instance.diamond >= 3 ? 0 : 1];
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.addBuff, addBuff);
    }

    public void onBuyBtnClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        if (Singleton<UserDataMgr>.Instance.diamond >= 3)
        {
            // The price is deducted before the buff is granted.
            Singleton<UserDataMgr>.Instance.onDiaChange(-3);
            addBuff();
        }
        else
        {
            UIMgr.Instance.showTip("宝石不足");
        }
    }
    public void onAdBtnClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        AdManager.showAd("rage");
    }
    private void addBuff()
    {
        // Applies the buff and closes, for both the paid route and the ad route.
        Singleton<UserDataMgr>.Instance.onBuffTimeChange();
        close();
    }
    public void onCloseClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        close();
    }
}
