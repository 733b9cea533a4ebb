/*
 * Shows a floating text tip that removes itself afterwards. Awake caches the label, a second label
 * under it, the background and the icon. Each showTip overload fills both labels with the same
 * text and size and places the tip. After a delay it runs a tween animation or a static display,
 * and either one ends by destroying the object.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class PanelTip : MonoBehaviour {

    public Sprite[] iconList;

    Text text_par;
    Text text_desc;
    Image img_bg;
    Image img_icon;

    private void Awake()
    {
        text_par = transform.Find("par").GetComponent<Text>();
        text_desc = transform.Find("par/desc").GetComponent<Text>();
        img_bg = transform.Find("par/bg").GetComponent<Image>();
        img_icon = transform.Find("par/desc/icon").GetComponent<Image>();
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void showTip(string desc, int fontsize = 40, float delayTime = 0, Vector3 startPos = new Vector3(), bool showAnim = true, bool showbg = true) {
        text_desc.fontSize = text_par.fontSize = fontsize;
        text_desc.text = text_par.text = desc;
        transform.localPosition = startPos;
        img_bg.gameObject.SetActive(showbg);
        if (showAnim) {
            // Invoke runs on scaled time, so while timeScale is 0 the delay never elapses, even
            // though the tweens themselves ignore timeScale.
            Invoke("Anim1", delayTime);
        }
        else {
            Invoke("NoAnim", delayTime);
        }
    }

    public void showTip(string desc, int imageIndex = 0, Vector3 startPos = new Vector3(), int fontsize = 40, string fontColor = "#FFFFFF", bool showAnim = true, float delayTime = 0, bool showbg = true)
    {
        text_desc.fontSize = text_par.fontSize = fontsize;
        text_desc.text = text_par.text = desc;
        img_bg.gameObject.SetActive(showbg);
        
        // Jitters the spot: integer Random.Range excludes its upper bound, so x gains 0 to 14 and
        // y shifts by -5 to 4.
        transform.localPosition = new Vector3(startPos.x + Random.Range(0, 15), startPos.y + Random.Range(-5, 5));
        ColorUtility.TryParseHtmlString(fontColor, out Color color);
        text_desc.color = color;
        img_icon.gameObject.SetActive(imageIndex != 0);
        if (imageIndex != 0)
        {
            // imageIndex is 1-based: 0 hides the icon, and 2 shows iconList[1].
            img_icon.overrideSprite = iconList[imageIndex - 1];
        }
        if (showAnim)
        {
            Invoke("Anim2", delayTime);
        }
        else
        {
            Invoke("NoAnim", 0f);
        }
    }

    void Anim1()
    {
        var seq = DOTween.Sequence();
        seq.Append(GetComponent<CanvasGroup>().DOFade(1, 0.3f));
        // Fades in over 0.3 s, starts fading out at 1 s and destroys the object at 1.3 s, all on
        // unscaled time.
        seq.Insert(1, GetComponent<CanvasGroup>().DOFade(0, 0.3f));
        seq.AppendCallback(() =>
        {
            Destroy(this.gameObject);
        });
        seq.SetUpdate(true);
    }

    void Anim2()
    {
        var seq = DOTween.Sequence();
        seq.Append(GetComponent<CanvasGroup>().DOFade(1, 0.2f));
        seq.Insert(0, transform.DOLocalMoveY(transform.localPosition.y + 30, 0.3f));
        // Fades in for 0.2 s while rising 30 units over 0.3 s, fades out from 0.5 s and destroys
        // the object at 0.7 s.
        seq.Insert(0.5f, GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        seq.AppendCallback(() =>
        {
            Destroy(this.gameObject);
        });
        seq.SetUpdate(true);
    }

    private void NoAnim()
    {
        GetComponent<CanvasGroup>().alpha = 1;
        // Invoke uses scaled time, so the 1.5 s hold pauses while timeScale is 0.
        Invoke("DestroySelf", 1.5f);
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
