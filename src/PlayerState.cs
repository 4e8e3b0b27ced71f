using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The party, the stat curves shared by allies, buddies, Home and enemies, and a copy of the unit
/// shown on the character screen, which CharaScreen reads. Lives on the persistent "Master" object.
/// </summary>
public class PlayerState : MonoBehaviour {

	public static PlayerState Instance;

	// Instance01..Instance12 are 0..11, the same numbers as AllySelection1.
	public enum CurrentAllyInst { Instance01, Instance02, Instance03, Instance04, Instance05, Instance06, Instance07, Instance08, Instance09, Instance10, Instance11, Instance12 };
	public CurrentAllyInst AllyInst = CurrentAllyInst.Instance11;

	// The lead 0..11 is character value + 1. Buddy slots hold 12..23, buddy value - 11.
	public int AllySelection1 = 10;
	public int AllySelection2 = 12;
	public int AllySelection3 = 12;
	// Buddy elements count from 1 (AIR).
	public int Buddy1Ele = 1;
	public int Buddy2Ele = 1;

	// The party as it was when survival began; it is put back when survival ends.
	public int AllySelection1_Surv;
	public int AllySelection2_Surv;
	public int AllySelection3_Surv;
	public int Buddy1Ele_Surv;
	public int Buddy2Ele_Surv;

	// 1..12 are characters, 13..24 buddies, 0 none yet.
	public int currentCharaScreenSelection;

	// The shown unit. In battle Lvl is the lead's level, which all three party slots show.
	public int Lvl {
		get { return SceneManager.GetActiveScene ().buildIndex == 0 ? shownLvl : Level (Get (Unit (AllySelection1 + 1), "Exp")); }
	}
	int shownLvl;
	public float Exp;
	public float MaxHp;
	public float Atk;
	public float Spd;
	public float Dex;
	public float Def;
	public float aHealth;
	public float aAtk;
	public float aSpd;
	public float aDex;
	public float aDef;
	public float FactorHealth;
	public float FactorAtk;
	public float FactorSpd;
	public float FactorDex;
	public float FactorDef;
	public float currinvh;
	public float currinvatk;
	public float currinvspd;
	public float currinvdex;
	public float currinvdef;
	public int SNh;
	public int SNatk;
	public int SNspd;
	public int SNdex;
	public int SNdef;
	public int hPtsreq;
	public int atkPtsreq;
	public int spdPtsreq;
	public int dexPtsreq;
	public int defPtsreq;
	public int curAvlbPts;
	public int curUsedPts;
	public int curBalpts;
	public float Crit;
	public float CritChance;
	public float DefReduction;

	void Awake () {
		// A second Master (scene 0 loaded again) is being destroyed and must not take over.
		if (Instance == null)
			Instance = this;
	}

	// Level 1 at no exp, and one more for every 10 exp.
	public int Level (float exp) {
		return 1 + (int)(exp / 10);
	}

	public int Health (int level) {
		return 50 * level;
	}

	public int Attack (int level) {
		return 5 * level;
	}

	public int Speed (int level) {
		return level;
	}

	public int Dexterity (int level) {
		return level;
	}

	public int Defense (int level) {
		return level;
	}

	public int Coin (int level) {
		return level;
	}

	public float ExpDrop (int level) {
		return level;
	}

	// One stat point per level.
	public int AvlbPts (int level) {
		return level;
	}

	// Every rank costs the same, so AllyStatsNN (which charges Ptsreq(sn)) and CharaScreen (which
	// charges Ptsreq(sn + 1)) ask the same price.
	public int Ptsreq (int sn) {
		return 1;
	}

	// The whole flat bonus at rank sn: 10 Hp, or 1 of any other stat, per rank.
	public float Invhealth (int sn) {
		return 10 * sn;
	}

	public float Invstat (int sn) {
		return sn;
	}

	/// <summary>
	/// Re-derives characters 1..12 from their Exp and ranks.
	/// </summary>
	public void AllyStatsUpdate () {
		for (int n = 1; n <= StageLock.CharaNumber; n++)
			Call (Unit (n), "StatsUpdate");
		ShowUnit ();
	}

	/// <summary>
	/// AllyInst follows the lead, and the buddies take the lead's level.
	/// </summary>
	public void UpdateAllyInstance () {
		AllyInst = (CurrentAllyInst)AllySelection1;
		for (int n = 13; n <= 24; n++)
			Call (Unit (n), "MainCharChange");
		ShowUnit ();
	}

	public void CheckExp () {
		AllyStatsUpdate ();
		UpdateAllyInstance ();
	}

	/// <summary>
	/// Shows unit n (1..24): its model, and its stats on the character screen if that screen has
	/// started.
	/// </summary>
	public void CharaScreenSelect (int mainSelection) {
		currentCharaScreenSelection = mainSelection;
		CheckExp ();
		if (CanvasCharaController.Instance != null)
			for (int i = 0; i < CanvasCharaController.Instance.CanvasCharaList.Length; i++)
				CanvasCharaController.Instance.CanvasCharaList[i].SetActive (i == mainSelection - 1);
		if (CharaScreen.Instance != null)
			CharaScreen.Instance.SelectAllyReset ();
	}

	/// <summary>
	/// CharaScreen has written SNh..SNdef and curUsedPts; they go to the shown character, and the
	/// rest is derived again from them.
	/// </summary>
	public void SaveCharStat () {
		if (currentCharaScreenSelection <= StageLock.CharaNumber) {
			Component unit = Unit (currentCharaScreenSelection);
			Set (unit, "SNh", SNh);
			Set (unit, "SNatk", SNatk);
			Set (unit, "SNspd", SNspd);
			Set (unit, "SNdex", SNdex);
			Set (unit, "SNdef", SNdef);
			Set (unit, "UsedPts", curUsedPts);
		}
		AllyStatsUpdate ();
	}

	/// <summary>
	/// The rewarded reset: every character gets all its stat points back.
	/// </summary>
	public void ResetStat () {
		for (int n = 1; n <= StageLock.CharaNumber; n++)
			foreach (string field in new string[] { "SNh", "SNatk", "SNspd", "SNdex", "SNdef", "UsedPts" })
				Set (Unit (n), field, 0);
		AllyStatsUpdate ();
		if (CharaScreen.Instance != null)
			CharaScreen.Instance.SelectAllyReset ();
	}

	// The selection buttons pass the unit number: character 1..12, buddy 1..12. Locked units are
	// not taken.
	public void SelectMain (int s) {
		if (PlayerPrefs.GetInt ("Character" + s) == 1) {
			AllySelection1 = s - 1;
			UpdateAllyInstance ();
		}
		CharaSelectionController.Instance.SelectCheck ();
	}

	public void SelectBuddy1 (int s) {
		if (PlayerPrefs.GetInt ("Buddy" + s) == 1)
			AllySelection2 = s + 11;
		CharaSelectionController.Instance.SelectCheck ();
	}

	public void SelectBuddy2 (int s) {
		if (PlayerPrefs.GetInt ("Buddy" + s) == 1)
			AllySelection3 = s + 11;
		CharaSelectionController.Instance.SelectCheck ();
	}

	// Each buddy checks for itself whether it sits in slot 2 or 3.
	public void BuddyUpdateElements () {
		for (int n = 13; n <= 24; n++)
			Call (Unit (n), "ElementChange");
	}

	// ElementChange_Surv does not check which buddy it is, so only the buddy in the active slot
	// is told.
	public void BuddyUpdateElements_Surv () {
		if (CreateAlly.Instance.SelectionNumber == 1)
			Call (Unit (AllySelection2 + 1), "ElementChange_Surv");
		if (CreateAlly.Instance.SelectionNumber == 2)
			Call (Unit (AllySelection3 + 1), "ElementChange_Surv");
	}

	public void Surv_AllyElePreserve () {
		AllySelection1_Surv = AllySelection1;
		AllySelection2_Surv = AllySelection2;
		AllySelection3_Surv = AllySelection3;
		Buddy1Ele_Surv = Buddy1Ele;
		Buddy2Ele_Surv = Buddy2Ele;
	}

	public void Surv_AllyEleRetain () {
		AllySelection1 = AllySelection1_Surv;
		AllySelection2 = AllySelection2_Surv;
		AllySelection3 = AllySelection3_Surv;
		Buddy1Ele = Buddy1Ele_Surv;
		Buddy2Ele = Buddy2Ele_Surv;
		AllyInst = (CurrentAllyInst)AllySelection1;
	}

	// Exp goes to the lead; its level follows at the next CheckExp.
	public void CollectExpDrop (float exp) {
		Component lead = Unit (AllySelection1 + 1);
		Set (lead, "Exp", Get (lead, "Exp") + exp);
	}

	/// <summary>
	/// Copies the unit on the character screen into the fields CharaScreen reads. Buddies have no
	/// exp, ranks or points.
	/// </summary>
	void ShowUnit () {
		int n = currentCharaScreenSelection;
		if (n == 0)
			return;
		Component unit = Unit (n);
		shownLvl = (int)Get (unit, "Level");
		aHealth = Get (unit, "aHealth");
		aAtk = Get (unit, "aAtk");
		aSpd = Get (unit, "aSpd");
		aDex = Get (unit, "aDex");
		aDef = Get (unit, "aDef");
		FactorHealth = Get (unit, "FactorHealth");
		FactorAtk = Get (unit, "FactorAtk");
		FactorSpd = Get (unit, "FactorSpd");
		FactorDex = Get (unit, "FactorDex");
		FactorDef = Get (unit, "FactorDef");
		if (n <= StageLock.CharaNumber) {
			Exp = Get (unit, "Exp");
			SNh = (int)Get (unit, "SNh");
			SNatk = (int)Get (unit, "SNatk");
			SNspd = (int)Get (unit, "SNspd");
			SNdex = (int)Get (unit, "SNdex");
			SNdef = (int)Get (unit, "SNdef");
			curUsedPts = (int)Get (unit, "UsedPts");
			curAvlbPts = AvlbPts (shownLvl);
		} else {
			Exp = 0;
			SNh = SNatk = SNspd = SNdex = SNdef = 0;
			curUsedPts = 0;
			curAvlbPts = 0;
		}

		currinvh = Invhealth (SNh);
		currinvatk = Invstat (SNatk);
		currinvspd = Invstat (SNspd);
		currinvdex = Invstat (SNdex);
		currinvdef = Invstat (SNdef);
		hPtsreq = Ptsreq (SNh + 1);
		atkPtsreq = Ptsreq (SNatk + 1);
		spdPtsreq = Ptsreq (SNspd + 1);
		dexPtsreq = Ptsreq (SNdex + 1);
		defPtsreq = Ptsreq (SNdef + 1);
		curBalpts = curAvlbPts - curUsedPts;

		MaxHp = aHealth * FactorHealth + currinvh;
		Atk = aAtk * FactorAtk + currinvatk;
		Spd = aSpd * FactorSpd + currinvspd;
		Dex = aDex * FactorDex + currinvdex;
		Def = aDef * FactorDef + currinvdef;
		// The battle formulas of AllyStats: crit chance, crit multiplier, and the share of damage
		// that defence takes away.
		CritChance = Mathf.Pow (Dex, 0.5f) / 100;
		Crit = 1 + Mathf.Pow (Dex, 1.1f) * 8 / 1000;
		DefReduction = 1 - (2000 + Def) / (2000 + Def * 10);
	}

	// AllyStats01..24 share their field and method names but no base class, so they are reached
	// by name.
	Component Unit (int n) {
		Component[] units = { AllyStats01.Instance, AllyStats02.Instance, AllyStats03.Instance, AllyStats04.Instance, AllyStats05.Instance, AllyStats06.Instance, AllyStats07.Instance, AllyStats08.Instance, AllyStats09.Instance, AllyStats10.Instance, AllyStats11.Instance, AllyStats12.Instance,
			AllyStats13.Instance, AllyStats14.Instance, AllyStats15.Instance, AllyStats16.Instance, AllyStats17.Instance, AllyStats18.Instance, AllyStats19.Instance, AllyStats20.Instance, AllyStats21.Instance, AllyStats22.Instance, AllyStats23.Instance, AllyStats24.Instance };
		return units[n - 1];
	}

	float Get (Component unit, string field) {
		return System.Convert.ToSingle (unit.GetType ().GetField (field).GetValue (unit));
	}

	void Set (Component unit, string field, object value) {
		unit.GetType ().GetField (field).SetValue (unit, value);
	}

	void Call (Component unit, string method) {
		unit.GetType ().GetMethod (method).Invoke (unit, null);
	}
}
