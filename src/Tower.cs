/*
 * Runs a placed dragon tower that keeps firing pooled bullets at a live enemy within range, each
 * bullet carrying a randomly rolled debuff. init stores the config row, sets the level label,
 * loads the armature art and fires once. After that, Update counts time against the cooldown
 * divided by the global speed buff and calls shot, which faces the art toward the target, plays
 * the attack animation and schedules spawnBullect partway through it. refreshData moves or
 * upgrades the tower, reports the resulting level to the parent NodeCell and destroys the tower
 * when that level is zero. While a drag is active, neither firing nor bullet spawning happens.
 */
using DG.Tweening;
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tower : MonoBehaviour
{
    public Data_TowerInfo data;
    public Transform dragonNode;
    public Transform dragonFireNode;
    public Transform dragonHechengNode;
    public Transform dragonSelectNode;
    Transform weaponNode;
    public Text text_lv;

    /// <summary>
    /// Attack range, measured from the enemy's localPosition to the localPosition of the tower's
    /// grandparent, so both must be in comparable spaces.
    /// </summary>
    private int maxDis = 450;
    [HideInInspector]
    List<Enemy> tList;
    int listIndex;
    bool isOnDrag;
    int enemyIndex;
    GameObject curBullect;
    float timer;
    UnityArmatureComponent dragon;
    Enemy curEnemy;
    Debuff curDebuff;


    private void Awake()
    {
        // Paired with the removal in OnDestroy so the event center stops calling onFire once this
        // tower is gone.
        EventCenter.AddListener<bool>(EventType.onFire, onFire);
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener<bool>(EventType.onFire, onFire);
    }

    public void init(Data_TowerInfo data, bool isbox = false)
    {
        this.data = data;

        if (data.level > 0)
        {
            text_lv.text = "Lv." + data.level;
        }
        else
        {
            text_lv.text = string.Empty;
        }
        loadDragonAnim();

        shot();

        if (isbox)
        {
            onHecheng();

        }
    }

    /// <summary>
    /// 处理拖动、合成、等级提升等变化
    /// </summary>
    public void refreshData(TowerChangeType type)
    {
        int lv = 0;

        switch (type)
        {
            case TowerChangeType.moveOut:
                lv = 0;
                break;
            case TowerChangeType.moveIn:
                lv = data.level;
                break;
            case TowerChangeType.zero://目标格子为空
                lv = 0;
                break;
            case TowerChangeType.lvup:
                // The config list is indexed by level minus one, so index data.level holds the
                // next level's row; a level 3 tower (index 2) reads index 3 and becomes level 4.
                data = Singleton<ConfigDataMgr>.Instance.data_TowerInfos[data.level - 1 + 1];
                lv = data.level;
                if (data.level > 0)
                {
                    Debug.Log("等级x" + lv);
                    text_lv.text = "Lv." + lv;
                }
                else
                {
                    text_lv.text = string.Empty;
                }
                break;
        }
        // moveOut and zero report level 0 to the cell, and the tower then destroys itself below;
        // lvup only swaps data and the label, not the art.
        transform.parent.GetComponent<NodeCell>().onCellChange(lv);

        if (lv == 0)
        {
            Destroy(gameObject);
        }
    }
    public void refreshData(int lv)
    {
        // lv is 1-based: lv 1 reads index 0. Unlike the lvup path, this also reloads the dragon
        // art.
        data = Singleton<ConfigDataMgr>.Instance.data_TowerInfos[lv - 1];
        if (data.level > 0)
        {
            text_lv.text = "Lv." + data.level;
        }
        else
        {
            text_lv.text = string.Empty;
        }
        loadDragonAnim();
    }
    public void loadDragonAnim()
    {
        //清除原有美术资源
        if (dragonNode.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during the
            // loop and every old child is removed.
            for (int i = 0; i < dragonNode.childCount; i++)
            {
                Destroy(dragonNode.GetChild(i).gameObject);
            }
        }
        //加新的
        GameObject g = (GameObject)Instantiate(Resources.Load("ui/prefab/dragon/hero/" + data.prefab)) as GameObject;

        g.transform.SetParent(dragonNode);
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = new Vector3(50, 50);
        dragon = g.GetComponent<UnityArmatureComponent>();
        dragon.animation.Play("stand");
        dragon.animation.timeScale = 1 / data.cd;
        weaponNode = g.transform.Find("point").transform;
        // A speed buff already active when the art loads turns the fire effect on, so new or
        // reloaded towers match the others.
        if (Singleton<UserDataMgr>.Instance.buffSpeed > 1)
        {
            onFire(true);
        }
    }

    /// <summary>
    /// 获取攻击范围内第一个存活的怪物
    /// </summary>
    /// <returns> 获取到的怪物 </returns>
    Enemy getMinIdEnemy()
    {
        tList = new List<Enemy>();
        tList = MonoSingleton<EnemyGenerator>.Instance.enemyList;
        // Returns the first living enemy in range in list order, not the nearest one.
        for (int i = 0; i < tList.Count; i++)
        {
            if (!tList[i].m_isDead)
            {
                if (Vector3.Distance(tList[i].transform.localPosition, transform.parent.parent.localPosition) <= maxDis)
                {
                    return tList[i];
                }
            }
        }//fori end
        return null;
    }

    void Update()
    {
        timer += Time.deltaTime;
        // With a cooldown of 1 and buffSpeed 2, a shot fires every 0.5 seconds.
        if (timer >= data.cd / Singleton<UserDataMgr>.Instance.buffSpeed)
        {
            timer = 0;
            shot();
        }

        // Once a one-time attack animation finishes, the tower drops back to stand at the buffed
        // speed.
        if (dragon.animation.isCompleted)
        {
            dragon.animation.Play("stand", -1);
            dragon.animation.timeScale = Singleton<UserDataMgr>.Instance.buffSpeed / data.cd;
        }
    }
    /// <summary>
    /// 拖拽的部分
    /// </summary>
    public void changeDragState(bool state)
    {
        isOnDrag = state;
        // Clearing the target makes the tower pick a new one from its new position after the drop.
        curEnemy = null;
    }

    /// <summary>
    /// 发射
    /// </summary>
    public void shot()
    {
        if (isOnDrag) { Debug.Log("推拽中，无法攻击"); return; }
        // A kept target is dropped once it leaves range, and any target is replaced if it died, so
        // shot only continues with a living enemy in range.
        if (curEnemy != null)
        {
            if (Vector3.Distance(curEnemy.transform.localPosition, transform.parent.parent.localPosition) > maxDis)
            {
                curEnemy = null;
            }
        }
        else
        {
            curEnemy = getMinIdEnemy();
        }

        getCurDebuff();
        if (curEnemy == null || curEnemy.m_isDead)
        {
            curEnemy = getMinIdEnemy();
        }


        if (curEnemy == null)
        {
            return;
        }
        //根据怪物位置，判定是否翻转
        if (curEnemy.transform.position.x > transform.position.x)
        {
            dragonNode.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            dragonNode.localScale = Vector3.one;
        }
        dragon.animation.Play("attack", 1);
        dragon.animation.timeScale = Singleton<UserDataMgr>.Instance.buffSpeed / data.cd * 2;
        // The bullet appears 0.34 of a cooldown into the attack; with cd 1 and buffSpeed 2 that is
        // 0.17 seconds.
        Invoke("spawnBullect", 0.34f / Singleton<UserDataMgr>.Instance.buffSpeed * data.cd);
    }

    void spawnBullect()
    {
        if (isOnDrag) { return; }
        // The target may have died, or a drag may have started, during the delay, so both are
        // checked again.
        if (curEnemy == null) { curEnemy = getMinIdEnemy(); }
        else if (curEnemy.m_isDead) { curEnemy = getMinIdEnemy(); }
        if (curEnemy == null || curEnemy.m_isDead)
        {
            return;
        }

        curBullect = ObjectPoolSingleton.Instance.OutPool("Bullect", LayerHome.Instance.node_bullectParent);
        curBullect.transform.SetParent(LayerHome.Instance.node_bullectParent);
        curBullect.transform.localScale = Vector3.one;
        // Converts the weapon point's world position into the bullet parent's local space so the
        // bullet starts at the dragon's mouth.
        curBullect.transform.GetComponent<RectTransform>().localPosition = curBullect.transform.parent.InverseTransformPoint(weaponNode.position);
        curBullect.GetComponent<Bullect>().init(this, curEnemy, curDebuff);
    }

    void onFire(bool open)
    {
        dragonFireNode.gameObject.SetActive(open);
    }


    /// <summary>
    /// 合成
    /// </summary>
    public void onHecheng()
    {
        AudioSourceManager.Instance.PlayAudio("hecheng", 1);
        dragonHechengNode.gameObject.SetActive(true);
        dragonHechengNode.GetComponentInChildren<UnityArmatureComponent>().animation.Play("newAnimation", 1);

        Invoke("onHechengHide", 1);
    }
    void onHechengHide()
    {
        dragonHechengNode.gameObject.SetActive(false);
    }

    void getCurDebuff()
    {
        curDebuff = Debuff.none;
        // Random.Range on ints yields 0 to 199, so the chance is (2·skillRadix+1)/200; skillRadix
        // 10 gives 21/200, or 10.5 %. A skill outside 1–3 leaves the debuff at none.
        if (Random.Range(0, 200) <= data.skillRadix * 2)
        {
            switch (data.skill)
            {
                case 1:
                    curDebuff = Debuff.slowDown;
                    break;
                case 2:
                    curDebuff = Debuff.crit;
                    break;
                case 3:
                    curDebuff = Debuff.faint;
                    break;
            }
        }
        else
        {
            curDebuff = Debuff.none;
        }
    }

    void searchSameTower(int level)
    {
        // Shows the selection highlight only on a tower whose level equals the given one.
        if (level == data.level)
        {
            dragonSelectNode.gameObject.SetActive(true);
        }
    }
    void hideSameTower()
    {
        dragonSelectNode.gameObject.SetActive(false);
    }
}
