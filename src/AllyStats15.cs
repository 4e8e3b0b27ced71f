/*
 * Stores companion 15's element and its stats, which scale with the main character's level, behind
 * a static Instance. At Start, and after MainCharChange takes the main character's level,
 * StatsUpdate gets the level's base stats from PlayerState and weights them by this companion's
 * Factor values into the b* fields. ElementChange and ElementChange_Surv just assign Element from
 * Buddy1Ele or Buddy2Ele, so the stats stay as they were.
 */
using UnityEngine;

public class AllyStats15 : MonoBehaviour {
	public static AllyStats15 Instance;

	public enum elements
	{
		AIR = 0,
		EARTH,
		FIRE,
		WATER
	}
	public elements Element;

	public int MainCharLevel;
	public int Level;
	private int ThisBuddyNumber = 15;

	public int aHealth;
	public int aAtk;
	public int aSpd;
	public int aDex;
	public int aDef;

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

	public float FactorHealth = 1.2f;
	public float FactorAtk = 1.6f;
	public float FactorSpd = 2.0f;
	public float FactorDex = 0.8f;
	public float FactorDef = 0.8f;

	/// <summary>
	/// The table is symmetric: 0.5 on the diagonal, 1.5 between the first two rows and between the
	/// last two, and 1.0 elsewhere.
	/// </summary>
	public float[,] ElementEff = new float[,] 
				{{0.5f, 1.5f, 1.0f, 1.0f},
				{1.5f, 0.5f, 1.0f, 1.0f},
				{1.0f, 1.0f, 0.5f, 1.5f},
				{1.0f, 1.0f, 1.5f, 0.5f}};

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{ 
			// Any copy after the first is destroyed together with its GameObject.
			Destroy (gameObject);
		}
	}

	public void ElementChange()
	{
		// With the +1 offset, an AllySelection2 of 14 selects this companion (15).
		if (PlayerState.Instance.AllySelection2+1 == ThisBuddyNumber) {
			// Codes 1–4 map to AIR–WATER, which are the enum's 0–3 values. Any other code keeps
			// the current Element.
			switch (PlayerState.Instance.Buddy1Ele) {
			case 1:
				Element = elements.AIR;
				break;
			case 2:
				Element = elements.EARTH;
				break;
			case 3:
				Element = elements.FIRE;
				break;
			case 4:
				Element = elements.WATER;
				break;
			}
		}
		// This check comes last, so Buddy2Ele wins if both slots select companion 15.
		if (PlayerState.Instance.AllySelection3+1 == ThisBuddyNumber) {
			switch (PlayerState.Instance.Buddy2Ele) {
			case 1:
				Element = elements.AIR;
				break;
			case 2:
				Element = elements.EARTH;
				break;
			case 3:
				Element = elements.FIRE;
				break;
			case 4:
				Element = elements.WATER;
				break;
			}
		}
	}

	public void ElementChange_Surv()
	{
		// SelectionNumber alone decides which code is used, without comparing ThisBuddyNumber.
		// Values other than 1 or 2 do nothing.
		if (CreateAlly.Instance.SelectionNumber == 1) {
			switch (PlayerState.Instance.Buddy1Ele) {
			case 1:
				Element = elements.AIR;
				break;
			case 2:
				Element = elements.EARTH;
				break;
			case 3:
				Element = elements.FIRE;
				break;
			case 4:
				Element = elements.WATER;
				break;
			}
		}
		if (CreateAlly.Instance.SelectionNumber== 2) {
			switch (PlayerState.Instance.Buddy2Ele) {
			case 1:
				Element = elements.AIR;
				break;
			case 2:
				Element = elements.EARTH;
				break;
			case 3:
				Element = elements.FIRE;
				break;
			case 4:
				Element = elements.WATER;
				break;
			}
		}
	}

	public void MainCharChange()
	{
		// Values 0–11 copy the level of AllyStats01–12, whose Instance must be set. Any other
		// value keeps the old MainCharLevel.
		switch (PlayerState.Instance.AllySelection1)
		{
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
		StatsUpdate();
	}

	public void StatsUpdate()
	{
		// A MainCharLevel of 0 or less is treated as level 1.
		Level = Mathf.Max(1,MainCharLevel);

		aHealth = PlayerState.Instance.Health(Level);

		aAtk = PlayerState.Instance.Attack(Level);

		aSpd = PlayerState.Instance.Speed(Level);

		aDex = PlayerState.Instance.Dexterity(Level);

		aDef = PlayerState.Instance.Defense(Level);

		// These float copies let the weights below multiply in float.
		bbHealth = aHealth;
		bbAtk = aAtk;
		bbSpd = aSpd;
		bbDex = aDex;
		bbDef = aDef;

		// Example with these weights: aAtk 50 gives bAtk 80, and aDex 25 gives bDex 20.
		bHealth = bbHealth*FactorHealth;
		bAtk = bbAtk*FactorAtk;
		bSpd = bbSpd*FactorSpd;
		bDex = bbDex*FactorDex;
		bDef = bbDef*FactorDef;
	}

	void Start () 
	{
		StatsUpdate ();
	}

	void Update() 
	{
	}
}
