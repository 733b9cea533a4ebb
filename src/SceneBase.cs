/*
 * Runs the UI of one scene. On Awake it registers itself with the UIMgr singleton, finds the
 * Canvas, and builds the input mask, layer parent and panel parent before handing over to OnEnter.
 * It keeps one current layer, which switchLayer replaces whole, plus stacked panels opened by
 * AddPanelByName, whose names UIMgr.openPanelIndexDic records so they are not reopened. Each
 * switch or open turns UIMgr's block state on and turns it off once the new object is in place,
 * its show tween finishes, or instantiation fails.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public  class SceneBase : MonoBehaviour
{
    public static string name = "scene";
    [HideInInspector]
    public LayerBase preLayer;
    [HideInInspector]
    public string preLayerName;
    [HideInInspector]
    public LayerBase curLayer;
    [HideInInspector]
    public string curLayerName;
    [HideInInspector]
    public PanelBase curPanel;
    [HideInInspector]
    public string curPanelName;
    [HideInInspector]
    public Transform canvas;
    /// <summary>
    /// These flags are raised while a switch or panel open is in progress and let the guards refuse
    /// a repeat of the same name.
    /// </summary>
    [HideInInspector]
    public bool isSwitchingLayer;
    [HideInInspector]
    public bool isAddingPanel;
    [HideInInspector]
    public bool isPanelAnim;

    public void Awake()
    {
        // curScene and canvas must be set before the parents are built, because
        // instantiateGameObjectByName falls back to curScene.canvas when it gets no parent.
        UIMgr.Instance.curScene = this;
        canvas = GameObject.Find("Canvas").transform;
        // A fresh open-panel record is made for each scene, since UIMgr survives scene loads.
        UIMgr.Instance.openPanelIndexDic = new Dictionary<string, int>();
        
        // The mask is created first, then the layer parent, then the panel parent, so panels draw
        // above layers; moving the mask to last sibling then puts it above both.
        getPanelMask();
        getLayerParent();
        getPanelParent();
        UIMgr.Instance.panelMask.SetAsLastSibling();
        OnEnter();
    }
    public virtual void OnEnter()
    {
        // 代码再这里实现
    }
    /// <summary>
    /// 获取panelparent
    /// </summary>
    public void getPanelParent()
    {
        var panelParentGo = UIMgr.Instance.instantiateGameObjectByName("PanelParent");
        if (panelParentGo != null)
        {
            UIMgr.Instance.panelParent = panelParentGo.transform;
        }
    }
    /// <summary>
    /// 获取LayerParent
    /// </summary>
    public void getLayerParent()
    {
        var layerParentGo = UIMgr.Instance.instantiateGameObjectByName("PanelParent");
        if (layerParentGo != null)
        {
            UIMgr.Instance.layerParent = layerParentGo.transform;
            layerParentGo.name = "LayerParent";
        }
    }
    /// <summary>
    /// 获取panelmask
    /// </summary>
    public void getPanelMask()
    {
        var panelmask = UIMgr.Instance.instantiateGameObjectByName("PanelMask");
        if (panelmask != null)
        {
            UIMgr.Instance.panelMask = panelmask.transform;
            // setBlockState toggles this same Text, so the scene starts unblocked.
            UIMgr.Instance.panelMask.GetComponent<Text>().enabled = false;
        }
    }

    public void instantiateGameObjectByName(string name)
    {
    }
    /// <summary>
    /// 切换二级界面
    /// </summary>
    /// <param name="layername"></param>
    /// <param name="fn"></param>
    public void switchLayer(string layername, CallBack fn = null)
    {
        
        Debug.Log("切换1级界面为" + layername);
        // Only a repeat of the same name is refused while switching; a different name goes ahead.
        if (isSwitchingLayer && layername == curLayerName)
        {
            Debug.LogWarning(layername + "页面正在切换中，不可重复操作");
            Debug.LogWarning(name + "try to swith to " + layername + " while switching " + curLayerName + " is in progress.");
            return;
        }
        isSwitchingLayer = true;
        var lastLayerName = curLayerName;
        curLayerName = layername;
        UIMgr.Instance.setBlockState(true);
        if (curLayer != null)
        {
            preLayer = curLayer;
            preLayerName = lastLayerName;
            // The old layer is destroyed before the new one is built, so a failed instantiation
            // leaves no layer at all while curLayerName already holds the new name.
            Destroy(curLayer.gameObject);
            curLayer = null;
        }
        var go = UIMgr.Instance.instantiateGameObjectByName(layername, UIMgr.Instance.layerParent);
        if (go == null)
        {
            UIMgr.Instance.setBlockState(false);
            isSwitchingLayer = false;
            return;
        }
        // Switching layers closes every open panel and resets the open-panel record, so all panel
        // names can be opened again.
        UIMgr.Instance.DestroyAllPanel();
        UIMgr.Instance.setBlockState(false);

        curLayer = go.GetComponent<LayerBase>();
        isSwitchingLayer = false;
    }

    // 打开弹板
    /// <summary>
    /// 添加二级弹板
    /// </summary>
    /// <param name="panelname">弹板名</param>
    /// <param name="showAnim">弹出动画</param>
    /// <param name="callback">回调</param>
    public void AddPanelByName(string panelname, int showAnim = 0, CallBack callback = null)
    {


        Debug.Log("添加二级弹板" + panelname);
        // There are two guards: a repeat while the same panel is still opening, and a name already
        // recorded as open.
        if (isAddingPanel && panelname == curPanelName)
        {
            Debug.LogWarning("弹板" + panelname + "正在打开，不可重复操作");
            return;
        }

        if (UIMgr.Instance.openPanelIndexDic.ContainsKey(panelname))
        {
            Debug.LogWarning("弹板" + panelname + "已存在，不可重复开启");
            return;
        }
        UIMgr.Instance.setBlockState(true);
        isAddingPanel = true;
        curPanelName = panelname;
        // AddPanel receives the object even when it is null and clears the block and flag in that
        // case. The callback and registration are skipped for a null object, and the callback runs
        // after the show tween has started.
        var go = UIMgr.Instance.instantiateGameObjectByName(panelname, UIMgr.Instance.panelParent);

        AddPanel(go, panelname, showAnim);
        if (go == null) return;
        if (callback != null)
        {
            callback();
        }
        // The recorded value is the count at opening time: 0 for the first panel, 1 for the
        // second, and so on.
        UIMgr.Instance.openPanelIndexDic.Add(panelname, UIMgr.Instance.openPanelIndexDic.Count);
    }

    /// <summary>
    /// 添加二级弹板
    /// </summary>
    /// <param name="panelname">弹板名</param>
    /// <param name="showAnim">弹出动画</param>
    /// <param name="methodName">回调名</param>
    /// <param name="args">回调参数</param>
    public void AddPanelByName(string panelname, int showAnim = 0, string methodName = "", object[] args = null)
    {
        Debug.Log("添加二级弹板" + panelname);
        if (isAddingPanel && panelname == curPanelName)
        {
            Debug.LogWarning("弹板" + panelname + "正在打开，不可重复操作");
            return;
        }

        if (UIMgr.Instance.openPanelIndexDic.ContainsKey(panelname))
        {
            Debug.LogWarning("弹板" + panelname + "已存在，不可重复开启");
            return;
        }
        UIMgr.Instance.setBlockState(true);
        isAddingPanel = true;
        curPanelName = panelname;
        var go = UIMgr.Instance.instantiateGameObjectByName(panelname, UIMgr.Instance.panelParent);

        AddPanel(go, panelname, showAnim);
        if (go == null) return;
        // The whole args array is passed as the single argument of the named method on the panel's
        // root object; an empty methodName skips the call.
        if (methodName != "")
        {
            go.SendMessage(methodName, args);
        }
        UIMgr.Instance.openPanelIndexDic.Add(panelname, UIMgr.Instance.openPanelIndexDic.Count);
    }

    /// <summary>
    /// 添加弹板
    /// </summary>
    /// <param name="go">弹板物体</param>
    /// <param name="panelname">预设名</param>
    /// <param name="showAnim">弹出动画</param>
    void AddPanel(GameObject go, string panelname, int showAnim = 0)
    {
        if (go == null)
        {
            UIMgr.Instance.setBlockState(false);
            isAddingPanel = false;
            return;
        }
        // Every panel except PanelRound freezes scaled time, so the tweens that must play while
        // paused use SetUpdate(true) to run on unscaled time.
        if (panelname != "PanelRound")
        {
            Time.timeScale = 0;
        }
        curPanel = go.GetComponent<PanelBase>();
        
        
        // showAnim 0 and unknown values show the panel at once. 1 fades the mask in over 0.2 s and
        // scales the panel up from 0 with an overshoot in 0.25 s. 2 slides the panel up 200 units
        // in 0.3 s. Styles 1 and 2 keep input blocked until their tween completes, and styles 1 to
        // 3 need children named mask and panel.
        switch (showAnim)
        {
            case 0:
                // panel 缩放（瞬变）
                isAddingPanel = false;
                UIMgr.Instance.setBlockState(false);
                break;
            case 1:
                // panel 缩小到0，正常播放缩放动画
                go.transform.Find("mask").GetComponent<CanvasGroup>().alpha = 0;
                go.transform.Find("mask").GetComponent<CanvasGroup>().DOFade(1, 0.2f).SetUpdate(true);
                go.transform.Find("panel").localScale = Vector3.zero;
                go.transform.Find("panel").DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(
                    () =>
                    {
                        isAddingPanel = false;
                        UIMgr.Instance.setBlockState(false);
                    }).SetUpdate(true);
                break;
            case 2:
                // 从下方出现
                go.transform.Find("mask").GetComponent<CanvasGroup>().alpha = 0;
                Tweener tweener_mask = go.transform.Find("mask").GetComponent<CanvasGroup>().DOFade(1, 0.2f);
                go.transform.Find("panel").localPosition = new Vector3(0, -200f, 0);
                Tweener tweener_ori = go.transform.Find("panel").DOLocalMoveY(0, 0.3f).SetEase(Ease.OutBack).OnComplete(
                    () =>
                    {
                        isAddingPanel = false;
                        UIMgr.Instance.setBlockState(false);
                    });
                tweener_mask.SetUpdate(true);
                tweener_ori.SetUpdate(true);
                break;
            case 3:
            // The reward style restores normal time, pulses the mask forever, and fades the panel
            // in over 0.5 s on scaled time; the panel also needs a CanvasGroup here, and input is
            // unblocked at once.
            Time.timeScale = 1;
                // 奖励弹板
                go.transform.Find("mask").GetComponent<CanvasGroup>().alpha = 0;
                go.transform.Find("mask").GetComponent<CanvasGroup>().DOFade(1, 0.6f).SetLoops(-1,LoopType.Yoyo);
                go.transform.Find("panel").GetComponent<CanvasGroup>().alpha = 0;
                go.transform.Find("panel").GetComponent<CanvasGroup>().DOFade(1, 0.5f);
                go.transform.Find("panel").localPosition = new Vector3(0, 0f, 0);
                isAddingPanel = false;
                UIMgr.Instance.setBlockState(false);
                break;
            default:
                isAddingPanel = false;
                UIMgr.Instance.setBlockState(false);
                break;
        }
    }

    public void onExit()
    {
        // Unity's bool check on curLayer is also false for a layer that has been destroyed.
        if (curLayer)
        {
            //有非空校验
            curLayer.onExit();
        }
    }

}
