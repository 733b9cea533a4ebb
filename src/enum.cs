/// <summary>
/// debuff类型
/// </summary>
public enum Debuff
{
	none,
	slowDown,
	crit,
	faint
}
/// <summary>
/// 回合结果类型
/// </summary>
public enum EndType
{
	/// <summary>
	/// PanelRound.init handles each of these four results.
	/// </summary>
	normalSuccess,
	normalFail,
	bossSuccess,
	bossFail
}
/// <summary>
/// 事件类型
/// </summary>
public enum EventType
{
	block,
	/// <summary>
	/// ShopCell listens to these two to refresh its buy buttons.
	/// </summary>
	onCoinChange,
	onDiaChange,
	onPlayerLvChange,
	onTowerBuyCountChange,
	onEnemyArrived,
	onEnemyDead,
	onCellChange,
	reStartEnemy,
	onAirAdCB,
	onOutlineAdCB,
	onLuckyAdCB,
	onRedAdCB,
	addBuff,
	onFire,
	onCellAirDrop,
	showSameTower,
	searchSameTower,
	hideSameTower,
}
/// <summary>
/// 游戏模式
/// </summary>
public enum GameMode
{
	/// <summary>
	/// PanelSetting shows its test tools only in this mode.
	/// </summary>
	Develop,
	Release,
	Normal,
	Test
}
/// <summary>
/// 发行渠道
/// </summary>
public enum PublishChannel
{
	Editor,
	IOS
}

public enum ShopTowerGetType
{
	coin,
	gem,
	ad,
	unlock
}
/// <summary>
/// 萌龙变化类型 0默认状态无变化1合成回合撤出2合成回合放入3合成回合升级4萌龙转移
/// </summary>
public enum TowerChangeType
{
	zero,
	moveOut,
	moveIn,
	lvup,
	changeParent
}
