/*
 * Plays a pooled coin's fly-to-target tween. The child named dragon scales from zero while the
 * object drifts up and right. After a 0.5 s hold the object moves to targetPos, then it returns
 * itself to the object pool. Only the call flagged isLastOne runs the callback, once the whole
 * sequence has finished.
 */
using UnityEngine;
using DG.Tweening;

public class AnimCoin : MonoBehaviour
{

    private Sequence seq;

    public void playAnim(Vector3 targetPos,CallBack callBack,bool isLastOne = false)
    {
        transform.Find("dragon").localScale = Vector3.zero;
        Vector3 currentPos = transform.localPosition;
        // Start position offset by (+50, +200); z becomes 0 because the two-argument Vector3
        // constructor is used.
        Vector3 dampPos = new Vector3(currentPos.x + 50, currentPos.y + 200) ;

        seq = DOTween.Sequence();
        // SetEase is chained on the Sequence that Append returns, so OutSine shapes the whole
        // sequence's timeline.
        seq.Append(transform.Find("dragon").DOScale(100, 0.4f)).SetEase(Ease.OutSine);
        // Inserted at time 0, so the drift runs alongside the 0.4 s scale-up. The timeline is 0.4
        // s pop, then 0.5 s hold, then 0.5 s move, so the callback fires at 1.4 s.
        seq.Insert(0f, transform.DOLocalMove(dampPos, 0.4f));
        seq.AppendInterval(0.5f);
        seq.Append(transform.DOLocalMove(targetPos, 0.5f));

        seq.AppendCallback(delegate { 
            ObjectPoolSingleton.Instance.JoinPool(gameObject,transform.parent);
            if (isLastOne)
            {
                callBack();
            }
        });

        //动画不受时间缩放影响
        seq.SetUpdate(true);
    }
}
