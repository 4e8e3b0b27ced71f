/*
 * Drives one enemy unit on a lane grid. Start sets its facing, stats and loaded prefabs, and each
 * frame Update finds its tile, box-casts ahead for targets, and chooses between healing a hurt
 * enemy, attacking an ally or walking, before handling death, status particles, pushback and
 * sidesteps. Stats come from PlayerState per-level values scaled by the Factor fields. Update only
 * triggers the attack animation and caches its hits in hitAlly1, hitEnemy1, allyS and otherEnemyS.
 * AttackLoadProjectile, AttackEvent and AttackCalculation read that cached state later to fire
 * projectiles or apply damage, heals and effects.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyStats : MonoBehaviour
{
    public int EnemyZodiacNumber;
    public int EnemyLevel = 1;
    public float MoveSpeed;
    public float Atk;
    public float Spd;
    public float FinalAttkSpd;
    public float Hp;
    public float MaxHp;
    public float Dex;
    public float Def;
    public float MoneyDropBasic;
    public float StardustDrop;
    public float StardustChance = 0.05f;
    public float ExpDrop;
    public float AttkDist;
    public bool EncounterStop = true;

    public bool Ranged;
    public float AttkRangedDist = 3f;
    public bool RangedPreload;
    public GameObject ProjectileAnchor;
    public GameObject Projectile;
    public float ProjectileSpeed = 5f;

    public bool Healing;
    public GameObject HealingProjectile;

    public bool AOE;
    public bool isRangedAOE;
    public bool AOEStun;
    public bool AOEHeal;
    public bool AOEPoison;
    public int AOEchoice;
    public int AOEoffset;

    public bool hasPushBack;
    public float PushDistance;
    public bool hasKnockout;
    public bool hasConfusion;
    public bool hasRandomEffect;
    /// <summary>
    /// The effect chances here are multipliers of critChance, not probabilities. With critChance
    /// 0.05 and StunChance 5, the stun threshold is 0.25.
    /// </summary>
    public float StunChance = 5f;
    public float PushbackChance = 6f;
    public float KnockoutChance = 1f;
    public float ConfusionChance = 1f;
    public float ConfusionDuration = 4f;
    public float RandomEffectChance = 2f; 

    public bool IsHealing;
    public bool IsStunned;
    public bool IsPushing;
    public bool IsConfused;

    public GameObject StunParticle;
    
    public float StunDuration = 2f;

    public bool IsPoisoned;
    public float PoisonDuration;
    public float PoisonPercentage;
    public GameObject PoisonedParticle;

    public GameObject ConfuseParticle;

    /// <summary>
    /// Set together with otherEnemyS by the heal scan in Update. It is used only as the anchor for
    /// heal popups.
    /// </summary>
    private GameObject healTarget;

    public bool IsBoss;
    public bool IsBossSpawn;
    public bool BossDieSpawn;


    public bool IsBossRooster;
    /// <summary>
    /// Raised by Update every 10 seconds for the rooster boss. Movement consumes it to jump to a
    /// random lane.
    /// </summary>
    private bool RoosterTeleport;
    private float BossRoosterClock;


    public bool IsBossBull;
    public Material BBullMaterial1;
    public Material BBullMaterial2;
    /// <summary>
    /// Counts the bull's fake deaths. At 0 and 1 the bull refills its Hp instead of dying.
    /// </summary>
    private int BossBullCounter;



    public bool IsBossMonkey;




    /// <summary>
    /// Passed unchanged to TileCreate.BossSpawnCall every frame and copied to TileCreate when the
    /// boss dies.
    /// </summary>
    public int SpawnQty = -1;
    public int DieSpawnQty;
    public GameObject Spawn;

    /// <summary>
    /// Start maps this to movedir with values 0 to 6. Any other value leaves movedir at zero, so
    /// the enemy never translates.
    /// </summary>
    public int MoveDirection;
    /// <summary>
    /// Start maps this the same way to facedir, which is the direction of the attack box cast.
    /// </summary>
    public int FaceDirection;
    public float RotationX;
    public float RotationY;
    public float RotationZ;
    
    public bool OverridePosY;
    public float PositionY;

    public bool OverrideRayY;
    public float RayPosY;

    public float BoxCastWidth = 3f;
    public float SpawnInterval = 2f;
    public int SpawnxOffset = 1;

    public float HpBarHeight;

    public enum elements { AIR, EARTH, FIRE, WATER }
    public elements Element;
    //Element Effect
    public float[,] ElementEff = new float[4,4] {{ 1.0f, 1.0f, 1.0f, 1.5f },
                                                 { 1.5f, 1.0f, 1.0f, 1.0f },
                                                 { 1.0f, 1.5f, 1.0f, 1.0f },
                                                 { 1.0f, 1.0f, 1.5f, 1.0f }};
    /// <summary>
    /// Soul prefabs loaded in Start and spawned at the death position, one for the enemy's Element.
    /// </summary>
    private GameObject EleAIR; private GameObject EleEARTH; private GameObject EleFIRE; private GameObject EleWATER;

    public enum buddy { bCount01, bCount02, bCount03, bCount04, bCount05, bCount06, bCount07, bCount08, bCount09, bCount10, bCount11, bCount12 }
    public buddy Buddy;

    public float DamageOutput;
    public float DamageNet;
    
    public float CoinBonusChance;
    public float CoinBonus = 10f;

    public float FactorHealth = 0.5f;
    public float FactorAtk = 0.5f;
    public float FactorSpd = 0.5f;
    public float FactorDex = 0.1f;
    public float FactorDef = 0.5f;
    public float FactorCoin = 1f;
    public float FactorExpDrop = 1f;

    private int aHealth;
    private int aAtk;
    private int aSpd;
    private int aDex;
    private int aDef;
    private int aCoin;
    private float aExpDrop;
    
    private float bHealth;
    private float bAtk;
    private float bSpd;
    private float bDex;
    private float bDef;
    private float bCoin;
    private float bExpDrop;

    /// <summary>
    /// Row index into ElementEff, set in Start from the Element enum. The order is AIR 0, EARTH 1,
    /// FIRE 2, WATER 3.
    /// </summary>
    public int enemEleNo;
    private int allyEleNo;
    private AllyStats allyS;
    private EnemyStats otherEnemyS;

    private Upgrades upgrades;    
    private MoneyUI Moneyscr;

    private Vector3 movedir;
    private Vector3 facedir;
    private Vector3 RayPos;

    private float atkfreq;
    private float randomValue;
    
    /// <summary>
    /// Taken from ElementEff, or forced to 1 when the target is named Home.
    /// </summary>
    private float EleEffFactor;
    private float critChance;
    private float crit;
    private bool critbool;
    private bool stunbool;
    private bool coinBonusBool;

    private float MoneyDrop;
    private Animator anim;
    
    private float extraCastDistance;

    private GameObject tile;
    private GameObject timer;

    /// <summary>
    /// Grid cell of the tile under the enemy, refreshed every frame by the downward ray in Update.
    /// Bull fire tiles and AOE calls use it.
    /// </summary>
    public int XArrayLocation;
    public int ZArrayLocation;

     /// <summary>
     /// Copies of the last box-cast results from Update. AttackCalculation reads these, so it acts
     /// on what the most recent scan saw.
     /// </summary>
     List<Transform> hitAlly1;
     List<Transform> hitEnemy1;
    /// <summary>
    /// Starts as an empty list so that Movement's Count check works before any scan.
    /// </summary>
    List<Transform> hitPoop1 = new List<Transform>();

    /// <summary>
    /// Pushback endpoints. Update moves from the fixed start toward the target at a distance that
    /// grows with MoveTimeDelta.
    /// </summary>
    Vector3 PushCurrentPosition;
    Vector3 PushTargetPosition;
    float MoveTimeDelta;

    /// <summary>
    /// Sidestep endpoints. Movement sets them when a Poop-tagged object blocks the lane, and Update
    /// moves between them while goSides is true.
    /// </summary>
    Vector3 PoopCurrentPos;
    Vector3 PoopTargetPos;
    bool goSides;
    bool updatePos;


    float PoopMoveTimeDelta;

    GameObject projectileInstance;

    public GameObject HealthBar;


    void Start()
    {
        //update statuses first
        CoinBonusChance = GameStat.Instance.CoinBonusChance;
        
        // Spd is read here before updateStats replaces it further down, so this uses the inspector
        // value. With Spd 0: 0.6 + 1 − 1 = 0.6, so FinalAttkSpd ≈ 1.67. With Spd 50: 1.01^50 ≈
        // 1.645, atkfreq ≈ 1.245 and FinalAttkSpd ≈ 0.80.
        atkfreq = 0.6f + Mathf.Pow(1.01f, Spd) - 1;
        FinalAttkSpd = 1f / atkfreq;

        // Requires a scene object named Master that carries Upgrades. Death rewards add Money and
        // Stardust through this reference.
        upgrades = GameObject.Find("Master").GetComponent<Upgrades>();
        Moneyscr  = MoneyUI.Instance;

        transform.rotation = Quaternion.Euler(RotationX, RotationY, RotationZ);
        
        // The enum's underlying value is used as the attacker row into ElementEff.
        enemEleNo = (int) Element;
        if (OverridePosY == false)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        }
        else if (OverridePosY == true)
        {
            transform.position = new Vector3(transform.position.x, PositionY, transform.position.z);
        }


        switch (MoveDirection)
        {
            case 0:
                movedir = new Vector3(-1f, 0f, 0f);
                break;
            case 1:
                movedir = new Vector3(0f, 1f, 0f);
                break;
            case 2:
                movedir = new Vector3(0f, -1f, 0f);
                break;
            case 3:
                movedir = new Vector3(-1f, 0f, 0f);
                break;
            case 4:
                movedir = new Vector3(1f, 0f, 0f);
                break;
            case 5:
                movedir = new Vector3(0f, 0f, 1f);
                break;
            case 6:
                movedir = new Vector3(0f, 0f, -1f);
                break;
        }

        switch (FaceDirection)
        {
            case 0:
                facedir = new Vector3(-1f, 0f, 0f);
                break;
            case 1:
                facedir = new Vector3(0f, 1f, 0f);
                break;
            case 2:
                facedir = new Vector3(0f, -1f, 0f);
                break;
            case 3:
                facedir = new Vector3(-1f, 0f, 0f);
                break;
            case 4:
                facedir = new Vector3(1f, 0f, 0f);
                break;
            case 5:
                facedir = new Vector3(0f, 0f, 1f);
                break;
            case 6:
                facedir = new Vector3(0f, 0f, -1f);
                break;
        }
        
        anim = GetComponent<Animator>();

        // Runs after anim is assigned, but updateStats fetches the Animator itself anyway.
        updateStats();

        extraCastDistance = 0;


        EleAIR = Resources.Load("Prefabs/EleAIRsoul") as GameObject;
        EleEARTH = Resources.Load("Prefabs/EleEARTHsoul") as GameObject;
        EleFIRE = Resources.Load("Prefabs/EleFIREsoul") as GameObject;
        EleWATER = Resources.Load("Prefabs/EleWATERsoul") as GameObject;

        IsStunned = false;
        

        // Stun clones this Timer prefab for each stun, so it must be loaded before any Stun call.
        timer = Resources.Load<GameObject>("Prefabs/Timer");

        if (IsBossRooster)
        {
            BossRoosterClock = 0f;
        }

        // Starts the sidestep target at the spawn point, so Update's goSides move has a valid
        // endpoint.
        PoopTargetPos = transform.position;
        
        
        

	}


    public void updateStats()
    {
        // Reads per-level base values from PlayerState. Each is scaled by its Factor field and
        // written both to the live stats and to the reward values. Example: Health 200 with
        // FactorHealth 0.5 gives Hp = MaxHp = 100.
        aHealth = PlayerState.Instance.Health(EnemyLevel);
        aAtk = PlayerState.Instance.Attack(EnemyLevel);
        aSpd = PlayerState.Instance.Speed(EnemyLevel);
        aDex = PlayerState.Instance.Dexterity(EnemyLevel);
        aDef = PlayerState.Instance.Defense(EnemyLevel);
        aCoin = PlayerState.Instance.Coin(EnemyLevel);
        aExpDrop = PlayerState.Instance.ExpDrop(EnemyLevel);

        
        
        bHealth = aHealth * FactorHealth;
        bAtk = aAtk * FactorAtk;
        bSpd = aSpd * FactorSpd;
        bDex = aDex * FactorDex;
        bDef = aDef * FactorDef;
        bCoin = aCoin * FactorCoin;
        bExpDrop = aExpDrop * FactorExpDrop;


        
        // Hp is reset to full, so calling this mid-fight heals the enemy completely.
        Hp = bHealth;
        MaxHp = bHealth;

        Atk = bAtk;
        Spd = bSpd;
        Dex = bDex;
        Def = bDef;

        MoneyDropBasic = bCoin;
        // The stardust amount reuses the scaled coin value. The payout on death is then 65 percent
        // of it.
        StardustDrop = MoneyDropBasic;
        ExpDrop = bExpDrop;

        // Crit chance is the square root of Dex divided by 100. Dex 25 gives 0.05, and Dex 10
        // gives about 0.032.
        critChance = Mathf.Pow(Dex, 0.5f) / 100f;

        anim = GetComponent<Animator>();
        // The animation plays faster as Spd rises. Spd 50 sets the Speed parameter to 1.5.
        anim.SetFloat("Speed", 1f + Spd / 100f);
        
    }

	void Update()
    {
        if (IsBossRooster)
        {
            // Every 10 seconds of accumulated time raises RoosterTeleport and restarts the clock.
            // Movement then consumes the flag.
            BossRoosterClock += Time.deltaTime;

            if(BossRoosterClock >= 10f)
            {
                RoosterTeleport = true;
                BossRoosterClock = 0f;
            }

        }


        //update Encounter
        if (IsBoss == true)
        {
            // Called every frame while this is a boss. Spawn pacing therefore depends on
            // BossSpawnCall and this script's settings.
            TileCreate.Instance.BossAlive = true;
            TileCreate.Instance.BossSpawnCall(Spawn, this, SpawnInterval, EnemyLevel, SpawnxOffset, SpawnQty, false, 0);
        }

        RaycastHit depthHit = new RaycastHit();
        // Casts 3 units straight down from 0.5 above the pivot. Only a hit tagged Tile updates the
        // grid location, so the previous cell is kept over gaps.
        bool Depth = Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), new Vector3(0f, -1f, 0f), out depthHit, 3f);
        if (Depth && depthHit.transform.tag == "Tile")
        {
            tile = depthHit.transform.gameObject;
            Taken TL = tile.GetComponent<Taken>();
            XArrayLocation = TL.XArrayLocation;
            ZArrayLocation = TL.ZArrayLocation;
        }

        // With OverrideRayY the origin is raised by RayPosY, and extraCastDistance is not added to
        // x.
        if (OverrideRayY == false)
        {
            RayPos = new Vector3(transform.position.x + extraCastDistance, transform.position.y, transform.position.z);
        }
        else if (OverrideRayY == true)
        {
            RayPos = new Vector3(transform.position.x, transform.position.y + RayPosY, transform.position.z);
        }

        //Movement IF
        if (IsStunned == false)
        {
            // && binds before ||, so this reads as (EncounterStop and x ≤ 9.5) or (rooster boss
            // without a pending teleport). The rooster therefore scans for targets anywhere until
            // a teleport is due.
            if (EncounterStop == true && transform.position.x <= 9.5f || RoosterTeleport == false && IsBossRooster == true)
            {
                //Attacking!!
                RaycastHit[] hit;
                if(Ranged == false)
                {
                    if(IsBoss == true)
                    {
                        // Half extents of 0.2 by 10 by half the width. The default BoxCastWidth of
                        // 3 makes the box 3 units deep in z for bosses, against 1 unit for other
                        // melee enemies.
                        hit = Physics.BoxCastAll(RayPos, new Vector3(0.2f, 10f, BoxCastWidth / 2), facedir, Quaternion.identity, AttkDist + extraCastDistance);
                    }
                    else { hit = Physics.BoxCastAll(RayPos, new Vector3(0.2f, 10f, 0.5f), facedir, Quaternion.identity, AttkDist + extraCastDistance); }
                }
                else
                {
                    // Ranged enemies cast the narrow box out to AttkRangedDist instead of
                    // AttkDist.
                    hit = Physics.BoxCastAll(RayPos, new Vector3(0.2f, 10f, 0.5f), facedir, Quaternion.identity, AttkRangedDist + extraCastDistance); 
                }
                
                Debug.DrawRay(RayPos, facedir, Color.red);
                
                List<Transform> hitAlly = new List<Transform>();
                List<Transform> hitEnemy = new List<Transform>();
                List<Transform> hitPoop = new List<Transform>();
                List<EnemyStats> hitEnemyS = new List<EnemyStats>();
                    

                // Sorts hits by tag. A transform with none of the three tags is ignored. The
                // caster's own colliders can land in hitEnemy, which the heal scan filters out.
                foreach (RaycastHit Thisone in hit)
                {
                    if (Thisone.transform.tag == "Ally")
                    {
                        hitAlly.Add(Thisone.transform);
                    }
                    if (Thisone.transform.tag == "Enemy")
                    {
                        hitEnemy.Add(Thisone.transform);
                    }
                    if (Thisone.transform.tag == "Poop")
                    {
                        hitPoop.Add(Thisone.transform);
                    }
                }

                // These fields keep the lists for AttackCalculation and Movement, which run
                // outside this block.
                hitAlly1 = hitAlly;
                hitEnemy1 = hitEnemy;
                hitPoop1 = hitPoop;


                // Both branches collect the EnemyStats found on or above each hit, skipping the
                // caster itself and its children. Duplicates are possible when several colliders
                // share a parent.
                if(Healing == true)
                {
                    foreach(Transform enemyHit in hitEnemy)
                    {                        
                        if (enemyHit.transform.gameObject.GetComponent<EnemyStats>() == null)
                        {
                            if (enemyHit.transform == this.gameObject.transform || enemyHit.transform.IsChildOf(this.gameObject.transform))
                            {

                            }
                            else
                            {
                                hitEnemyS.Add(enemyHit.transform.gameObject.GetComponentInParent<EnemyStats>());
                            }
                        }
                        else if (enemyHit.transform.gameObject.GetComponent<EnemyStats>() != null)
                        {
                            if (enemyHit.transform == this.gameObject.transform || enemyHit.transform.IsChildOf(this.gameObject.transform))
                            {

                            }
                            else
                            {
                                hitEnemyS.Add(enemyHit.transform.gameObject.GetComponentInParent<EnemyStats>());
                            }
                        }
                        else
                        {
                            IsHealing = false;
                        }
                    }


                    if(hitEnemyS.Count > 0)
                    {
                        // Walks the list from the end and keeps the first injured enemy found.
                        // When none is injured, otherEnemyS keeps its previous value and is
                        // rechecked below.
                        for (int i = hitEnemyS.Count-1; i >= 0; i--)
                        {
                            if (hitEnemyS[i].Hp < hitEnemyS[i].MaxHp)
                            {
                                otherEnemyS = hitEnemyS[i].transform.gameObject.GetComponentInParent<EnemyStats>();
                                healTarget = hitEnemyS[i].gameObject;
                                break;
                            }
                    } }
                    
                      


                    


                    // IsHealing is true only while the stored target is still below MaxHp. A
                    // destroyed target compares equal to null and turns healing off.
                    if (otherEnemyS == null)
                    {
                        IsHealing = false;
                    }
                    else if (otherEnemyS.Hp >= otherEnemyS.MaxHp)
                    {
                        IsHealing = false;
                    }
                    else if (otherEnemyS.Hp < otherEnemyS.MaxHp)
                    {
                        IsHealing = true;
                    }
                    else
                    {
                        IsHealing = false;
                    }
                    
                }

                // A Poop-tagged object blocks the attack only if the closest one is under 0.5 away
                // and exactly in the same z lane.
                bool poopBlocking = GetClosestEnemy(hitPoop1) != null && Vector3.Distance(GetClosestEnemy(hitPoop1).transform.position, transform.position) < 0.5 && GetClosestEnemy(hitPoop1).transform.position.z == transform.position.z;

                // Order of choice: heal an injured enemy, then, for a healer with nobody to heal,
                // attack an ally (without the blocking check), then a normal attack, else walk.
                // Each attack path only sets the animation; the damage comes later through
                // AttackEvent.
                if (hitEnemy.Count > 0 && Healing == true && IsHealing == true && poopBlocking == false)
                {
                    anim.SetTrigger("Attack!");
                    anim.SetBool("IsAttacking", true);
                    anim.SetBool("IsIdle", true);
                }

                else if (Healing == true && IsHealing == false && hitAlly.Count > 0)
                {
                    // The hit collider may sit on a child, so the parent's AllyStats is used when
                    // the hit itself has none.
                    if (hitAlly[0].transform.gameObject.GetComponent<AllyStats>() == null) { allyS = hitAlly[0].transform.gameObject.GetComponentInParent<AllyStats>(); }
                    else { allyS = hitAlly[0].transform.gameObject.GetComponent<AllyStats>(); }
                    anim.SetTrigger("Attack!");
                    anim.SetBool("IsAttacking", true);
                    anim.SetBool("IsIdle", true);
                }

                else if (Healing == false && hitAlly.Count > 0 && poopBlocking == false)
                {
                    if (hitAlly[0].transform.gameObject.GetComponent<AllyStats>() == null) { allyS = hitAlly[0].transform.gameObject.GetComponentInParent<AllyStats>(); }
                    else { allyS = hitAlly[0].transform.gameObject.GetComponent<AllyStats>(); }
                    anim.SetTrigger("Attack!");
                    anim.SetBool("IsAttacking", true);
                    anim.SetBool("IsIdle", true);
                }

                else
                {
                    Movement();
                }
            }
            else
            {
                Movement();
            }
        }

        //--true death-----------------------------------------------------------------
        randomValue = Random.value;
        // Rerolled every frame, so only the roll on the death frame counts. With CoinBonusChance
        // 0.02 and MoneyDropBasic 30, that frame pays 300 with 2 percent chance and 30 otherwise.
        if (randomValue < CoinBonusChance)
        {
            MoneyDrop = MoneyDropBasic * CoinBonus;
            coinBonusBool = true;
        }
        else
        {
            MoneyDrop = MoneyDropBasic;
            coinBonusBool = false;
        }
        

        if (Hp <= 0)
        {

            // The endless-mode score adds level times both the coin and the experience rewards. A
            // coin bonus therefore raises the score as well. The bull's fake deaths score nothing.
            if (MasterScript.Instance.EndlessMode && IsBossBull == false)
            {
                // Runs before the bull check, so the bull's third, real death is scored once
                // IsBossBull has been cleared.
                MasterScript.Instance.SurvivalScore = Mathf.RoundToInt(MasterScript.Instance.SurvivalScore + (EnemyLevel * MoneyDrop) + (EnemyLevel * ExpDrop));
            }

            if (IsBossBull == true)
            {
                // The bull refills to MaxHp on its first two deaths and swaps its material each
                // time. Clearing IsBossBull at counter 1 lets the next zero Hp fall through to a
                // real death.
                Hp = MaxHp;

                if (BossBullCounter == 0)
                {
                    // Renderer.materials returns an array, so the edited array is assigned back
                    // for the change to show. GetChild(1) must exist and carry a Renderer.
                    Material[] bullMaterials = gameObject.transform.GetChild(1).GetComponent<Renderer>().materials;
                    bullMaterials[0] = BBullMaterial1;
                    gameObject.transform.GetChild(1).GetComponent<Renderer>().materials = bullMaterials;

                    // Each pass of the loop fires the tiles at the bull's own column and the
                    // columns either side, in its row.
                    for (int i5 = XArrayLocation - 1; i5 < XArrayLocation + 2; i5++)
                    {
                        if (XArrayLocation - 1 >= 0 || XArrayLocation + 1 <= 9)
                        {
                            TileCreate.Instance.EnemyTileFireVoid(XArrayLocation, ZArrayLocation);
                            TileCreate.Instance.EnemyTileFireVoid(XArrayLocation - 1, ZArrayLocation);
                            TileCreate.Instance.EnemyTileFireVoid(XArrayLocation + 1, ZArrayLocation);
                        }
                    }
                }

                if (BossBullCounter == 1)
                {
                    Material[] bullMaterials = gameObject.transform.GetChild(1).GetComponent<Renderer>().materials;
                    bullMaterials[0] = BBullMaterial2;
                    gameObject.transform.GetChild(1).GetComponent<Renderer>().materials = bullMaterials;

                    for (int i5 = XArrayLocation - 1; i5 < XArrayLocation + 2; i5++)
                    {
                        if (XArrayLocation - 1 >= 0 || XArrayLocation + 1 <= 9)
                        {
                            TileCreate.Instance.EnemyTileFireVoid(XArrayLocation, ZArrayLocation);
                            TileCreate.Instance.EnemyTileFireVoid(XArrayLocation - 1, ZArrayLocation);
                            TileCreate.Instance.EnemyTileFireVoid(XArrayLocation + 1, ZArrayLocation);
                        }
                    }

                    IsBossBull = false;
                }

                BossBullCounter++;
                // Returning here skips every reward, counter and destroy below for the fake
                // deaths.
                return;
            }

            // Reflection finds an int field on Upgrades named after the Buddy value and adds 1.
            // For example, Buddy bCount03 increments Upgrades.bCount03. A missing or non-int field
            // throws here.
            Upgrades.Instance.GetType().GetField(Buddy.ToString()).SetValue(Upgrades.Instance, (int)Upgrades.Instance.GetType().GetField(Buddy.ToString()).GetValue(Upgrades.Instance) + 1);
                        
            // Adds one to the matching element counter and drops that element's soul prefab at the
            // death spot.
            switch (Element) //give essence
            {
                case (elements.AIR):
                    Upgrades.Instance.AirCount = Upgrades.Instance.AirCount + 1;
                    {
                        Object.Instantiate(EleAIR, transform.position, Quaternion.identity);
                    }
                    break;
                case (elements.EARTH):
                    Upgrades.Instance.EarthCount = Upgrades.Instance.EarthCount + 1;
                    {
                        Object.Instantiate(EleEARTH, transform.position, Quaternion.identity);
                    }
                    break;
                case (elements.FIRE):
                    Upgrades.Instance.FireCount = Upgrades.Instance.FireCount + 1;
                    {
                        Object.Instantiate(EleFIRE, transform.position, Quaternion.identity);
                    }
                    break;
                case (elements.WATER):
                    Upgrades.Instance.WaterCount = Upgrades.Instance.WaterCount + 1;
                    {
                        Object.Instantiate(EleWATER, transform.position, Quaternion.identity);
                    }
                    break;
            }

           

            // Also bumps a bCount field, chosen this time by EnemyZodiacNumber and only outside
            // endless mode.
            enemyCount();
            upgrades.Money = upgrades.Money + MoneyDrop;
            
            if (Random.value < StardustChance)
            {
                // Only 65 percent of StardustDrop is added, and the popup shows that amount.
                upgrades.Stardust = upgrades.Stardust + (StardustDrop * 0.65f);
                PopupController.CreatePopupStardust(StardustDrop * 0.65f, transform);
            }

            PlayerState.Instance.CollectExpDrop(ExpDrop);

            // Money is already added to upgrades, and the UI is then refreshed and a coin popup
            // shown with the bonus flag from this frame.
            Moneyscr.moneyupdate();
            PopupController.CreatePopupCoin(MoneyDrop, transform, coinBonusBool);


            if (IsBoss == true)
            {
                // Hands the boss's spawn settings to TileCreate. If a die-spawn is already
                // running, the second flag is raised instead of the first. DieSpawnQty is added to
                // the stage's enemy count so those spawns must also be killed.
                if (BossDieSpawn == true)
                {

                    TileCreate.Instance.Spawn = Spawn;
                    TileCreate.Instance.BossEnemyStats = this;
                    TileCreate.Instance.SpawnInterval = SpawnInterval;
                    TileCreate.Instance.EnemyLevel = EnemyLevel;
                    TileCreate.Instance.SpawnxOffset = SpawnxOffset;
                    TileCreate.Instance.SpawnQty = SpawnQty;
                    TileCreate.Instance.DieSpawnQty = DieSpawnQty;

                    if(TileCreate.Instance.StartBossDieSpawn == true)
                    {
                        TileCreate.Instance.StartBossDieSpawn2 = true;
                    }
                    else if(TileCreate.Instance.StartBossDieSpawn == false)
                    {
                        TileCreate.Instance.StartBossDieSpawn = true;
                    }
                    

                    StageWin.Instance.EnemyCount = StageWin.Instance.EnemyCount + DieSpawnQty;
                }

                TileCreate.Instance.BossAlive = false;            
            }
                        
            // The count is lowered after any die-spawn addition. A boss with DieSpawnQty 4
            // therefore nets +3.
            StageWin.Instance.EnemyCount -= 1;
            // The health bar is a separate object and is destroyed along with the enemy.
            Destroy(HealthBar);
            Destroy(this.gameObject);
        }
        //-----------------------------------------------------------------------------


        if (IsStunned == true)
        {
            // The particles mirror the status flags each frame. Whatever sets the flags needs no
            // particle handling.
            StunParticle.SetActive(true);
        }
        else if (IsStunned == false)
        {
            StunParticle.SetActive(false);
        }

        if (IsPoisoned == true)
        {
            PoisonedParticle.SetActive(true);
        }
        else if(IsPoisoned == false)
        {
            PoisonedParticle.SetActive(false);
        }

        if (IsConfused == true)
        {
            ConfuseParticle.SetActive(true);
        }
        else if (IsConfused == false)
        {
            ConfuseParticle.SetActive(false);
        }

        //if get newly stopped
        if (IsPushing == true)
        {
            // IsStunned is held true during the push, which skips the attack and movement block
            // above. MoveTowards from a fixed start with maxDistance 3·t moves at a steady 3 units
            // per second, so a PushDistance of 2 takes about 0.67 s.
            IsStunned = true;
            transform.position = Vector3.MoveTowards(PushCurrentPosition, PushTargetPosition, 3 * MoveTimeDelta);
            MoveTimeDelta += Time.deltaTime;

            // MoveTowards returns the target exactly once it is within reach, so this equality
            // ends the push and clears the stun.
            if (transform.position == PushTargetPosition)
            {
                IsStunned = false;
                IsPushing = false;
            }
        }

        //if get newly stopped
        if (goSides == true)
        {
            // Same scheme as the push, at MoveSpeed/5 units per second. It runs whether or not the
            // enemy is stunned.
            transform.position = Vector3.MoveTowards(PoopCurrentPos, PoopTargetPos, (MoveSpeed / 5f) * PoopMoveTimeDelta);
            PoopMoveTimeDelta += Time.deltaTime;

            if (transform.position == PoopTargetPos)
            {
                goSides = false;
            }
        }
        
    }

    public void AttackLoadProjectile()
    {
        // Only for RangedPreload enemies. The projectile is parented to this enemy, aimed at allyS
        // from the last scan, and waits until AttackEvent sets HasStarted.
        if (RangedPreload == true)
        {
            projectileInstance = Object.Instantiate(Projectile, transform.position, Projectile.transform.rotation, transform);
            ProjectileScript PSi = projectileInstance.GetComponent<ProjectileScript>();

            // allyS must already be set by Update's ally branch, or this line throws.
            PSi.TargetObj = allyS.gameObject;
            PSi.enemS = this;
            PSi.FromAlly = false;
            PSi.projectileSpeed = ProjectileSpeed;
            PSi.Anchor = ProjectileAnchor;
        }
    }



    public void AttackEvent()
    {
        // Ranged and ranged-AOE enemies fire a projectile. The others resolve the hit directly
        // through AttackCalculation.
        if(Ranged == true || isRangedAOE == true)
        {
            if(RangedPreload == true)
            {
                // Releases the projectile made in AttackLoadProjectile instead of creating a new
                // one.
                projectileInstance.GetComponent<ProjectileScript>().HasStarted = true;
            }
            else if (Healing == true && IsHealing == true)
            {
                if (otherEnemyS != null)
                {
                    // The healing projectile goes to the injured enemy chosen in Update and is
                    // started immediately.
                    GameObject projectileInstance = Object.Instantiate(HealingProjectile, transform.position, HealingProjectile.transform.rotation, transform);
                    ProjectileScript PSi = projectileInstance.GetComponent<ProjectileScript>();

                    PSi.TargetObj = otherEnemyS.gameObject;
                    PSi.enemS = this;
                    PSi.FromAlly = false;
                    PSi.projectileSpeed = ProjectileSpeed;
                    PSi.Healing = true;
                    PSi.HasStarted = true;
                }
            }
            else
            {
                if (allyS != null)
                {

                    GameObject projectileInstance = Object.Instantiate(Projectile, transform.position, Projectile.transform.rotation, transform);
                    ProjectileScript PSi = projectileInstance.GetComponent<ProjectileScript>();

                    PSi.TargetObj = allyS.gameObject;
                    PSi.enemS = this;
                    PSi.FromAlly = false;
                    PSi.projectileSpeed = ProjectileSpeed;

                    PSi.HasStarted = true;
                }
            }
            
           

        }
        else if(Healing == true && IsHealing == true)
        {
            if(otherEnemyS != null)
            {
                // The argument tells AttackCalculation to run the heal branch. false leads to the
                // ally-attack branch.
                AttackCalculation(true);
            }
        }
        else
        {
            if (allyS != null)
            {
                AttackCalculation(false);
            }
        }
    }


    public void AttackCalculation(bool healNow)
    {

        // Does nothing while stunned or when EncounterStop is off. hitEnemy1 and hitAlly1 come
        // from the last scan.
        if(IsStunned == false && EncounterStop == true)
        {
            if (hitEnemy1.Count > 0 && Healing == true && IsHealing == true && healNow == true)          
            {
                // For healers, Atk is the amount healed.
                DamageNet = Atk;                

                // AOE heals go to TileCreate.EnemyAOE with the final flag true. Otherwise the heal
                // is clamped: with Atk 30 and a target at 80/100, the popup shows 20 and Hp
                // becomes 100.
                if (AOEHeal == true)
                {
                    //particle AOE
                    TileCreate.Instance.EnemyAOE(XArrayLocation, ZArrayLocation, DamageNet, AOEchoice, AOEStun, StunDuration, stunbool, AOEPoison, PoisonDuration, PoisonPercentage, true);
                }
                else if (otherEnemyS.Hp + DamageNet < otherEnemyS.MaxHp)
                {
                    otherEnemyS.Hp = otherEnemyS.Hp + DamageNet;
                    PopupController.CreatePopupHeal(DamageNet, healTarget.transform);
                }
                else if (otherEnemyS.Hp + DamageNet >= otherEnemyS.MaxHp)
                {
                    PopupController.CreatePopupHeal((otherEnemyS.MaxHp - otherEnemyS.Hp), healTarget.transform);
                    otherEnemyS.Hp = otherEnemyS.MaxHp;
                }

            }

            //Attacking Ally
            else if ((Healing == true && IsHealing == false && hitAlly1.Count > 0) || (Healing == false && hitAlly1.Count > 0))
            {
                // Attack branch. The Home target ignores elements. Otherwise ElementEff[attacker,
                // defender] is 1.5 when AIR hits WATER, EARTH hits AIR, FIRE hits EARTH or WATER
                // hits FIRE, and 1.0 otherwise.
                allyEleNo = allyS.allyEleNo;
                if (hitAlly1[0].transform.name == "Home")
                {
                    EleEffFactor = 1f;
                }
                else
                {
                    EleEffFactor = ElementEff[enemEleNo, allyEleNo];
                }

                //critical?                
                randomValue = Random.value;
                // One roll drives every effect below, so the effects are nested. With critChance
                // 0.05, a roll of 0.03 gives crit, stun (0.25), pushback (0.30), knockout and
                // confusion. A roll of 0.2 gives only stun and pushback.
                if (randomValue < critChance)
                {
                    // The crit multiplier grows with Dex: Dex 25 gives 25^1.1 ≈ 34.5, and 34.5 × 8
                    // / 1000 ≈ 0.28, so crit ≈ 1.28.
                    crit = 1f + (Mathf.Pow(Dex, 1.1f) * 8 / 1000);
                    critbool = true;
                }
                else
                {
                    crit = 1f;
                    critbool = false;
                }

                if (randomValue < (critChance * StunChance))
                {
                    stunbool = true;
                }
                else
                {
                    stunbool = false;
                }

                //buff debuff effects, only hz on ally, not onto ally's projectiles
                if (IsConfused == true)
                {
                    // While confused, knockout and confusion hit this enemy instead of the ally.
                    if (hasKnockout == true && randomValue < (critChance * KnockoutChance)) //use randomvalue to reduce calculations
                    {
                        Knockout();
                    }
                    if (hasConfusion == true && randomValue < (critChance * ConfusionChance))
                    {
                        Confused(ConfusionDuration);
                    }
                }
                else
                {
                    if (hasKnockout == true && randomValue < (critChance * KnockoutChance))
                    {
                        allyS.Knockout();
                    }
                    if (hasConfusion == true && randomValue < (critChance * ConfusionChance))
                    {
                        allyS.Confused(ConfusionDuration);
                    }
                }


                DamageOutput = Atk * EleEffFactor * crit;
                // A successful knockout replaces the damage this hit would do, so damage applies
                // only when knockout is absent or its roll fails.
                if ((hasKnockout == true && randomValue < (critChance * KnockoutChance)) == false || hasKnockout == false)
                {
                    // Ally defense scales the damage: Def 0 keeps all of it, Def 200 keeps
                    // 2200/4000 = 0.55, and very high Def approaches 0.1.
                    DamageNet = DamageOutput * ((2000f + allyS.Def) / (2000f + (allyS.Def * 10f)));

                    if (IsConfused == true)
                    {
                        // A confused enemy hits itself with the raw output, without the ally's
                        // defense reduction.
                        Hp = Hp - DamageOutput;
                        PopupController.CreatePopupE(DamageOutput, this.transform, critbool);
                    }
                    else
                    {
                        if (AOE == true)
                        {
                            // The AOE path also damages the Home target directly.
                            if (allyS.AllyInst == AllyStats.allyInst.Home)
                            {
                                allyS.Hp = allyS.Hp - DamageNet;
                                PopupController.CreatePopupE(DamageNet, hitAlly1[0].transform.gameObject.transform, critbool);
                            }

                            // Ranged AOE centres on the ally's column. Melee AOE centres AOEoffset
                            // columns below this enemy's own column, in this enemy's row.
                            if (isRangedAOE == true)
                            {
                                TileCreate.Instance.EnemyAOE(allyS.XArrayLocation, ZArrayLocation, DamageNet, AOEchoice, AOEStun, StunDuration, stunbool, AOEPoison, PoisonDuration, PoisonPercentage, false);
                            }
                            else{TileCreate.Instance.EnemyAOE(this.XArrayLocation - AOEoffset, ZArrayLocation, DamageNet, AOEchoice, AOEStun, StunDuration, stunbool, AOEPoison, PoisonDuration, PoisonPercentage, false);}

                        }
                        else
                        {
                            allyS.Hp = allyS.Hp - DamageNet;
                            PopupController.CreatePopupE(DamageNet, hitAlly1[0].transform.gameObject.transform, critbool);
                        }
                    }
                }

                if (IsConfused == true)
                {
                    if (hasPushBack == true && randomValue < (critChance * PushbackChance))
                    {
                        Pushback(PushDistance);
                    }
                }
                else
                {
                    if (hasPushBack == true && randomValue < (critChance * PushbackChance))
                    {
                        // Pushback shares the same roll. RandomEffect on the ally is called on
                        // every non-confused attack, with this enemy as the argument.
                        allyS.Pushback(PushDistance);
                    }

                    allyS.RandomEffect(this);
                }
            }
        }

    }

    public void Damaged(float DamageNoDef, bool critBool)
    {
        // Same defense curve as on allies, so Def 200 cuts 100 incoming damage to 55.
        float DamageNet = DamageNoDef * ((2000f + Def) / (2000f + (Def * 10f)));

        Hp = Hp - DamageNet;
        PopupController.CreatePopup(DamageNet, transform, critBool);
    }

    public void Healed(float Healvalue)
    {
        float HealNet = Healvalue;

        // Clamps at MaxHp and shows the amount actually restored. At Hp 90/100, a heal of 25
        // restores 10.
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
        // Clears the attack and idle animation flags every frame the enemy walks.
        anim.SetBool("IsAttacking", false);
        anim.SetBool("IsIdle", false);

        if (RoosterTeleport == true)
        {
            // The int overload of Random.Range excludes the maximum, so z becomes an integer lane
            // from −2 to 7.
            int randomLane = Random.Range(-2, 8);
            transform.position = new Vector3(transform.position.x, transform.position.y, randomLane);
            RoosterTeleport = false;
        }


        int targetZ;
        // Gives 1 or 2, deciding whether a sidestep goes up or down a lane.
        targetZ = Random.Range(1, 3);


        // Starts a sidestep only when a Poop-tagged object within 1.01 shares this exact z and no
        // sidestep is already running.
        if (hitPoop1.Count > 0 && Vector3.Distance(GetClosestEnemy(hitPoop1).transform.position, transform.position) < 1.01)
        {
            if(GetClosestEnemy(hitPoop1).transform.position.z == transform.position.z && goSides == false)
            {
                updatePos = true;
                PoopMoveTimeDelta = 0;
                goSides = true;
            }
        }

        if(updatePos == true)
        {
            PoopCurrentPos = transform.position;
            // In inner rows the side is random. On row 0 or below it always steps +1, and on row 9
            // or above always −1, so the enemy stays on the grid. Every sidestep also moves 0.3
            // back in x.
            if (ZArrayLocation > 0 && ZArrayLocation < 9)
            {
                switch (targetZ)
                {
                    case (1):
                        PoopTargetPos = new Vector3(transform.position.x - 0.3f, transform.position.y, PoopCurrentPos.z + 1);
                        break;
                    case (2):
                        PoopTargetPos = new Vector3(transform.position.x - 0.3f, transform.position.y, PoopCurrentPos.z - 1);
                        break;
                    default:
                        PoopTargetPos = new Vector3(transform.position.x - 0.3f, transform.position.y, PoopCurrentPos.z + 1);
                        break;
                }



            }

            if (ZArrayLocation <= 0)
            {
                PoopTargetPos = new Vector3(transform.position.x - 0.3f, transform.position.y, PoopCurrentPos.z + 1);
            }
            if (ZArrayLocation >= 9)
            {
                PoopTargetPos = new Vector3(transform.position.x - 0.3f, transform.position.y, PoopCurrentPos.z - 1);
            }

            updatePos = false;
        }

            //moving
            if (transform.position.x > 1.2f)
            {
                // Translate works in the object's local space by default, so movedir is relative
                // to the rotation set in Start. MoveSpeed 10 moves 1 unit per second.
                transform.Translate(movedir * ((MoveSpeed / 10f) * Time.deltaTime));
            }
            else if (transform.position.x <= 1.2f)
            {
                // Once the enemy reaches x ≤ 1.2 it stops translating, and its melee reach becomes
                // 1.5.
                AttkDist = 1.5f;
            }
    }

    /// <summary>
    /// Returns the transform closest to this enemy, or null for a null or empty list.
    /// </summary>
    private Transform GetClosestEnemy(List<Transform> EnemiesList)
    {
        // An empty list also returns null, because the loop never runs. Ties keep the earlier
        // entry, since the comparison is strict.
        if (EnemiesList == null)
        {
            return null;
        }

        Transform bestTarget = null;

        float closestDistance = Mathf.Infinity;

        Vector3 currentPosition = transform.position;

        foreach(Transform potentialTarget in EnemiesList)
        {
            float distanceToTarget = Vector3.Distance(currentPosition, potentialTarget.position);
            if (distanceToTarget < closestDistance)
            {
                bestTarget = potentialTarget;
                closestDistance = distanceToTarget;
            }
        }

        return bestTarget;
    }


    //extra effects:-------------------------------------------------------------------------

    public void RandomEffect(AllyStats AllyTarget)
    {
        // The int Range gives 0 to 4, one value per effect. A separate roll against critChance ×
        // RandomEffectChance decides whether any effect happens, so Dex 25 with the default 2
        // gives 10 percent.
        int randomEffectInt = Random.Range(0, 5);
        randomValue = Random.value;

        if (hasRandomEffect == true && randomValue < (critChance * RandomEffectChance)) //confuse stun poison pushback knockout
        {
            switch (randomEffectInt)
            {
                case (0):
                    AllyTarget.Confused(ConfusionDuration);
                    break;
                case (1):
                    AllyTarget.Knockout();
                    break;
                case (2):
                    AllyTarget.Pushback(PushDistance);
                    break;
                case (3):
                    AllyTarget.Stun(StunDuration);
                    break;
                case (4):
                    AllyTarget.Poison(PoisonDuration, PoisonPercentage);
                    break;
            }
        }
    }


    public void Confused(float confusionDuration)
    {
        // Each call starts its own timer coroutine. Overlapping calls all set IsConfused, and
        // whichever ends first clears it.
        StartCoroutine(ConfusedR(confusionDuration));
    }

    public void Knockout()
    {
        // Bosses are immune. Others drop to exactly 1 Hp, and the popup shows the Hp removed.
        if (IsBoss == false)
        {
            float DamageNet = Hp - 1; 
            Hp = Hp - DamageNet;
            PopupController.CreatePopupKO(DamageNet, transform, false);
        }
    }

    public void Pushback(float PushDistance)
    {
        PushCurrentPosition = transform.position;
        // The push goes toward positive x by PushDistance. Update performs the move while
        // IsPushing is set.
        PushTargetPosition = new Vector3(PushCurrentPosition.x + PushDistance, PushCurrentPosition.y, PushCurrentPosition.z);
        MoveTimeDelta = 0;

        IsPushing = true;
    }

    public void Stun(float stunDuration)
    {
        // IsStunned is not set here. The stun length goes to a cloned GeneralTimer with
        // FunctionNumber 0, parented under GameStat's TimerMaster.
        anim.SetBool("IsAttacking", false);
        anim.SetBool("IsIdle", true);

        GameObject timerInstance = Instantiate(timer);
        GeneralTimer timerScript = timerInstance.GetComponent<GeneralTimer>();                            
        timerScript.TargetObject = this.gameObject;
        timerScript.isEnemy = true;
        timerScript.FunctionNumber = 0;
        timerScript.Timercd = stunDuration;
        timerInstance.transform.SetParent(GameStat.Instance.TimerMaster.transform);
    }

    public void Poison(float poisonDuration, float poisonPercentage)
    {
        // A second poison while one is running is ignored rather than stacked or refreshed.
        if (IsPoisoned != true)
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

        float poisonDmg;        
        // Each tick deals half of poisonPercentage percent of MaxHp, with a minimum of 1. MaxHp
        // 200 at 10 percent gives 10 per tick.
        poisonDmg = Mathf.Max(1, MaxHp * poisonPercentage / 100 / 2);

        Hp -= poisonDmg;
        PopupController.CreatePopupPoison(poisonDmg, transform);


        // One tick lands at once and the rest come every 0.5 s. A duration of 3 runs the loop 5
        // times, for 6 ticks totalling 60 damage over 2.5 s.
        for (int i = 0; i < poisonDuration * 2f - 1; ++i)
        {
            yield return new WaitForSeconds(0.5f);

            Hp -= poisonDmg;
            PopupController.CreatePopupPoison(poisonDmg, transform);
            
        }

        IsPoisoned = false;
    }




    //counter upon death
    void enemyCount()
    {
        // Endless mode skips this tally. Zodiac numbers outside 1 to 12 change nothing.
        if (MasterScript.Instance.EndlessMode == false)
        {
            switch (EnemyZodiacNumber)
            {
                case (1):
                    Upgrades.Instance.bCount01 = Upgrades.Instance.bCount01 + 1;
                    break;
                case (2):
                    Upgrades.Instance.bCount02 = Upgrades.Instance.bCount02 + 1;
                    break;
                case (3):
                    Upgrades.Instance.bCount03 = Upgrades.Instance.bCount03 + 1;
                    break;
                case (4):
                    Upgrades.Instance.bCount04 = Upgrades.Instance.bCount04 + 1;
                    break;
                case (5):
                    Upgrades.Instance.bCount05 = Upgrades.Instance.bCount05 + 1;
                    break;
                case (6):
                    Upgrades.Instance.bCount06 = Upgrades.Instance.bCount06 + 1;
                    break;
                case (7):
                    Upgrades.Instance.bCount07 = Upgrades.Instance.bCount07 + 1;
                    break;
                case (8):
                    Upgrades.Instance.bCount08 = Upgrades.Instance.bCount08 + 1;
                    break;
                case (9):
                    Upgrades.Instance.bCount09 = Upgrades.Instance.bCount09 + 1;
                    break;
                case (10):
                    Upgrades.Instance.bCount10 = Upgrades.Instance.bCount10 + 1;
                    break;
                case (11):
                    Upgrades.Instance.bCount11 = Upgrades.Instance.bCount11 + 1;
                    break;
                case (12):
                    Upgrades.Instance.bCount12 = Upgrades.Instance.bCount12 + 1;
                    break;
            }
        }
    }


}
