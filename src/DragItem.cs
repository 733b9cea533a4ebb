/*
 * Lets the player drag a tower icon on a merge board and drop it on an empty cell, on another
 * tower (a merge when levels match, a swap when they differ), or on a delete target that sells it.
 * OnBeginDrag records the starting parent, Tower and NodeCell, moves the icon to a shared drag
 * layer and broadcasts showSameTower. OnDrag keeps the icon under the pointer. OnEndDrag passes
 * the final raycast to OnPointerEnter, which routes by tag to SetCurrentSlot or SetOriginalPos; it
 * then sells the tower if needed and broadcasts hideSameTower. originalSlot, curTower and curCell
 * are set only in OnBeginDrag, so every drop path depends on a drag having begun.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler
{

    //初始父节点（slot挂满底板）
    private Transform originalSlot;

    //临时父节点
    private GameObject parent;

    //移动道具
    private GameObject item;
    /// <summary>
    /// Width and height of the image's pixel-adjusted rect, read in Start and applied again in
    /// OnBeginDrag so the icon keeps its size after it moves to the drag layer.
    /// </summary>
    private float x_item; //item贴图宽
    private float y_item;
    private Vector2 itemSize;

    //当前道具处于拖动状态
    private bool isDragging = false;
    //道具背景原材质
    private CanvasGroup itemCanvasGroup;
    /// <summary>
    /// Tag of the object under the pointer at the last OnPointerEnter, or null when the raycast hit
    /// nothing.
    /// </summary>
    public string objectTag;
    /// <summary>
    /// current拖动tower
    /// </summary>
    Tower curTower;
    /// <summary>
    /// NodeCell the tower started in. It is set in OnBeginDrag and is the cell that is cleared or
    /// restored when the drop resolves.
    /// </summary>
    NodeCell curCell;

    void Start()
    {

        itemCanvasGroup = GetComponent<CanvasGroup>();

        item = transform.gameObject;
        x_item = item.GetComponent<Image>().GetPixelAdjustedRect().width;
        y_item = item.GetComponent<Image>().GetPixelAdjustedRect().height;

        parent = LayerHome.Instance.node_cellParent.gameObject;
    }



    /// <summary>
    /// 为当前拖动到交换区域
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // During a drag, a raycast result at depth 0 sends the tower straight back to its starting
        // cell without checking the tag.
        if (eventData.pointerCurrentRaycast.depth == 0 && isDragging)
        {
            SetOriginalPos(this.gameObject);
        }
        else
        {
            // When the raycast hit nothing the tag is null, so no branch below runs.
            objectTag = eventData.pointerCurrentRaycast.gameObject != null ? eventData.pointerCurrentRaycast.gameObject.tag : null;
            if (objectTag != null)
            {
                if (isDragging)
                {
                    if (objectTag == "Cell")//空格子
                    {
                        Debug.Log("空格子直接放");
                        SetCurrentSlot(eventData);
                    }
                    else if (objectTag == "Tower")//重叠格子
                    {
                        Debug.Log("有建筑格子交换");
                        SwapItem(eventData);
                    }
                    else if (objectTag == "Delete")
                    {
                        // A delete target goes through SwapItem to SetCurrentSlot, which either
                        // clears the source cell or, for a max-level tower, sends it back. The
                        // coin payout and destruction happen in OnEndDrag.
                        Debug.Log("");
                        SwapItem(eventData);
                    }
                    else//其他
                    {
                        Debug.Log("放回原位");
                        SetOriginalPos(this.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置原位置
    /// </summary>
    /// <param name="gameobject"></param>
    public void SetOriginalPos(GameObject gameobject)
    {
        // Shows the start cell's level display again, which OnBeginDrag hid, and turns raycast
        // blocking back on. The object passed in is put in originalSlot, so in the swap case the
        // other tower is the one that moves into the dragger's starting cell.
        curCell.showLv();
        gameobject.transform.SetParent(originalSlot);
        gameobject.GetComponent<RectTransform>().localPosition = Vector3.zero;
        itemCanvasGroup.blocksRaycasts = true;
    }
    /// <summary>
    /// 道具交换
    /// </summary>
    public void SwapItem(PointerEventData eventData)
    {
        // Does no work of its own and hands the event to SetCurrentSlot.
        SetCurrentSlot(eventData);
    }

    /// <summary>
    /// 道具合成
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void SetCurrentSlot(PointerEventData eventData)
    {
        //缓存当前拖拽道具与接触道具的父节点
        GameObject _originalSlot = eventData.pointerCurrentRaycast.gameObject;
        // _originalSlot is the object hit by the raycast, not the start cell. Empty-cell drop: the
        // start cell is set to 0 first, then the icon joins the hit object's parent, and the
        // NodeCell above the hit object takes the tower's level.
        if (eventData.pointerCurrentRaycast.gameObject.tag == "Cell")
        {
            curCell.onCellChange(0);

            Transform currentSlot = eventData.pointerCurrentRaycast.gameObject.transform;
            transform.SetParent(currentSlot.parent);
            currentSlot.GetComponentInParent<NodeCell>().onCellChange(curTower.data.level);
            transform.localPosition = Vector3.zero;
        }
        else if (eventData.pointerCurrentRaycast.gameObject.tag == "Delete")
        {
            // A tower already at the player's max tower level can't be sold and returns home; any
            // other tower clears its start cell and triggers LayerHome's delete animation and a
            // new waiting box.
            if (curTower.data.level != Singleton<UserDataMgr>.Instance.curMaxTowerLv)
            {
                curCell.onCellChange(0);
                LayerHome.Instance.onDragonDeletePlay();
                LayerHome.Instance.spawnWaitAirBox();
            }
            else
            {
                SetOriginalPos(this.gameObject);
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.tag == "Tower")
        {

            // The hit object is a tower, so its parent is the target cell.
            Transform currentSlot = eventData.pointerCurrentRaycast.gameObject.transform.parent;
            // Equal levels merge. Two level-3 towers, for example: the target cell is set to 0 and
            // then to 4, the dragged tower moves in and is refreshed to level 4, and the start
            // cell becomes 0. During guide step 3 the guide also advances.
            if (curTower.data.level == _originalSlot.GetComponent<Tower>().data.level)
            {
                if (LayerHome.Instance.guideIndex == 3)
                {
                    Debug.Log("引导合成/移动 ");
                    LayerHome.Instance.onGuideIndexAdd();
                }

                //合成成功
                LayerHome.Instance.hechengSame();

                currentSlot.GetComponent<NodeCell>().onCellChange(0);
                transform.SetParent(currentSlot);
                transform.localPosition = Vector3.zero;

                currentSlot.GetComponent<NodeCell>().onCellChange(curTower.data.level + 1);
                curTower.refreshData(curTower.data.level + 1);
                curTower.onHecheng();
                originalSlot.GetComponent<NodeCell>().onCellChange(0);
                LayerHome.Instance.spawnWaitAirBox();
            }
            else
            {
                // Levels differ, so the towers swap. The hit tower's data is read before anything
                // moves. When a level-2 tower is dragged onto a level-5 tower, the start cell ends
                // at 5 and the target cell at 2.
                Data_TowerInfo _tower = eventData.pointerCurrentRaycast.gameObject.GetComponent<Tower>().data;
                transform.SetParent(currentSlot);
                transform.localPosition = Vector3.zero;

                SetOriginalPos(_originalSlot);
                originalSlot.GetComponent<NodeCell>().onCellChange(_tower.level);
                currentSlot.GetComponent<NodeCell>().onCellChange(curTower.data.level);
            }

        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Captured before the guide check, so even a drag that gets blocked refreshes these
        // references.
        originalSlot = GetComponent<Transform>().parent;
        curTower = this.gameObject.GetComponent<Tower>();
        curCell = this.gameObject.GetComponentInParent<NodeCell>();

        // While the guide is at step 3 or lower, the tower in cell index 0 can't be dragged.
        // isDragging stays false, so OnPointerEnter ignores the drop; OnDrag makes the same check.
        if (LayerHome.Instance.guideIndex <= 3 && curCell.data.Index == 0)
            return;


        curCell.hideLv();
        curTower.changeDragState(true);

        isDragging = true;
        // OnDrag sets this to false so raycasts during the drag reach what is under the icon.
        // OnEndDrag and SetOriginalPos turn it back on.
        itemCanvasGroup.blocksRaycasts = true;

        // Passing false keeps the local transform values rather than the world position; the size
        // is reset just below, and the icon is made last sibling so it draws above the board.
        item.transform.SetParent(parent.transform, false);
        // Listeners can highlight matching towers using the start cell's data. hideSameTower
        // undoes this in OnEndDrag.
        EventCenter.Broadcast<data_cell>(EventType.showSameTower, curCell.data);

        item.transform.SetAsLastSibling();
        item.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, x_item);
        item.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y_item);

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (LayerHome.Instance.guideIndex <= 3 && curCell.data.Index == 0)
            return;
        // Raycast blocking is turned off on every drag frame, not only once.
        itemCanvasGroup.blocksRaycasts = false;
        DragPos(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Resolves the drop by running the same tag routing on the final raycast.
        OnPointerEnter(eventData);
        curTower.changeDragState(false);

        if (LayerHome.Instance.guideIndex == 5)
        {
            Debug.Log("引导合成/移动 ");
            // At guide step 5 the guide advances only if the tower ended in a cell, not in the
            // drag layer, and that cell's index differs from the start cell's.
            if (curTower.transform.parent != parent.transform && curTower.transform.parent.GetComponent<NodeCell>().data.Index != curCell.data.Index)
            {
                LayerHome.Instance.onGuideIndexAdd();
            }
        }


        // Selling pays 80% of the tower's price; a price of 100 gives 80 coins. The max-level
        // tower only shows a tip, matching the refusal in SetCurrentSlot.
        if (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.tag == "Delete")
        {
            if (curTower.data.level == Singleton<UserDataMgr>.Instance.curMaxTowerLv)
            {
                UIMgr.Instance.showTip("最高等级的萌龙可不想被卖掉", fontsize: 40);
            }
            else
            {
                Singleton<UserDataMgr>.Instance.onCoinChange(curTower.data.getPrice() * 0.8f);
                Destroy(curTower.gameObject);
            }
        }

        // Drag state is cleared last, after OnPointerEnter has already seen isDragging as true.
        EventCenter.Broadcast(EventType.hideSameTower);
        itemCanvasGroup.blocksRaycasts = true;
        isDragging = false;
    }

    private void DragPos(PointerEventData eventData)
    {
        RectTransform rect = item.GetComponent<RectTransform>();
        // Projects the screen point onto the icon's own rect plane with the press camera. If the
        // projection fails, the icon stays where it was for that frame.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(item.transform as RectTransform, eventData.position, eventData.pressEventCamera, out Vector3 globalMousePos))
        {
            rect.position = globalMousePos;
        }
    }
}
