/*
 * Plain serializable container for a player's saved game state: stage progress grids, lock and
 * purchase arrays, option flags, three currencies, per-character stat groups, coin and stardust
 * upgrade levels, element counters, ally choices, a purchase flag and survival scores. It has no
 * methods. Its arrays are allocated when an instance is created, so their sizes follow StageLock's
 * static counts at that moment.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SaveStat
{

	/// <summary>
	/// Indexed [world, stage], with sizes from StageLock.worlds and StageLock.stages; progressBoss
	/// keeps the same world dimension but uses BossStageArrayLength for its second one.
	/// </summary>
	public int[,] progress = new int[StageLock.worlds, StageLock.stages];
	public int[,] progressBoss = new int[StageLock.worlds, StageLock.BossStageArrayLength];
	public int[] charaLock = new int[StageLock.CharaNumber];
	public int[] buddyLock = new int[StageLock.BuddyNumber];

	public int[] charaPurchase = new int[StageLock.CharaNumber];

	public bool AutoSaveBool;
	public bool GraphicIsOn;
	public bool Saved2nd;
	public bool Saved3rd ;
	public bool Saved4th;

	public float Money;
	public float Stardust;
	public float CurrentCrystal;

	/// <summary>
	/// Each block of seven fields repeats one set of per-character values under its own prefix; the
	/// prefixes A03 and A07 to A09 have no block.
	/// </summary>
	public int A01SNh;
	public int A01SNatk;
	public int A01SNspd;
	public int A01SNdex;
	public int A01SNdef;
	public float A01Exp;
	public int A01UsedPts;

	public int A02SNh;
	public int A02SNatk;
	public int A02SNspd;
	public int A02SNdex;
	public int A02SNdef;
	public float A02Exp;
	public int A02UsedPts;

	public int A04SNh;
	public int A04SNatk;
	public int A04SNspd;
	public int A04SNdex;
	public int A04SNdef;
	public float A04Exp;
	public int A04UsedPts;

	public int A05SNh;
	public int A05SNatk;
	public int A05SNspd;
	public int A05SNdex;
	public int A05SNdef;
	public float A05Exp;
	public int A05UsedPts;

	public int A06SNh;
	public int A06SNatk;
	public int A06SNspd;
	public int A06SNdex;
	public int A06SNdef;
	public float A06Exp;
	public int A06UsedPts;

	public int A10SNh;
	public int A10SNatk;
	public int A10SNspd;
	public int A10SNdex;
	public int A10SNdef;
	public float A10Exp;
	public int A10UsedPts;

	public int A11SNh;
	public int A11SNatk;
	public int A11SNspd;
	public int A11SNdex;
	public int A11SNdef;
	public float A11Exp;
	public int A11UsedPts;

	public int A12SNh;
	public int A12SNatk;
	public int A12SNspd;
	public int A12SNdex;
	public int A12SNdef;
	public float A12Exp;
	public int A12UsedPts;

	//Upgrades
	public int CoinHpSN;
	public int CoinAtkSN;
	public int CoinSpdSN;
	public int CoinDefSN;
	public int CoinRegenSN;

	public int StardustHpSN;
	public int StardustAtkSN;
	public int StardustSpdSN;
	public int StardustDefSN;

	//air count
	public int bCount01;
	/// <summary>
	/// Twelve numbered counters kept as separate fields rather than an array, so code reaches each
	/// one by its own name.
	/// </summary>
	public int bCount02;
	public int bCount03;
	public int bCount04;
	public int bCount05;
	public int bCount06;
	public int bCount07;
	public int bCount08;
	public int bCount09;
	public int bCount10;
	public int bCount11;
	public int bCount12;

	public int AirCount;
	public int EarthCount;
	public int FireCount;
	public int WaterCount;

	public int Buddy1Ele;
	public int Buddy2Ele;

	//Ally 
	public int AllySelection1;
	public int AllySelection2;
	public int AllySelection3;

	public bool IapBought;

	public int SurvivalHighScore;
	public int SurvivalScore_Prev;
	public int SurvivalHighWave;
}
