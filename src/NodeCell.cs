/*
 * Manages one grid cell of the tower board: its index label, level badge, unlock button and cost,
 * the empty-slot image, and the tower or box shown on it. Cells listen to global EventCenter
 * broadcasts and act only when the broadcast cell's Index matches their own. The level codes are:
 * -1 locked, 0 unlocked but empty, above 0 a tower of that level, and -2 a marker that
 * refreshTower swaps for the supply tower's level. Level changes are written back into
 * UserDataMgr.cellList so the model matches what the cell shows.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NodeCell : MonoBehaviour
{
    /// <summary>
    /// Current cell model; Index ties this view to its slot in UserDataMgr.cellList, and Lv uses
    /// the level codes above.
    /// </summary>
    public data_cell data;
    public Text text_index;
    public Text text_lv;
    public Text text_unlockCost;
    public Transform btn_img_unlock_trs;
    public Transform selectNode;
    public GameObject node_img_cell;

    /// <summary>
    /// Unlock price, read from config in init and charged by onUnlockClick.
    /// </summary>
    private BigInt m_unlockCost;

    void Awake()
    {
        // Listeners are added here and removed in OnDestroy; both lists must stay paired or a
        // destroyed cell would keep receiving broadcasts.
        registerEvent();
    }
    private void OnDestroy()
    {
        removeEvent();
    }

    #region 事件
    void registerEvent()
    {
        // Every cell receives each onCellChange and onCellAirDrop broadcast; the handlers filter
        // by Index.
        EventCenter.AddListener<data_cell, bool>(EventType.onCellChange, onCellChange);
        EventCenter.AddListener<data_cell>(EventType.onCellAirDrop, onCellAirDrop);
        //高亮显示同等级尾巴
        EventCenter.AddListener<data_cell>(EventType.showSameTower, searchSameTower);
        EventCenter.AddListener(EventType.hideSameTower, hideSameTower);
    }
    void removeEvent()
    {
        EventCenter.RemoveListener<data_cell, bool>(EventType.onCellChange, onCellChange);
        EventCenter.RemoveListener<data_cell>(EventType.onCellAirDrop, onCellAirDrop);
        EventCenter.RemoveListener<data_cell>(EventType.showSameTower, searchSameTower);
        EventCenter.RemoveListener(EventType.hideSameTower, hideSameTower);
    }
    #endregion


    //两种一种有武将的一种没有武将的
    public void init(data_cell data)
    {
        this.data = data;
        text_index.text = "编号" + data.Index;
        // Only positive levels show the badge; locked (-1), empty (0) and marker (-2) cells hide
        // it.
        if (data.Lv > 0)
        {
            text_lv.text = "Lv." + data.Lv;
            text_lv.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            text_lv.text = "";
            text_lv.transform.parent.gameObject.SetActive(false);
        }
        // Shows the empty-slot image only when Lv is exactly 0.
        refreshCellState(data);
        //刷新解锁按钮显示
        btn_img_unlock_trs.gameObject.SetActive(data.Lv == -1);
        // The config cost goes through a string into BigInt, and is looked up by this cell's
        // Index.
        m_unlockCost = BigIntExpand.getBigInt(Singleton<ConfigDataMgr>.Instance.data_UnlockCells[data.Index].cost.ToString(), true);
        text_unlockCost.text = BigIntExpand.getStr2(m_unlockCost);
        //刷新武将位置，方便动画
        refreshPosition();

        // Spawns a tower only for positive or -2 levels; locked and empty cells return early.
        refreshTower();
    }
    public void hideLv()
    {
        text_lv.transform.parent.gameObject.SetActive(false);
    }
    public void showLv()
    {
        text_lv.transform.parent.gameObject.SetActive(true);
    }
    private void refreshPosition()
    {
        transform.localPosition = Vector3.zero;
    }
    //空降武将
    void onCellAirDrop(data_cell data1)
    {
        // Runs only on the cell whose Index matches the air-dropped data.
        if (data.Index == data1.Index)
        {
            text_index.text = "编号" + data1.Index;
            // The empty-slot image follows the incoming data1's level, not this cell's own level.
            refreshCellState(data1);

            // Marks the cell as holding an air-dropped box; refreshTower later replaces -2 with
            // the supply tower's level.
            data.Lv = -2;
            if (data.Lv > 0)
            {
                text_lv.text = "Lv." + data1.Lv;
                text_lv.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                text_lv.text = "";
                text_lv.transform.parent.gameObject.SetActive(false);
            }
            // Stores this cell's data (carrying the -2 marker) into the shared list; unlike
            // onCellChange, this path does not call saveCellList.
            Singleton<UserDataMgr>.Instance.cellList[data1.Index] = data;

            // A TowerBox, not a Tower, is pooled onto the cell for an air drop.
            spawnBox(data1);
        }
    }

    //刷新位置状态
    private void refreshCellState(data_cell data)
    {
        if (data.Lv != 0)
        {
            node_img_cell.SetActive(false);
            return;
        }
        node_img_cell.SetActive(true);
    }

    void onCellChange(data_cell data1, bool isbox)
    {
        // Broadcast path: replaces the whole data object, refreshes the UI, persists it, updates
        // the max tower level, then spawns a tower.
        if (data.Index == data1.Index)
        {
            data = data1;
            text_index.text = "编号" + data.Index;
            if (data.Lv > 0)
            {
                text_lv.text = "Lv." + data.Lv;
                text_lv.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                text_lv.text = "";
                text_lv.transform.parent.gameObject.SetActive(false);
            }

            refreshCellState(data);

            // Writes the new data into the shared list before saving, so the save includes this
            // change.
            Singleton<UserDataMgr>.Instance.cellList[data.Index] = data;
            Singleton<UserDataMgr>.Instance.saveCellList();
            Singleton<UserDataMgr>.Instance.refreshMaxTowerLv(data1);

            // isbox is passed straight to Tower.init.
            refreshTower(isbox);
        }
    }
    //快速进行升级用的  责任副作用太大  直接调用不适合
    public void onCellChange(int lv)
    {
        // Direct level set without a broadcast: it builds a fresh data_cell, updates the max level
        // and persists it before touching the UI.
        data = new data_cell(data.Index, lv);
        Singleton<UserDataMgr>.Instance.refreshMaxTowerLv(data);

        Singleton<UserDataMgr>.Instance.cellList[data.Index] = data;
        Singleton<UserDataMgr>.Instance.saveCellList();


        text_index.text = "编号" + data.Index;
        if (data.Lv > 0)
        {
            text_lv.text = "Lv." + data.Lv;
            text_lv.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            text_lv.text = "";
            text_lv.transform.parent.gameObject.SetActive(false);
        }

        refreshCellState(data);


        // Finds the existing tower child by the name "Tower(Clone)". Level 0 removes it; any other
        // level re-inits it in place with refreshData.
        if (transform.Find("Tower(Clone)") != null)
        {
            if (lv == 0)
            {
                Destroy(transform.Find("Tower(Clone)").gameObject);
            }
            else
            {
                transform.Find("Tower(Clone)").GetComponent<Tower>().refreshData(lv);
            }
        }
    }
    public void onUnlockClick()
    {
        // Only locked cells (Lv -1) can be bought. The coin check uses the BigInt >= comparison.
        if (data.Lv == -1)
        {
            if (Singleton<UserDataMgr>.Instance.coin >= m_unlockCost)
            {
                AudioSourceManager.Instance.PlayAudio("hecheng");
                // The price is deducted by passing its negation to onCoinChange.
                Singleton<UserDataMgr>.Instance.onCoinChange(m_unlockCost.getOpposite());
                data.Lv = 0;
                // The model is notified first. init then rebuilds the view, which hides the unlock
                // button now that Lv is 0.
                Singleton<UserDataMgr>.Instance.onCellChange(data, false);
                init(data);
            }
            else
            {
                UIMgr.Instance.showTip("金币不足");
            }
        }
    }
    private void refreshTower(bool isbox = false)
    {
        if (data.Lv == 0 || data.Lv == -1)
        {
            return;
        }
        else
        {
            // Resolves the air-drop marker. This also overwrites data.Lv, so the cell from then on
            // holds the real level.
            if (data.Lv == -2)
            {
                data.Lv = LayerHome.Instance.data_supplyTower.level;
            }
            // The tower is taken from the pool under the EnemyGenerator transform, then reparented
            // here. Position and scale are reset after reparenting so it sits centred at unit
            // scale.
            GameObject go = ObjectPoolSingleton.Instance.OutPool("Tower", MonoSingleton<EnemyGenerator>.Instance.transform);
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // Tower config is indexed by level minus one; for example, Lv 3 reads
            // data_TowerInfos[2].
            go.GetComponent<Tower>().init(Singleton<ConfigDataMgr>.Instance.data_TowerInfos[data.Lv - 1], isbox);
        }
    }

    private void spawnBox(data_cell data)
    {
        GameObject go = ObjectPoolSingleton.Instance.OutPool("TowerBox", MonoSingleton<EnemyGenerator>.Instance.transform);
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.GetComponent<TowerBox>().init(data);
    }

    private void searchSameTower(data_cell data_cell)
    {
        // Highlights other cells with the same level as the source, but never the source itself.
        // Levels are compared as plain numbers, so a source at 0 would also light other empty
        // cells.
        if (data_cell.Lv == data.Lv && data_cell.Index != data.Index)
        {
            selectNode.gameObject.SetActive(true);
        }
    }

    private void hideSameTower()
    {
        // Clears the highlight on every listening cell, whatever its level.
        selectNode.gameObject.SetActive(false);
    }



}
