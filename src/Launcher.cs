/*
 * Runs the launch screen: it sizes the canvas, wipes saved prefs for players below guide step 8,
 * then shows either a start button gated by a privacy toggle or a timed loading bar. Update fills
 * the bar and, once it is nearly full, marks the player as returning and lets UIMgr's pending
 * scene load activate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Launcher : MonoBehaviour
{
    public Transform Nofication;
    private bool canJump;
    private float timer;
    public Image bar;
    public Text text;
    public GameObject node_bar;
    public GameObject node_btn;
    public GameObject tip;
    public Toggle toggle;
    private bool showLoading;
    private Sequence seq;

    void Awake()
    {
        Debug.Log("Launcher.Awake()");
        Input.multiTouchEnabled = false;
        // Width stays at 750 units and height follows the aspect ratio, so a 1080×1920 screen
        // gives 750×1333.3.
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 750 * ((float)Screen.height / (float)Screen.width));
    }

    /// <summary>
    /// Fades the tip in over 0.2 s and starts fading it out at 1 s. Killing the previous sequence
    /// first makes repeated clicks restart the flash instead of stacking fades.
    /// </summary>
    void initanim()
    {
        tip.transform.DOKill();
        seq?.Kill();
        seq = DOTween.Sequence();
        seq.Append(tip.GetComponent<CanvasGroup>().DOFade(1, 0.2f));
        seq.Insert(1, tip.GetComponent<CanvasGroup>().DOFade(0, 0.2f));
    }
    void Start()
    {
        // A missing key reads as 0, so first-time players also land here. DeleteAll also clears
        // newPlayer, which sends them to the start button.
        if (PlayerPrefs.GetInt("guide") < 8)
        {
            PlayerPrefs.DeleteAll();
        }
        Singleton<ConfigDataMgr>.Instance.init();
        //显示页面
        UIMgr.Instance.init();
        //如果是新用户
        if (PlayerPrefs.GetInt("newPlayer") == 0)
        {
            showLoading = false;
            node_bar.SetActive(false);
            node_btn.SetActive(true);
        }
        else
        {
            showLoading = true;
            node_bar.SetActive(true);
            node_btn.SetActive(false);
        }
    }

    public void onToggleClick()
    {
    }

    public void onStartClick()
    {
        //隐私协议是否同意，同意则跳转
        if (toggle.isOn)
        {
            showLoading = true;
            node_bar.SetActive(true);
            node_btn.SetActive(false);
        }
        else
        {
            initanim();
        }
    }

    public void onBtnZhengCeClick()
    {
        Application.OpenURL("http://www.studio.example/privacy/paopao.html");
    }

    // Update is called once per frame
    void Update()
    {
        if (showLoading)
        {
            timer += Time.deltaTime;
            // The bar starts filling 0.2 s in, and fillAmount is clamped to 0–1, so it passes 0.99
            // after about 1.19 s.
            bar.fillAmount = timer - 0.2f;
            // The label is capped at 99%, so it never reads 100%.
            text.text = "载入中 " + ((int)(bar.fillAmount * 100) >= 100 ? 99 + "%" : (int)(bar.fillAmount * 100) + "%");
            if (bar.fillAmount >= 0.05f && !Nofication.gameObject.activeSelf)
            {
                Nofication.gameObject.SetActive(true);
            }
            // canJump makes this block run once.
            if (bar.fillAmount >= 0.99f && canJump == false)
            {
                canJump = true;
                PlayerPrefs.SetInt("newPlayer", 1);
                UIMgr.Instance.async.allowSceneActivation = true;
            }
        }
    }
}
