/*
 * Red packet panel. Its wording comes from UserDataMgr strings, and amounts are held in hundredths
 * and shown divided by 100. init picks which packet node shows. Opening via ad grants a random
 * amount through the onRedAdCB broadcast and animates the opened packet in. The two close buttons
 * differ in whether the red packet button stays flagged on the home layer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelRed : PanelBase
{
    public Text text_tip1;
    public Text text_tip_bottom;
    public Text text_title;
    public Text text_yue;
    public Text text_tip2;
    public Text text_yuan;
    public Text text_tip3;
    public Text text_btn;
    public GameObject node_red1;
    public GameObject node_red2;
    public GameObject node_tip;
    public Text text_tip_tix;

    /// <summary>
    /// Amount from the last ad open, in hundredths; for example, 50 is shown as 0.5.
    /// </summary>
    private int curRewrd;
    /// <summary>
    /// Pre-built tweens: t1 shrinks the closed packet, and t2 grows the opened one with an
    /// overshoot.
    /// </summary>
    private Tweener t1, t2;
    private void Awake()
    {
        EventCenter.AddListener(EventType.onRedAdCB, onRedAdCB);

        t1 = node_red1.transform.DOScale(Vector3.zero, 0.3f);
        t2 = node_red2.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        // Auto-kill is off and the tweens are paused, so they survive until Play in onRedAdCB.
        // They are killed manually in OnDestroy.
        t1.SetAutoKill(false);
        t1.Pause();
        t2.SetAutoKill(false);
        t2.Pause();
        // Both tweens run independent of timeScale.
        t1.SetUpdate(true);
        t2.SetUpdate(true);
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.onRedAdCB, onRedAdCB);
        t1.Kill();
        t2.Kill();
    }

    // Start is called before the first frame update
    void Start()
    {

        //刷新显示信息
        text_tip1.text = string.Format("您获得了一个{0}{1}", Singleton<UserDataMgr>.Instance.str_xian, Singleton<UserDataMgr>.Instance.str_red);
        text_tip_bottom.text = string.Format("合成萌龙或击退敌人有几率获得{0}", Singleton<UserDataMgr>.Instance.str_red);
        text_title.text = string.Format("{0}{1}", Singleton<UserDataMgr>.Instance.str_xian, Singleton<UserDataMgr>.Instance.str_red);
        // The balance is stored in hundredths, so 1234 reads 12.34.
        text_yue.text = string.Format("余额:{0}{1}",Singleton<UserDataMgr>.Instance.red/100f, Singleton<UserDataMgr>.Instance.str_yuan);
        text_tip2.text = string.Format("满30{0}可以{1}", Singleton<UserDataMgr>.Instance.str_yuan, Singleton<UserDataMgr>.Instance.str_ti);
        text_btn.text = Singleton<UserDataMgr>.Instance.str_ti;
        text_tip_tix.text = string.Format("{0}{1}额达到30.00{2}方可{3}", Singleton<UserDataMgr>.Instance.str_red, Singleton<UserDataMgr>.Instance.str_jin, Singleton<UserDataMgr>.Instance.str_yuan, Singleton<UserDataMgr>.Instance.str_ti);
    }

    public void init(int type)
    {
        // Type 0 shows the closed packet. Type 1 shows the opened packet without the amount lines.
        // Type 2 is the wheel prize, which credits 50 hundredths at once. Other values change
        // nothing.
        switch (type)
        {
            case 0:
                node_red2.SetActive(false);
                node_red1.SetActive(true);
                node_red1.transform.localScale = Vector3.one;
                break;
            case 1:
                node_red1.SetActive(false);
                node_red2.SetActive(true);
                node_red2.transform.localScale = Vector3.one;
                text_yuan.gameObject.SetActive(false);
                text_tip3.gameObject.SetActive(false);
                break;
            case 2://抽奖奖励
                node_red1.SetActive(false);
                node_red2.SetActive(true);
                node_red2.transform.localScale = Vector3.one;
                text_yuan.gameObject.SetActive(true);
                text_tip3.gameObject.SetActive(true);
                //添加红包
                Singleton<UserDataMgr>.Instance.onRedChange(50);
                //刷新文本
                text_yuan.text = string.Format("0.5{1}",curRewrd/100f, Singleton<UserDataMgr>.Instance.str_yuan);
                text_yue.text = string.Format("余额:{0}{1}", Singleton<UserDataMgr>.Instance.red / 100f, Singleton<UserDataMgr>.Instance.str_yuan);
                break;
        }
    }
    private void onRedAdCB()
    {
        //显示红包
        node_red2.transform.localScale = Vector3.zero;
        node_red1.SetActive(false);
        node_red2.SetActive(true);
        t1.Play();
        t2.Play();
        //随机红包奖励
        //获取红包
        curRewrd = Singleton<UserDataMgr>.Instance.getRedByRedAdCount();
        Singleton<UserDataMgr>.Instance.onRedChange(curRewrd);
        //刷新显示
        if (Singleton<UserDataMgr>.Instance.customRed == 0)
        {
            Singleton<UserDataMgr>.Instance.onRedCountChange();

            LayerHome.Instance.pollingRed(curRewrd);
        }
        else
        {
            Singleton<UserDataMgr>.Instance.customRed = 0;
        }
       
        text_yuan.text = string.Format("{0}{1}", curRewrd / 100f, Singleton<UserDataMgr>.Instance.str_yuan);
        text_yue.text = string.Format("余额:{0}{1}", Singleton<UserDataMgr>.Instance.red / 100f, Singleton<UserDataMgr>.Instance.str_yuan);
    }

    public void onOpenClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        AdManager.showAd("red");
    }

    public void onTiXClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // 3000 hundredths is the 30.00 minimum; below it the notice is shown, and otherwise the
        // click only plays the sound.
        if (Singleton<UserDataMgr>.Instance.red < 3000)
        {
            node_tip.SetActive(true);
        }
    }
    public void onConfirmClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        node_tip.SetActive(false);
    }

    public void onCloseClick()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // Keeps the home red packet button flagged, and closes the panel towards that button's
        // position.
        Singleton<UserDataMgr>.Instance.haveRedBag = true;
        LayerHome.Instance.onRedBtnChange();
        close(LayerHome.Instance.btn_img_red.position);
    }
    public void onCloseClick2()
    {
        AudioSourceManager.Instance.PlayAudio("button");
        // Clears the red packet flag and closes with the other animation.
        Singleton<UserDataMgr>.Instance.haveRedBag = false;
        LayerHome.Instance.onRedBtnChange();
        close_anim1();
    }
}
