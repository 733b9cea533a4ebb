/*
 * Builds a lookup table from UI names to Resources-style prefab paths under ui/prefab, grouped
 * into home, play, common and panel folders.
 */
using System.Collections.Generic;
public class ClassDictionary
{
    public static Dictionary<string, string> classDic;
    /// <summary>
    /// Each call creates a new dictionary and overwrites the static classDic, so classDic stays
    /// null until the first call and is replaced on every later one; adding the same key twice
    /// would throw ArgumentException.
    /// </summary>
    public static Dictionary<string, string> getClassDictionary()
    {
        classDic = new Dictionary<string, string>();
        classDic.Add("SceneHome", "ui/prefab/home/SceneHome");
        classDic.Add("LayerHome", "ui/prefab/home/LayerHome");
        classDic.Add("Layer2", "ui/prefab/home/Layer2");
        classDic.Add("LayerPlay", "ui/prefab/play/LayerPlay");
        classDic.Add("PanelParent", "ui/prefab/common/PanelParent");
        classDic.Add("PanelMask", "ui/prefab/common/PanelMask");
        classDic.Add("PanelTip", "ui/prefab/common/PanelTip");
        classDic.Add("PanelShop", "ui/prefab/panel/PanelShop");
        classDic.Add("PanelSetting", "ui/prefab/panel/PanelSetting");
        classDic.Add("PanelBuff", "ui/prefab/panel/PanelBuff");
        classDic.Add("PanelReward", "ui/prefab/panel/PanelReward");
        classDic.Add("PanelOutline", "ui/prefab/panel/PanelOutline");
        classDic.Add("PanelRound", "ui/prefab/panel/PanelRound");
        classDic.Add("PanelBoss", "ui/prefab/panel/PanelBoss");
        classDic.Add("PanelAir", "ui/prefab/panel/PanelAir");
        classDic.Add("PanelNewHero", "ui/prefab/panel/PanelNewHero");
        classDic.Add("PanelLucky", "ui/prefab/panel/PanelLucky");
        classDic.Add("PanelRed", "ui/prefab/panel/PanelRed");

        return classDic;
    }
}
