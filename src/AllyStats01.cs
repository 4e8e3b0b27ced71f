/*
 * Tracks one ally's stats: a level-based base value from PlayerState, multiplied by a per-stat
 * factor, plus an investment bought with level points. The SN…plus methods spend points through
 * AddSN and refresh one investment value each. StatsUpdate, called from Start, recomputes the
 * level, every base and investment value, the b totals and the balance. PlayerState.Instance must
 * already exist when Start or any plus method runs.
 */
using UnityEngine;

public class AllyStats01 : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the first instance that wakes, and later copies destroy themselves.
    /// </summary>
    public static AllyStats01 Instance;

    public int SNh = 0;
    public int SNatk = 0;
    public int SNspd = 0;
    public int SNdex = 0;
    public int SNdef = 0;
    public float Exp = 0;
    
    /// <summary>
    /// AvlbPts comes from the level, UsedPts sums every purchase cost, and Balpts is their
    /// difference.
    /// </summary>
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

    /// <summary>
    /// Each base stat is multiplied by its factor before the investment is added, so here attack
    /// counts double while dexterity counts 0.4.
    /// </summary>
    public float FactorHealth = 1.6f;
    public float FactorAtk = 2;
    public float FactorSpd = .6f;
    public float FactorDex = .4f;
    public float FactorDef = 1.2f;

    public enum elements {AIR, EARTH, FIRE, WATER};
    public elements Element;
    public float[,] ElementEff = new float[,]{ { 0.5f, 1.5f, 1f, 1f } ,
                                               { 1.5f, 0.5f, 1f, 1f } ,
                                               { 1f, 1f, 0.5f, 1.5f } ,
                                               { 1f, 1f, 1.5f, 0.5f } };
    public float bHealth;
    public float bAtk;
    public float bSpd;
    public float bDex;
    public float bDef;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        } else if (Instance != this)
        {
            // Destroy removes the whole GameObject, not only this component.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Buys one step of a counter at a cost of Ptsreq of the current count, and only when the
    /// balance is strictly greater than that cost. Example: AvlbPts 10 and UsedPts 4 give a balance
    /// of 6. A cost of 3 moves UsedPts to 7, returns count + 1 and leaves Balpts at 3, while a cost
    /// of 6 changes nothing.
    /// </summary>
    int AddSN(int SN)
    {
        AvlbPts = PlayerState.Instance.AvlbPts(PlayerState.Instance.Level(Exp));
        Balpts = AvlbPts - UsedPts;
        if (Balpts > PlayerState.Instance.Ptsreq(SN))
        {
            UsedPts = UsedPts + PlayerState.Instance.Ptsreq(SN);
            SN = SN + 1;
        }
        Balpts = AvlbPts - UsedPts;
        return SN;
    }

    /// <summary>
    /// Only currinvh changes here, so bHealth keeps its old value until StatsUpdate runs again.
    /// Health reads Invhealth, while the other stats read Invstat.
    /// </summary>
    public void SNhplus()
    {
        SNh = AddSN(SNh);
        currinvh = PlayerState.Instance.Invhealth(SNh);
        print(SNh);
        print(AvlbPts + " = " + UsedPts + " + " + Balpts);
        print(currinvh);
    }

    public void SNatkplus()
    {
        SNatk = AddSN(SNatk);
        currinvatk = PlayerState.Instance.Invstat(SNatk);
        print(SNatk);
        print(AvlbPts + " = " + UsedPts + " + " + Balpts);
        print(currinvatk);
    }

    public void SNspdplus()
    {
        SNspd = AddSN(SNspd);
        currinvspd = PlayerState.Instance.Invstat(SNspd);
        print(SNspd);
        print(AvlbPts + " = " + UsedPts + " + " + Balpts);
    }

    public void SNdexplus()
    {
        SNdex = AddSN(SNdex);
        currinvdex = PlayerState.Instance.Invstat(SNdex);
        print(SNdex);
        print(AvlbPts + " = " + UsedPts + " + " + Balpts);
    }

    public void SNdefplus()
    {
        SNdef = AddSN(SNdef);
        currinvdef = PlayerState.Instance.Invstat(SNdef);
        print(SNdef);
        print(AvlbPts + " = " + UsedPts + " + " + Balpts);
    }

    public void StatsUpdate()
    {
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

         // These sums add the investment refreshed just above.
         bHealth = aHealth * FactorHealth + currinvh;
         // With FactorAtk 2, aAtk 10 and currinvatk 3, bAtk = 10 * 2 + 3 = 23.
         bAtk = aAtk * FactorAtk + currinvatk;
         bSpd = aSpd * FactorSpd + currinvspd;
         bDex = aDex * FactorDex + currinvdex;
         bDef = aDef * FactorDef + currinvdef;

        AvlbPts = PlayerState.Instance.AvlbPts(PlayerState.Instance.Level(Exp));
        Balpts = AvlbPts - UsedPts;
    }

    // Start is called before the first frame update
    void Start()
    {
        StatsUpdate();
    }

    // Update is called once per frame
    void Update()
    {

    }

}
