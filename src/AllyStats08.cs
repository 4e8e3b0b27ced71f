/*
 * Holds one ally's stats as a singleton component whose values all come from PlayerState.Instance.
 * StatsUpdate, first run from Start, maps Exp to a level, fetches the base stats for it, turns the
 * five investment counters into bonuses and stores base × factor + bonus in the b fields. Each
 * plus method spends points through AddSN on one counter and refreshes only its own bonus, leaving
 * the b fields stale until StatsUpdate is called again.
 */
using UnityEngine;

public class AllyStats08 : MonoBehaviour {
	
	public static AllyStats08 Instance;
	
	public int SNh;
	public int SNatk;
	public int SNspd;
	public int SNdex;
	public int SNdef;
	
	public float Exp;
	public int AvlbPts;
	public int UsedPts;
	public int Balpts;
	
	public float currinvh;
	public float currinvatk;
	public float currinvspd;
	public float currinvdex;
	public float currinvdef;
	
	public int Level;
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
	
	public enum elements {AIR, EARTH, FIRE, WATER};
	/// <summary>
	/// AIR is the first enum member, so this matches the value an unset enum field would hold.
	/// </summary>
	public elements Element = elements.AIR;
	
	public float FactorHealth = 1.0f;
	public float FactorAtk = 1.0f;
	public float FactorSpd = 1.0f;
	public float FactorDex = 1.0f;
	public float FactorDef = 0.5f;
	
	public float[,] ElementEff = new float[,] { { 0.5f, 1.5f, 1.0f, 1.0f },
												{ 1.5f, 0.5f, 1.0f, 1.0f },
												{ 1.0f, 1.0f, 0.5f, 1.5f },
												{ 1.0f, 1.0f, 1.5f, 0.5f } };
	
	void Awake () {
		
		// The first instance to wake claims Instance, and any duplicate removes its entire
		// GameObject.
		if (Instance == null)
			Instance = this;
		else if (Instance != this)
			Destroy(gameObject);
		
	}
	
	int AddSN (int SN) {
		// Available points are recomputed from Exp before every purchase, so experience gained
		// since the last call counts toward this one.
		AvlbPts = PlayerState.Instance.AvlbPts (PlayerState.Instance.Level(Exp));
		Balpts = AvlbPts - UsedPts;
		// The balance must exceed the cost, not just equal it: a balance of 5 buys a step costing
		// 4, leaving 1, but not one costing 5.
		if ( Balpts > PlayerState.Instance.Ptsreq(SN)) { UsedPts += PlayerState.Instance.Ptsreq(SN); ++SN;} 
		Balpts = AvlbPts - UsedPts;
		return SN;
	}
	
	public void SNhplus () {
		SNh = AddSN(SNh);
		currinvh = PlayerState.Instance.Invhealth(SNh);
		print (SNh);
		// Logs the point split as available = used + balance.
		print (AvlbPts+" = "+UsedPts+" + "+Balpts);
		print (currinvh);
	}
	
	public void SNatkplus () {
		SNatk = AddSN(SNatk);
		currinvatk = PlayerState.Instance.Invstat(SNatk);
		print (SNatk);
		print (AvlbPts+" = "+UsedPts+" + "+Balpts);
		print (currinvatk);
	}
	
	public void SNspdplus () {
		SNspd = AddSN(SNspd);
		currinvspd = PlayerState.Instance.Invstat(SNspd);
		print (SNspd);
		print (AvlbPts+" = "+UsedPts+" + "+Balpts);
	}
	
	public void SNdexplus () {
		SNdex = AddSN(SNdex);
		currinvdex = PlayerState.Instance.Invstat(SNdex);
		print (SNdex);
		print (AvlbPts+" = "+UsedPts+" + "+Balpts);
	}
	
	public void SNdefplus () {
		SNdef = AddSN(SNdef);
		currinvdef = PlayerState.Instance.Invstat(SNdef);
		print (SNdef);
		print (AvlbPts+" = "+UsedPts+" + "+Balpts);
	}
	
	public void StatsUpdate () {
		
		Level = PlayerState.Instance.Level(Exp);
		aHealth = PlayerState.Instance.Health(Level);
		aAtk = PlayerState.Instance.Attack(Level);
		aSpd = PlayerState.Instance.Speed(Level);
		aDex = PlayerState.Instance.Dexterity(Level);
		aDef = PlayerState.Instance.Defense(Level);
		
		currinvh = PlayerState.Instance.Invhealth(SNh);
		currinvatk = PlayerState.Instance.Invstat(SNatk);
		currinvspd = PlayerState.Instance.Invstat(SNspd);
		currinvdex = PlayerState.Instance.Invstat(SNdex);
		currinvdef = PlayerState.Instance.Invstat(SNdef);

		// This adds the investment refreshed just above. For
		// example, aHealth 100 × 1.0 + currinvh 10 = 110.
		bHealth = aHealth * FactorHealth + currinvh;
		bAtk = aAtk * FactorAtk + currinvatk;
		bSpd = aSpd * FactorSpd + currinvspd;
		bDex = aDex * FactorDex + currinvdex;
		bDef = aDef * FactorDef + currinvdef;
		
		AvlbPts = PlayerState.Instance.AvlbPts (PlayerState.Instance.Level(Exp));
		Balpts = AvlbPts - UsedPts;
		
	}
	
	// Use this for initialization
	void Start () {
		
		StatsUpdate();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
