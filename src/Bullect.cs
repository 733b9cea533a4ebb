/*
 * Drives one pooled projectile from a tower toward an enemy each frame. init must run before each
 * use: it restarts the spin, stores the tower, target and debuff, and picks the sprite by the
 * tower's weapon type. Update homes in on the enemy's current position. On arrival the bullet
 * returns itself to the pool and, if the enemy is still active, applies the tower's power and the
 * debuff.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Bullect : MonoBehaviour
{
    private Tower tower;
    private Enemy tarEnemy;
    private Debuff curDebuff;

    private bool arrived;

    //子弹图片
    public Image img_weapon;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    public void init(Tower tower, Enemy tarEnemy,Debuff debuff)
    {
        img_weapon.transform.DOKill();
        // Spins 180° every 0.2 s for 10 incremental loops, which is 1800° over 2 s. The DOKill
        // before it stops any spin left from the bullet's previous pooled use.
        img_weapon.transform.DOBlendableRotateBy(new Vector3(0, 0, 180), 0.2f).SetEase(Ease.Linear).SetLoops(10,LoopType.Incremental);
        this.tower = tower;
        this.tarEnemy = tarEnemy;
        this.curDebuff = debuff;
        arrived = false;

        //设定武器的类型
        img_weapon.overrideSprite = LayerHome.Instance.bullectSpriteList[tower.data.weaponType];
        img_weapon.SetNativeSize();
    }

    private void Update()
    {
        // Set to null after a hit, so a pooled bullet idles here until init gives it a new target.
        if(tarEnemy == null)
        {
            return;
        }

        //根据武器类型具体分析角度
        if (tower.data.weaponType == 0)
        {
            // Vector3.Angle is unsigned (0 to 180°), so targets above get 360 minus the angle.
            // This gives a full turn of headings measured from the left axis.
            if (tarEnemy.transform.localPosition.y > transform.localPosition.y)
            {
                transform.localRotation = Quaternion.Euler(0, 0, 360 - getAngle(tarEnemy.transform.localPosition - transform.localPosition));

            }
            else
            {
                transform.localRotation = Quaternion.Euler(0, 0, getAngle(tarEnemy.transform.localPosition - transform.localPosition));
            }
        }

        //计算飞行
        transform.localPosition = Vector3.Lerp(transform.localPosition, tarEnemy.transform.localPosition, (1f / Vector3.Distance(transform.localPosition, tarEnemy.transform.localPosition)) * Time.deltaTime * Singleton<UserDataMgr>.Instance.WeaponSpeed);
        if (Vector3.Distance(transform.localPosition,tarEnemy.transform.localPosition) <= 0.1f && !arrived)
        {
            // arrived, together with clearing tarEnemy, makes the hit apply only once per init.
            arrived = true;
            ObjectPoolSingleton.Instance.JoinPool(gameObject,LayerHome.Instance.node_bullectParent);
            if(tarEnemy.gameObject.activeSelf)
            tarEnemy.changeHp(tower.data.getPower(), curDebuff);
            tarEnemy = null;
        }
    }

    //获取角度
    private float getAngle(Vector3 target)
    {
        return Vector3.Angle(target, Vector3.left);
    }
}
