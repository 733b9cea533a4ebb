/*
 * One shop row for a single tower level. init computes the price, picks the icon background and
 * the way the tower is obtained, then draws the row. The way it is obtained is stored as a code
 * string: "U" means locked, "M" coins, "G" gems, "AD" a free video. Coin and diamond events
 * recolor the buy button while the row exists. Buying places the tower into the first empty slot
 * in the user's cellList.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopCell : MonoBehaviour
{

    [Header("资源")]
    public Sprite[] list_sp_iconbg;
    /// <summary>
    /// Index 0 is the normal button, 1 the video button, and 2 the unaffordable look.
    /// </summary>
    public Sprite[] list_sp_btnbg;

    [Space]
    [Header("角色信息")]
    public Text text_name;
    public Text text_skillInfo;
    public Text text_level;
    public Text text_attack;
    public Text text_speed;
    public Image img_icon;
    public Image img_icon_bg;

    [Space]
    [Header("按钮")]
    public GameObject node_btn_buy;
    public Text text_btnType;
    public Text text_btnCost;
    public Image img_coin;
    public Image img_gem;
    public Image img_lock;
    public Image img_video;
	

    private Data_TowerInfo data;
    private BigInt price;
    private bool islock;
	/// <summary>
	/// "U" is the default until refreshGetType runs.
	/// </summary>
	private string getType = "U";
	
    private void Awake()
    {
        // These listeners are removed in OnDestroy so that destroyed cells stop receiving the
        // events.
        EventCenter.AddListener(EventType.onCoinChange, onCoinChange);
        EventCenter.AddListener(EventType.onDiaChange, onDiaChange);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.onCoinChange, onCoinChange);
        EventCenter.RemoveListener(EventType.onDiaChange, onDiaChange);
    }

    public void init(Data_TowerInfo data)
    {
        this.data = data;
		//动态计算价格
		price = data.getPrice() * Singleton<UserDataMgr>.Instance.getTowerPriceRatio(data.level);
		//设定图标底部
		img_icon_bg.overrideSprite = list_sp_iconbg[(data.level - 1) % 3];
		//检测获得方式
		refreshGetType();
        //根据数据刷新显示
        refreshShow();
    }

    /// <summary>
    /// Only coin-priced rows react, so the button tracks affordability as coins change.
    /// </summary>
    private void onCoinChange()
    {
        if (getType == "M")
        {
            node_btn_buy.GetComponent<Image>().overrideSprite = list_sp_btnbg[Singleton<UserDataMgr>.Instance.coin >= price ? 0 : 2];
        }
    }

    private void onDiaChange()
    {
        if (getType == "G")
        {
            node_btn_buy.GetComponent<Image>().overrideSprite = list_sp_btnbg[Singleton<UserDataMgr>.Instance.diamond >= data.gem ? 0 : 2];
        }
    }

    private void refreshShow()
    {
        text_level.text = data.level + "";
        // Levels above 60 reuse sprite 19.
        if (data.level <= 60)
        {
            img_icon.overrideSprite = LayerHome.Instance.spriteList[data.level - 1];
        }
        else
        {
            img_icon.overrideSprite = LayerHome.Instance.spriteList[19];
        }
		switch (getType)
		{
			//只能通过升级获取
			case "U":
                node_btn_buy.GetComponent<Image>().overrideSprite = list_sp_btnbg[0];
                text_btnType.text = "未解锁";
                // refreshBtn's states are: 0 coin cost, 1 gem cost, 2 free video label, 3 locked
                // label.
                refreshBtn(3);
                hideInfo();
				break;
			//金币购买
            case "M":
                node_btn_buy.GetComponent<Image>().overrideSprite = list_sp_btnbg[Singleton<UserDataMgr>.Instance.coin >= price ? 0 : 2];
                text_btnCost.text = price.getStr2();
                refreshBtn(0);
                showInfo();
				break;
			//宝石购买
            case "G":
                node_btn_buy.GetComponent<Image>().overrideSprite = list_sp_btnbg[Singleton<UserDataMgr>.Instance.diamond >= data.gem ? 0 : 2];
                text_btnCost.text = data.gem.ToString();
                refreshBtn(1);
                showInfo();
				break;
			//看完视频免费购买
			case "AD":
                node_btn_buy.GetComponent<Image>().overrideSprite = list_sp_btnbg[1];
                text_btnType.text = "免费";
                refreshBtn(2);
                showInfo();
				break;
		}
	}
    private void showInfo()
    {
        text_skillInfo.text = getSkillInfo();
        text_attack.text = data.power.getStr2();
        // Math.Round rounds halves to even by default. A cd of 1.5 gives 66.67, shown as 67.
        text_speed.text = (System.Math.Round(100 / data.cd)).ToString();
        img_icon.color = new Color(1, 1, 1);
        img_icon.SetNativeSize();
        img_icon.transform.localScale = new Vector3(0.4f, 0.4f);
    }
    private void hideInfo()
    {
        text_skillInfo.text = "解锁后可见";
        text_attack.text = "???";
        text_speed.text = "???";
        // A black tint turns a locked tower's icon into a silhouette.
        img_icon.color = new Color(0, 0, 0);
        img_icon.SetNativeSize();
        img_icon.transform.localScale = new Vector3(0.4f, 0.4f);
    }
    private void refreshBtn(int state)
    {
        text_btnCost.gameObject.SetActive(state == 0 || state == 1);
        text_btnType.gameObject.SetActive(state == 2 || state == 3);
        img_coin.gameObject.SetActive(state == 0);
        img_gem.gameObject.SetActive(state == 1);
        img_video.gameObject.SetActive(state == 2);
        img_lock.gameObject.SetActive(state == 3);
    }

    public void onBuyClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // Only the first empty slot (Lv 0) matters, and every branch returns after it. A "U" row
        // does nothing, but it still returns. The "full" tip is shown only when no slot is empty.
        for (int i = 0; i < Singleton<UserDataMgr>.Instance.cellList.Length; i++)
        {
            if (Singleton<UserDataMgr>.Instance.cellList[i].Lv == 0)
            {
                if (getType == "M")
                {
                    if (Singleton<UserDataMgr>.Instance.coin >= price)
                    {
                        Singleton<UserDataMgr>.Instance.onCellChange(new data_cell(i, data.level));
                        // The negated price is passed so the coin change is a deduction.
                        Singleton<UserDataMgr>.Instance.onCoinChange(price.getOpposite());
                        Singleton<UserDataMgr>.Instance.onTowerBuyCountChange(data.level);

                        //动态计算价格
                        price = data.getPrice() * Singleton<UserDataMgr>.Instance.getTowerPriceRatio(data.level);
                        text_btnCost.text = price.getStr2();
                    }
                    else
                    {
                        UIMgr.Instance.showTip("金币不足");
                    }
                }
                else if (getType == "G")
                {
                    if (Singleton<UserDataMgr>.Instance.diamond >= data.gem)
                    {
                        Singleton<UserDataMgr>.Instance.onCellChange(new data_cell(i, data.level));
                        Singleton<UserDataMgr>.Instance.onDiaChange(-data.gem);
                    }
                    else
                    {
                        UIMgr.Instance.showTip("宝石不足");
                    }
                }
                else if (getType == "AD")
                {
                    onAdClick();
                }
                return;
            }
        }
        UIMgr.Instance.showTip("位置已满，请合成或回收萌龙");
    }

    public void onAdClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // This repeats the empty-slot check so a video is never shown when the reward could not be
        // placed.
        for (int i = 0; i < Singleton<UserDataMgr>.Instance.cellList.Length; i++)
        {
            if (Singleton<UserDataMgr>.Instance.cellList[i].Lv == 0)
            {
                // adTowerLv remembers which level to grant once the "shop" ad finishes.
                Singleton<UserDataMgr>.Instance.adTowerLv = data.level;
                AdManager.showAd("shop");
                return;
            }
        }
        UIMgr.Instance.showTip("位置已满，请合成或回收萌龙");

    }

    /// <summary>
    /// Places a tower of the level stored in adTowerLv into the first empty slot. If no slot is
    /// empty, it does nothing.
    /// </summary>
    private void buyCB()
    {
        for (int i = 0; i < Singleton<UserDataMgr>.Instance.cellList.Length; i++)
        {
            if (Singleton<UserDataMgr>.Instance.cellList[i].Lv == 0)
            {
                Singleton<UserDataMgr>.Instance.onCellChange(new data_cell(i, Singleton<UserDataMgr>.Instance.adTowerLv));
                return;
            }
        }
    }

    private string getSkillInfo()
    {
        string str = "";
        // Skill codes 1–3 map to slow, double damage and stun, each with skillRadix as the chance.
        // Any other code yields an empty string.
        switch (data.skill)
        {
            case 1:
                str = data.skillRadix + "%的几率减速目标1秒";
                break;
            case 2:
                str = data.skillRadix + "%的几率对目标造成双倍伤害";
                break;
            case 3:
                str = data.skillRadix + "%的几率眩晕目标1秒";
                break;
            default:
                str = "";
                break;
        }
        return str;
    }

    private void refreshGetType()
    {
		// The row index is curMaxTowerLv - 1, so curMaxTowerLv must be at least 1.
		Data_ShopBuyType shopBuyType = Singleton<ConfigDataMgr>.Instance.data_ShopBuyTypes[Singleton<UserDataMgr>.Instance.curMaxTowerLv - 1];
		//当前等级小于本等级
		if (data.level > Singleton<UserDataMgr>.Instance.curMaxTowerLv)
		{
			getType = "U";
			return;
		}
		//当前等级大于本等级，且大于本等级8级
		if (data.level < Singleton<UserDataMgr>.Instance.curMaxTowerLv - 8)
		{
			getType = "M";
			return;
		}
		//当前等级相差位置
		switch (Singleton<UserDataMgr>.Instance.curMaxTowerLv - data.level)
		{
			case 0:
                getType = shopBuyType.Max;
				break;
			case 1:
                getType = shopBuyType.Max_1;
				break;
			case 2:
                getType = shopBuyType.Max_2;
				break;
			case 3:
                getType = shopBuyType.Max_3;
				break;
			case 4:
                getType = shopBuyType.Max_4;
				break;
			case 5:
                getType = shopBuyType.Max_5;
				break;
			case 6:
                getType = shopBuyType.Max_6;
				break;
			case 7:
                getType = shopBuyType.Max_7;
				break;
			case 8:
                getType = shopBuyType.Max_8;
				break;
		}
	}
}
