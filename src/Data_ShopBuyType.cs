/// <summary>
/// 商店获取方式表：按最高等级取一行，Max为最高等级本身，Max_1..Max_8为低1..8级的获取方式（U未解锁 M金币 G宝石 AD广告）
/// </summary>
public class Data_ShopBuyType
{
    /// <summary>
    /// All nine are auto-properties with public setters; each stays null until something assigns
    /// it.
    /// </summary>
    public string Max { get; set; }
    public string Max_1 { get; set; }
    public string Max_2 { get; set; }
    public string Max_3 { get; set; }
    public string Max_4 { get; set; }
    public string Max_5 { get; set; }
    public string Max_6 { get; set; }
    public string Max_7 { get; set; }
    public string Max_8 { get; set; }
}
