/*
 * Runs one ally unit on the grid, or the stationary Home, during a stage. StatsUpdate reads base
 * stats from the stats singleton that AllyInst selects, or works out Home stats from the stage
 * number, and then adds coin and stardust upgrades. Start runs it once, sets the attack frequency
 * and starts passive regeneration. Each frame Update finds the grid cell under the unit and
 * box-casts forward to sort hits into allies, enemies, cones and poop. It then either plays the
 * attack or heal animation or calls Movement. AttackLoadProjectile, AttackEvent and
 * AttackCalculation use the target and hit lists that Update last stored, so they need at least
 * one Update to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AllyStats : MonoBehaviour
{
    /// <summary>
    /// Chooses which stats singleton StatsUpdate reads: Instance01 to Instance24 map to AllyStats01
    /// to AllyStats24. Home gets stats from the stage number instead, and it skips animation,
    /// movement, attacks and status effects throughout this class.
    /// </summary>
    public enum allyInst
    {
        Instance01,
        Instance02,
        Instance03,
        Instance04,
        Instance05,
        Instance06,
        Instance07,
        Instance08,
        Instance09,
        Instance10,
        Instance11,
        Instance12,
        Instance13,
        Instance14,
        Instance15,
        Instance16,
        Instance17,
        Instance18,
        Instance19,
        Instance20,
        Instance21,
        Instance22,
        Instance23,
        Instance24,
        Home
    }

    //-/-/-/-VARIABLES-/-/-/-//

    public int HomeLevel;
    /// <summary>
    /// Copied from the chosen stats singleton in StatsUpdate; the Home case leaves it unchanged.
    /// </summary>
    public int Level;

    //ATK ALLY PROPERTIES
    public float MoveSpeed;
    /// <summary>
    /// Attack after upgrades. A healer also uses it as the amount healed per heal in
    /// AttackCalculation.
    /// </summary>
    public float Atk;
    public float Spd;
    /// <summary>
    /// The reciprocal of atkfreq, worked out once in Start.
    /// </summary>
    public float FinalAttkSpd;
    public float Hp;
    public float MaxHp;
    public float Dex;
    public float Def;
    /// <summary>
    /// Base stats before upgrades. StatsUpdate fills them from the singleton or the Home formulas,
    /// then turns them into Hp, Atk, Spd and Def.
    /// </summary>
    private float pHp, pAtk, pSpd, pDef;

    /// <summary>
    /// Regening adds Regen / 20 every half second, so Regen 40 gives 4 Hp per second.
    /// </summary>
    public float Regen;

    public float Vampiric;


    //ATTACK RANGE
    public float AttkRangedDist = 3f;
    /// <summary>
    /// Length of the forward box cast for melee units; ranged units cast AttkRangedDist instead.
    /// </summary>
    public float AttkDist;
    public bool Ranged;
    /// <summary>
    /// When set, AttackLoadProjectile spawns the projectile idle and AttackEvent only launches it.
    /// </summary>
    public bool RangedPreload;
    public GameObject ProjectileAnchor;

    //PROJECTILE
    public GameObject Projectile;
    public float ProjectileSpeed = 5f;

    //HEALING
    public bool Healing;
    public GameObject HealingProjectile;

    //AOE
    public bool AOE;
    public bool isRangedAOE;
    public bool AOEStun;
    public bool AOEPoison;
    public int AOEchoice;
    public int AOEoffset; //For low range AOE (i.e. 2x1)

    //PUSHBACK/STUNNING
    public float StunChance = 5f;
    /// <summary>
    /// StunChance, PushbackChance, KnockoutChance, ConfusionChance, RandomEffectChance and
    /// BurnChance multiply critChance; they are not probabilities themselves. Each effect fires
    /// when one shared roll falls below critChance times its value.
    /// </summary>
    public bool hasPushBack;
    public float PushbackChance = 6f;
    public float PushDistance;
    public float KnockoutChance = 1f;
    public float ConfusionChance = 1f;
    public float ConfusionDuration = 4f;
    public float RandomEffectChance = 2f;
    public float BurnChance = 1f;

    public bool hasKnockout;
    public bool hasConfusion;
    public bool hasRandomEffect;
    public bool hasBurn;

    public bool IsHealing;

    /// <summary>
    /// While true, Update skips targeting, attacking and movement. The push movement in Update
    /// keeps it true until the push ends.
    /// </summary>
    public bool IsStunned;
    public bool IsPushing;
    public bool IsConfused;
    public float StunDuration = 2f;
    public GameObject StunParticle;

    public bool IsPoisoned;
    public float PoisonDuration;
    public float PoisonPercentage;
    public GameObject PoisonedParticle;

    public GameObject ConfuseParticle;

    GameObject healTarget;

    /// <summary>
    /// Keeps the Regening loop running; Start sets it to true.
    /// </summary>
    public bool IsRegening;
    /// <summary>
    /// When set, the forward cast starts RayPosY above the unit. Otherwise it starts
    /// extraCastDistance behind the unit on x.
    /// </summary>
    public bool OverrideRayY;
    public float RayPosY;
    public float HpBarHeight;

    public allyInst AllyInst;
    /// <summary>
    /// Attack times the element factor times crit, before enemy defense is applied.
    /// </summary>
    public float DamageOutput;
    public float DamageNet;

    EnemyStats.elements enemEle;
    public int allyEleNo;
    int enemEleNo;

    /// <summary>
    /// Element multiplier table, indexed as [ally element, enemy element]. The 1.5 entries sit at
    /// [0,3], [1,0], [2,1] and [3,2]; every other pair gives 1.
    /// </summary>
    public float[,] ElementEff = new float[4, 4] { { 1, 1, 1, 1.5f }, { 1.5f, 1, 1, 1 }, { 1, 1.5f, 1, 1 }, { 1, 1, 1.5f, 1 } };
    float EleEffFactor;

    /// <summary>
    /// Chance of a critical hit, from 0 up, compared with Random.value in AttackCalculation.
    /// </summary>
    float critChance;
    float crit;

    bool critbool;
    bool stunbool;

    /// <summary>
    /// Attacks per time unit as worked out in Start; FinalAttkSpd holds its reciprocal.
    /// </summary>
    float atkfreq;

    float randomValue;

    Animator anim;


    /// <summary>
    /// Moves the cast start back and lengthens the cast by the same amount. Start sets it to 0.
    /// </summary>
    float extraCastDistance;

    GameObject tile;

    //timer
    GameObject timer;

    /// <summary>
    /// Grid cell of the tile under the unit, taken from that tile's Taken component each frame a
    /// tile is hit.
    /// </summary>
    public int XArrayLocation;
    public int ZArrayLocation;

    //SKILL COSTS
    public float SkillStarlightCost;

    EnemyStats enemS;
    AllyStats otherAllyS;

    Vector3 dir;
    Vector3 RayPos;
    /// <summary>
    /// The hits sorted by tag in the last Update that ran unstunned. Stored so that
    /// AttackCalculation and Movement see the same targets Update decided on.
    /// </summary>
    List<Transform> hitAlly1;
    List<Transform> hitEnemy1;
    List<Transform> hitCone1;
    List<Transform> hitPoop1;

    /// <summary>
    /// Start and end of a pushback slide. Update moves the unit between them and counts elapsed
    /// time in MoveTimeDelta.
    /// </summary>
    Vector3 PushCurrentPosition;
    Vector3 PushTargetPosition;
    float MoveTimeDelta;

    /// <summary>
    /// Start and end of a sidestep around poop. Movement sets them and Update plays the slide.
    /// </summary>
    Vector3 PoopCurrentPos;
    Vector3 PoopTargetPos;
    /// <summary>
    /// goSides is true while the sidestep slide runs. updatePos asks Movement to work out a new
    /// sidestep target once.
    /// </summary>
    bool goSides;
    bool updatePos;
    float PoopMoveTimeDelta;

    /// <summary>
    /// The idle projectile made by AttackLoadProjectile, which AttackEvent later starts.
    /// </summary>
    GameObject projectileInstance;

    public GameObject HealthBar;

    public bool IsGeminiMain;
    public GameObject GeminiTwinobj;
    /// <summary>
    /// Makes sure the twin is spawned only once, on the first frame a tile is found under this
    /// unit.
    /// </summary>
    bool SpawnedGeminiTwin;

    //start

    void Start()
    {
        // Spd still holds the value it had before StatsUpdate runs below. For example, Spd 0 gives
        // atkfreq 0.6 and FinalAttkSpd about 1.67, and Spd 50 gives about 1.245 and 0.80.
        atkfreq = 0.6f + Mathf.Pow(1.01f, Spd) - 1f;
        FinalAttkSpd = 1/atkfreq;

        dir = Vector3.right;

        // Home has no Animator, so only other units look one up.
        if (AllyInst == allyInst.Home)
        {
        }
        else
        {
            anim = GetComponent<Animator>();
        }


        StatsUpdate();


        // A zero here means the forward cast starts at the unit and uses only the plain attack
        // distance.
        extraCastDistance = 0f;


        IsStunned = false;

        // Stun uses this prefab, so Stun must not be called before Start has run.
        timer = Resources.Load<GameObject>("Prefabs/Timer");

        IsRegening = true;
        // Regening loops for as long as IsRegening stays true.
        StartCoroutine(Regening());

        // Makes the sidestep target start at the spawn point, so a goSides slide before any
        // sidestep has been planned does not pull the unit away.
        PoopTargetPos = transform.position;
    }

    //STAT UPDATE BASED ON LEVELS

    public void StatsUpdate()
    {
        //HomeLevel
    if (MasterScript.Instance.CurrentStageNumber <= 99)
    {
        // Stage 0 gives level 1 and stages 1 to 99 give their own number. Stages 100 to 999 are
        // capped at 99, and stages from 1000 up are divided by 100.
        if (MasterScript.Instance.CurrentStageNumber == 0)
        {
            HomeLevel = 1;
        }
        else
        {
            HomeLevel = MasterScript.Instance.CurrentStageNumber;
        }
    }
    else if (MasterScript.Instance.CurrentStageNumber >= 1000)
    {
        // Integer division runs before Mathf.Round, so the result is already whole: stage 1299
        // gives 12.
        HomeLevel = (int) Mathf.Round(MasterScript.Instance.CurrentStageNumber/100);
    }
    else
    {
        HomeLevel = 99;
    }

        // Each instance case refreshes its singleton first, then copies its level and base stats.
        // MaxHp set here is overwritten after the switch.
        switch (AllyInst)
        {
            case allyInst.Instance01:
                AllyStats01 ally01 = AllyStats01.Instance;
                ally01.StatsUpdate();
                Level = ally01.Level;
                pHp = ally01.bHealth;
                MaxHp = ally01.bHealth;
                pAtk = ally01.bAtk;
                pSpd = ally01.bSpd;
                Dex = ally01.bDex;
                pDef = ally01.bDef;
                // Only Instance01 to Instance12 copy the element; the later cases keep whatever
                // allyEleNo already holds.
                allyEleNo = (int)ally01.Element;
                break;
            case allyInst.Instance02:
                AllyStats02 ally02 = AllyStats02.Instance;
                ally02.StatsUpdate();
                Level = ally02.Level;
                pHp = ally02.bHealth;
                MaxHp = ally02.bHealth;
                pAtk = ally02.bAtk;
                pSpd = ally02.bSpd;
                Dex = ally02.bDex;
                pDef = ally02.bDef;
                allyEleNo = (int)ally02.Element;
                break;
            case allyInst.Instance03:
                AllyStats03 ally03 = AllyStats03.Instance;
                ally03.StatsUpdate();
                Level = ally03.Level;
                pHp = ally03.bHealth;
                MaxHp = ally03.bHealth;
                pAtk = ally03.bAtk;
                pSpd = ally03.bSpd;
                Dex = ally03.bDex;
                pDef = ally03.bDef;
                allyEleNo = (int)ally03.Element;
                break;
            case allyInst.Instance04:
                AllyStats04 ally04 = AllyStats04.Instance;
                ally04.StatsUpdate();
                Level = ally04.Level;
                pHp = ally04.bHealth;
                MaxHp = ally04.bHealth;
                pAtk = ally04.bAtk;
                pSpd = ally04.bSpd;
                Dex = ally04.bDex;
                pDef = ally04.bDef;
                allyEleNo = (int)ally04.Element;
                break;
            case allyInst.Instance05:
                AllyStats05 ally05 = AllyStats05.Instance;
                ally05.StatsUpdate();
                Level = ally05.Level;
                pHp = ally05.bHealth;
                MaxHp = ally05.bHealth;
                pAtk = ally05.bAtk;
                pSpd = ally05.bSpd;
                Dex = ally05.bDex;
                pDef = ally05.bDef;
                allyEleNo = (int)ally05.Element;
                break;
            case allyInst.Instance06:
                AllyStats06 ally06 = AllyStats06.Instance;
                ally06.StatsUpdate();
                Level = ally06.Level;
                pHp = ally06.bHealth;
                MaxHp = ally06.bHealth;
                pAtk = ally06.bAtk;
                pSpd = ally06.bSpd;
                Dex = ally06.bDex;
                pDef = ally06.bDef;
                allyEleNo = (int)ally06.Element;
                break;
            case allyInst.Instance07:
                AllyStats07 ally07 = AllyStats07.Instance;
                ally07.StatsUpdate();
                Level = ally07.Level;
                pHp = ally07.bHealth;
                MaxHp = ally07.bHealth;
                pAtk = ally07.bAtk;
                pSpd = ally07.bSpd;
                Dex = ally07.bDex;
                pDef = ally07.bDef;
                allyEleNo = (int)ally07.Element;
                break;
            case allyInst.Instance08:
                AllyStats08 ally08 = AllyStats08.Instance;
                ally08.StatsUpdate();
                Level = ally08.Level;
                pHp = ally08.bHealth;
                MaxHp = ally08.bHealth;
                pAtk = ally08.bAtk;
                pSpd = ally08.bSpd;
                Dex = ally08.bDex;
                pDef = ally08.bDef;
                allyEleNo = (int)ally08.Element;
                break;
            case allyInst.Instance09:
                AllyStats09 ally09 = AllyStats09.Instance;
                ally09.StatsUpdate();
                Level = ally09.Level;
                pHp = ally09.bHealth;
                MaxHp = ally09.bHealth;
                pAtk = ally09.bAtk;
                pSpd = ally09.bSpd;
                Dex = ally09.bDex;
                pDef = ally09.bDef;
                allyEleNo = (int)ally09.Element;
                break;
            case allyInst.Instance10:
                AllyStats10 ally10 = AllyStats10.Instance;
                ally10.StatsUpdate();
                Level = ally10.Level;
                pHp = ally10.bHealth;
                MaxHp = ally10.bHealth;
                pAtk = ally10.bAtk;
                pSpd = ally10.bSpd;
                Dex = ally10.bDex;
                pDef = ally10.bDef;
                allyEleNo = (int)ally10.Element;
                break;
            case allyInst.Instance11:
                AllyStats11 ally11 = AllyStats11.Instance;
                ally11.StatsUpdate();
                Level = ally11.Level;
                pHp = ally11.bHealth;
                MaxHp = ally11.bHealth;
                pAtk = ally11.bAtk;
                pSpd = ally11.bSpd;
                Dex = ally11.bDex;
                pDef = ally11.bDef;
                allyEleNo = (int)ally11.Element;
                break;
            case allyInst.Instance12:
                AllyStats12 ally12 = AllyStats12.Instance;
                ally12.StatsUpdate();
                Level = ally12.Level;
                pHp = ally12.bHealth;
                MaxHp = ally12.bHealth;
                pAtk = ally12.bAtk;
                pSpd = ally12.bSpd;
                Dex = ally12.bDex;
                pDef = ally12.bDef;
                allyEleNo = (int)ally12.Element;
                break;
            case allyInst.Instance13:
                AllyStats13 ally13 = AllyStats13.Instance;
                // Instance13 to Instance24 call MainCharChange before StatsUpdate on their
                // singleton.
                ally13.MainCharChange();
                ally13.StatsUpdate();
                Level = ally13.Level;
                pHp = ally13.bHealth;
                MaxHp = ally13.bHealth;
                pAtk = ally13.bAtk;
                pSpd = ally13.bSpd;
                Dex = ally13.bDex;
                pDef = ally13.bDef;
                break;
            case allyInst.Instance14:
                AllyStats14 ally14 = AllyStats14.Instance;
                ally14.MainCharChange();
                ally14.StatsUpdate();
                Level = ally14.Level;
                pHp = ally14.bHealth;
                MaxHp = ally14.bHealth;
                pAtk = ally14.bAtk;
                pSpd = ally14.bSpd;
                Dex = ally14.bDex;
                pDef = ally14.bDef;
                break;
            case allyInst.Instance15:
                AllyStats15 ally15 = AllyStats15.Instance;
                ally15.MainCharChange();
                ally15.StatsUpdate();
                Level = ally15.Level;
                pHp = ally15.bHealth;
                MaxHp = ally15.bHealth;
                pAtk = ally15.bAtk;
                pSpd = ally15.bSpd;
                Dex = ally15.bDex;
                pDef = ally15.bDef;
                break;
            case allyInst.Instance16:
                AllyStats16 ally16 = AllyStats16.Instance;
                ally16.MainCharChange();
                ally16.StatsUpdate();
                Level = ally16.Level;
                pHp = ally16.bHealth;
                MaxHp = ally16.bHealth;
                pAtk = ally16.bAtk;
                pSpd = ally16.bSpd;
                Dex = ally16.bDex;
                pDef = ally16.bDef;
                break;
            case allyInst.Instance17:
                AllyStats17 ally17 = AllyStats17.Instance;
                ally17.MainCharChange();
                ally17.StatsUpdate();
                Level = ally17.Level;
                pHp = ally17.bHealth;
                MaxHp = ally17.bHealth;
                pAtk = ally17.bAtk;
                pSpd = ally17.bSpd;
                Dex = ally17.bDex;
                pDef = ally17.bDef;
                break;
            case allyInst.Instance18:
                AllyStats18 ally18 = AllyStats18.Instance;
                ally18.MainCharChange();
                ally18.StatsUpdate();
                Level = ally18.Level;
                pHp = ally18.bHealth;
                MaxHp = ally18.bHealth;
                pAtk = ally18.bAtk;
                pSpd = ally18.bSpd;
                Dex = ally18.bDex;
                pDef = ally18.bDef;
                break;
            case allyInst.Instance19:
                AllyStats19 ally19 = AllyStats19.Instance;
                ally19.MainCharChange();
                ally19.StatsUpdate();
                Level = ally19.Level;
                pHp = ally19.bHealth;
                MaxHp = ally19.bHealth;
                pAtk = ally19.bAtk;
                pSpd = ally19.bSpd;
                Dex = ally19.bDex;
                pDef = ally19.bDef;
                break;
            case allyInst.Instance20:
                AllyStats20 ally20 = AllyStats20.Instance;
                ally20.MainCharChange();
                ally20.StatsUpdate();
                Level = ally20.Level;
                pHp = ally20.bHealth;
                MaxHp = ally20.bHealth;
                pAtk = ally20.bAtk;
                pSpd = ally20.bSpd;
                Dex = ally20.bDex;
                pDef = ally20.bDef;
                break;
            case allyInst.Instance21:
                AllyStats21 ally21 = AllyStats21.Instance;
                ally21.MainCharChange();
                ally21.StatsUpdate();
                Level = ally21.Level;
                pHp = ally21.bHealth;
                MaxHp = ally21.bHealth;
                pAtk = ally21.bAtk;
                pSpd = ally21.bSpd;
                Dex = ally21.bDex;
                pDef = ally21.bDef;
                break;
            case allyInst.Instance22:
                AllyStats22 ally22 = AllyStats22.Instance;
                ally22.MainCharChange();
                ally22.StatsUpdate();
                Level = ally22.Level;
                pHp = ally22.bHealth;
                MaxHp = ally22.bHealth;
                pAtk = ally22.bAtk;
                pSpd = ally22.bSpd;
                Dex = ally22.bDex;
                pDef = ally22.bDef;
                break;
            case allyInst.Instance23:
                AllyStats23 ally23 = AllyStats23.Instance;
                ally23.MainCharChange();
                ally23.StatsUpdate();
                Level = ally23.Level;
                pHp = ally23.bHealth;
                MaxHp = ally23.bHealth;
                pAtk = ally23.bAtk;
                pSpd = ally23.bSpd;
                Dex = ally23.bDex;
                pDef = ally23.bDef;
                break;
            case allyInst.Instance24:
                AllyStats24 ally24 = AllyStats24.Instance;
                ally24.MainCharChange();
                ally24.StatsUpdate();
                Level = ally24.Level;
                pHp = ally24.bHealth;
                MaxHp = ally24.bHealth;
                pAtk = ally24.bAtk;
                pSpd = ally24.bSpd;
                Dex = ally24.bDex;
                pDef = ally24.bDef;
                break;
            case allyInst.Home:

                //HOME HP

                if (HomeLevel >= 11)
                {
                    // Home Hp is 150 per full ten levels, so level 37 gives RoundDown(37) = 30 and
                    // 30 * 150 = 4500. Below level 11 it is a flat 1000.
                    pHp = RoundDown(HomeLevel) * 150;
                }
                else
                {
                    pHp = 1000f;
                }

                MaxHp = pHp;
                Atk = 0;
                Spd = 0;
                Dex = 0;
                // Max(1, ...) keeps level 0 out of the defense lookup, and Home takes a quarter of
                // that defense.
                pDef = PlayerState.Instance.Defense(Mathf.Max(1,HomeLevel)) / 4;

                //TWEAKS FOR ENDLESS MODE
                if (MasterScript.Instance.EndlessMode == true)
                {
                    // In endless mode the Home level follows AllyStats11's level, and Home Hp
                    // becomes five times the health for that level.
                    HomeLevel = AllyStats11.Instance.Level;

                    pHp = PlayerState.Instance.Health(HomeLevel) * 5;
                    MaxHp = pHp;


                }
                break;
        }

        // Each stat is base plus flat coin bonus, then scaled by the stardust percent. For
        // example, pHp 200, CoinHp 50 and StardustHp 20 give 250 * 120 / 100 = 300. Hp is reset to
        // full on every call.
        Hp = (pHp + Upgrades.Instance.CoinHp) * (100 + Upgrades.Instance.StardustHp) / 100;
        MaxHp = Hp;
        Atk = (pAtk + Upgrades.Instance.CoinAtk) * (100 + Upgrades.Instance.StardustAtk) / 100;
        Spd = (pSpd + Upgrades.Instance.CoinSpd) * (100 + Upgrades.Instance.StardustSpd) / 100;
        Def = (pDef + Upgrades.Instance.CoinDef) * (100 + Upgrades.Instance.StardustDef) / 100;
        Regen = Upgrades.Instance.CoinRegen;

        // The square root of Dex over 100, so Dex 25 gives a 0.05 crit chance and Dex 100 gives
        // 0.1.
        critChance = Mathf.Pow(Dex, 0.5f) / 100;

        //animator

        if (AllyInst == allyInst.Home)
        {
        }
        else
        {
            anim = GetComponent<Animator>();

            // Animation speed grows 1% per point of Spd: Spd 30 plays at 1.3.
            anim.SetFloat("Speed", 1 + Spd / 100);
        }
    }


    void Update()
    {

        RaycastHit hit;
        hit = new RaycastHit();
        // Casts down 3 units from half a unit above the unit's position, to find the tile it
        // stands on.
        bool hitBelow = Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), new Vector3(0, -1, 0), out hit, 3f);

        // With no collider under the unit, it keeps the grid cell it had.
        if (hitBelow && hit.transform.tag == "Tile")
        {
            tile = hit.transform.gameObject;
            Taken tileScript = tile.GetComponent<Taken>();

            // These cells set the sidestep direction in Movement and the AOE origin in
            // AttackCalculation.
            XArrayLocation = tileScript.XArrayLocation;
            ZArrayLocation = tileScript.ZArrayLocation;

            // The twin spawns 2 units left of this tile on x when XArrayLocation is 3 or more.
            // Otherwise it spawns at x 0.5, so it never lands below that.
            if (IsGeminiMain && !SpawnedGeminiTwin)
            {
                if (XArrayLocation - 2 >= 0.5f)
                {
                    CreateAlly.Instance.InstantiateAlly(TileCreate.Instance.TileArray[XArrayLocation, ZArrayLocation].transform.position.x - 2f, TileCreate.Instance.TileArray[XArrayLocation, ZArrayLocation].transform.position.z, -1, GeminiTwinobj);
                }
                else
                {
                    CreateAlly.Instance.InstantiateAlly(0.5f, TileCreate.Instance.TileArray[XArrayLocation, ZArrayLocation].transform.position.z, -1, GeminiTwinobj);
                }
                SpawnedGeminiTwin = true;
            }

        }


        if (OverrideRayY == false)
        {
            // Both start choices keep the cast on the unit's own z, so only things in the same
            // lane are hit.
            RayPos = new Vector3(transform.position.x - extraCastDistance, transform.position.y, transform.position.z);
        }
        else
        {
            RayPos = new Vector3(transform.position.x, transform.position.y + RayPosY, transform.position.z);
        }

        
        if (IsStunned == false)
        {
            //raycast
            RaycastHit[] hit1;

            if (Ranged == false)
            {
                // The box is 0.4 wide on x, 20 tall and 1 deep on z, swept along dir (+x). Its
                // height means vertical offsets between units do not matter.
                hit1 = Physics.BoxCastAll(RayPos, new Vector3(0.2f, 10f, 0.5f), dir, Quaternion.identity, AttkDist + extraCastDistance);
            }
            else
            {
                hit1 = Physics.BoxCastAll(RayPos, new Vector3(0.2f, 10f, 0.5f), dir, Quaternion.identity, AttkRangedDist + extraCastDistance);
            }

            //check ray
            Debug.DrawRay(RayPos, dir, Color.cyan);

            //list create
            List<Transform> HitAlly1 = new List<Transform>();
            List<Transform> HitEnemy1 = new List<Transform>();
            List<Transform> HitCone1 = new List<Transform>();
            List<Transform> HitPoop1 = new List<Transform>();

            // A collider can be a child of the unit, so later code looks up components on the
            // parent where needed.
            foreach (var obj in hit1)

            {
                if (obj.transform.tag == "Ally") { HitAlly1.Add(obj.transform); }
                if (obj.transform.tag == "Enemy") { HitEnemy1.Add(obj.transform); }
                if (obj.transform.tag == "Cone") { HitCone1.Add(obj.transform); }
                if (obj.transform.tag == "Poop") { HitPoop1.Add(obj.transform); }
            }

            hitAlly1 = HitAlly1;
            hitEnemy1 = HitEnemy1;
            hitCone1 = HitCone1;
            hitPoop1 = HitPoop1;

            // Healers build a list of allies in the same grid row, leaving out this unit and its
            // own children.
            if (Healing == true)
            {
                var ValidHealAlly = new List<AllyStats>();

                foreach (Transform allyHit in HitAlly1)
                {
                    if (allyHit.transform.gameObject.GetComponent<AllyStats>() == null)
                    {
                        if (allyHit.transform.gameObject.GetComponentInParent<AllyStats>().ZArrayLocation == ZArrayLocation && allyHit.transform != gameObject.transform && !allyHit.transform.IsChildOf(gameObject.transform))
                            ValidHealAlly.Add(allyHit.transform.gameObject.GetComponentInParent<AllyStats>());
                    }
                    else if (allyHit.transform.gameObject.GetComponent<AllyStats>() != null)
                    {
                        if (allyHit.transform.gameObject.GetComponent<AllyStats>().ZArrayLocation == ZArrayLocation && allyHit.transform != gameObject.transform && !allyHit.transform.IsChildOf(gameObject.transform))
                            ValidHealAlly.Add(allyHit.transform.gameObject.GetComponentInParent<AllyStats>());
                    }
                    else { IsHealing = false; }
                }


                otherAllyS = null;
                if (ValidHealAlly.Count > 0)
                {
                    // Scans from the end of the hit list and takes the first ally below full Hp.
                    // It also remembers that ally's object for the heal popup.
                    for (int i = ValidHealAlly.Count - 1; i >= 0; --i)
                    {
                        if (ValidHealAlly[i].Hp < ValidHealAlly[i].MaxHp)
                        {
                            otherAllyS = ValidHealAlly[i].transform.gameObject.GetComponentInParent<AllyStats>();
                            healTarget = ValidHealAlly[i].gameObject;
                            break;
                        }


                    }
                }

                // otherAllyS is cleared before the scan, so it is null when no injured ally is in
                // range this frame.
                if (otherAllyS == null)
                {
                    IsHealing = false;
                }
                else if (otherAllyS.Hp >= otherAllyS.MaxHp)
                {
                    IsHealing = false;
                }
                else if (otherAllyS.Hp + 1 < otherAllyS.MaxHp)
                {
                    // Healing needs the ally to be more than 1 Hp below max, so an ally at 99.5 of
                    // 100 is not healed.
                    IsHealing = true;
                }
                else
                {
                    IsHealing = false;
                }
            }

            //a poop right in front blocks attacking
            Transform closestPoop = GetClosestEnemy(hitPoop1);
            // Counts only poop nearer than 0.5 whose z exactly equals this unit's z.
            bool poopInFront = closestPoop != null && Vector3.Distance(closestPoop.transform.position, transform.position) < 0.5f && closestPoop.transform.position.z == transform.position.z;

            // Healing wins over attacking. It needs at least one ally hit and an injured ally
            // chosen above.
            if (HitAlly1.Count > 0  && Healing == true && IsHealing == true && AllyInst != allyInst.Home && !poopInFront)
            {
                anim.SetTrigger("Attack!");
                anim.SetBool("IsAttacking", true);
                anim.SetBool("IsIdle", true);
            }
            else if (((Healing == true && HitEnemy1.Count > 0 && IsHealing == false) || (Healing == false && HitEnemy1.Count > 0)) && AllyInst != allyInst.Home && !poopInFront)
            {
                //enemy stats assignment
                if (hitEnemy1[0].transform.gameObject.GetComponent<EnemyStats>() == null)
                {
                    // Targets the first enemy in hit order, not the nearest one.
                    // AttackLoadProjectile, AttackEvent and AttackCalculation all act on this
                    // enemS.
                    enemS = hitEnemy1[0].transform.gameObject.GetComponentInParent<EnemyStats>();
                }
                else
                {
                    enemS = hitEnemy1[0].transform.gameObject.GetComponent<EnemyStats>();
                }

                //attack time
                anim.SetTrigger("Attack!");
                anim.SetBool("IsAttacking", true);
                anim.SetBool("IsIdle", true);
            }
            else
            {
                // Units only move when they have nothing to heal or attack, or poop blocks them.
                Movement();


            }


        }


        // Runs even while stunned, so a unit dies on the first frame its Hp drops to 0 or below.
        if (Hp <= 0)
        {
            Destroy(HealthBar);
            Destroy(gameObject);
        }

        // Home is skipped, so it needs no particle objects assigned.
        if (AllyInst != allyInst.Home)
        {
            if (IsStunned)
            {
                StunParticle.SetActive(true);
            }
            else
            {
                StunParticle.SetActive(false);
            }

            if (IsPoisoned)
            {
                PoisonedParticle.SetActive(true);
            }
            else
            {
                PoisonedParticle.SetActive(false);
            }

            if (IsConfused)
            {
                ConfuseParticle.SetActive(true);
            }
            else
            {
                ConfuseParticle.SetActive(false);
            }
        }




        if (IsPushing && AllyInst != allyInst.Home)
        {
            IsStunned = true;
            // Moves from the fixed start at 3 units per second of elapsed time, whatever the frame
            // rate. When the unit reaches the target, both push and stun flags are cleared.
            transform.position = Vector3.MoveTowards(PushCurrentPosition, PushTargetPosition, 3 * MoveTimeDelta);
            MoveTimeDelta += Time.deltaTime;

            if (transform.position == PushTargetPosition)
            {
                IsStunned = false;
                IsPushing = false;
            }
        }

        if (goSides)
        {
            // Slides at MoveSpeed / 5 units per second. With MoveSpeed 5, the sidestep of 0.3 on x
            // and 1 on z (about 1.04 units) takes about 1.04 seconds.
            transform.position = Vector3.MoveTowards(PoopCurrentPos, PoopTargetPos, MoveSpeed / 5 * PoopMoveTimeDelta);
            PoopMoveTimeDelta += Time.deltaTime;

            if (transform.position == PoopTargetPos)
            {
                goSides = false;
            }
        }



    }

    public void AttackLoadProjectile()
    {
        // Only preload units spawn here, and only once Update has set an enemy target.
        if (RangedPreload == true)
        {
            if (enemS != null)
            {
                // The projectile is parented to this unit and not started, so it waits until
                // AttackEvent sets HasStarted.
                projectileInstance = Instantiate(Projectile, transform.position, Projectile.transform.rotation, transform);

                ProjectileScript projectileScript = projectileInstance.GetComponent<ProjectileScript>();

                projectileScript.TargetObj = enemS.gameObject;
                projectileScript.allyS = this;
                projectileScript.FromAlly = true;
                projectileScript.projectileSpeed = ProjectileSpeed;
                projectileScript.Anchor = ProjectileAnchor;
            }
        }
    }

    public void AttackEvent()
    {
        // Ranged and ranged-AOE units fire projectiles. Melee units apply damage right away
        // through AttackCalculation.
        if (Ranged == true || isRangedAOE == true)
        {
            if (RangedPreload == true && enemS != null && projectileInstance != null)
            {
                // Launches the projectile made by AttackLoadProjectile. If that never ran, the
                // code falls through to the heal or fresh-projectile branches.
                projectileInstance.GetComponent<ProjectileScript>().HasStarted = true;
            }
            else if (Healing == true && IsHealing == true)
            {
                if (otherAllyS != null)
                {
                    // This local variable hides the projectileInstance field, so the field keeps
                    // pointing at any earlier preload projectile.
                    GameObject projectileInstance = Instantiate(HealingProjectile, transform.position, HealingProjectile.transform.rotation, transform);

                    ProjectileScript projectileScript = projectileInstance.GetComponent<ProjectileScript>();

                    projectileScript.TargetObj = otherAllyS.gameObject;
                    projectileScript.allyS = this;
                    projectileScript.FromAlly = true;
                    projectileScript.projectileSpeed = ProjectileSpeed;
                    projectileScript.Healing = true;
                    projectileScript.HasStarted = true;
                }
            }
            else
            {
                if (enemS != null)
                {
                    GameObject projectileInstance = Instantiate(Projectile, transform.position, Projectile.transform.rotation, transform);

                    ProjectileScript projectileScript = projectileInstance.GetComponent<ProjectileScript>();

                    projectileScript.TargetObj = enemS.gameObject;
                    projectileScript.allyS = this;
                    projectileScript.FromAlly = true;
                    projectileScript.projectileSpeed = ProjectileSpeed;
                    projectileScript.HasStarted = true;

                }
            }


        }
        else
        {
            if (enemS != null)
            {
                // Passing false skips the heal branch of AttackCalculation, so only a caller
                // passing true heals through it.
                AttackCalculation(false);
            }


        }
    }

    public void AttackCalculation(bool healNow)
    {

        if (!IsStunned)
        {
            // All checks come from hit lists and flags left by the last Update, so this must not
            // run before Update has filled them.
            if (hitAlly1.Count > 0 && Healing == true && IsHealing == true && AllyInst != allyInst.Home && healNow == true)
            {
                DamageNet = Atk;
                // Heal amount is Atk, capped at max Hp, and the popup shows the Hp actually
                // restored. With Atk 30 and an ally at 80 of 100, the ally ends at 100 and the
                // popup shows 20.
                if ((otherAllyS.Hp + DamageNet) < otherAllyS.MaxHp)
                {
                    otherAllyS.Hp += DamageNet;
                    PopupController.CreatePopupHeal(DamageNet, healTarget.transform);
                }
                else if ((otherAllyS.Hp + DamageNet) >= otherAllyS.MaxHp)
                {
                    PopupController.CreatePopupHeal(otherAllyS.MaxHp - otherAllyS.Hp, healTarget.transform);
                    otherAllyS.Hp = otherAllyS.MaxHp;
                }
            }
            else if ((Healing == true && hitEnemy1.Count > 0 && IsHealing == false) || (Healing == false && hitEnemy1.Count > 0))
            {
                if (AllyInst != allyInst.Home)
                {
                    //elemental factor calculation
                    enemEle = enemS.Element;
                    enemEleNo = (int)enemEle;
                    // Both element numbers index the 4x4 table, so each must be 0 to 3.
                    EleEffFactor = ElementEff[allyEleNo, enemEleNo];

                    // One roll decides crit, stun, knockout, confusion, burn and pushback
                    // together, so the effects are nested, not independent. With critChance 0.05
                    // and the default multipliers, a roll of 0.2 misses the crit but stuns (below
                    // 0.25) and pushes back (below 0.3).
                    randomValue = Random.value;


                    //crit calculation
                    if (randomValue < critChance)
                    {
                        // Crit multiplier grows with Dex: Dex 25 gives 1 + 25^1.1 * 8 / 1000,
                        // which is about 1.28.
                        crit = 1f + Mathf.Pow(Dex, 1.1f) * 8f / 1000f;
                        critbool = true;
                    }
                    else
                    {
                        crit = 1f;
                        critbool = false;
                    }

                    if (randomValue < critChance * StunChance)
                    {
                        stunbool = true;
                    }
                    else
                    {
                        stunbool = false;
                    }

                    //KnockoutChance, ConfusionChance and RandomEffectChance

                    if (IsConfused)
                    {
                        // While confused, knockout and confusion land on this unit instead of the
                        // enemy. Burn and the enemy's random effect are skipped.
                        if (hasKnockout == true && randomValue < critChance * KnockoutChance)
                        {
                            Knockout();
                        }
                        if (hasConfusion == true && randomValue < critChance * ConfusionChance)
                        {
                            Confused(ConfusionDuration);
                        }
                    }
                    else
                    {
                        if (hasKnockout == true && randomValue < critChance * KnockoutChance)
                        {
                            enemS.Knockout();
                        }
                        if (hasConfusion == true && randomValue < critChance * ConfusionChance)
                        {
                            enemS.Confused(ConfusionDuration);
                        }
                        if (hasBurn == true && randomValue < critChance * BurnChance)
                        {
                            //Tile Burning
                            TileCreate.Instance.AllyTileFireVoid(enemS.XArrayLocation, enemS.ZArrayLocation);
                        }
                    }



                    //damage inflicted with multiplier
                    DamageOutput = Atk * EleEffFactor * crit;

                    // Damage is skipped on a roll that triggers knockout.
                    if ((hasKnockout == true && randomValue >= critChance * KnockoutChance) || hasKnockout == false)
                    {
                        //ENEMY DAMAGED WITH DEFENSE FACTOR
                        DamageNet = (DamageOutput * ((2000 + enemS.Def) / (2000 + enemS.Def * 10)));

                        if (IsConfused)
                        {
                            // A confused unit hits itself for the damage before enemy defense.
                            Hp -= DamageOutput;
                            PopupController.CreatePopup(DamageOutput, transform, critbool);
                        }
                        else
                        {
                            if (AOE == true)
                            {
                                if (isRangedAOE == true)
                                {
                                    // Ranged AOE centers on the target enemy's cell. Melee AOE
                                    // uses this unit's own cell, shifted by AOEoffset on x.
                                    TileCreate.Instance.AllyAOE(enemS.XArrayLocation, enemS.ZArrayLocation, DamageNet, AOEchoice, AOEStun, StunDuration, stunbool, AOEPoison, PoisonDuration, PoisonPercentage, false);
                                }
                                else
                                {
                                    TileCreate.Instance.AllyAOE(XArrayLocation + AOEoffset, ZArrayLocation, DamageNet, AOEchoice, AOEStun, StunDuration, stunbool, AOEPoison, PoisonDuration, PoisonPercentage, false);
                                }
                            }
                            else
                            {
                                enemS.Hp -= DamageNet;
                                PopupController.CreatePopup(DamageNet, hitEnemy1[0].transform.gameObject.transform, critbool);
                            }
                        }

                    }

                    if (IsConfused)
                    {
                        if (hasPushBack == true && randomValue < critChance * PushbackChance)
                        {
                            Pushback(PushDistance);
                        }
                    }
                    else
                    {
                        if (hasPushBack == true && randomValue < critChance * PushbackChance)
                        {
                            enemS.Pushback(PushDistance);
                        }

                        // The enemy's RandomEffect receives this ally on every unconfused hit that
                        // reaches this point, knockout hits included.
                        enemS.RandomEffect(this);
                    }

                }
            }
        }
    }

    public void Damaged(float DamageNoDef, bool critBool)
    {
        
        // Incoming damage uses the same defense scaling as outgoing hits, with this unit's Def:
        // 100 raw damage at Def 200 costs 55 Hp.
        float DamageNet = DamageNoDef * ((2000 + Def) / (2000 + Def * 10));
        Hp = Hp - DamageNet;
        PopupController.CreatePopupE(DamageNet, transform, critBool);
    }

    public void Healed(float Healvalue)
    {
        float HealNet = Healvalue;
        // Caps healing at MaxHp, and the popup shows only the Hp actually gained: healing 50 at 90
        // of 100 shows 10.
        if (Hp + Healvalue < MaxHp)
        {
            HealNet = Healvalue;
            Hp = Hp + HealNet;
        }
        else if (Hp + Healvalue >= MaxHp)
        {
            HealNet = MaxHp - Hp;
            Hp = Hp + HealNet;

        }

        PopupController.CreatePopupHeal(HealNet, transform);
    }


    public void Movement()
    {
        if (AllyInst == allyInst.Home)
        {
            //home doesn't move lol

        }
        else
        {
            // Random.Range with int bounds leaves out the upper bound, so rnd is 1 or 2.
            int rnd = UnityEngine.Random.Range(1, 3);

            // A sidestep starts only for poop within 1.01 units at exactly the same z, and only
            // when no sidestep is already running.
            if (hitPoop1.Count > 0 && Vector3.Distance(GetClosestEnemy(hitPoop1).transform.position, transform.position) < 1.01f)
            {
                if (GetClosestEnemy(hitPoop1).transform.position.z == transform.position.z && goSides == false)
                {
                    updatePos = true;
                    PoopMoveTimeDelta = 0f;
                    goSides = true;
                }
            }
            if (updatePos)
            {
                PoopCurrentPos = transform.position;

                // Rows 1 to 8 step to a random neighbor row. Row 0 always steps up and row 9 or
                // above always steps down, so the target stays on the grid. Every sidestep also
                // moves 0.3 forward on x.
                if (ZArrayLocation > 0 && ZArrayLocation < 9)
                {
                    switch (rnd)
                    {
                        case 1:
                            PoopTargetPos = new Vector3(transform.position.x + 0.3f, transform.position.y, PoopCurrentPos.z + 1f);
                            break;
                        case 2:
                            PoopTargetPos = new Vector3(transform.position.x + 0.3f, transform.position.y, PoopCurrentPos.z - 1f);
                            break;
                        default:
                            PoopTargetPos = new Vector3(transform.position.x + 0.3f, transform.position.y, PoopCurrentPos.z + 1f);
                            break;
                    }
                }

                if (ZArrayLocation <= 0)
                {
                    PoopTargetPos = new Vector3(transform.position.x + 0.3f, transform.position.y, PoopCurrentPos.z + 1f);
                }
                if (ZArrayLocation >= 9)
                {
                    PoopTargetPos = new Vector3(transform.position.x + 0.3f, transform.position.y, PoopCurrentPos.z - 1f);
                }
                // Clearing this fixes the target once, and Update then slides toward it.
                updatePos = false;
            }

            if (hitCone1.Count > 0)
            {
                // A cone stops the advance only once it is within 1 unit. At that range the unit
                // stands still and the animator flags are left as they were.
                if (Vector3.Distance(hitCone1[0].transform.position, this.transform.position) > 1)
                {
                    anim.SetBool("IsAttacking", false);
                    anim.SetBool("IsIdle", false);

                    // Melee units advance until x reaches 9. Ranged units stop AttkRangedDist
                    // short of that, so AttkRangedDist 3 stops them at x 6. The step is MoveSpeed
                    // / 10 per second along the local left axis.
                    if (transform.position.x < 9f && Ranged == false)
                    {
                        transform.Translate(Vector3.left * MoveSpeed / 10 * Time.deltaTime);
                    }
                    if (Ranged == true && transform.position.x < 9f - AttkRangedDist)
                    {
                        transform.Translate(Vector3.left * MoveSpeed / 10 * Time.deltaTime);
                    }
                    if (transform.position.x >= 9f && Ranged == false)
                    {
                        anim.SetBool("IsIdle", true);
                    }
                    if (Ranged == true && transform.position.x >= 9f - AttkRangedDist)
                    {
                        anim.SetBool("IsIdle", true);
                    }
                }
            }
            else
            {
                // With no cone ahead, the same advance and stop rules apply without a distance
                // check.
                anim.SetBool("IsAttacking", false);
                anim.SetBool("IsIdle", false);

                if (transform.position.x < 9f && Ranged == false)
                {
                    transform.Translate(Vector3.left * MoveSpeed / 10 * Time.deltaTime);
                }
                if (Ranged == true && transform.position.x < 9f - AttkRangedDist)
                {
                    transform.Translate(Vector3.left * MoveSpeed / 10 * Time.deltaTime);
                }
                if (transform.position.x >= 9f && Ranged == false)
                {
                    anim.SetBool("IsIdle", true);
                }
                if (Ranged == true && transform.position.x >= 9f - AttkRangedDist)
                {
                    anim.SetBool("IsIdle", true);
                }
            }
        }
    }

    /// <summary>
    /// This returns the nearest transform in the list, or null when the list is empty.
    /// </summary>
    Transform GetClosestEnemy(List<Transform> EnemiesList)
    {
        if (EnemiesList == null)
        {
            return null;
        }

        Transform bestTarget = null;
        float closestDistance = Mathf.Infinity;
        Vector3 currentPosition = transform.position;

        foreach (Transform potentialTarget in EnemiesList)
        {
            float distanceToTarget = Vector3.Distance(currentPosition, potentialTarget.position);
            // A strict comparison keeps the earlier of two equally near transforms. Update and
            // Movement also use it on the poop list.
            if (distanceToTarget < closestDistance)
            {
                bestTarget = potentialTarget;
                closestDistance = distanceToTarget;
            }
        }
        return bestTarget;
    }

    public void RandomEffect(EnemyStats EnemyTarget)
    {
        // Chooses one of five effects, 0 to 4, before the chance roll.
        int randomEffectInt = Random.Range(0,5);

        // This overwrites the shared roll field, so the chance is drawn again apart from any
        // earlier attack roll. With critChance 0.05 and RandomEffectChance 2, an effect fires on
        // one roll in ten.
        randomValue = Random.value;
        if (hasRandomEffect && randomValue < critChance * RandomEffectChance)
        {
            switch (randomEffectInt)
            {
                case 0:
                    EnemyTarget.Confused(ConfusionDuration);
                    break;
                case 1:
                    EnemyTarget.Knockout();
                    break;
                case 2:
                    EnemyTarget.Pushback(PushDistance);
                    break;
                case 3:
                    EnemyTarget.Stun(StunDuration);
                    break;
                case 4:
                    EnemyTarget.Poison(PoisonDuration, PoisonPercentage);
                    break;
            }
        }

    }

    public void Confused(float confusionDuration)
    {
        if (AllyInst != allyInst.Home)
        {
            // Each call starts its own timer, so IsConfused clears when the earliest of the
            // running timers finishes.
            StartCoroutine(ConfusedR(confusionDuration));
        }
    }

    public void Knockout()
    {
        if (AllyInst != allyInst.Home)
        {
            // Hp always ends at exactly 1, and the popup shows the amount removed.
            float loss = Hp - 1f;
            Hp = Hp - loss;
            PopupController.CreatePopupKO(loss, transform, true);
        }
    }

    public void Pushback(float PushDistance)
    {
        if (AllyInst != allyInst.Home)
        {
            PushCurrentPosition = transform.position;
            // The slide goes PushDistance toward -x; Update moves the unit there over time.
            PushTargetPosition = new Vector3(PushCurrentPosition.x - PushDistance, PushCurrentPosition.y, PushCurrentPosition.z);
            MoveTimeDelta = 0f;


            // Update sees this flag and keeps the unit stunned until the slide ends.
            IsPushing = true;

        }

    }

    public void Stun(float stunDuration)
    {
        if (AllyInst != allyInst.Home)
        {
            // Stops the attack animation at once. The timer object spawned below is given this
            // unit, the ally flag and the duration.
            anim.SetBool("IsAttacking", false);
            anim.SetBool("IsIdle", true);

            GameObject timerInstance = Instantiate(timer);
            GeneralTimer timerScript = timerInstance.GetComponent<GeneralTimer>();

            timerScript.TargetObject = gameObject;
            timerScript.isAlly = true;
            timerScript.FunctionNumber = 0;
            timerScript.Timercd = stunDuration;

            // The timer is parented under the shared TimerMaster object.
            timerInstance.transform.SetParent(GameStat.Instance.TimerMaster.transform);
        }
    }

    public void Poison(float poisonDuration, float poisonPercentage)
    {
        // A poison already running blocks a new one, so poison does not stack or refresh.
        if (IsPoisoned == false && AllyInst != allyInst.Home)
        {
            StartCoroutine(Poisoning(poisonDuration, poisonPercentage));
        }
    }

    IEnumerator ConfusedR(float confusedDuration)
    {
        IsConfused = true;

        yield return new WaitForSeconds(confusedDuration);

        IsConfused = false;
    }


    IEnumerator Poisoning(float poisonDuration, float poisonPercentage)
    {
        IsPoisoned = true;
        // Each tick removes half the percent of MaxHp, at least 1. With MaxHp 400 and 10 percent,
        // a tick is 20.
        float poisonDmg = Mathf.Max(1f, MaxHp * poisonPercentage / 100f /2f);

        Hp -= poisonDmg;
        PopupController.CreatePopupPoison(poisonDmg, transform);
        // One tick lands at once, then one every half second. Duration 3 gives 5 more ticks, 6 in
        // all over 2.5 seconds, so the total is duration times percent of MaxHp (120 here).
        for (int i = 0; i < poisonDuration * 2 - 1; i++)
        {
            yield return new WaitForSeconds(0.5f);
            Hp -= poisonDmg;
            PopupController.CreatePopupPoison(poisonDmg, transform);
        }

        



        IsPoisoned = false;
    }

    IEnumerator Regening()
    {
        while (IsRegening)
        {
            yield return new WaitForSeconds(0.5f);

            // Adds Regen / 20 each half second but never goes past MaxHp. A unit at or above MaxHp
            // is left as it is.
            if (Hp < MaxHp && Hp + Regen / 20 <= MaxHp)
            {
                Hp = Hp + Regen / 20;
            }
            else if (Hp < MaxHp && Hp + Regen / 20 >= MaxHp)
            {
                Hp = MaxHp;
            }
        }
    }

    int RoundDown (int toRound)
    {
        // Rounds a level down to a multiple of ten: 37 gives 30 and 40 stays 40.
        if (toRound % 10 == 0)
        {
            return toRound;
        }
        else
        {
            return toRound - (toRound % 10);
        }
    }
}
