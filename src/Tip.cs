/*
 * Shows a lighter floating tip. ShowTip sets the text, size and colour and a coin icon, jitters
 * the position, then always runs the rise-and-fade tween, which destroys the object at 0.7 s on
 * unscaled time.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class Tip : MonoBehaviour {

    Text text_desc;
    Image img_coin;

    private void Awake()
    {
        text_desc = transform.Find("desc").GetComponent<Text>();
        img_coin = transform.Find("desc/coin").GetComponent<Image>();
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void ShowTip(string desc, int imageIndex = 0, Vector3 startPos = new Vector3(), int fontsize = 40, string fontColor = "#FFFFFF") {
        text_desc.fontSize = fontsize;
        text_desc.text = desc;
        transform.localPosition = new Vector3(startPos.x + Random.Range(0, 15), startPos.y + Random.Range(-5, 5));
        // The parsed colour is applied even when parsing reports failure.
        ColorUtility.TryParseHtmlString(fontColor, out Color color);
        text_desc.color = color;
        // Only imageIndex 1 shows the coin; every other value hides it.
        img_coin.gameObject.SetActive(imageIndex == 1);
        Anim2();
    }

    void Anim2()
    {
        var seq = DOTween.Sequence();
        seq.Append(GetComponent<CanvasGroup>().DOFade(1, 0.2f));
        seq.Insert(0, transform.DOLocalMoveY(transform.localPosition.y + 30, 0.3f));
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
        Invoke("DestroySelf", 1.5f);
    }

    private void DestroySelf()
    {
        // Returns the object to the pool under LayerHome's parent node instead of destroying it.
        ObjectPoolSingleton.Instance.JoinPool(this.gameObject, LayerHome.Instance.node_bullectParent);
    }
}
