/*
 * Shared UI services kept in a singleton that survives scene loads. It loads scenes
 * asynchronously, and when a scene named Home or Play loads, it instantiates that scene's UI
 * prefab from Resources. Prefabs are looked up by name in the static classDic path table, placed
 * under a given parent or the current canvas, and sized to the design width. Layer and panel
 * requests are forwarded to curScene, and setBlockState toggles the mask that SceneBase creates.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMgr : MonoBehaviour
{
    private static UIMgr _instance;
    [HideInInspector]
    public SceneBase curScene;
    [HideInInspector]
    public List<PanelBase> panels; //当前界面加载的panel
    [HideInInspector]
    public Transform panelParent; //panel父物体
    [HideInInspector]
    public Transform layerParent; //layer父物体
    [HideInInspector]
    public Transform panelMask;
    /// <summary>
    /// Maps a prefab name to its Resources path; it is loaded once in Awake and shared statically.
    /// </summary>
    public static Dictionary<string, string> classDic; //prefab列表
    /// <summary>
    /// Keys are the names of open panels; SceneBase resets it per scene, and DestroyAllPanel resets
    /// it on layer switches.
    /// </summary>
    public Dictionary<string, int> openPanelIndexDic; //已开panel列表
    public AsyncOperation async;

    public static UIMgr Instance
    {
        get
        {
            // On first access AddComponent runs Awake at once, so a lazily made instance also
            // persists across scenes and loads classDic.
            if (_instance == null)
            {
                var go = new GameObject
                {
                    name = "UIMgr"
                };
                _instance = go.AddComponent<UIMgr>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        Debug.Log("UIMgr.Awake()");
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
        classDic = ClassDictionary.getClassDictionary(); //给ClassDictionary赋一次值
    }

    /// <summary>
    /// 初始化，供mgr调用
    /// </summary>
    public void init()
    {
        switchToFirstScene();
    }
    void Start() { }
    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="sceneName"></param>
    void switchScene(string sceneName)
    {
        if (curScene != null)
        {
            curScene.onExit();
        }
        async = SceneManager.LoadSceneAsync(sceneName);
        // The loaded scene stays inactive until allowSceneActivation on async is set to true.
        async.allowSceneActivation = false; //加载完成后不自动激活场景
        SceneManager.sceneLoaded += loadedEve;
    }

    //解析name， 找到对应的prefab
    private static void loadedEve(Scene s, LoadSceneMode l)
    {
        // Only Home and Play map to a prefab. For example, Home loads ui/prefab/home/SceneHome and
        // names the instance SceneHome; other scenes return without instantiating anything.
        var saceneName = "ui/prefab/";
        switch (s.name)
        {
            case "Home":
                saceneName += "home/SceneHome";
                break;
            case "Play":
                saceneName += "play/ScenePlay";
                break;
            default:
                return;
        }
        var go = Resources.Load(saceneName);
        var loadedgo = Instantiate(go) as GameObject;
        loadedgo.name = "Scene" + s.name;
    }

    /// <summary>
    /// 按节点名获取prefab相关路径
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string getClssPrefabPathByName(string name)
    {
        string prefabpath= "";
        //如果没有显示key不存在
        if (classDic.TryGetValue(name, out prefabpath))
        {
            return prefabpath;
        }
        else
        {
            return null;
        }

    }
    /// <summary>
    /// 默认进home
    /// </summary>
    void switchToFirstScene()
    {
       
        switchScene("Home");
    }

    /// <summary>
    /// 切换二级界面
    /// </summary>
    /// <param name="layername"></param>
    /// <param name="callback"></param>
    public void switchLayer(string layername, CallBack callback = null)
    {
        if (curScene)
        {
            curScene.switchLayer(layername, callback);
        }
    }

    /// <summary>
    /// 实例化物体
    /// </summary>
    /// <param name="prefabName">预设名</param>
    /// <param name="parent">生成的父节点</param>
    /// <returns></returns>
    public GameObject instantiateGameObjectByName(string prefabName, Transform parent = null)
    {
       

        string prefabpath=getClssPrefabPathByName(prefabName);
        if (string.IsNullOrEmpty(prefabpath))
        {
            Debug.LogWarning("未获取到预设" + prefabName + "对应的prefabpath，请检查classDictionary是否有相应数据。" );
            return null;
        }

        var go = Resources.Load(prefabpath);
        var newgo = Instantiate(go) as GameObject;
        // With no parent the instance goes under curScene.canvas, so curScene must already be set.
        // The local transform is then reset so the prefab sits at its parent's origin.
        newgo.transform.SetParent(parent ?? curScene.canvas);
        newgo.transform.localPosition = Vector3.zero;
        newgo.transform.localRotation = Quaternion.Euler(0, 0, 0);
        newgo.transform.localScale = Vector3.one;
        // Width is fixed at the design width and height follows the screen's aspect: with a design
        // width of 720 on a 1080x1920 screen the size is 720x1280. The root must have a
        // RectTransform.
        newgo.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, Screen.height * GlobalConst.DesignWidth / Screen.width);
        newgo.name = prefabName;
        return newgo;
    }

    /// 打开panel

    public void AddPanelByName(string panelname, int showAnim = 0, CallBack callback = null)
    {
        if (curScene)
        {
            curScene.AddPanelByName(panelname, showAnim, callback);
        }
    }
    /// <summary>
    /// Forwards to the SceneBase overload that sends methodName with args to the new panel; like
    /// the other forwarders, it does nothing without a current scene.
    /// </summary>
    public void AddPanelByName1(string panelname, int showAnim = 0, string methodName ="", object[] args = null)
    {
        if (curScene)
        {
            curScene.AddPanelByName(panelname, showAnim, methodName, args);
        }
    }
    /// <summary>
    /// 清除所有Panel
    /// </summary>
    public void DestroyAllPanel()
    {
        // GetComponentsInChildren skips inactive objects by default, so inactive panels are not
        // destroyed; the record is replaced regardless, which frees every name for reopening.
        var panels = panelParent.GetComponentsInChildren<PanelBase>();
        foreach (var p in panels)
        {
            Destroy(p.gameObject);
        }
        openPanelIndexDic = new Dictionary<string, int>();
    }

    /// <summary>
    /// 是否打开panel
    /// </summary>
    /// <returns></returns>
    public bool havePanel()
    {
        // Counts any child of the panel parent, whether or not it carries PanelBase.
        if ( panelParent.childCount> 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    ///  获取当前二级界面
    /// </summary>
    /// <returns></returns>
    public LayerBase getCurLayer()
    {
        if (curScene != null && curScene.curLayer != null)
        {
            return curScene.curLayer;

        }
        return null;
    }

    /// <summary>
    /// 取当前二级界面名
    /// </summary>
    /// <returns></returns>
    public string getCurLayerName()
    {
        // Returns null whenever no layer object exists, even if curScene has recorded a name.
        if (curScene != null && curScene.curLayer != null)
        {
            return curScene.curLayerName;

        }
        return null;
    }
    /// <summary>
    /// 获取当前canvas
    /// </summary>
    /// <returns></returns>
    public Transform getCurCanvas()
    {
        if (curScene)
        {
            return curScene.canvas;
        }
        return null;
    }
    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="desc"></param>
    public void showTip(string desc, int fontsize = 40, float delayTime = 0f, Vector3 startPos = default(Vector3), bool showAnim = true, bool showbg = true)
    {
        // Tips are parented to the mask, which SceneBase keeps as the canvas's last sibling, so
        // they draw above layers and panels.
        var go = instantiateGameObjectByName("PanelTip", panelMask);
        if (go != null)
        {
            go.GetComponent<PanelTip>().showTip(desc, fontsize, delayTime, startPos, showAnim, showbg);
        }
    }
    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="desc"></param>
    public void showTip(string desc, int imageIndex, Vector3 startPos = default(Vector3), int fontsize = 40, string fontColor = "#ffffff", bool showAnim = true, float delayTime = 0f, bool showbg = false)
    {
        var go = instantiateGameObjectByName("PanelTip", panelMask);
        if (go != null)
        {
            go.GetComponent<PanelTip>().showTip(desc, imageIndex, startPos, fontsize, fontColor, showAnim, delayTime, showbg);
        }
    }
    /// <summary>
    /// 设置阻挡状态
    /// </summary>
    /// <param name="state"></param>
    public void setBlockState(bool state)
    {
        // SceneBase turns this on when a layer switch or panel open starts and off when it ends or
        // fails; the mask must already exist.
        panelMask.GetComponent<UnityEngine.UI.Text>().enabled = state;
    }
}
