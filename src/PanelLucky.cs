/*
 * Lucky wheel panel with five spins a day. The reward index is drawn before the ad is shown. The
 * onLuckyAdCB broadcast then spins the wheel to that index's sector and pays the reward when the
 * tween completes. Only indices 1, 2, 3 and 5 pay out: 5, 10 or 20 diamonds, or a red packet.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelLucky : PanelBase
{
    public Text text_count;
    public Transform node_table;
    /// <summary>
    /// Only indices 1, 3 and 5 carry weight, so each is drawn with chance 10/30 on a normal spin.
    /// </summary>
    private int[] Array_int_weight = new int[] { 0 , 10, 0, 10, 0, 10 };//奖励权重

    private int curIndex;
    private bool isRunning;
    private void Awake()
    {
        EventCenter.AddListener(EventType.onLuckyAdCB, onLuckyAdCB);
        refreshShow();
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.onLuckyAdCB, onLuckyAdCB);
    }
    /*角度计算前半段
     * 没中心10
     * 1   60 两边5
     * 2   120
     * 3   180
     * 4   240 
     * 5   300
     */
    private int getRandomAngleByIndex(int index)
    {
        // Each sector is 60° wide and centred at index*60. The offset -30 + Range(5,55) lands 5 to
        // 54° into it, keeping clear of the edges, and 6 to 9 full turns are added. For example,
        // index 3 gives 155 to 204° plus the turns.
        return -30 + index * 60 + UnityEngine.Random.Range(5, 55) + 360 * UnityEngine.Random.Range(6, 10);
    }

    //获取随机奖励
    private int getRandomIndexByWeight()
    {
        // Early players (login days at most 2, and no spin yet today) always get index 2, the red
        // packet.
        if (Singleton<UserDataMgr>.Instance.sum_loginDayCount <= 2 && Singleton<UserDataMgr>.Instance.today_luckyAdCount == 0)
        {
            //金币十倍奖励
            return 2;
        }
        int index = 0;
        //计算总权重
        int weight_all = 0;
        for (int i = 0; i < Array_int_weight.Length; i++)
        {
            weight_all += Array_int_weight[i];
        }
        //获取随机权重
        int weight_rd = UnityEngine.Random.Range(0, weight_all);
        //找到权重所在区间
        int weight_sum = 0;
        Debug.Log("随即权重" + weight_rd);
        // Walks the cumulative weights. For example, weight_rd 15 passes sums 0, 10 and 10, then
        // stops at 20, giving index 3.
        for (int i = 0; i < Array_int_weight.Length; i++)
        {
            weight_sum += Array_int_weight[i];
            if (weight_rd < weight_sum)
            {
                break;
            }
            else
            {
                index++;
            }
        }
        return index;
    }
    private void onLuckyAdCB()
    {
        int rd_angle = getRandomAngleByIndex(curIndex);

        // Stops any earlier wheel tween before the new spin starts.
        node_table.DOKill();

        Debug.Log("奖励编号" + curIndex + "/角度:" + rd_angle);
        //开始奖励逻辑
        isRunning = true;


        // The day's count is used up when the spin starts, not when it pays out.
        Singleton<UserDataMgr>.Instance.onTodayLuckyCountChange();
        // WorldAxisAdd adds the angle to the reset rotation. SetUpdate(true) lets the 3 s spin run
        // even when timeScale is 0.
        node_table.DOLocalRotate(new Vector3(0, 0, rd_angle), 3, RotateMode.WorldAxisAdd).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            isRunning = false;
            refreshShow();
            switch (curIndex)
            {
                case 1: Singleton<UserDataMgr>.Instance.onDiaChange(5);LayerHome.Instance.rewardAnim.PlayGemAnim();break;
                // customRed 50 marks the packet as a wheel prize. PanelRed.init(2) then credits 50
                // hundredths, and its ad handler later resets the flag.
                case 2: Singleton<UserDataMgr>.Instance.customRed = 50;UIMgr.Instance.AddPanelByName("PanelRed", 1, () => { UIMgr.Instance.panelParent.GetComponentInChildren<PanelRed>().init(2); });break;
                case 3: Singleton<UserDataMgr>.Instance.onDiaChange(10);LayerHome.Instance.rewardAnim.PlayGemAnim(); break;
                case 5: Singleton<UserDataMgr>.Instance.onDiaChange(20);LayerHome.Instance.rewardAnim.PlayGemAnim(); break;
                default:break;
            }
        }).SetUpdate(true);

    }

    private void refreshShow()
    {
        // Spins left are shown as 5 minus today's count.
        text_count.text = string.Format("剩余次数{0}/5", 5 - Singleton<UserDataMgr>.Instance.today_luckyAdCount);
    }
    public void onStartClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        //检查次数是否足够
        if (Singleton<UserDataMgr>.Instance.today_luckyAdCount >= 5)
        {
            UIMgr.Instance.showTip("今日次数已用尽");
            return;
        }

        //开始广告
        if (!isRunning)
        {
            // Resetting to zero keeps the sector maths relative to a known start.
            node_table.transform.localRotation = Quaternion.Euler(0, 0, 0);
            curIndex = getRandomIndexByWeight();
            AdManager.showAd("lucky");
        }


    }
    public void onCloseClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // A spin still running is finished now, so its reward is not lost with the panel.
        node_table.DOKill(true);
        close();
    }
}
