/*
 * Tweens a pooled gem. It pops in from scale zero with OutBack, then waits 0.8 s plus 0.05 s per
 * index so a batch of gems leaves one after another. It then moves for 0.6 s to 35 units below the
 * target while rotating back to zero. Finally it returns to the pool, and only the last gem runs
 * the callback.
 */
using UnityEngine;
using DG.Tweening;

public class AnimGem : MonoBehaviour
{
    private Sequence seq;
    public void playAnim(Vector3 targetPos,int index,CallBack callBack,bool isLastOne = false)
    {
        Vector3 endPos = new Vector3(targetPos.x, targetPos.y - 35);

        Vector3 currentPos = transform.localPosition;
        transform.localScale = Vector3.zero;
        seq = DOTween.Sequence();
        seq.Append(transform.DOScale(Vector3.one, 0.4f)).SetEase(Ease.OutBack);
        seq.AppendInterval(0.8f + 0.05f * index);
        seq.Append(transform.DOLocalMove(endPos, 0.6f));
        // The start time 1.2 + 0.05·index equals the 0.4 s pop plus the staggered wait, so
        // rotation begins with the move. For example, index 2 gives a start of 1.3 s for both.
        seq.Insert(1.2f + 0.05f*index, transform.DOLocalRotate(Vector3.zero, 0.6f, RotateMode.Fast));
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
