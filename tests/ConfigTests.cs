/*
 * Loads the configuration through World.Config and checks that each table is filled and that its
 * keyed lookups find matching entries.
 */
using System.Linq;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void Init_loads_all_nine_tables_and_the_lookups_hit()
    {
        var config = World.Config();
        Assert.Equal(Enumerable.Range(1, 60), config.data_TowerInfos.Select(t => t.level));
        // Wave lookups are keyed as "level/wave"; the first wave's enemy must exist in the enemy
        // table.
        Assert.True(config.data_LvEnemyInfoDic.TryGetValue("1/1", out var wave));
        Assert.True(config.data_EnemyInfoDic.ContainsKey(wave.enemyId1));
        Assert.Equal(60, config.data_TowerInfoDic[60].level);
        Assert.Equal(60, config.data_ShopBuyTypes.Length);
        Assert.All(config.data_ShopBuyTypes, r => Assert.Contains(r.Max, new[] { "U", "M", "G", "AD" }));
        Assert.Equal(11, config.data_UnlockCells[11].index);
        Assert.All(Enumerable.Range(1, 60), lv => Assert.True(config.data_BuyTowerLvDic.ContainsKey(lv) && config.data_SupplyTowerLvDic.ContainsKey(lv)));
        Assert.NotEmpty(config.data_LevelupGemDic);
        Assert.NotEmpty(config.data_RedRewards);
    }
}
