/*
 * Gives panels three ways to close; each ends in close, which removes the panel from UIMgr's
 * open-panel record and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PanelBase : LayerBase
{
    protected void close()
    {
        Debug.Log(gameObject.name);
        UIMgr.Instance.openPanelIndexDic.Remove(gameObject.name);
        Destroy(this.gameObject);
        // Destroy is deferred, so the closing panel still counts as a child; a count of one or
        // fewer means it was the last panel, and normal time resumes.
        if (UIMgr.Instance.panelParent.childCount <= 1)
        {
            Time.timeScale = 1;
        }
    }

    protected void close(Vector3 position)
    {
        transform.Find("mask").gameObject.SetActive(false);
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(new Vector3(0.5f, 0.5f), 0.3f));
        seq.Append(transform.DOMove(position, 0.3f));
        // Halves the scale in 0.3 s, then moves to position while shrinking to 0.1 between 0.3 and
        // 0.6 s, and closes at 0.6 s; SetUpdate(true) keeps it running while timeScale is 0.
        seq.Insert(0.3f, transform.DOScale(new Vector3(0.1f, 0.1f), 0.3f));
        seq.InsertCallback(0.6f, delegate
        {
            close();
        });
        seq.SetUpdate(true);
        if (UIMgr.Instance.panelParent.childCount <= 1)
        {
            Time.timeScale = 1;
        }
    }

    protected void close_anim1()
    {
        transform.Find("mask").gameObject.SetActive(false);
        transform.Find("panel").DOScale(Vector3.zero, 0.25f).SetEase(Ease.InOutBack).OnComplete(delegate
        {
            close();
        }).SetUpdate(true);
        if (UIMgr.Instance.panelParent.childCount <= 1)
        {
            Time.timeScale = 1;
        }
    }
}
