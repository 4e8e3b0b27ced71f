/*
 * Places allies on grid tiles that the player picks with the mouse or by touch, and aims and casts
 * the main ally's tile skill. Each frame, Update raycasts the pointer against TileMask. When
 * TileSkillOn is false it has TileCreate highlight the tile under the pointer; when it is true it
 * previews the skill there. On release it either spawns the selected prefab (paying its Costs
 * entry in Starlight, giving it a health bar and pulsing the element effects) or casts the skill
 * (paying SkillStarlightCost). UI callbacks ChangeAlly, SwitchButtonAlly and SwitchElement keep
 * SelectionNumber, the three AllySelection slots and PlayerState in step, and these decide what
 * the next placement spawns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;


public class CreateAlly : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance whose Start runs; a later instance leaves it pointing at the
    /// first.
    /// </summary>
    public static CreateAlly Instance;
    /// <summary>
    /// Prefabs indexed by ally number. Slot 0 stores a plain character index, while slots 1 and 2
    /// store a buddy index shifted up by StageLock.CharaNumber, so both ranges live in this one
    /// array.
    /// </summary>
    public GameObject[] Ally;
    /// <summary>
    /// Starlight price per prefab, read with the same CurrentSelection index as Ally, so it needs
    /// at least as many entries.
    /// </summary>
    public float[] Costs;
    public GameObject healthCanvas;

    /// <summary>
    /// Which of the three selection slots is active (0, 1 or 2). It picks CurrentSelection and,
    /// when an ally spawns, which buddy element overrides its allyEleNo.
    /// </summary>
    public int SelectionNumber;
    /// <summary>
    /// Index into Ally and Costs for the next placement, copied from the AllySelection slot that
    /// SelectionNumber points at.
    /// </summary>
    public int CurrentSelection;
    public int AllySelection1;
    public int AllySelection2;
    public int AllySelection3;

    /// <summary>
    /// Skill price of the slot-0 ally, refreshed whenever slot 0 gets an unlocked character.
    /// </summary>
    public float CurrentAllySkillStarlightCost;
    public bool isAllyRandom;

    GameObject tile;
    GameObject tile2;

	private Upgrades upgrades;
	/// <summary>
	/// Raised by OnTouchUp and OnTouchExit. The touch loop in Update clears them when it places, so
	/// each raised flag is consumed once.
	/// </summary>
	private bool selected = false;
	private bool touchExited = false;
	private MoneyUI Moneyscr;

	public GameObject GameMaster;
	public GameObject Canvas;
	/// <summary>
	/// Element effect objects under Canvas/EleCreate, looked up in Start and switched off and on
	/// again after each placement.
	/// </summary>
	GameObject AIRcreate;
	GameObject EARTHcreate;
	GameObject FIREcreate;
	GameObject WATERcreate;
	GameObject VEILcreate;
    

    public int TouchCount;
    public int TouchCount2;


    private GameObject currentTile;
    private GameObject currentTile2;
    private TileCreate tileC;
    /// <summary>
    /// Switches Update between placing allies (false) and aiming and casting the main ally's skill
    /// (true).
    /// </summary>
    public bool TileSkillOn;


    /// <summary>
    /// Only colliders on these layers are hit by the pointer raycasts; a hit must also carry the
    /// "Tile" tag.
    /// </summary>
    public LayerMask TileMask;
    public AllyStats currentMainAllystats;
    /// <summary>
    /// Element of the most recently placed ally; it chooses which effect object gets pulsed.
    /// </summary>
    public int currentAllyEleNo;

    /// <summary>
    /// Grows by two entries per placement: the ally, then its health bar canvas.
    /// </summary>
    public List<GameObject> AllyObjectsOnScene = new List<GameObject>();


    void Start()
    {

        // A second CreateAlly still runs the rest of Start but does not replace Instance.
        if (Instance == null)
        {
            Instance = this;
        }
        upgrades = Upgrades.Instance;
        Moneyscr = MoneyUI.Instance;
        GameMaster = gameObject;
        TouchCount = 0;
        SelectionNumber = 0;
        tileC = GameMaster.GetComponent<TileCreate>();

        // The slots start from the saved PlayerState choices. Slots 2 and 3 already carry the
        // StageLock.CharaNumber offset.
        AllySelection1 = PlayerState.Instance.AllySelection1;
        AllySelection2 = PlayerState.Instance.AllySelection2;
        AllySelection3 = PlayerState.Instance.AllySelection3;

        TileSkillOn = false;

        // Find returns null when the path is missing, and reading .gameObject from it then throws,
        // so these children must exist under Canvas.
        AIRcreate = Canvas.transform.Find("EleCreate/AIR").gameObject;
        EARTHcreate = Canvas.transform.Find("EleCreate/EARTH").gameObject;
        FIREcreate = Canvas.transform.Find("EleCreate/FIRE").gameObject;
        WATERcreate = Canvas.transform.Find("EleCreate/WATER").gameObject;
        VEILcreate = Canvas.transform.Find("EleCreate/VEIL").gameObject;

        // The skill data always comes from slot 0, whichever slot is currently selected.
        currentMainAllystats = Ally[AllySelection1].GetComponent<AllyStats>();
        CurrentAllySkillStarlightCost = currentMainAllystats.SkillStarlightCost;

        PlayerState.Instance.BuddyUpdateElements();
    }

    public void ChangeAlly(int selectNumber)
    {
        SelectionNumber = selectNumber;
        // Endless mode moves the selection slider to the slot's value. Buddy slots subtract the
        // offset, so with CharaNumber 10 and AllySelection2 12 the slider shows 2.
        if(MasterScript.Instance.EndlessMode)
        {
            switch (SelectionNumber)
            {
                case 0: SceneControl.Instance.SliderAllySelect.gameObject.GetComponent<Slider>().value = AllySelection1;
                    break;
                case 1: SceneControl.Instance.SliderAllySelect.gameObject.GetComponent<Slider>().value = AllySelection2 - StageLock.CharaNumber;
                    break;
                case 2: SceneControl.Instance.SliderAllySelect.gameObject.GetComponent<Slider>().value = AllySelection3 - StageLock.CharaNumber;
                    break;
            }
        }

        // Runs after SelectionNumber changes so CurrentSelection follows the newly chosen slot.
        switchSelectionNumber();
        AllyButtonStat.Instance.ChangeAllyHighlight(SelectionNumber);
    }

    void switchSelectionNumber()
    {
        // Any value outside 0–2 leaves CurrentSelection at its previous value.
        switch (SelectionNumber)
        {
            case 0:
                CurrentSelection = AllySelection1;
                break;
            case 1:
                CurrentSelection = AllySelection2;
                break;
            case 2:
                CurrentSelection = AllySelection3;
                break;
        }
    }

    /// <summary>
    /// Receives a float (such as a slider value) and rounds it, so 2.4 picks 2 and 2.6 picks 3.
    /// </summary>
    public void SwitchButtonAlly(float allyselectionNumber)
    {
        int allyselectionNumber_Int = Mathf.RoundToInt(allyselectionNumber);

        // The slot field is written before the lock check. A locked pick still changes
        // AllySelection1/2/3, but PlayerState and CurrentSelection change only when the pick is
        // unlocked.
        switch(SelectionNumber)
        {
                case 0:
                AllySelection1 = allyselectionNumber_Int;
                if (CheckStageLock.Instance.CharaUnlocked[AllySelection1] == true)
                {
                    PlayerState.Instance.AllySelection1 = allyselectionNumber_Int;
                    // Slot 0 also refreshes the cached stats and skill cost that Skill and the
                    // skill-mode price check read.
                    currentMainAllystats = Ally[AllySelection1].GetComponent<AllyStats>();
                    CurrentAllySkillStarlightCost = currentMainAllystats.SkillStarlightCost;
                    CurrentSelection = AllySelection1;
                    AllyButtonStat.Instance.ChangeAllyEle();
                    AllyButtonStat.Instance.ChangeAllyIcon1();
                    AllyButtonStat.Instance.NotLocked(1);
                }
                else
                {
                    AllyButtonStat.Instance.LockedButton(1);
                }
                    break;
                case 1:
                // Buddies are stored with the CharaNumber offset and checked with it removed. For
                // example, slider 2 with CharaNumber 10 stores 12 and checks BuddyUnlocked[2].
                AllySelection2 = allyselectionNumber_Int + StageLock.CharaNumber;
                if (CheckStageLock.Instance.BuddyUnlocked[AllySelection2 - StageLock.CharaNumber] == true)
                {
                    PlayerState.Instance.AllySelection2 = allyselectionNumber_Int + StageLock.CharaNumber;
                    PlayerState.Instance.BuddyUpdateElements();
                    CurrentSelection = AllySelection2;
                    AllyButtonStat.Instance.ChangeAllyIcon2();
                    AllyButtonStat.Instance.NotLocked(2);
                }
                else{
                        AllyButtonStat.Instance.LockedButton(2);
                }
                break;

                case 2:
                AllySelection3 = allyselectionNumber_Int + StageLock.CharaNumber;
                if (CheckStageLock.Instance.BuddyUnlocked[AllySelection3 - StageLock.CharaNumber] == true)
                {
                    PlayerState.Instance.AllySelection3 = allyselectionNumber_Int + StageLock.CharaNumber;
                    PlayerState.Instance.BuddyUpdateElements();
                    CurrentSelection = AllySelection3;
                    AllyButtonStat.Instance.ChangeAllyIcon3();
                    AllyButtonStat.Instance.NotLocked(3);
                }
                else{
                        AllyButtonStat.Instance.LockedButton(3);
                }
                break;

        }
    }

    /// <summary>
    /// Only buddy slots take an element. Slot 0 ignores the call, so a main ally keeps its prefab's
    /// own element.
    /// </summary>
    public void SwitchElement(float allyEleNumber)
    {
        int allyEleNumber_Int = Mathf.RoundToInt(allyEleNumber);

        switch (SelectionNumber)
        {
            case 0:

                break;
            case 1:
                // Stored as the raw button value. Spawning later subtracts one, so element 3 here
                // becomes allyEleNo 2.
                PlayerState.Instance.Buddy1Ele = allyEleNumber_Int;
                PlayerState.Instance.BuddyUpdateElements_Surv();
                AllyButtonStat.Instance.ChangeAllyEle2();
                break;

            case 2:
                PlayerState.Instance.Buddy2Ele = allyEleNumber_Int;
                PlayerState.Instance.BuddyUpdateElements_Surv();
                AllyButtonStat.Instance.ChangeAllyEle3();
                break;

        }
    }



    /// <summary>
    /// Flags a finished touch; placement happens later in Update's touch loop, not here.
    /// </summary>
    private void OnTouchUp()
    {
        selected = true;
        
    }


    /// <summary>
    /// Flags a touch leaving the object; the touch loop treats it the same as a release.
    /// </summary>
    private void OnTouchExit()
    {
        touchExited = true;
    }

   

    // Update is called once per frame
    void Update()
    {
         
            RaycastHit hit;
         
            Ray pointer = Camera.main.ScreenPointToRay(Input.mousePosition);

            // A miss clears any tile highlight. A hit on an untagged collider inside TileMask only
            // nulls tile.
            if (Physics.Raycast(pointer, out hit, Mathf.Infinity, TileMask))
            {
                if (hit.transform.tag == "Tile")
                {
                    tile = hit.transform.gameObject;
                    Taken taken = tile.GetComponent<Taken>();
                    if (!TileSkillOn)
                    {
                        // Preview only: highlights the aimed tile for placement.
                        tileC.TileAim(taken.XArrayLocation, taken.ZArrayLocation);
                    }
                    else
                    {
                        // Passes false so the skill is only previewed on the hovered tile; it is
                        // cast with true on release.
                        Skill(taken.XArrayLocation, taken.ZArrayLocation, false);
                    }
            
                // Mouse path: placement or casting happens only on the frame Fire1 is released
                // over a tile.
                if (Input.GetButtonUp("Fire1"))
                {
                    //PC modification: randomize the ally you were supposed to get
                    if (isAllyRandom)
                    {
                        // Range with ints excludes the upper bound, so this yields 0 to
                        // Ally.Length−1. switchSelectionNumber only maps 0–2, so a larger value
                        // leaves CurrentSelection as it was.
                        SelectionNumber = UnityEngine.Random.Range(0, Ally.Length);
                        switchSelectionNumber(); 
                        
                    }
                    // Placement needs a tile, enough Starlight for the selected prefab, and skill
                    // mode off.
                    if (tile.tag == "Tile" && upgrades.Starlight >= Costs[CurrentSelection] && !TileSkillOn)
                    {
                        tileC.TileWipe();
                        Vector3 newPosition = new Vector3(tile.transform.position.x, 0f, tile.transform.position.z);
                        // Built from raw components rather than Euler angles.
                        Quaternion newRotation = new Quaternion(0, 180, 0, 0);

                    
                        GameObject Ally1 = Instantiate(Ally[CurrentSelection], newPosition, newRotation);

                        
                        // Buddy slots override the prefab's element with PlayerState's choice
                        // minus one. For example, Buddy1Ele 3 gives allyEleNo 2, which pulses FIRE
                        // below. Slot 0 keeps the prefab's value.
                        switch (SelectionNumber)
                        {
                            case 0:
                                break;
                            case 1:
                                Ally1.GetComponent<AllyStats>().allyEleNo = PlayerState.Instance.Buddy1Ele - 1;
                                break;

                            case 2:
                                Ally1.GetComponent<AllyStats>().allyEleNo = PlayerState.Instance.Buddy2Ele - 1;
                                break;

                        }
                        //Update stats
                            Ally1.GetComponent<AllyStats>().StatsUpdate();

                        //Instantiate health bar canvas here
                        GameObject Ally1HealthBarCanvas = Instantiate(healthCanvas, Camera.main.WorldToScreenPoint(new Vector3 (newPosition.x, newPosition.y + Ally1.GetComponent<AllyStats>().HpBarHeight, newPosition.z)), Quaternion.identity, EnemySpawn.Instance.HealthBarHolder.transform);
                        // The canvas starts at the ally's screen position raised by HpBarHeight
                        // and is parented under HealthBarHolder. Assigning the follow target
                        // before StartFollow gives it a transform to track.
                        Ally1HealthBarCanvas.GetComponent<HealthCanvas>().parentTransform = Ally1.transform;
                        

                        Ally1HealthBarCanvas.GetComponent<HealthCanvas>().StartFollow = true;
                        // Links the ally back to its bar so both ends can reach each other.
                        Ally1.GetComponent<AllyStats>().HealthBar = Ally1HealthBarCanvas;

                        AllyObjectsOnScene.Add(Ally1);
                        AllyObjectsOnScene.Add(Ally1HealthBarCanvas);
                        


                        // Charged after spawning, using the same CurrentSelection index that
                        // passed the price check.
                        upgrades.Starlight -= Costs[CurrentSelection];
                        Moneyscr.moneyupdate();

                        currentAllyEleNo = Ally1.GetComponent<AllyStats>().allyEleNo;

                        // Switching an object off and then on re-enables it, so anything that
                        // starts on enable plays again. VEIL is pulsed along with every element in
                        // 0–3. Other values pulse nothing.
                        switch (currentAllyEleNo)
                        {
                            default:
                                break;

                            case 0:
                                AIRcreate.SetActive(false);
                                VEILcreate.SetActive(false); 
                                AIRcreate.SetActive(true);
                                VEILcreate.SetActive(true);
                                break;

                            case 1:
                                EARTHcreate.SetActive(false);
                                VEILcreate.SetActive(false);
                                EARTHcreate.SetActive(true);
                                VEILcreate.SetActive(true);
                                break;
                            case 2:
                                FIREcreate.SetActive(false);
                                VEILcreate.SetActive(false);
                                FIREcreate.SetActive(true);
                                VEILcreate.SetActive(true);
                                break;
                            case 3:
                                WATERcreate.SetActive(false);
                                VEILcreate.SetActive(false);
                                WATERcreate.SetActive(true);
                                VEILcreate.SetActive(true);
                                break;

                        }
                    }

                    // A separate if rather than an else. Because the placement branch needs
                    // TileSkillOn false, at most one of the two runs per release.
                    if (tile.tag == "Tile" && TileSkillOn && Upgrades.Instance.Starlight >= currentMainAllystats.SkillStarlightCost)
                    {
                        Skill(taken.XArrayLocation, taken.ZArrayLocation, true);
                        VEILcreate.SetActive(false); 
                        VEILcreate.SetActive(true);

                        tileC.TileWipe();
                        Upgrades.Instance.Starlight -= currentMainAllystats.SkillStarlightCost;
                    }

                }
                else
                    tile = null;
                }
            }
            else
            {
                // The pointer hit nothing on TileMask, so the tile highlight is cleared.
                tileC.TileWipe();
            }




        // Repeats the mouse logic for every active touch, reusing the same hit and pointer
        // variables. Placement is triggered by the OnTouchUp/OnTouchExit flags instead of Fire1.
        foreach (Touch touch in Input.touches)
        {

            pointer = Camera.main.ScreenPointToRay(touch.position);

            if (Physics.Raycast(pointer, out hit, Mathf.Infinity,TileMask))
            {
                if (hit.transform.tag == "Tile")
                {
                    tile = hit.transform.gameObject;
                    Taken taken = tile.GetComponent<Taken>();
                    if (!TileSkillOn)
                    {
                        tileC.TileAim(taken.XArrayLocation, taken.ZArrayLocation);
                    }
                    else
                    {
                        Skill(taken.XArrayLocation, taken.ZArrayLocation, false);
                    }
            


                // Both flags are cleared before placing, so each flag raised produces at most one
                // placement or cast.
                if (selected || touchExited)
                {

                    selected = false;
                    touchExited = false;
                    //PC modification: randomize the ally you were supposed to get
                    if (isAllyRandom)
                    {
                        SelectionNumber = UnityEngine.Random.Range(0, Ally.Length);
                        switchSelectionNumber();

                    }
                    // Same conditions as the mouse path: tile present, Starlight covers
                    // Costs[CurrentSelection], skill mode off.
                    if (tile.tag == "Tile" && upgrades.Starlight >= Costs[CurrentSelection] && !TileSkillOn)
                    {
                        tileC.TileWipe();
                        Vector3 newPosition = new Vector3(tile.transform.position.x, 0f, tile.transform.position.z);
                        Quaternion newRotation = new Quaternion(0, 180, 0, 0);

                    
                        GameObject Ally1 = Instantiate(Ally[CurrentSelection], newPosition, newRotation);
                            
                        // Same buddy-element override as the mouse path; slot 0 keeps the prefab's
                        // element.
                        switch (SelectionNumber)
                        {
                            case 0:
                                break;
                            case 1:
                                Ally1.GetComponent<AllyStats>().allyEleNo = PlayerState.Instance.Buddy1Ele - 1;
                                break;

                            case 2:
                                Ally1.GetComponent<AllyStats>().allyEleNo = PlayerState.Instance.Buddy2Ele - 1;
                                break;

                        }
                        //Update stats
                        Ally1.GetComponent<AllyStats>().StatsUpdate();

                        //Instantiate health bar canvas here
                        GameObject Ally1HealthBarCanvas = Instantiate(healthCanvas, Camera.main.WorldToScreenPoint(new Vector3(newPosition.x, newPosition.y + Ally1.GetComponent<AllyStats>().HpBarHeight, newPosition.z)), Quaternion.identity, EnemySpawn.Instance.HealthBarHolder.transform);
                        Ally1HealthBarCanvas.GetComponent<HealthCanvas>().parentTransform = Ally1.transform;
                        

                        Ally1HealthBarCanvas.GetComponent<HealthCanvas>().StartFollow = true;
                        Ally1.GetComponent<AllyStats>().HealthBar = Ally1HealthBarCanvas;

                        AllyObjectsOnScene.Add(Ally1);
                        AllyObjectsOnScene.Add(Ally1HealthBarCanvas);

                        // Cost deducted after the ally and health bar exist; the money display is
                        // refreshed afterwards.
                        upgrades.Starlight -= Costs[CurrentSelection];
                        Moneyscr.moneyupdate();

                        currentAllyEleNo = Ally1.GetComponent<AllyStats>().allyEleNo;
                        // Same pulse of the element effect plus VEIL for elements 0–3.
                        switch (currentAllyEleNo)
                        {
                            default:
                                break;

                            case 0:
                                AIRcreate.SetActive(false);
                                VEILcreate.SetActive(false);
                                AIRcreate.SetActive(true);
                                VEILcreate.SetActive(true);
                                break;

                            case 1:
                                EARTHcreate.SetActive(false);
                                VEILcreate.SetActive(false);
                                EARTHcreate.SetActive(true);
                                VEILcreate.SetActive(true);
                                break;
                            case 2:
                                FIREcreate.SetActive(false);
                                VEILcreate.SetActive(false);
                                FIREcreate.SetActive(true);
                                VEILcreate.SetActive(true);
                                break;
                            case 3:
                                WATERcreate.SetActive(false);
                                VEILcreate.SetActive(false);
                                WATERcreate.SetActive(true);
                                VEILcreate.SetActive(true);
                                break;

                        }
                    }
                    // Casting charges the slot-0 ally's SkillStarlightCost, the same check used by
                    // the mouse path.
                    if (tile.tag == "Tile" && TileSkillOn && Upgrades.Instance.Starlight >= currentMainAllystats.SkillStarlightCost)
                    {
                        Skill(taken.XArrayLocation, taken.ZArrayLocation, true);
                        tileC.TileWipe();
                        Upgrades.Instance.Starlight -= currentMainAllystats.SkillStarlightCost;
                    }

                }
                else
                    tile = null;
                }
            }
            else
            {
                // No tile on TileMask under this touch, so the highlight is cleared.
                tileC.TileWipe();
            }

        }

    }

    /// <summary>
    /// Spawns an ally at the given X/Z without checking or charging Starlight. An
    /// AllySelectionNumber of −1 means CurrentSelection, and a non-null gameobj replaces the Ally
    /// prefab. The element override still follows SelectionNumber, not AllySelectionNumber.
    /// </summary>
    public void InstantiateAlly(float PosX, float PosZ, int AllySelectionNumber, GameObject gameobj)
    {
        if (AllySelectionNumber == -1)
        {
            AllySelectionNumber = CurrentSelection;
        }
        Vector3 newPosition = new Vector3(PosX, 0f, PosZ);
        Quaternion newRotation = new Quaternion(0, 180, 0, 0);
        GameObject Ally1;

        if (gameobj != null)
        {
            Ally1 = Instantiate(gameobj, newPosition, newRotation);
        }
        else
        {
            // Indexes Ally directly, so any value other than −1 must be a valid prefab index.
            Ally1 = Instantiate(Ally[AllySelectionNumber], newPosition, newRotation);
        }

        switch (SelectionNumber)
        {
            case 0:
                break;
            case 1:
                Ally1.GetComponent<AllyStats>().allyEleNo = PlayerState.Instance.Buddy1Ele - 1;
                break;

            case 2:
                Ally1.GetComponent<AllyStats>().allyEleNo = PlayerState.Instance.Buddy2Ele - 1;
                break;

        }

        //Update stats
        Ally1.GetComponent<AllyStats>().StatsUpdate();

        //Instantiate health bar canvas here
        GameObject Ally1HealthBarCanvas = Instantiate(healthCanvas, Camera.main.WorldToScreenPoint(new Vector3(newPosition.x, newPosition.y + Ally1.GetComponent<AllyStats>().HpBarHeight, newPosition.z)), Quaternion.identity, EnemySpawn.Instance.HealthBarHolder.transform);
        Ally1HealthBarCanvas.GetComponent<HealthCanvas>().parentTransform = Ally1.transform;
        

        Ally1HealthBarCanvas.GetComponent<HealthCanvas>().StartFollow = true;
        Ally1.GetComponent<AllyStats>().HealthBar = Ally1HealthBarCanvas;

        // Registered in the same ally-then-canvas pairs as placements made by the player.
        AllyObjectsOnScene.Add(Ally1);
        AllyObjectsOnScene.Add(Ally1HealthBarCanvas);
    }



    /// <summary>
    /// Dispatches by the slot-0 ally number plus one: AllySelection1 0 gives case 1 and Skill01,
    /// and 9 gives case 10 and Skill10. Numbers that map to 3, 7–9 or anything above 12 do nothing,
    /// so neither preview nor cast happens.
    /// </summary>
    void Skill (int X, int Z, bool useSkill)
    {

        switch (AllySelection1 + 1)
        {
            //Ignis
            case 1:
                tileC.Skill01(X, Z, useSkill);
                break;
            //Venio
            case 2:
                tileC.Skill02(X, Z, useSkill);
                break;
            //Aura
            case 4:
                tileC.Skill04(X, Z, useSkill);
                break;
            //Plumae
            case 5:
                tileC.Skill05(X, Z, useSkill);
                break;
            //Tempus
            case 6:
                tileC.Skill06(X, Z, useSkill);
                break;
            //Sol
            case 10:
                tileC.Skill10(X, Z, useSkill);
                break;
            //Ventus
            case 11:
                tileC.Skill11(X, Z, useSkill);
                break;
            //Nix
            case 12:
                tileC.Skill12(X, Z, useSkill);
                break;
        }
    
    }

   
}
