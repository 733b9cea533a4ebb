using DG.Tweening;
using DragonBones;
using UnityEngine;

public class TowerBox : MonoBehaviour
{
    public Transform dragonNode;
    public UnityArmatureComponent dragon;
    data_cell data;
    bool isopen;
    public void init(data_cell data)
    {
        isopen = false;
        this.data = data;
        // Opens by itself after three seconds if not clicked; a timer left from the box's last use
        // is cancelled first.
        CancelInvoke();
        Invoke("onClick", 3);
        dragon.animation.Play("1", 0);
        dragonNode.localPosition = new Vector3(0, 90);
        dragonNode.DOLocalMoveY(0, 0.3f);
    }

    public void onClick()
    {
        dragon.animation.Play("open", 1);
        Invoke("openBox", 0.5f);
    }

    void openBox()
    {
        // A click followed by the timed open calls this twice; the flag keeps the cell change and
        // pooling to once.
        if (!isopen)
        {
            isopen = true;
            Singleton<UserDataMgr>.Instance.onCellChange(data, true);
            ObjectPoolSingleton.Instance.JoinPool(gameObject, MonoSingleton<EnemyGenerator>.Instance.transform);
        }
        
    }
}
