/*
 * Represents one companion's level, scaled stats and element, shared through a static Instance.
 * MainCharChange copies the lead's Level from the AllyStats class that PlayerState.AllySelection1
 * selects, and then calls StatsUpdate. StatsUpdate gets base stats for that level from PlayerState
 * and applies the Factor multipliers. The element methods read PlayerState element codes, gated
 * either by the party slot or by CreateAlly.SelectionNumber.
 */
using UnityEngine;

/// <summary>
/// Companion stats keyed to selection value 22 (22 + 1 = 23). Level follows the lead character,
/// and each stat is scaled by this companion's own factors.
/// </summary>
public class AllyStats23 : MonoBehaviour
{
	public int MainCharLevel;
	/// <summary>
	/// StatsUpdate clamps this to at least 1, so a MainCharLevel of 0 or less maps to 1.
	/// </summary>
	public int Level;

	/// <summary>
	/// Base stats PlayerState hands back for Level; they are copied into the bb floats unchanged.
	/// </summary>
	public int aHealth;
	public int aAtk;
	public int aSpd;
	public int aDex;
	public int aDef;

	/// <summary>
	/// Each is its bb value scaled by the matching Factor.
	/// </summary>
	public float bHealth;
    public float bAtk;
    public float bSpd;
    public float bDex;
    public float bDef;

    public float bbHealth;
    public float bbAtk;
    public float bbSpd;
    public float bbDex;
    public float bbDef;

    /// <summary>
    /// Dexterity doubles, Attack, Speed and Defense rise to 1.2, and Health drops to 0.8.
    /// </summary>
    public float FactorHealth = 0.8f;
    public float FactorAtk = 1.2f;
    public float FactorSpd = 1.2f;
    public float FactorDex = 2f;
    public float FactorDef = 1.2f;
	public enum elements {
		AIR, EARTH, FIRE, WATER
	}
	/// <summary>
	/// Holds AIR, the enum's zero value, unless an element method assigns another value.
	/// </summary>
	public elements Element;

	/// <summary>
	/// Only ElementChange uses this number; ElementChange_Surv ignores it.
	/// </summary>
	private int ThisBuddyNumber = 23;
	public float[,] ElementEff = new float[,] {
		{0.5f, 1.5f, 1f, 1f},
		{1.5f, 0.5f, 1f, 1f},
		{1f, 1f, 0.5f, 1.5f},
		{1f, 1f, 1.5f, 0.5f},
	};
	public static AllyStats23 Instance;
	/// <summary>
	/// Any later copy destroys its own GameObject, so Instance keeps the first one.
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy (gameObject);
		}
	}
	/// <summary>
	/// Codes 1 to 4 select AIR, EARTH, FIRE and WATER; any other code changes nothing.
	/// </summary>
	public void ElementChange() {
		if (PlayerState.Instance.AllySelection2+1 == ThisBuddyNumber) {
			switch (PlayerState.Instance.Buddy1Ele) {
			case 1:
				Element = AllyStats23.elements.AIR;
				break;
			case 2:
				Element = AllyStats23.elements.EARTH;
				break;
			case 3:
				Element = AllyStats23.elements.FIRE;
				break;
			case 4:
				Element = AllyStats23.elements.WATER;
				break;
			}
		}
		// Runs after the first check, so a second match overwrites the element with Buddy2Ele.
		if (PlayerState.Instance.AllySelection3+1 == ThisBuddyNumber) {
			switch (PlayerState.Instance.Buddy2Ele) {
			case 1:
				Element = AllyStats23.elements.AIR;
				break;
			case 2:
				Element = AllyStats23.elements.EARTH;
				break;
			case 3:
				Element = AllyStats23.elements.FIRE;
				break;
			case 4:
				Element = AllyStats23.elements.WATER;
				break;
			}
		}
	}

	/// <summary>
	/// SelectionNumber 1 maps to Buddy1Ele and 2 to Buddy2Ele; any other value leaves Element
	/// alone.
	/// </summary>
	public void ElementChange_Surv() {
		if (CreateAlly.Instance.SelectionNumber == 1) {
			switch (PlayerState.Instance.Buddy1Ele) {
			case 1:
				Element = AllyStats23.elements.AIR;
				break;
			case 2:
				Element = AllyStats23.elements.EARTH;
				break;
			case 3:
				Element = AllyStats23.elements.FIRE;
				break;
			case 4:
				Element = AllyStats23.elements.WATER;
				break;
			}
		}
		if (CreateAlly.Instance.SelectionNumber == 2) {
			switch (PlayerState.Instance.Buddy2Ele) {
			case 1:
				Element = AllyStats23.elements.AIR;
				break;
			case 2:
				Element = AllyStats23.elements.EARTH;
				break;
			case 3:
				Element = AllyStats23.elements.FIRE;
				break;
			case 4:
				Element = AllyStats23.elements.WATER;
				break;
			}
		}
	}

	/// <summary>
	/// The lead's AllyStats class must already have its Instance assigned before this runs.
	/// </summary>
	public void MainCharChange() {
		switch (PlayerState.Instance.AllySelection1) {
		case 0:
			MainCharLevel = AllyStats01.Instance.Level;
			break;
		case 1:
			MainCharLevel = AllyStats02.Instance.Level;
			break;
		case 2:
			MainCharLevel = AllyStats03.Instance.Level;
			break;
		case 3:
			MainCharLevel = AllyStats04.Instance.Level;
			break;
		case 4:
			MainCharLevel = AllyStats05.Instance.Level;
			break;
		case 5:
			MainCharLevel = AllyStats06.Instance.Level;
			break;
		case 6:
			MainCharLevel = AllyStats07.Instance.Level;
			break;
		case 7:
			MainCharLevel = AllyStats08.Instance.Level;
			break;
		case 8:
			MainCharLevel = AllyStats09.Instance.Level;
			break;
		case 9:
			MainCharLevel = AllyStats10.Instance.Level;
			break;
		case 10:
			MainCharLevel = AllyStats11.Instance.Level;
			break;
		case 11:
			MainCharLevel = AllyStats12.Instance.Level;
			break;
		}
		// Runs unconditionally, so an unmatched AllySelection1 recomputes with the previous
		// MainCharLevel.
		StatsUpdate ();
	}
	/// <summary>
	/// The clamped Level feeds every PlayerState call, so it is set first.
	/// </summary>
	public void StatsUpdate() {
		Level = Mathf.Max (1, MainCharLevel);
		aHealth = PlayerState.Instance.Health (Level);
		aAtk = PlayerState.Instance.Attack (Level);
		aSpd = PlayerState.Instance.Speed (Level);
		aDex = PlayerState.Instance.Dexterity (Level);
		aDef = PlayerState.Instance.Defense (Level);
		bbHealth = aHealth;
		bbAtk = aAtk;
		bbSpd = aSpd;
		bbDex = aDex;
		bbDef = aDef;
		// Example: a base health of 25 gives a bHealth of about 20 with the factor of 0.8.
		bHealth = bbHealth * FactorHealth;
		bAtk = bbAtk * FactorAtk;
		bSpd = bbSpd * FactorSpd;
		bDex = bbDex * FactorDex;
		bDef = bbDef * FactorDef;

	}
	// Use this for initialization
	void Start ()
	{
		// If MainCharLevel is still its default of 0, these first stats are computed at level 1.
		StatsUpdate ();
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
