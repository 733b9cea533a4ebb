/*
 * Lays out count copies of a prefab downward from content's origin at a fixed spacing, and scrolls
 * by moving content up.
 */
using UnityEngine;

/// <summary>
/// 列表控件：在content下按cellSize竖向排列count个格子，并可滚动到指定格子
/// </summary>
public class UIScrollControl : MonoBehaviour
{
    public Transform content;
    private float cellSize;

    public void OpenControl(GameObject prefab, int count, float cellSize, CallBack<int, GameObject> init)
    {
        this.cellSize = cellSize;
        for (int i = 0; i < count; i++)
        {
            GameObject cell = Instantiate(prefab, content);
            // 以序号命名，便于按路径找到某一格
            cell.name = i.ToString();
            cell.transform.localPosition = new Vector3(0, -i * cellSize);
            init(i, cell);
        }
    }

    public void MoveToIndex(int index)
    {
        // With a cellSize of 100, index 3 puts content at y 300, which brings cell 3 (at y -300)
        // to content's origin. Before OpenControl, cellSize is 0.
        content.localPosition = new Vector3(content.localPosition.x, index * cellSize);
    }
}
