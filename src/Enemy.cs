/*
 * A pooled enemy walks along LayerHome's waypoint list, takes hits that may slow, stun or crit it,
 * and reports reaching the end or dying through EventCenter. init resets its state, scale and
 * health and instantiates its DragonBones walk animation. Update moves it toward the current
 * waypoint at constant speed and fires boss buff animations at fixed waypoints. changeHp applies a
 * hit; on death it pays a randomized coin reward, broadcasts onEnemyDead and rejoins the pool one
 * second later. Movement speed is data.speed times two debuff factors times the global EnemySpeed.
 * Each debuff factor has its own coroutine that resets it.
 */
using DragonBones;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public Data_EnemyInfo data;
    public Text text_name;
    public Text text_lv;
    public Text text_hp;
    public Text text_reward;
    public Transform node;
    public Transform bullectTarget;
    public Transform coinTipParent;
    public int index;


    public Transform dragonNode;
    /// <summary>
    /// Waypoints taken from LayerHome in init. EnemyGenerator spawns at index 0, so the walk begins
    /// toward index 1.
    /// </summary>
    public Transform[] posLsit;
    /// <summary>
    /// Walk animation instance created in loadDragonAnim and destroyed on death, so later coroutine
    /// code null-checks it.
    /// </summary>
    UnityArmatureComponent dragon;
    public UnityArmatureComponent dragon_attack;
    public UnityArmatureComponent dragon_crit;
    public UnityArmatureComponent dragon_faint;

    public Image img_blood;

    BigInt m_curhp;
    [HideInInspector]
    public bool m_isDead;
    [HideInInspector]
    public bool m_arrive;
    /// <summary>
    /// Ensures the enemy is moved to last sibling only once per life; init resets it.
    /// </summary>
    bool changeSibling;

    /// <summary>
    /// Index of the waypoint being walked toward.
    /// </summary>
    int m_roadPosIndex = 1;
    /// <summary>
    /// Slow factor: 0.5 while slowed, else 1.
    /// </summary>
    float debuff_Speed1 = 1;
    /// <summary>
    /// Stun factor: 0 while fainted, which stops both movement and animation, else 1.
    /// </summary>
    float debuff_Speed2 = 1;
    /// <summary>
    /// Damage multiplier for the current hit: 2 on crit, else 1.
    /// </summary>
    int debuff_cirt = 1;

    float dragonNormalTimeScale = 0.7f;
    /// <summary>
    /// How long a slow lasts before cleanSpeedBuffCoroutine1 resets it, in seconds.
    /// </summary>
    float threshold = 0.8f;
    bool isBoss = false;

    public void init(Data_EnemyInfo data, int index, bool isBoss = false)
    {
        // node is hidden on death, so a reused pooled enemy must show it again.
        node.gameObject.SetActive(true);
        this.data = data;
        this.index = index;
        this.isBoss = isBoss;
        debuff_Speed1 = 1;
        debuff_Speed2 = 1;

        refreshShow(data);
        // Health starts at the configured maximum, so the bar fills completely.
        m_curhp = data.getHp();
        refreshBlood();
        changeSibling = false;
        initState();

        posLsit = LayerHome.Instance.posList;
        loadDragonAnim();
        // Bosses are drawn at 1.3 times normal size.
        if (isBoss)
        {
            transform.localScale = new Vector3(1.3f, 1.3f);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
    void initState()
    {
        m_roadPosIndex = 1;
        m_isDead = false;
        m_arrive = false;
    }

    void refreshShow(Data_EnemyInfo data)
    {
        text_name.text = string.Concat(data.prefab, "-/", index);
        text_lv.text = "编号" + data.id;
        text_hp.text = "血量" + data.hp;
        text_reward.text = "奖励" + data.reward;
    }

    public void loadDragonAnim()
    {
        // Clears any animation left by an earlier life of this pooled object before loading a new
        // one.
        if (dragonNode.childCount > 0)
        {
            for (int i = 0; i < dragonNode.childCount; i++)
            {
                Destroy(dragonNode.GetChild(i).gameObject);
            }
        }

        // The prefab is loaded from Resources by the enemy's configured prefab name.
        GameObject obj = Instantiate(Resources.Load("ui/prefab/dragon/enemy/" + data.prefab)) as GameObject;
        obj.name = "dragon";
        obj.transform.SetParent(dragonNode);
        obj.transform.localPosition = Vector3.zero;
        // Boss scale 104 is 1.3 × 80, matching the root scale set in init.
        if (isBoss)
            obj.transform.localScale = new Vector3(104, 104);
        else
            obj.transform.localScale = new Vector3(80, 80);
        dragon = obj.GetComponent<UnityArmatureComponent>();
        dragon.animation.Play("walk", -1);
        dragon.animation.timeScale = dragonNormalTimeScale;
    }

    void Update()
    {
        if (m_isDead)
            return;

        // The Lerp factor is speed × deltaTime ÷ distance, so each frame covers speed × deltaTime
        // units whatever the distance. With distance 10, total speed 2 and deltaTime 0.05, t is
        // 0.01 and the step is 0.1 units; Lerp clamps once t passes 1. A stun factor of 0 makes t
        // zero, so the enemy stands still.
        transform.position = Vector3.Lerp(transform.position, posLsit[m_roadPosIndex].position, 1 / Vector3.Distance(transform.position, posLsit[m_roadPosIndex].position) * Time.deltaTime * data.speed * debuff_Speed1 * debuff_Speed2 * Singleton<UserDataMgr>.Instance.EnemySpeed);

        //转弯
        if (Vector3.Distance(transform.position, posLsit[m_roadPosIndex].position) <= 0.01f)
        {
            // A boss reaching waypoint 1 with at least 70% of its health left triggers buff
            // animation 1.
            if (m_roadPosIndex == 1 && isBoss && (m_curhp / new BigInt(data.hp, true) >= 0.7f))
            {
                //被拉起来鼓舞
                LayerHome.Instance.showBuffAnim(1);

            }
            if (m_roadPosIndex == 3 && isBoss)
            {
                //拉完起来鼓舞 进战灵
                LayerHome.Instance.showBuffAnim(2);
            }
            // At the last waypoint the enemy is flagged as arrived, returned to the pool under
            // EnemyGenerator and reported; the index is not advanced.
            if (m_roadPosIndex == posLsit.Length - 1)
            {
                m_arrive = true;
                ObjectPoolSingleton.Instance.JoinPool(this.gameObject, EnemyGenerator.Instance.transform);
                EventCenter.Broadcast(EventType.onEnemyArrived);
            }
            else
            {
                m_roadPosIndex++;

            }

            // From waypoint 3 on, a negative x scale mirrors the animation so it faces the new
            // direction.
            if (m_roadPosIndex > 2)
            {
                if (dragon != null)
                {
                    if (isBoss)
                        dragon.transform.localScale = new Vector3(-104, 104);
                    else
                        dragon.transform.localScale = new Vector3(-80, 80);
                }
            }

            // Once past the first waypoint the enemy is drawn above siblings spawned later, which
            // are placed first.
            if (m_roadPosIndex > 1 && !changeSibling)
            {
                changeSibling = true;
                transform.SetAsLastSibling();
            }
        }


    }
    /// <summary>
    /// 受到攻击
    /// </summary>
    /// <param name="attack">攻击力</param>
    /// <param name="debuff">减益类型</param>
    /// <returns></returns>
    public BigInt changeHp(BigInt attack, Debuff debuff = Debuff.none)
    {

        // A dead enemy ignores further hits, so no effects, reward or events repeat.
        if (m_curhp <= 0)
            return m_curhp;

        // Crit applies only to the hit that carries it.
        debuff_cirt = 1;
        dragon_attack.gameObject.SetActive(true);
        dragon_attack.animation.Play("Sprite", 1);

        switch (debuff)
        {
            case Debuff.slowDown:
                // Each slow restarts the timer. With no stun active, the animation plays at 0.7 ×
                // 0.5 = 0.35.
                debuff_Speed1 = 0.5f;
                cleanSpeedBuff1();
                dragon.animation.Play("freeze", -1);
                dragon.animation.timeScale = dragonNormalTimeScale * debuff_Speed1 * debuff_Speed2;
                break;
            case Debuff.crit:
                debuff_cirt = 2;
                dragon_crit.animation.Play("newAnimation", 1);
                break;
            case Debuff.faint:
                // Stun zeroes the animation time scale and movement until cleanSpeedBuffCoroutine2
                // resets it.
                debuff_Speed2 = 0;
                cleanSpeedBuff2();
                dragon_faint.gameObject.SetActive(true);
                dragon_faint.animation.Play("Sprite", -1);
                dragon.animation.timeScale = dragonNormalTimeScale * debuff_Speed1 * debuff_Speed2;
                break;
            case Debuff.none:
                break;
        }

        //血量变化
        m_curhp -= attack * debuff_cirt;
        refreshBlood();

        text_hp.text = "血量" + m_curhp.getStr2();
        //死亡处理
        if (m_curhp.positiveNumber == false || m_curhp == 0)
        {
            m_isDead = true;
            Destroy(dragon.gameObject);
            node.gameObject.SetActive(false);
            dragon_faint.gameObject.SetActive(false);

            EventCenter.Broadcast(EventType.onEnemyDead, this.data, this);
            // Random.Range with ints excludes the upper bound, so the reward is 80–119% of base;
            // base 50 with roll 100 gives 50.
            int ran = Random.Range(80, 120);
            BigInt rewardCoin = data.getReward() * ran / 100;
            Singleton<UserDataMgr>.Instance.onCoinChange(rewardCoin);
            showCoinTip(rewardCoin);
            // The delay gives the coin tip time to show before the object returns to the pool.
            Invoke("joinPool", 1.0f);
            return m_curhp;
        }

        return m_curhp;
    }

    private void showCoinTip(BigInt count)
    {
        // Non-positive rewards show no tip.
        if (count > 0)
        {
            GameObject obj = ObjectPoolSingleton.Instance.OutPool("Tip", LayerHome.Instance.node_bullectParent);
            obj.transform.SetParent(coinTipParent);
            obj.transform.position = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
            obj.GetComponent<Tip>().ShowTip("+" + count.getStr2(), 1, Vector3.zero, 40);
        }
    }
    void joinPool()
    {
        ObjectPoolSingleton.Instance.JoinPool(this.gameObject, EnemyGenerator.Instance.transform);
    }
    void refreshBlood()
    {
        // Fill is current health over configured maximum, so the bar empties as damage lands.
        var percent = m_curhp / data.getHp();
        img_blood.fillAmount = percent;
    }

    void hideDragon_crit()
    {
        dragon_crit.gameObject.SetActive(false);
    }
    /// <summary>
    /// 是否致命一击
    /// </summary>
    /// <returns><c>true</c>, if fatal attack was ised, <c>false</c> otherwise.</returns>
    public bool isFatalAttack(BigInt attack, Debuff debuff)
    {
        // Predicts whether a hit would kill, doubling crit damage the same way changeHp does,
        // without changing any state.
        if (debuff == Debuff.crit)
            return (attack * 2) >= m_curhp;
        else
            return attack >= m_curhp;
    }

    /// <summary>
    /// Handles to the running reset coroutines. Applying the same debuff again stops the old timer
    /// and restarts it instead of stacking.
    /// </summary>
    Coroutine async1;
    Coroutine async2;
    void cleanSpeedBuff1()
    {
        if (async1 != null)
            StopCoroutine(async1);
        async1 = StartCoroutine("cleanSpeedBuffCoroutine1");
    }
    IEnumerator cleanSpeedBuffCoroutine1()
    {
        yield return new WaitForSeconds(threshold);
        async1 = null;
        debuff_Speed1 = 1;
        // The animation may already be destroyed if the enemy died during the slow.
        if (dragon != null)
        {
            dragon.animation.Play("walk", -1);
            dragon.animation.timeScale = dragonNormalTimeScale * debuff_Speed1 * debuff_Speed2;
        }
        dragon_faint.gameObject.SetActive(false);
    }

    void cleanSpeedBuff2()
    {
        if (async2 != null)
            StopCoroutine(async2);
        async2 = StartCoroutine("cleanSpeedBuffCoroutine2");
    }
    IEnumerator cleanSpeedBuffCoroutine2()
    {
        // Stun lasts a fixed 0.8 seconds, separate from threshold.
        yield return new WaitForSeconds(0.8f);
        async2 = null;
        debuff_Speed2 = 1;
        if (dragon != null)
        {
            dragon.animation.Play("walk", -1);
            dragon.animation.timeScale = dragonNormalTimeScale * debuff_Speed1 * debuff_Speed2;
        }
        dragon_faint.gameObject.SetActive(false);
    }
}
