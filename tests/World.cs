using System;
using System.IO;
using UnityEngine;
using Xunit;

// In-process tests share the engine's static state (Player's scene, the singletons, EventCenter,
// Random), so they run one at a time.
[CollectionDefinition("world", DisableParallelization = true)]
public class WorldCollection { }

static class World
{
    public static ConfigDataMgr Config()
    {
        var config = ConfigDataMgr.Instance;
        lock (config) { if (config.data_TowerInfos == null) config.init(); }
        return config;
    }

    // An empty scene, PlayerPrefs in memory under an unused temp path, the tables loaded.
    public static void Reset()
    {
        Player.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        Config();
    }

    // A view object: a 100x100 RectTransform centred on (x, y).
    public static GameObject Rect(float x = 0, float y = 0)
    {
        var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ui/prefab/common/PanelParent"));
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    public static GameObject Child(GameObject parent)
    {
        var go = new GameObject("child");
        go.transform.SetParent(parent.transform);
        return go;
    }
}
