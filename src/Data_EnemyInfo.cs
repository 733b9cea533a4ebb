/// <summary>
/// Enemy row whose hp and reward are kept as strings, which getHp and getReward parse into new
/// BigInt values on each call.
/// </summary>
public class Data_EnemyInfo
{
    public int id { get; set; }
    public string hp { get; set; }
    public float speed { get; set; }
    //获得的金币
    public string reward { get; set; }
    public string prefab { get; set; }
    public string gender { get; set; }
    public BigInt getHp()
    {
        return new BigInt(hp, true);
    }
    public BigInt getReward()
    {
        return new BigInt(reward, true);
    }
}
