/*
 * Shows the end-of-round result. init picks the sound, sprites and gray or normal light material
 * for one of four outcomes. It also schedules an automatic close after 3 s for normal rounds and 5
 * s for boss rounds. Boss outcomes pause the game with timeScale 0 and show a native ad. A boss
 * win also rolls a coin reward that onClaimClick grants. Both exit paths clear the native ad,
 * broadcast reStartEnemy, restore the banner and close the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 回合面板
/// </summary>
public class PanelRound : PanelBase
{
    public RawImage img_light1;
    public RawImage img_light2;
    public Image img_title;
    public Image img_type;
    public Material material_gray;
    public Sprite[] img_list;
    public Transform node_bossWin;
    public Transform node_normal;
    public Text text_btn;
    public Text text_coin;
    public Text text_tip;

    private void Awake()
    {
        // Each light turns 180° every 3 s, and the incremental loop keeps adding to the angle, so
        // the spin never snaps back.
        Tweener tw1 = img_light1.transform.DOLocalRotate(new Vector3(0, 0, 180), 3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        Tweener tw2 = img_light2.transform.DOLocalRotate(new Vector3(0, 0, -180), 3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        // Unscaled updates keep the lights spinning while boss results hold timeScale at 0.
        tw1.SetUpdate(true);
        tw2.SetUpdate(true);
    }

    float hideTime = 3;
    public void init(EndType type, Data_EnemyInfo data = null)
    {
        AdManager.hideBannerAd();
        node_bossWin.gameObject.SetActive(false);
        node_normal.localPosition = Vector3.zero;
        switch (type)
        {
            //小怪回合胜利
            case EndType.normalSuccess:
                AudioSourceManager.Instance.PlayAudio("win");
                node_bossWin.gameObject.SetActive(false);
                node_normal.gameObject.SetActive(true);
                hideTime = 3;
                // Setting the material to null undoes the gray material a previous failure may
                // have left on the same light.
                img_light1.material = null;
                img_type.sprite = img_list[0];
                break;
            //小怪回合失败
            case EndType.normalFail:
                AudioSourceManager.Instance.PlayAudio("lose");
                LayerHome.Instance.refreshCanChangeWaveState(1);
                node_bossWin.gameObject.SetActive(false);
                node_normal.gameObject.SetActive(true);
                img_light1.material = material_gray;
                img_type.sprite = img_list[1];
                hideTime = 3;
                break;
            //boss回合胜利
            case EndType.bossSuccess:
                AudioSourceManager.Instance.PlayAudio("win");
                LayerHome.Instance.refreshCanChangeWaveState(0);
                Time.timeScale = 0;
                AdManager.showNativeAd();
                // data is stored only for a boss win. onClaimClick grants coins only when data is
                // non-null.
                this.data = data;
                text_tip.gameObject.SetActive(false);
                img_light2.material = null;
                img_title.sprite = img_list[2];
                hideTime = 5;
                node_bossWin.gameObject.SetActive(true);
                node_normal.gameObject.SetActive(false);
                text_coin.gameObject.SetActive(true);
                // The reward is scaled by a random factor between 0.8 and 1.2, rounded to two
                // decimals. For example, a reward of 1000 with a roll of 1.137 gives a factor of
                // 1.14, so 1140 coins.
                coinCount = data.getReward() * (float)System.Math.Round(Random.Range(0.8f, 1.2f), 2);
                text_coin.text = "x" + coinCount.getStr2();
                text_btn.text = "领 取";
                break;
            //boss回合失败
            case EndType.bossFail:
                AudioSourceManager.Instance.PlayAudio("lose");
                LayerHome.Instance.refreshCanChangeWaveState(1);
                Time.timeScale = 0;
                AdManager.showNativeAd();
                text_tip.gameObject.SetActive(true);
                node_bossWin.gameObject.SetActive(true);
                node_normal.gameObject.SetActive(false);
                text_coin.gameObject.SetActive(false);
                img_light2.material = material_gray;
                img_title.sprite = img_list[3];
                text_btn.text = "继续游戏";
                hideTime = 5;
                break;
        }
        img_type.SetNativeSize();
        // Invoke runs on scaled time, so while timeScale is 0 the boss panels do not close on
        // their own until time resumes.
        Invoke("onCloseClick", hideTime);
    }

    public Data_EnemyInfo data;
    public BigInt coinCount;
    public void onClaimClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // An interstitial is shown only to players at level 15 or above, or to players who have
        // watched at least 60 reward ads.
        if (Singleton<UserDataMgr>.Instance.playerLv >= 15 || Singleton<UserDataMgr>.Instance.sum_rewardAdCount >= 60)
        {
            AdManager.showInterstitialAd();
        }
        if (data != null)
        {
            Singleton<UserDataMgr>.Instance.onCoinChange(coinCount);
            LayerHome.Instance.rewardAnim.PlayCoinAnim();
        }
        AdManager.cleanNativeAd();
        EventCenter.Broadcast(EventType.reStartEnemy, 1f);
        AdManager.reshowBannerAd();
        close();
    }

    public void onCloseClick()
    {
        AdManager.cleanNativeAd();
        EventCenter.Broadcast(EventType.reStartEnemy, 1f);
        AdManager.reshowBannerAd();
        close();
    }
}
