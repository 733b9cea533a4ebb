/// <summary>
/// Table row giving two tower values, tower1 and tower2, per lv.
/// </summary>
public class Data_SupplyTowerLv
{
    public int lv { get; set; }
    public int tower1 { get; set; }
    public int tower2 { get; set; }
}
