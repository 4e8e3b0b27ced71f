/*
 * Shows one character's saved stats from PlayerState and lets the player try spending points on
 * five stats before committing them. Start refreshes PlayerState, then Final copies the saved
 * values into these fields and Text labels, and Trying seeds the try* working fields from those
 * copies. Each TryUp or TryDown button moves one stat number by a step through AddSN or MinusSN,
 * which charge or refund Ptsreq points against tryUsedPts. The button then recomputes that stat's
 * investment and redraws through TryingUpdate. Saving writes the stat numbers and used points back
 * to PlayerState and rereads everything through Final, while ResetTry drops the trial by seeding
 * it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaScreen : MonoBehaviour {
    /// <summary>
    /// Assigned in Start with no null check, so it points to the screen that started last.
    /// </summary>
    public static CharaScreen Instance;

    /// <summary>
    /// Saved values copied from PlayerState by Final. The trial buttons never change them, and they
    /// show only until TryingUpdate overwrites the same labels.
    /// </summary>
    public int Lvl; // ORIGINAL LEVEL
    public float MaxHp;
    public float Atk;
    public float Spd;
    public float Dex;
    public float Def; 
    public float Exp;
    /// <summary>
    /// Recomputed in TryingUpdate as the factored base stat plus the trial investment; for example,
    /// aAtk 150 plus tryInvatk 20 gives tryAtk 170.
    /// </summary>
    public float tryMaxHp; // TRYING "BUTTON" LEVEL ONLY
    public float tryAtk;
    public float trySpd;
    public float tryDex;
    public float tryDef;

    // UI FOR CHARA SCREEN
    public Text Lvltxt;
    public Text Hptxt;
    public Text Atktxt;
    public Text Spdtxt;
    public Text Dextxt;
    public Text Deftxt;
    public Text Exptxt;

    // ALLY WITHOUT INVEST
    public float aHealth;
    /// <summary>
    /// Together with aHealth above, each of these is PlayerState's base stat times the matching
    /// Factor, filled in by Final. A base of 100 with a factor of 1.5 gives 150, and TryingUpdate
    /// adds the trial investment on top.
    /// </summary>
    public float aAtk;
    public float aSpd;
    public float aDex;
    public float aDef;

    //FACTOR FROM LEVEL, STA, BOON AND UPGRADE
    public float FactorHealth;
    public float FactorAtk;
    public float FactorSpd;
    public float FactorDex;
    public float FactorDef;

    // UI FOR ALLY WITHOUT INVEST
    public Text aHptxt;
    public Text aAtktxt;
    public Text aSpdtxt;
    public Text aDextxt;
    public Text aDeftxt;

    // ORIGINAL INVEST
    public float currinvh; // level
    /// <summary>
    /// Saved investment amounts read from PlayerState in Final. Trying copies them into tryInv*, so
    /// a reset starts from the saved state.
    /// </summary>
    public float currinvatk;
    public float currinvspd;
    public float currinvdex;
    public float currinvdef;

    // TRYING INVEST
    public float tryInvh; // user
    /// <summary>
    /// Each button replaces these with Invhealth or Invstat of the new trial stat number, rather
    /// than adding to them step by step.
    /// </summary>
    public float tryInvatk;
    public float tryInvspd;
    public float tryInvdex;
    public float tryInvdef;

    //SKILLNUMBER
    public int trySNh;
    /// <summary>
    /// Trial step counts per stat, seeded from PlayerState's SN fields. Saving writes them back,
    /// and the Down buttons pass the saved SN as the lowest value MinusSN may reach.
    /// </summary>
    public int trySNatk;
    public int trySNspd;
    public int trySNdex;
    public int trySNdef;

    // UI FOR CURRENT INVEST
    public Text curHptxt;
    public Text curAtktxt;
    public Text curSpdtxt;
    public Text curDextxt;
    public Text curDeftxt;

    //Requirements
    public int hPtsreq;
    /// <summary>
    /// Saved cost of the next step per stat, used only to seed the try*Pts fields and the labels.
    /// </summary>
    public int atkPtsreq;
    public int spdPtsreq;
    public int dexPtsreq;
    public int defPtsreq;

    //Original Trying Points
    public int tryHPts;
    /// <summary>
    /// Cost shown for the next step. Each button resets it to Ptsreq of the trial stat number plus
    /// one.
    /// </summary>
    public int tryAtkPts;
    public int trySpdPts;
    public int tryDexPts;
    public int tryDefPts;
    /// <summary>
    /// Saved point totals. curUsedPts is also the floor that MinusSN keeps tryUsedPts at or above,
    /// and Final rereads it from PlayerState after Saving.
    /// </summary>
    public int curAvlbPts; // level
    public int curUsedPts;
    public int curBalpts;

    // Trying Points
    public int tryAvlbPts;
    /// <summary>
    /// The buttons never change tryAvlbPts. Only tryUsedPts moves, and tryBalPts is recomputed as
    /// available minus used around every change.
    /// </summary>
    public int tryUsedPts;
    public int tryBalPts;

    //UI points
    public Text hPtstxt;
    public Text atkPtstxt;
    public Text spdPtstxt;
    public Text dexPtstxt;
    public Text defPtstxt;
    public Text AvlbPtstxt;
    public Text UsedPtstxt;
    public Text BalPtstxt;

    // Crit Stat
    public float Crit;
    public float CritChance;

    public Text CritTxt;
    public Text CritChanceTxt;

    //StatConstant
    public float DefReduction;

    //UI StatConstant
    public Text DefReducTxt;

    // Use this for initialization
    void Start() {
        // The two PlayerState refresh calls run before Final because Final only copies
        // PlayerState's fields and computes none of these values itself.
        Instance = this;

        //Update stat for Character Scene
        PlayerState.Instance.AllyStatsUpdate();

        //Update stat for Game Scene
        PlayerState.Instance.UpdateAllyInstance();

        //Final State of Each Character
        Final();
        // Trying must follow Final because it copies the fields Final has just filled. The other
        // order would seed the trial from earlier or default values.
        Trying();
    }
    
    /// <summary>
    /// Resets every trial field to the saved values held in this screen. It updates no labels, so
    /// callers follow it with TryingUpdate when the screen must show the reset.
    /// </summary>
    private void Trying() {

        // Store Original Value from Level + Level Invest
        tryInvh = currinvh;
        tryInvatk = currinvatk;
        tryInvspd = currinvspd;
        tryInvdex = currinvdex;
        tryInvdef = currinvdef;

        //StatNumber
        trySNh = PlayerState.Instance.SNh;
        trySNatk = PlayerState.Instance.SNatk;
        trySNspd = PlayerState.Instance.SNspd;
        trySNdex = PlayerState.Instance.SNdex;
        trySNdef = PlayerState.Instance.SNdef;

        // Store Original Req Points
        tryHPts = hPtsreq;
        tryAtkPts = atkPtsreq;
        trySpdPts = spdPtsreq;
        tryDexPts = dexPtsreq;
        tryDefPts = defPtsreq;

        // Points Value
        tryAvlbPts = curAvlbPts; //currently = level
        tryUsedPts = curUsedPts;
        tryBalPts = curBalpts;
    }
    /// <summary>
    /// Rebuilds the trial stats and redraws every label from the try* fields. The "####" format
    /// rounds to a whole number without group separators and prints an empty string for zero, so
    /// 150.6 shows as 151 and 0 shows blank.
    /// </summary>
    private void TryingUpdate() {
        // Value from Current Invest (Upgrade + Level + Star)
        tryMaxHp = aHealth + tryInvh;
        tryAtk = aAtk + tryInvatk;
        trySpd = aSpd + tryInvspd;
        tryDex = aDex + tryInvdex;
        tryDef = aDef + tryInvdef;

        // Display text in CharaScreen
        Lvltxt.text = Lvl.ToString("####");
        Hptxt.text = tryMaxHp.ToString("####");
        Atktxt.text = tryAtk.ToString("####");
        Spdtxt.text = trySpd.ToString("####");
        Dextxt.text = tryDex.ToString("####");
        Deftxt.text = tryDef.ToString("####");
        Exptxt.text = Exp.ToString("####");

        
        // Display text current investment
        curHptxt.text = tryInvh.ToString();
        curAtktxt.text = tryInvatk.ToString();
        curSpdtxt.text = tryInvspd.ToString();
        curDextxt.text = tryInvdex.ToString();
        curDeftxt.text = tryInvdef.ToString();


        // Display text current required points
        hPtstxt.text = tryHPts.ToString();
        atkPtstxt.text = tryAtkPts.ToString();
        spdPtstxt.text = trySpdPts.ToString();
        dexPtstxt.text = tryDexPts.ToString();
        defPtstxt.text = tryDefPts.ToString();

        // Display text current Points
        tryBalPts = tryAvlbPts - tryUsedPts;
        AvlbPtstxt.text = tryAvlbPts.ToString();
        UsedPtstxt.text = tryUsedPts.ToString();        
        BalPtstxt.text = tryBalPts.ToString();
    }
    
    /// <summary>
    /// Raises a trial stat number by one if the balance covers Ptsreq(SN + 1), the cost of the next
    /// step, and returns the new or unchanged number. Example: with 10 available and 6 used, the
    /// balance is 4. With SN 2 and Ptsreq(3) = 3, used becomes 9, SN becomes 3 and the balance
    /// becomes 1. A cost of 5 would leave everything unchanged. The TryingUpdate at the start draws
    /// the state before the step, so callers redraw afterwards.
    /// </summary>
    private int AddSN(int SN) {
        TryingUpdate();
        tryBalPts = tryAvlbPts - tryUsedPts;
        if (tryBalPts >= PlayerState.Instance.Ptsreq(SN + 1)) {
            tryUsedPts += PlayerState.Instance.Ptsreq(SN + 1);
            SN += 1;
        }
        tryBalPts = tryAvlbPts - tryUsedPts;
        return SN;
    }
    /// <summary>
    /// Lowers a stat number by one and refunds Ptsreq(SN), the cost of the step being removed.
    /// savedSN is the number saved for the same stat.
    /// </summary>
    private int MinusSN(int SN, int savedSN) {
        TryingUpdate();
        tryBalPts = tryAvlbPts - tryUsedPts;
        // The refund may not take used points below curUsedPts, the amount already saved. Example:
        // saved used 6, trial used 9, step cost 4 leaves 5, which is under 6, so nothing is
        // undone. Steps that were saved cannot be given back here, in this stat or any other, and
        // the stat number never goes below 0.
        if (SN>0 && SN > savedSN && tryUsedPts >= PlayerState.Instance.Ptsreq(SN) && (tryUsedPts - PlayerState.Instance.Ptsreq(SN)) >= curUsedPts) {
            tryUsedPts -= PlayerState.Instance.Ptsreq(SN);
            SN -= 1;
        }
        tryBalPts = tryAvlbPts - tryUsedPts;
        return SN;
    }
    /// <summary>
    /// All ten stat buttons follow this pattern: move the trial stat number, recompute its
    /// investment from that number, log, set the next-step cost label, then redraw. Health uses
    /// Invhealth, and the other four stats use Invstat.
    /// </summary>
    public void TryUpHp() {
        trySNh = AddSN(trySNh);
        tryInvh = PlayerState.Instance.Invhealth(trySNh);
        print("SNh = " + trySNh);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvh);

        // Cost of the following step at the new stat number. When the step could not be paid, it
        // stays the cost that was refused.
        tryHPts = PlayerState.Instance.Ptsreq(trySNh+1);

        TryingUpdate();
    }

    public void TryUpAtk() {
        trySNatk = AddSN(trySNatk);
        tryInvatk = PlayerState.Instance.Invstat(trySNatk);
        print("SNatk = " + trySNatk);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvatk);

        tryAtkPts = PlayerState.Instance.Ptsreq(trySNatk + 1);

        TryingUpdate();
    }

    public void TryUpSpd() {
        trySNspd = AddSN(trySNspd);
        tryInvspd = PlayerState.Instance.Invstat(trySNspd);
        print("SNspd = " + trySNspd);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvspd);

        trySpdPts = PlayerState.Instance.Ptsreq(trySNspd + 1);

        TryingUpdate();
    }

    public void TryUpDex() {
        trySNdex = AddSN(trySNdex);
        tryInvdex = PlayerState.Instance.Invstat(trySNdex);
        print("SNdex = " + trySNdex);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvdex);

        tryDexPts = PlayerState.Instance.Ptsreq(trySNdex + 1);

        TryingUpdate();
    }

    public void TryUpDef() {
        trySNdef = AddSN(trySNdef);
        tryInvdef = PlayerState.Instance.Invstat(trySNdef);
        print("SNdef = " + trySNdef);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvdef);

        tryDefPts = PlayerState.Instance.Ptsreq(trySNdef + 1);

        TryingUpdate();
    }

    /// <summary>
    /// When MinusSN refuses the step, the lines below recompute the same investment and cost from
    /// the unchanged number, so the screen only redraws.
    /// </summary>
    public void TryDownHp() {
        trySNh = MinusSN(trySNh, PlayerState.Instance.SNh);
        tryInvh = PlayerState.Instance.Invhealth(trySNh);
        print("SNh = " + trySNh);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvh);

        tryHPts = PlayerState.Instance.Ptsreq(trySNh + 1);

        TryingUpdate();
    }

    public void TryDownAtk() {
        trySNatk = MinusSN(trySNatk, PlayerState.Instance.SNatk);
        tryInvatk = PlayerState.Instance.Invstat(trySNatk);
        print("SNatk = " + trySNatk);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvatk);

        tryAtkPts = PlayerState.Instance.Ptsreq(trySNatk + 1);

        TryingUpdate();
    }

    public void TryDownSpd() {
        trySNspd = MinusSN(trySNspd, PlayerState.Instance.SNspd);
        tryInvspd = PlayerState.Instance.Invstat(trySNspd);
        print("SNspd = " + trySNspd);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvspd);

        trySpdPts = PlayerState.Instance.Ptsreq(trySNspd + 1);

        TryingUpdate();
    }

    public void TryDownDex() {
        trySNdex = MinusSN(trySNdex, PlayerState.Instance.SNdex);
        tryInvdex = PlayerState.Instance.Invstat(trySNdex);
        print("SNdex = " + trySNdex);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvdex);

        tryDexPts = PlayerState.Instance.Ptsreq(trySNdex + 1);

        TryingUpdate();
    }

    public void TryDownDef() {
        trySNdef = MinusSN(trySNdef, PlayerState.Instance.SNdef);
        tryInvdef = PlayerState.Instance.Invstat(trySNdef);
        print("SNdef = " + trySNdef);
        print(tryAvlbPts + " = " + tryUsedPts + "Used + " + tryBalPts + "Bal");
        print(tryInvdef);

        tryDefPts = PlayerState.Instance.Ptsreq(trySNdef + 1);

        TryingUpdate();
    }

    /// <summary>
    /// Copies every saved value from PlayerState into this screen and draws it. It does not touch
    /// the try* fields, so the trial state is stale until Trying runs, as it does in Start and
    /// SelectAllyReset.
    /// </summary>
    public void Final()
    {
        // ORIGINAL STATS
        Lvl = PlayerState.Instance.Lvl;
        MaxHp = PlayerState.Instance.MaxHp;
        Atk = PlayerState.Instance.Atk;
        Spd = PlayerState.Instance.Spd;
        Dex = PlayerState.Instance.Dex;
        Def = PlayerState.Instance.Def;
        Exp = PlayerState.Instance.Exp;

        // Display text of original stats
        Lvltxt.text = Lvl.ToString("####");
        Hptxt.text = MaxHp.ToString("####");
        Atktxt.text = Atk.ToString("####");
        Spdtxt.text = Spd.ToString("####");
        Dextxt.text = Dex.ToString("####");
        Deftxt.text = Def.ToString("####");
        Exptxt.text = Exp.ToString("####");

        //FACTOR
        FactorHealth = PlayerState.Instance.FactorHealth;
        FactorAtk = PlayerState.Instance.FactorAtk;
        FactorSpd = PlayerState.Instance.FactorSpd;
        FactorDex = PlayerState.Instance.FactorDex;
        FactorDef = PlayerState.Instance.FactorDef;

        // Ally Stat Before Investment
        aHealth = PlayerState.Instance.aHealth * FactorHealth;
        // The factors copied just above must be read first, because each base stat here is
        // multiplied by its factor.
        aAtk = PlayerState.Instance.aAtk * FactorAtk;
        aSpd = PlayerState.Instance.aSpd * FactorSpd;
        aDex = PlayerState.Instance.aDex * FactorDex;
        aDef = PlayerState.Instance.aDef * FactorDef;

        // Display text of ally stats before investment
        aHptxt.text = aHealth.ToString("####");
        aAtktxt.text = aAtk.ToString("####");
        aSpdtxt.text = aSpd.ToString("####");
        aDextxt.text = aDex.ToString("####");
        aDeftxt.text = aDef.ToString("####");

        // Ally Stat After Original Investment
        currinvh = PlayerState.Instance.currinvh;
        currinvatk = PlayerState.Instance.currinvatk;
        currinvspd = PlayerState.Instance.currinvspd;
        currinvdex = PlayerState.Instance.currinvdex;
        currinvdef = PlayerState.Instance.currinvdef;

        // Display text of original current investment
        curHptxt.text = currinvh.ToString();
        curAtktxt.text = currinvatk.ToString();
        curSpdtxt.text = currinvspd.ToString();
        curDextxt.text = currinvdex.ToString();
        curDeftxt.text = currinvdef.ToString();

        //req points
        hPtsreq = PlayerState.Instance.hPtsreq;
        atkPtsreq = PlayerState.Instance.atkPtsreq;
        spdPtsreq = PlayerState.Instance.spdPtsreq;
        dexPtsreq = PlayerState.Instance.dexPtsreq;
        defPtsreq = PlayerState.Instance.defPtsreq;

        //points
        curAvlbPts = PlayerState.Instance.curAvlbPts;
        curUsedPts = PlayerState.Instance.curUsedPts;
        curBalpts = PlayerState.Instance.curBalpts;
        
        //Display req points
        hPtstxt.text = hPtsreq.ToString();
        atkPtstxt.text = atkPtsreq.ToString();
        spdPtstxt.text = spdPtsreq.ToString();
        dexPtstxt.text = dexPtsreq.ToString();
        defPtstxt.text = defPtsreq.ToString();

        //Display Points
        AvlbPtstxt.text = curAvlbPts.ToString();
        UsedPtstxt.text = curUsedPts.ToString();   
        BalPtstxt.text = curBalpts.ToString();

        //Stat constants
        Crit = PlayerState.Instance.Crit;
        CritChance = PlayerState.Instance.CritChance;
        DefReduction = PlayerState.Instance.DefReduction;
        
        //Display stat constants
        CritTxt.text = Crit.ToString("F1") + " x";
        CritChanceTxt.text = (CritChance).ToString("P1");
        DefReducTxt.text = (DefReduction).ToString("P1");
    }

    /// <summary>
    /// Commits the trial by writing the five stat numbers and the used points to PlayerState.
    /// Investments, step costs and available points are not written here. Final rereads them from
    /// PlayerState after SaveCharStat.
    /// </summary>
    public void Saving() {
        //Save data to PS
        PlayerState.Instance.SNh = trySNh;
        PlayerState.Instance.SNatk = trySNatk;
        PlayerState.Instance.SNspd = trySNspd;
        PlayerState.Instance.SNdex = trySNdex;
        PlayerState.Instance.SNdef = trySNdef;
        PlayerState.Instance.curUsedPts = tryUsedPts;
        PlayerState.Instance.SaveCharStat();

        //Update Character Screen Values
        Final();
    }

    /// <summary>
    /// Discards the trial. Trying seeds it again from the saved copies, and TryingUpdate redraws
    /// because Trying draws nothing.
    /// </summary>
    public void ResetTry() {
        //Retry Screen
        Trying();
        TryingUpdate();
    }

    /// <summary>
    /// Full reload for a newly selected character. Final reads PlayerState again, Trying discards
    /// any unsaved trial, and SelectCheck recolors the selection buttons, which needs
    /// CharaSelectionController.Instance to be set.
    /// </summary>
    public void SelectAllyReset() {
        //Select Ally Value not Saved
        Final();

        //Retry Screen
        Trying();
        TryingUpdate();

        //Color Select
        CharaSelectionController.Instance.SelectCheck();
    }

    // Update is called once per frame
    void Update() {
        
    }
}
