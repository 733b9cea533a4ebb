/*
 * Runs enemy waves for the player's current level. refreshWaveInfo resets the counters and reads
 * the wave config keyed by level and wave. SpawnEnemy spawns first-kind enemies 2.4 s apart and
 * then one second-kind enemy. Arrival and death events are counted, and once every spawned enemy
 * is accounted for the outcome is decided. Any arrival fails the wave and resets to wave 1;
 * clearing the last wave levels the player up. Outcomes open PanelRound or PanelBoss, or, when a
 * panel is already open, broadcast reStartEnemy, which calls refreshWaveInfo after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGenerator : MonoSingleton<EnemyGenerator>
{
    /// <summary>
    /// Wave number, starting at 1 and kept across waves; only the counters below are reset per
    /// wave.
    /// </summary>
    int m_curWave = 1;
    int m_maxWave;
    int m_enemyId1;
    int m_enemyId2;
    int m_enemyCount1;
    int m_enemyCount2;

    int m_curCount = 0;
    int m_deadCount = 0;
    int m_arrivedCount = 0;
    /// <summary>
    /// Rebuilt each time SpawnEnemy starts.
    /// </summary>
    public List<Enemy> enemyList;

    /// <summary>
    /// Listeners added here are removed in removeEvent with the same delegates.
    /// </summary>
    protected override void registerEvent()
    {
        EventCenter.AddListener(EventType.onEnemyArrived, onEnemyArrived);
        EventCenter.AddListener<Data_EnemyInfo, Enemy>(EventType.onEnemyDead, onEnemyDead);
        EventCenter.AddListener<float>(EventType.reStartEnemy, reStartEnemy);
    }

    protected override void removeEvent()
    {
        EventCenter.RemoveListener(EventType.onEnemyArrived, onEnemyArrived);
        EventCenter.RemoveListener<Data_EnemyInfo, Enemy>(EventType.onEnemyDead, onEnemyDead);
        EventCenter.RemoveListener<float>(EventType.reStartEnemy, reStartEnemy);
    }

    void Start()
    {
        // Until the guide passes step 7, Start does not begin a wave.
        if (LayerHome.Instance.guideIndex > 7)
        {
            refreshWaveInfo();
        }
    }

    public void refreshWaveInfo()
    {
        m_curCount = 0;
        m_deadCount = 0;
        m_arrivedCount = 0;
        // Stops a spawn loop still running so a restart doesn't run two at once; the string form
        // matches the StartCoroutine call below.
        StopCoroutine("SpawnEnemy");
        // The key combines level and wave, so level 4, wave 2 gives "4/2". With no matching entry
        // nothing spawns, but the wave label still updates.
        if (Singleton<ConfigDataMgr>.Instance.data_LvEnemyInfoDic.TryGetValue(Singleton<UserDataMgr>.Instance.playerLv + "/" + m_curWave, out Data_LvEnemyInfo value) == true)
        {
            this.m_enemyId1 = value.enemyId1;
            this.m_enemyId2 = value.enemyId2;
            this.m_enemyCount1 = value.enemyCount1;
            this.m_enemyCount2 = value.enemyCount2;
            this.m_maxWave = value.waveCount;
            StartCoroutine("SpawnEnemy");
            LayerHome.Instance.refreshNodeLvWaveShow(m_maxWave, m_curWave);
        }
        LayerHome.Instance.refreshWave(m_curWave);
    }

    IEnumerator SpawnEnemy()
    {
        enemyList = new List<Enemy>();
        // With 5 first-kind enemies they spawn at 0, 2.4, 4.8, 7.2 and 9.6 s, and the second-kind
        // enemy comes 2.4 + 1.0 s after the last.
        while (m_curCount < m_enemyCount1)
        {
            generatorEnemy(m_enemyId1, m_curCount);
            m_curCount++;
            yield return new WaitForSeconds(2.4f);
        }
        yield return new WaitForSeconds(1.0f);
        // A non-zero second count spawns one enemy, flagged as boss.
        if (m_enemyCount2 != 0)
        {
            generatorEnemy(m_enemyId2, m_curCount, true);

        }
    }
    void onEnemyArrived()
    {
        m_arrivedCount++;
        Debug.Log("抵达次数" + m_arrivedCount);
        // Runs once every expected enemy has died or arrived.
        if (m_arrivedCount + m_deadCount == (m_enemyCount1 + m_enemyCount2))
        {
            if (m_curWave == m_maxWave)
            {
                // If a panel is already open, the result panel is skipped and the wave restarts
                // after 1 s.
                if (UIMgr.Instance.havePanel())
                {
                    EventCenter.Broadcast(EventType.reStartEnemy, 1f);
                }
                else
                {
                    UIMgr.Instance.AddPanelByName("PanelRound", 2, () =>
                    {
                        GameObject.Find("PanelRound").GetComponent<PanelRound>().init(EndType.bossFail, null);
                    });
                }
            }
            else
            {
                if (UIMgr.Instance.havePanel())
                {
                    EventCenter.Broadcast(EventType.reStartEnemy, 1f);
                }
                else
                {
                    UIMgr.Instance.AddPanelByName("PanelRound", 2, () =>
                        {
                            GameObject.Find("PanelRound").GetComponent<PanelRound>().init(EndType.normalFail, null);
                        });
                }

            }
            Debug.Log("本次失败 再来一轮");
            // Set after the panel request, so any later restart begins from wave 1.
            m_curWave = 1;//再来一轮
        }
    }
    void onEnemyDead(Data_EnemyInfo data, Enemy enemy)
    {
        m_deadCount++;

        // Uses >= where onEnemyArrived uses ==.
        if (m_deadCount + m_arrivedCount >= m_enemyCount1 + m_enemyCount2)
        {
            // A wave that an enemy reached the end of is lost, even when a death is its last event.
            if (m_arrivedCount > 0)
            {
                // The decrement cancels the increment inside onEnemyArrived, so the failure path
                // runs with the same arrival count.
                m_arrivedCount--;
                onEnemyArrived();
                return;
            }
            if (!AdManager.nativeAdState())
            {
                AdManager.loadNativeAd();
            }
            LayerHome.Instance.showBuffAnim(2);
            // Clearing the last wave levels the player up and starts over at wave 1.
            if (m_curWave == m_maxWave)//玩家升级
            {
                Singleton<UserDataMgr>.Instance.onPlayerLvup();
                Debug.Log("玩家升级");
                m_curWave = 1;
                if (UIMgr.Instance.havePanel())
                {
                    EventCenter.Broadcast(EventType.reStartEnemy, 1f);
                    return;
                }
                UIMgr.Instance.AddPanelByName("PanelRound", 2, () =>
                {
                    GameObject.Find("PanelRound").GetComponent<PanelRound>().init(EndType.bossSuccess, data);
                });
            }
            else//下一波
            {

                // If the next wave is the final one, the boss panel appears after 1 s instead of
                // the round panel.
                m_curWave++;
                if (m_curWave == m_maxWave)
                {
                    Invoke("PanelBoss", 1.0f);
                    return;
                }
                else
                {
                    if (UIMgr.Instance.havePanel())
                    {
                        EventCenter.Broadcast(EventType.reStartEnemy, 1f);
                        return;
                    }
                    UIMgr.Instance.AddPanelByName("PanelRound", 2, () =>
                    {
                        GameObject.Find("PanelRound").GetComponent<PanelRound>().init(EndType.normalSuccess, null);
                    });
                }
            }
        }
        else
        {
            // Deaths that don't finish the wave spawn an effect at the enemy's position.
            LayerHome.Instance.spawnRed(enemy.transform);
        }
    }
    void PanelBoss()
    {
        if (UIMgr.Instance.havePanel())
        {
            EventCenter.Broadcast(EventType.reStartEnemy, 1f);
            return;
        }
        UIMgr.Instance.AddPanelByName("PanelBoss", 3);
    }

    void reStartEnemy(float time)
    {
        // Delays the next wave by the given seconds.
        Invoke("refreshWaveInfo", time);
    }
    void generatorEnemy(int id, int index, bool isBoss = false)
    {
        // On the final wave every spawn is a boss, first-kind enemies included.
        if (m_curWave == m_maxWave)
        {
            isBoss = true;
        }

        // An id missing from the config spawns nothing, yet it still counts toward the wave total.
        if (Singleton<ConfigDataMgr>.Instance.data_EnemyInfoDic.TryGetValue(id, out Data_EnemyInfo value) == true)
        {
            generatorEnemy(value, index, isBoss);
        }
    }
    void generatorEnemy(Data_EnemyInfo data, int index, bool isBoss = false)
    {
        GameObject obj = ObjectPoolSingleton.Instance.OutPool("Enemy", this.transform);
        obj.transform.localScale = Vector3.one;
        // Starts at the first waypoint; Enemy.init also sets m_roadPosIndex to 1.
        obj.transform.localPosition = LayerHome.Instance.posList[0].localPosition;
        obj.GetComponent<Enemy>().init(data, index, isBoss);
        enemyList.Add(obj.GetComponent<Enemy>());
        // New enemies draw beneath earlier ones until they pass waypoint 1.
        obj.transform.SetAsFirstSibling();
    }
}
