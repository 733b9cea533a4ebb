/// <summary>
/// Lv关卡的怪物数据,关卡表
/// </summary>
public class Data_LvEnemyInfo
{
    public int playerLv { get; set; }
    public int wave { get; set; }
    public int waveCount { get; set; }
    /// <summary>
    /// Each row carries two enemy kinds, enemyId1 paired with enemyCount1 and enemyId2 paired with
    /// enemyCount2.
    /// </summary>
    public int enemyId1 { get; set; }
    public int enemyCount1 { get; set; }
    public int enemyId2 { get; set; }
    public int enemyCount2 { get; set; }
}
