/// <summary>
/// Table row linking one lv value to a towerLv value.
/// </summary>
public class Data_BuyTowerLv
{
    public int lv { get; set; }
    public int towerLv { get; set; }
}
