using UnityEngine;

/// <summary>
/// Battle state: starlight regeneration, the counters, castle health and game over. One in the
/// battle scene.
/// </summary>
public class GameStat : MonoBehaviour {

	public static GameStat Instance;

	// Parent of the stun timers.
	public GameObject TimerMaster;
	// Where the element souls fly to, in world space.
	public GameObject SoulMaster;
	public GameObject gameOverPanel;
	// Chance that a dying enemy drops ten times its coins.
	public float CoinBonusChance = 0.05f;

	GameObject home;
	bool gameOver;

	void Awake () {
		Instance = this;
	}

	void Start () {
		// The popup prefabs and holders are looked up anew in every battle.
		PopupController.Initialize ();
		home = GameObject.Find ("Home");
	}

	void Update () {
		// Half a point of starlight per second, up to 10.
		if (Upgrades.Instance.Starlight < 10)
			Upgrades.Instance.Starlight = Mathf.Min (10, Upgrades.Instance.Starlight + 0.5f * Time.deltaTime);
		MoneyUI.Instance.moneyupdate ();

		// The castle is the unit named "Home", which destroys itself when its Hp runs out.
		if (home != null) {
			AllyStats castle = home.GetComponent<AllyStats> ();
			Upgrades.Instance.CastleHealth = Mathf.Max (0, castle.Hp);
			Upgrades.Instance.MaxCastleHealth = castle.MaxHp;
		} else {
			Upgrades.Instance.CastleHealth = 0;
			if (!gameOver) {
				gameOver = true;
				gameOverPanel.SetActive (true);
				Time.timeScale = 0;
			}
		}
	}

	// Cheat button: 1000 money.
	public void MoneyPlus () {
		Upgrades.Instance.Money += 1000;
	}
}
