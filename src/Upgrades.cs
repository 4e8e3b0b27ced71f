using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Money, Stardust and Starlight, the coin and stardust upgrades, the kill counters that unlock
/// buddies, and the castle health of the battle. Lives on the persistent "Master" object.
/// AssignTexts writes to Text objects under the active object named "UpgradePanel" (the one that
/// holds CheckButton): "Moneytxt" and "Stardusttxt" for the balances, and one per upgrade:
/// "CHtxt", "CAtxt", "CStxt", "CDftxt", "CRgtxt" (coin) and "SHtxt", "SAtxt", "SStxt", "SDftxt"
/// (stardust).
/// </summary>
public class Upgrades : MonoBehaviour {

	public static Upgrades Instance;

	public float Money;
	public float Stardust;
	public float Starlight;

	public int CoinHpSN;
	public int CoinAtkSN;
	public int CoinSpdSN;
	public int CoinDefSN;
	public int CoinRegenSN;
	public int StardustHpSN;
	public int StardustAtkSN;
	public int StardustSpdSN;
	public int StardustDefSN;

	// The values follow the ranks: coin upgrades add flat stats, stardust upgrades a percentage.
	public float CoinHp { get { return 50 * CoinHpSN; } }
	public float CoinAtk { get { return 5 * CoinAtkSN; } }
	public float CoinSpd { get { return CoinSpdSN; } }
	public float CoinDef { get { return CoinDefSN; } }
	public float CoinRegen { get { return 10 * CoinRegenSN; } }
	public float StardustHp { get { return 5 * StardustHpSN; } }
	public float StardustAtk { get { return 5 * StardustAtkSN; } }
	public float StardustSpd { get { return 5 * StardustSpdSN; } }
	public float StardustDef { get { return 5 * StardustDefSN; } }

	// The next rank costs step * (rank + 1).
	const int CoinStep = 100;
	const int StarStep = 10;

	// Kills of each zodiac enemy, bCount01 (Rat) to bCount12 (Pig). Other scripts reach these by
	// name, so they must stay public int fields.
	public int bCount01, bCount02, bCount03, bCount04, bCount05, bCount06, bCount07, bCount08, bCount09, bCount10, bCount11, bCount12;
	// The kills that unlock the matching buddy.
	public int bCount01goal = 10, bCount02goal = 10, bCount03goal = 10, bCount04goal = 10, bCount05goal = 10, bCount06goal = 10, bCount07goal = 10, bCount08goal = 10, bCount09goal = 10, bCount10goal = 10, bCount11goal = 10, bCount12goal = 10;

	public int AirCount;
	public int EarthCount;
	public int FireCount;
	public int WaterCount;

	// True while any buddy is owned; it opens party slots 2 and 3.
	public bool unlockbuddystagebtn;

	public float CastleHealth;
	public float MaxCastleHealth;

	void Awake () {
		// A second Master (scene 0 loaded again) is being destroyed and must not take over.
		if (Instance == null)
			Instance = this;
	}

	void Update () {
		unlockbuddystagebtn = false;
		for (int i = 1; i <= StageLock.BuddyNumber; i++) {
			if (PlayerPrefs.GetInt ("Buddy" + i) == 1) {
				unlockbuddystagebtn = true;
				// Once a buddy is owned, a party slot that holds one not owned takes it.
				if (PlayerPrefs.GetInt ("Buddy" + (PlayerState.Instance.AllySelection2 - 11)) != 1)
					PlayerState.Instance.AllySelection2 = i + 11;
				if (PlayerPrefs.GetInt ("Buddy" + (PlayerState.Instance.AllySelection3 - 11)) != 1)
					PlayerState.Instance.AllySelection3 = i + 11;
				// The menu lists it at once, as StageLock.UnlockBuddy has them do.
				if (SceneManager.GetActiveScene ().buildIndex == 0 && !CheckStageLock.Instance.BuddyUnlocked[i - 1])
					CheckStageLock.Instance.CheckLock ();
			} else if (SceneManager.GetActiveScene ().buildIndex == 1 && BCount (i, "") >= BCount (i, "goal")) {
				// Enough of these enemies fell in battle: they join as a buddy at once.
				StageLock.Instance.UnlockBuddy (i);
				unlockbuddystagebtn = true;
				AllyButtonStat.Instance.CheckStageCharBtn ();
			}
		}
	}

	// bCountNN or bCountNNgoal, by name.
	int BCount (int i, string suffix) {
		return (int)GetType ().GetField ("bCount" + i.ToString ("00") + suffix).GetValue (this);
	}

	public void CoinHpUp () { Buy (ref CoinHpSN, ref Money, CoinStep); }
	public void CoinAtkUp () { Buy (ref CoinAtkSN, ref Money, CoinStep); }
	public void CoinSpdUp () { Buy (ref CoinSpdSN, ref Money, CoinStep); }
	public void CoinDefUp () { Buy (ref CoinDefSN, ref Money, CoinStep); }
	public void CoinRegenUp () { Buy (ref CoinRegenSN, ref Money, CoinStep); }
	public void StarHpUp () { Buy (ref StardustHpSN, ref Stardust, StarStep); }
	public void StarAtkUp () { Buy (ref StardustAtkSN, ref Stardust, StarStep); }
	public void StarSpdUp () { Buy (ref StardustSpdSN, ref Stardust, StarStep); }
	public void StarDefUp () { Buy (ref StardustDefSN, ref Stardust, StarStep); }

	// Buys the next rank when the balance covers its price.
	void Buy (ref int rank, ref float balance, int step) {
		if (balance >= step * (rank + 1)) {
			balance -= step * (rank + 1);
			rank++;
		}
		AssignTexts ();
	}

	public void AssignTexts () {
		GameObject panel = GameObject.Find ("UpgradePanel");
		getChildGameObject (panel, "Moneytxt").GetComponent<Text> ().text = Mathf.FloorToInt (Money).ToString ();
		getChildGameObject (panel, "Stardusttxt").GetComponent<Text> ().text = Mathf.FloorToInt (Stardust).ToString ();
		UpgradeText (panel, "CHtxt", CoinHpSN, CoinHp, CoinStep);
		UpgradeText (panel, "CAtxt", CoinAtkSN, CoinAtk, CoinStep);
		UpgradeText (panel, "CStxt", CoinSpdSN, CoinSpd, CoinStep);
		UpgradeText (panel, "CDftxt", CoinDefSN, CoinDef, CoinStep);
		UpgradeText (panel, "CRgtxt", CoinRegenSN, CoinRegen, CoinStep);
		UpgradeText (panel, "SHtxt", StardustHpSN, StardustHp, StarStep);
		UpgradeText (panel, "SAtxt", StardustAtkSN, StardustAtk, StarStep);
		UpgradeText (panel, "SStxt", StardustSpdSN, StardustSpd, StarStep);
		UpgradeText (panel, "SDftxt", StardustDefSN, StardustDef, StarStep);
	}

	void UpgradeText (GameObject panel, string name, int rank, float value, int step) {
		getChildGameObject (panel, name).GetComponent<Text> ().text = "Rank " + rank + ": +" + value + ", next " + step * (rank + 1);
	}

	/// <summary>
	/// Finds a descendant by exact name at any depth, inactive ones too; the root itself also
	/// counts. Null when there is none.
	/// </summary>
	public static GameObject getChildGameObject (GameObject fromGameObject, string withName) {
		foreach (Transform t in fromGameObject.transform.GetComponentsInChildren<Transform> (true))
			if (t.gameObject.name == withName)
				return t.gameObject;
		return null;
	}

	// Clearing a boss stage opens character n for purchase; 0 (survival) opens none.
	public void UnlockCheck (int n) {
		if (n > 0)
			PlayerPrefs.SetInt ("CharacterPurchaseEnable" + n, 1);
	}
}
