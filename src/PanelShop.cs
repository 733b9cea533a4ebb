/*
 * Fills a scroll list with one ShopCell per tower config entry and scrolls it near the player's
 * highest unlocked tower.
 */
using UnityEngine;
using UnityEngine.UI;


public class PanelShop : PanelBase
{
	public Transform content;
	public UIScrollControl scroll_rect;

	private void Start()
	{
		initList();
	}

	private void initList()
	{
		GameObject gameObject = Instantiate(Resources.Load("ui/prefab/panel/ShopCell")) as GameObject;
		// The instantiated prefab serves as the cell template, and initCell binds each index to
		// its tower config row.
		scroll_rect.OpenControl(gameObject, 60, 185, initCell);

		if (Singleton<UserDataMgr>.Instance.curMaxTowerLv >= 3)
		{
			// A curMaxTowerLv of 10 scrolls to index 7. The guard keeps the index from going
			// negative.
			scroll_rect.MoveToIndex(Singleton<UserDataMgr>.Instance.curMaxTowerLv - 3);
		}
	}

	private void initCell(int index, GameObject go)
	{
		go.GetComponent<ShopCell>().init(Singleton<ConfigDataMgr>.Instance.data_TowerInfos[index]);
	}

	public void onCloseClick()
	{
		AudioSourceManager.Instance.PlayAudio("button");
		close();
	}
}
