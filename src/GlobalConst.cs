/*
 * Holds game-wide tuning constants and a few mutable static settings such as game mode, publish
 * channel, version text and design resolution.
 */
using System;

public class GlobalConst
{
	public const int ShotSpeed = 2;
	public const int ShotAttack = 1;
	public static GameMode gameMode = GameMode.Normal;
	public static PublishChannel channel = PublishChannel.IOS;
	public static string Version = "1.0.0";
	public static int DesignWidth = 750;
	public static int DesignHeight = 1334;
	public const int EnemySpeed = 6;
	/// <summary>
	/// 31 suffixes: an empty first entry, then K, M, B and T, then the doubled letters aa through
	/// zz.
	/// </summary>
	public static string[] Units = new string[] { "", "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "nn", "oo", "pp", "qq", "rr", "ss", "tt", "uu", "vv", "ww", "xx", "yy", "zz" };
	public const int maxTowerLv = 60;
	public const int maxEnemyLv = 60;
	public const int curTowerCount = 60;
	public const int curEnemyCount = 20;
	public const int buffTime = 30;
	public const int buffCost = 3;
	public const int buffSpeed = 2;
	public const int outlineGemCost = 5;
	public const int airdropGemCost = 3;
	public const int MAX_DAILY_LUCKY_COUNT = 5;
    public const string RED_STRING = "提红现包元金";
}
