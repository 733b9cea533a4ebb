/*
 * Boss warning panel: it sounds an alarm, fades out after 3 seconds, then restarts enemy spawning
 * and closes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelBoss : PanelBase
{
    private void Awake()
    {
        //播放警报
        AudioSourceManager.Instance.PlayAudio("danger");
        Invoke("onCloseClick", 3f);
    }

    public void onCloseClick()
    {
        // Enemy spawning restarts only once the 0.5 s fade finishes.
        transform.Find("panel").GetComponent<CanvasGroup>().DOFade(0f, 0.5f).OnComplete(() =>
        {
            //重新开始刷怪
            EventCenter.Broadcast<float>(EventType.reStartEnemy, 1);
            close();
        });
    }
}
