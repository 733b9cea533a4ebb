/// <summary>
/// Tower row for one level, holding fire cooldown, per-shot power, skill settings, upgrade costs
/// and display data. The large quantities power, offline and price are kept as strings and turned
/// into BigInt on every getter call. power goes through BigIntExpand.getBigInt, while offline and
/// price use the BigInt constructor directly.
/// </summary>
public class Data_TowerInfo
{
    public string getType;

    public int level { get; set; }

    //发射子弹的间隔
    public float cd { get; set; }

    //每一枪伤害
    public string power { get; set; }

    //释放的技能子弹
    public int skill { get; set; }

    //释放技能范围系数
    public float skillRadix { get; set; }

    public string offline { get; set; }

    //升级消耗的金币
    public string price { get; set; }

    //升级消耗的钻石
    public int gem { get; set; }
    //配置的预设体名字
    public string prefab { get; set; }

    public int shootPos { get; set; }
    public int steakColor { get; set; }
    public int head { get; set; }
    public string heroName { get; set; }
    public int weaponType { get; set; }
    public BigInt getPower()
    {
        return BigIntExpand.getBigInt(power, true);
    }
    public BigInt getOffline()
    {
        return new BigInt(offline, true);
    }
    public BigInt getPrice()
    {
        return new BigInt(price, true);
    }
}
