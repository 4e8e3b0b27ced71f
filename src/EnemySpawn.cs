/*
 * Spawns enemies onto a tile grid, and also places timed cone and poop obstacles on the same grid.
 * Start reads the grid size from the TileCreate on the GameMaster object and then loads the
 * working arrays. Outside endless mode it copies one stage's arrays by building field names from
 * MasterScript's stage number; in endless mode it builds a random formation from one of the End
 * lists. Update then either drops random enemies on a cooldown or, in wave mode, calls Wave, which
 * creates one timer object per enemy carrying what is needed to spawn it. EnemyList,
 * SpawnEnemyLevel, SecondsToSpawn and SpawnRowNumber are parallel arrays read at the same index
 * ArrayX, while WaveCount, WaveDelay, Wavecd and RunWave gate the wave calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnemySpawn : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it refers to the most recently started spawner.
    /// </summary>
    public static EnemySpawn Instance;
    /// <summary>
    /// Prefabs drawn from in random mode; must not be empty when IfRandomSpawn is set.
    /// </summary>
    public GameObject[] RandomEnemyList;
    public float RandomSpawnCooldown;
    public float InitialSpawn;
    public GameObject healthCanvas;
    public GameObject timer;
    public GameObject timerMaster;
    public bool IfRandomSpawn;
    /// <summary>
    /// Prefab table indexed by the enemy type numbers held in EnemyList, the End lists and the boss
    /// list.
    /// </summary>
    public GameObject[] EnemyObj;

    //Level1EnemyList:
    public int[] EnemyList;
    
    /// <summary>
    /// Per-stage enemy type lists, including stage numbers such as 1001 and 1111; CheckStageNumber
    /// finds them by name, so the pattern ST&lt;stage&gt;EnemyList must be kept.
    /// </summary>
    public int[] ST1EnemyList;
    public int[] ST2EnemyList;
    public int[] ST3EnemyList;
    public int[] ST4EnemyList;
    public int[] ST5EnemyList;
    public int[] ST6EnemyList;
    public int[] ST7EnemyList;
    public int[] ST8EnemyList;
    public int[] ST9EnemyList;
    public int[] ST10EnemyList;
    public int[] ST1001EnemyList;
    public int[] ST11EnemyList;
    public int[] ST12EnemyList;
    public int[] ST1111EnemyList;
    public int[] ST13EnemyList;
    public int[] ST14EnemyList;
    public int[] ST15EnemyList;
    public int[] ST1501EnemyList;
    public int[] ST16EnemyList;
    public int[] ST17EnemyList;
    public int[] ST18EnemyList;
    public int[] ST19EnemyList;
    public int[] ST20EnemyList;
    public int[] ST2001EnemyList;
    public int[] ST21EnemyList;
    public int[] ST22EnemyList;
    public int[] ST23EnemyList;
    public int[] ST24EnemyList;
    public int[] ST25EnemyList;
    public int[] ST2501EnemyList;
    public int[] ST26EnemyList;
    public int[] ST27EnemyList;
    public int[] ST28EnemyList;
    public int[] ST29EnemyList;
    public int[] ST30EnemyList;
    public int[] ST3001EnemyList;
    public int[] ST31EnemyList;
    public int[] ST32EnemyList;
    public int[] ST33EnemyList;
    public int[] ST34EnemyList;
    public int[] ST35EnemyList;
    public int[] ST3501EnemyList;
    public int[] ST36EnemyList;
    public int[] ST37EnemyList;
    public int[] ST38EnemyList;
    public int[] ST39EnemyList;
    public int[] ST40EnemyList;
    public int[] ST4001EnemyList;
    public int[] ST41EnemyList;
    public int[] ST42EnemyList;

    //SpawnEnemyLevelChecker
    public int[] SpawnEnemyLevel;
    /// <summary>
    /// Per-stage enemy levels, read at the same index as the stage's enemy list and looked up by
    /// the name ST&lt;stage&gt;SpawnEnemyLevel.
    /// </summary>
    public int[] ST1SpawnEnemyLevel;
    public int[] ST2SpawnEnemyLevel;
    public int[] ST3SpawnEnemyLevel;
    public int[] ST4SpawnEnemyLevel;
    public int[] ST5SpawnEnemyLevel;
    public int[] ST6SpawnEnemyLevel;
    public int[] ST7SpawnEnemyLevel;
    public int[] ST8SpawnEnemyLevel;
    public int[] ST9SpawnEnemyLevel;
    public int[] ST10SpawnEnemyLevel;
    public int[] ST1001SpawnEnemyLevel;
    public int[] ST11SpawnEnemyLevel;
    public int[] ST12SpawnEnemyLevel;
    public int[] ST1111SpawnEnemyLevel;
    public int[] ST13SpawnEnemyLevel;
    public int[] ST14SpawnEnemyLevel;
    public int[] ST15SpawnEnemyLevel;
    public int[] ST1501SpawnEnemyLevel;
    public int[] ST16SpawnEnemyLevel;
    public int[] ST17SpawnEnemyLevel;
    public int[] ST18SpawnEnemyLevel;
    public int[] ST19SpawnEnemyLevel;
    public int[] ST20SpawnEnemyLevel;
    public int[] ST2001SpawnEnemyLevel;
    public int[] ST21SpawnEnemyLevel;
    public int[] ST22SpawnEnemyLevel;
    public int[] ST23SpawnEnemyLevel;
    public int[] ST24SpawnEnemyLevel;
    public int[] ST25SpawnEnemyLevel;
    public int[] ST2501SpawnEnemyLevel;
    public int[] ST26SpawnEnemyLevel;
    public int[] ST27SpawnEnemyLevel;
    public int[] ST28SpawnEnemyLevel;
    public int[] ST29SpawnEnemyLevel;
    public int[] ST30SpawnEnemyLevel;
    public int[] ST3001SpawnEnemyLevel;
    public int[] ST31SpawnEnemyLevel;
    public int[] ST32SpawnEnemyLevel;
    public int[] ST33SpawnEnemyLevel;
    public int[] ST34SpawnEnemyLevel;
    public int[] ST35SpawnEnemyLevel;
    public int[] ST3501SpawnEnemyLevel;
    public int[] ST36SpawnEnemyLevel;
    public int[] ST37SpawnEnemyLevel;
    public int[] ST38SpawnEnemyLevel;
    public int[] ST39SpawnEnemyLevel;
    public int[] ST40SpawnEnemyLevel;
    public int[] ST4001SpawnEnemyLevel;
    public int[] ST41SpawnEnemyLevel;
    public int[] ST42SpawnEnemyLevel;

    //Level1SecondsToSpawn:
    public float[] SecondsToSpawn;

    /// <summary>
    /// Per-stage spawn delays in seconds, one per enemy, handed to each spawn timer.
    /// </summary>
    public float[] ST1SecondsToSpawn;
    public float[] ST2SecondsToSpawn;
    public float[] ST3SecondsToSpawn;
    public float[] ST4SecondsToSpawn;
    public float[] ST5SecondsToSpawn;
    public float[] ST6SecondsToSpawn;
    public float[] ST7SecondsToSpawn;
    public float[] ST8SecondsToSpawn;
    public float[] ST9SecondsToSpawn;
    public float[] ST10SecondsToSpawn;
    public float[] ST1001SecondsToSpawn;
    public float[] ST11SecondsToSpawn;
    public float[] ST12SecondsToSpawn;
    public float[] ST1111SecondsToSpawn;
    public float[] ST13SecondsToSpawn;
    public float[] ST14SecondsToSpawn;
    public float[] ST15SecondsToSpawn;
    public float[] ST1501SecondsToSpawn;
    public float[] ST16SecondsToSpawn;
    public float[] ST17SecondsToSpawn;
    public float[] ST18SecondsToSpawn;
    public float[] ST19SecondsToSpawn;
    public float[] ST20SecondsToSpawn;
    public float[] ST2001SecondsToSpawn;
    public float[] ST21SecondsToSpawn;
    public float[] ST22SecondsToSpawn;
    public float[] ST23SecondsToSpawn;
    public float[] ST24SecondsToSpawn;
    public float[] ST25SecondsToSpawn;
    public float[] ST2501SecondsToSpawn;
    public float[] ST26SecondsToSpawn;
    public float[] ST27SecondsToSpawn;
    public float[] ST28SecondsToSpawn;
    public float[] ST29SecondsToSpawn;
    public float[] ST30SecondsToSpawn;
    public float[] ST3001SecondsToSpawn;
    public float[] ST31SecondsToSpawn;
    public float[] ST32SecondsToSpawn;
    public float[] ST33SecondsToSpawn;
    public float[] ST34SecondsToSpawn;
    public float[] ST35SecondsToSpawn;
    public float[] ST3501SecondsToSpawn;
    public float[] ST36SecondsToSpawn;
    public float[] ST37SecondsToSpawn;
    public float[] ST38SecondsToSpawn;
    public float[] ST39SecondsToSpawn;
    public float[] ST40SecondsToSpawn;
    public float[] ST4001SecondsToSpawn;
    public float[] ST41SecondsToSpawn;
    public float[] ST42SecondsToSpawn;
    
    //Level1SpawnRowNumber:
    public int[] SpawnRowNumber;

    /// <summary>
    /// Per-stage spawn rows counted from 1, one per enemy.
    /// </summary>
    public int[] ST1SpawnRowNumber;
    public int[] ST2SpawnRowNumber;
    public int[] ST3SpawnRowNumber;
    public int[] ST4SpawnRowNumber;
    public int[] ST5SpawnRowNumber;
    public int[] ST6SpawnRowNumber;
    public int[] ST7SpawnRowNumber;
    public int[] ST8SpawnRowNumber;
    public int[] ST9SpawnRowNumber;
    public int[] ST10SpawnRowNumber;
    public int[] ST1001SpawnRowNumber;
    public int[] ST11SpawnRowNumber;
    public int[] ST12SpawnRowNumber;
    public int[] ST1111SpawnRowNumber;
    public int[] ST13SpawnRowNumber;
    public int[] ST14SpawnRowNumber;
    public int[] ST15SpawnRowNumber;
    public int[] ST1501SpawnRowNumber;
    public int[] ST16SpawnRowNumber;
    public int[] ST17SpawnRowNumber;
    public int[] ST18SpawnRowNumber;
    public int[] ST19SpawnRowNumber;
    public int[] ST20SpawnRowNumber;
    public int[] ST2001SpawnRowNumber;
    public int[] ST21SpawnRowNumber;
    public int[] ST22SpawnRowNumber;
    public int[] ST23SpawnRowNumber;
    public int[] ST24SpawnRowNumber;
    public int[] ST25SpawnRowNumber;
    public int[] ST2501SpawnRowNumber;
    public int[] ST26SpawnRowNumber;
    public int[] ST27SpawnRowNumber;
    public int[] ST28SpawnRowNumber;
    public int[] ST29SpawnRowNumber;
    public int[] ST30SpawnRowNumber;
    public int[] ST3001SpawnRowNumber;
    public int[] ST31SpawnRowNumber;
    public int[] ST32SpawnRowNumber;
    public int[] ST33SpawnRowNumber;
    public int[] ST34SpawnRowNumber;
    public int[] ST35SpawnRowNumber;
    public int[] ST3501SpawnRowNumber;
    public int[] ST36SpawnRowNumber;
    public int[] ST37SpawnRowNumber;
    public int[] ST38SpawnRowNumber;
    public int[] ST39SpawnRowNumber;
    public int[] ST40SpawnRowNumber;
    public int[] ST4001SpawnRowNumber;
    public int[] ST41SpawnRowNumber;
    public int[] ST42SpawnRowNumber;


    /// <summary>
    /// Compared against the WaveDelay length to decide whether more waves may run; while it is 0,
    /// Update calls Wave every frame.
    /// </summary>
    public int WaveCount;
    /// <summary>
    /// Countdown in seconds used by WaveTimer.
    /// </summary>
    public float Wavecd;
    public float[] WaveDelay;
    /// <summary>
    /// Per-stage wave delay lists; in this script only their lengths are read.
    /// </summary>
    public float[] ST1WaveDelay;
    public float[] ST2WaveDelay;
    public float[] ST3WaveDelay;
    public float[] ST4WaveDelay;
    public float[] ST5WaveDelay;
    public float[] ST6WaveDelay;
    public float[] ST7WaveDelay;
    public float[] ST8WaveDelay;
    public float[] ST9WaveDelay;
    public float[] ST10WaveDelay;
    public float[] ST1001WaveDelay;
    public float[] ST11WaveDelay;
    public float[] ST12WaveDelay;
    public float[] ST1111WaveDelay;
    public float[] ST13WaveDelay;
    public float[] ST14WaveDelay;
    public float[] ST15WaveDelay;
    public float[] ST1501WaveDelay;
    public float[] ST16WaveDelay;
    public float[] ST17WaveDelay;
    public float[] ST18WaveDelay;
    public float[] ST19WaveDelay;
    public float[] ST20WaveDelay;
    public float[] ST2001WaveDelay;
    public float[] ST21WaveDelay;
    public float[] ST22WaveDelay;
    public float[] ST23WaveDelay;
    public float[] ST24WaveDelay;
    public float[] ST25WaveDelay;
    public float[] ST2501WaveDelay;
    public float[] ST26WaveDelay;
    public float[] ST27WaveDelay;
    public float[] ST28WaveDelay;
    public float[] ST29WaveDelay;
    public float[] ST30WaveDelay;
    public float[] ST3001WaveDelay;
    public float[] ST31WaveDelay;
    public float[] ST32WaveDelay;
    public float[] ST33WaveDelay;
    public float[] ST34WaveDelay;
    public float[] ST35WaveDelay;
    public float[] ST3501WaveDelay;
    public float[] ST36WaveDelay;
    public float[] ST37WaveDelay;
    public float[] ST38WaveDelay;
    public float[] ST39WaveDelay;
    public float[] ST40WaveDelay;
    public float[] ST4001WaveDelay;
    public float[] ST41WaveDelay;
    public float[] ST42WaveDelay;
    public bool RunWaveTimer;
    public bool RunWave;
    private int EndlessFormationNumber;
    public int randomNum;

    public int[] End0EnemyList;
    public float[] EndGeneralSecondsToSpawn;
    public int[] TempEnemyList;
    public float[] EndGeneralWaveDelay;
    public float[] EndGeneralWaveDelayTwoWaves;
    /// <summary>
    /// Rounds since the last endless boss round; drives the speed-up in
    /// EndlessModeCheckStageNumber.
    /// </summary>
    public int RoundsAfterBoss;

    public int[] EndBossEnemyList;
    public float[] EndBossSecondsToSpawn;
    public int[] EndBossSpawnRowNumber;
    public float[] EndBossWaveDelay;

    public int[] End1EnemyList;
    public int[] End2EnemyList;
    public int[] End3EnemyList;
    public int[] End4EnemyList;
    public int[] End5EnemyList;
    public int[] End6EnemyList;
    public int[] End7EnemyList;
    public int[] End8EnemyList;
    public int[] End9EnemyList;
    public int[] End10EnemyList;
    public int[] End11EnemyList;
    public int[] End12EnemyList;
    public int[] End13EnemyList;
    public int[] End14EnemyList;
    public int[] End15EnemyList;
    public int[] End16EnemyList;
    public int[] End17EnemyList;
    public int[] End18EnemyList;
    public int[] End19EnemyList;
    public int[] End20EnemyList;
    public int[] End21EnemyList;
    public int[] End22EnemyList;

    public bool SpawnedAll;
    /// <summary>
    /// Set when SpawnAllTrigger begins; Wave only starts the coroutine while it is false.
    /// </summary>
    public bool TimerSpawnedAll;
    /// <summary>
    /// Set once the timer for the last entry of EnemyList exists.
    /// </summary>
    public bool StartSpawnedAllTimer;
    private float cd;
    /// <summary>
    /// Delay per enemy slot; Wave rebuilds it on every call.
    /// </summary>
    private float[] cdlist;
    private int randomEnemy;
    private int randomZ;
    private float zfloat;
    /// <summary>
    /// vx is the spawn edge on x, vy the spawn height and vz the row count, taken from TileCreate
    /// or from a prefab's scale.
    /// </summary>
    private float vx;
    private float vy;
    private int vz;
    TileCreate tcscr;
    /// <summary>
    /// Index of the next enemy in the working arrays; wave spawning ends when it reaches
    /// EnemyList.Length.
    /// </summary>
    public int ArrayX;
    /// <summary>
    /// Parent for the cone and poop countdown clocks.
    /// </summary>
    public GameObject HealthBarHolder;

    //Cone spawn
    public GameObject ConeObj;
    /// <summary>
    /// Stage numbers that get cones; ConeInterval holds the seconds between cones at the same
    /// index.
    /// </summary>
    public int[] ConeSpawnStages;
    public float[] ConeInterval;
    public bool ConeSpawn;
    public GameObject ConeTimer;
    /// <summary>
    /// Index into ConeInterval chosen in Start.
    /// </summary>
    private int ConeSpawnCurrentIndex;
    private float cdCone;

    //Poop spawn
    public GameObject PoopObj;
    /// <summary>
    /// Same pairing as the cone arrays, for poops.
    /// </summary>
    public int[] PoopSpawnStages;
    public float[] PoopInterval;
    public bool PoopSpawn;
    public GameObject PoopTimer;
    private int PoopSpawnCurrentIndex;
    private float cdPoop;

    // Start is called before the first frame update
    void Start()
    {
        // Instance is set before anything else here. vx is the x of the spawn edge (tiles along x
        // minus the shift), and vz is the number of rows, so a random row runs from 0 to vz-1.
        Instance = this;
        tcscr = GameObject.Find("GameMaster").GetComponent<TileCreate>();
        vx = tcscr.XTileSize - tcscr.Xshift;
        vz = tcscr.ZTileSize;

        // cd is read from whatever SecondsToSpawn holds at this point, because CheckStageNumber
        // below replaces the array only afterwards. An empty SecondsToSpawn throws here when
        // IfRandomSpawn is false.
        if(IfRandomSpawn == true){
            cd = InitialSpawn;    
        }else{
            cd = SecondsToSpawn[0];
        }

        SpawnedAll = false;
        TimerSpawnedAll = false;
        StartSpawnedAllTimer = false;
        ArrayX = 0;


        // Endless mode builds its arrays at the end of Start instead, after the End lists exist,
        // since EndlessModeCheckStageNumber reads them by name.
        if(MasterScript.Instance.EndlessMode == false){
            CheckStageNumber();
        }

        ConeSpawn = false;
        // The loop keeps the last matching index. When nothing matches, ConeSpawn stays false and
        // the index keeps its earlier value (0 on first run), so ConeInterval still needs at least
        // one entry.
        for(int i = 0;i <ConeSpawnStages.Length;i++){
            if(ConeSpawnStages[i] == MasterScript.Instance.CurrentStageNumber){
                ConeSpawn = true;
                ConeSpawnCurrentIndex = i;
            }
        }

        // An interval of 0 would fire the first cone in the first frame, so 2 seconds is used
        // instead. Later cones reload ConeInterval without this check.
        if(ConeInterval[ConeSpawnCurrentIndex] == 0){
            cdCone = 2;
        }else{
            cdCone = ConeInterval[ConeSpawnCurrentIndex];
        }

        PoopSpawn = false;
        // Same matching as for cones, against PoopSpawnStages and PoopInterval.
        for(int i = 0;i <PoopSpawnStages.Length;i++){
            if(PoopSpawnStages[i] == MasterScript.Instance.CurrentStageNumber){
                PoopSpawn = true;
                PoopSpawnCurrentIndex = i;
            }
        }

        if(PoopInterval[PoopSpawnCurrentIndex] == 0){
            cdPoop = 2;
        }else{
            cdPoop = PoopInterval[PoopSpawnCurrentIndex];
        }

        // Endless mode turns on both obstacles whatever the stage match found, using the interval
        // at the last matched index or at 0.
        if(MasterScript.Instance.EndlessMode == true){
            ConeSpawn = true;
            PoopSpawn = true;
        }

        // Random.Range with int bounds excludes the upper bound, so the boss type is 13 to 18 and
        // EnemyObj needs at least 19 entries. The boss appears after 3 seconds on row 5, with no
        // extra waves since its delay list is empty.
        EndBossEnemyList = new int[]{
            Random.Range(13,19)};
        EndBossSecondsToSpawn = new float[]{
            3};
        EndBossSpawnRowNumber = new int[]{
            5};
        EndBossWaveDelay = new float[]{};

        // One spawn time in seconds per enemy slot. No End list may be longer than this array,
        // because Wave reads SecondsToSpawn at each enemy index.
        EndGeneralSecondsToSpawn = new float[]{
            3,4,5,6,5,7,9,12,15,18,21,24,25,26,27,30,35,38,39,42,45,46,47,48,51,54,57,60,61,62,63,64,67,70,73,76,79,80,81,82};
        EndGeneralWaveDelay = new float[]{};
        // A single extra wave, used once a formation is sped up.
        EndGeneralWaveDelayTwoWaves = new float[]{3};
        // Each End list holds enemy type indexes into EnemyObj for one endless formation, and
        // repeated values set how many of that type appear. They are rebuilt on every Start.
        End1EnemyList = new int[]{
            1,1,1,1,2,3,4,4,5,6,7,8,8,8,8,9,10,11,11,12};
        End2EnemyList = new int[]{
            1,1,1,1,1,1,2,2,2,2,3,3,3,3,3,4,4,4,4,4};
        End3EnemyList = new int[]{
            1,1,1,1,5,5,5,5,8,8,8,8,8,8,8,8,9,9,9,9};
        End4EnemyList = new int[]{
            3,3,3,3,6,6,6,6,6,6,6,6,11,11,11,11,12,12,12,12};
        End5EnemyList = new int[]{
            1,1,1,1,1,1,1,1,1,1,8,8,8,8,8,11,11,11,11,11,11,11,11,11,11,12,12,12,12,12};
        End6EnemyList = new int[]{
            1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,6,6,6,6,6,6,6,6,6,6,6,6,6,6};
        End7EnemyList = new int[]{
            1,1,1,1,1,1,7,7,9,9,9,9,9,9,10,10,10,10,10,10};
        End8EnemyList = new int[]{
            6,6,6,6,6,6,3,3,3,3,4,4,4,4,4,4,7,7,7,7,7,7};
        End9EnemyList = new int[]{
            1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1};
        End10EnemyList = new int[]{
            1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8};
        End11EnemyList = new int[]{
            1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,11,11,11,11,11,11,11,11,11,11};
        End12EnemyList = new int[]{
            2,2,2,2,2,2,2,2,6,6,6,6,7,7,7,7};
        End13EnemyList = new int[]{
            4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,6,6,6,6};
        End14EnemyList = new int[]{
            1,1,1,1,1,1,1,1,1,1,5,5,5,5,5,5};
        End15EnemyList = new int[]{
            8,8,8,8,8,8,8,8,8,8,10,10,10,10,10,10,10,10,10,10};
        End16EnemyList = new int[]{
            1,1,2,2,3,3,4,4,5,5,6,6,7,7,8,8,9,9};
        End17EnemyList = new int[]{
            4,4,5,5,6,6,7,7,8,8,9,9,10,10,11,11,12,12};
        End18EnemyList = new int[]{
            1,1,1,1,2,2,3,3,4,4,6,6,8,8,10,10,11,11,11,11,12,12};
        End19EnemyList = new int[]{
            2,2,2,2,2,2,9,9,9,9,9,9,9,9,9,9};
        End20EnemyList = new int[]{
            7,7,7,7,7,7,7,7,7,7,10,10,10,10,10,10};
        End21EnemyList = new int[]{
            7,7,7,7,7,7,7,7,12,12,12,12,12,12,12,12,12,12};
        End22EnemyList = new int[]{
            7,7,7,7,7,7,10,10,10,10,12,12,12,12,12,12};

        // Must equal the number of End lists, since EndlessModeCheckStageNumber draws a number
        // from 1 to this value and looks up "End" + n + "EnemyList" by name.
        EndlessFormationNumber = 22;

        Debug.Log("Loaded Endless Enemy List");

        // Runs last so that the End lists and boss arrays above are ready.
        if(MasterScript.Instance.EndlessMode == true){
            EndlessModeCheckStageNumber();
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle in place. For i from the length down to 2, a slot j from 0 to i-1 (int
    /// Random.Range excludes the top) swaps with slot i-1, so every order is equally likely. Arrays
    /// of length 0 or 1 are left unchanged, and the caller's own array is the one reordered.
    /// </summary>
    public void Shuffle(int[] input_array) { 
        for (int i = input_array.Length; i > 1; i--) { 
            int j = Random.Range(0, i);

            int temp = input_array[j];
            input_array[j] = input_array[i - 1];
            input_array[i - 1] = temp; 
        } 
    }

    /// <summary>
    /// Points the five working fields at the current stage's arrays by building each field name
    /// from the stage number; stage 1001, for example, reads ST1001EnemyList. A stage with no such
    /// field makes GetField return null, and the chained GetValue call then throws. Renaming any ST
    /// field breaks this lookup without a compile error.
    /// </summary>
    public void CheckStageNumber()
    {
        EnemyList = GetType().GetField("ST" + MasterScript.Instance.CurrentStageNumber.ToString() + "EnemyList").
                          GetValue(this) as int[];
        SpawnEnemyLevel = GetType().GetField("ST" + MasterScript.Instance.CurrentStageNumber.ToString() + "SpawnEnemyLevel").
                          GetValue(this) as int[];
        SecondsToSpawn  = GetType().GetField("ST" + MasterScript.Instance.CurrentStageNumber.ToString() + "SecondsToSpawn").
                          GetValue(this) as float[];
        SpawnRowNumber = GetType().GetField("ST" + MasterScript.Instance.CurrentStageNumber.ToString() + "SpawnRowNumber").
        GetValue(this) as int[];

        WaveDelay = GetType().GetField("ST" + MasterScript.Instance.CurrentStageNumber.ToString() + "WaveDelay").
                          GetValue(this) as float[];
    }

    /// <summary>
    /// Builds one endless round. Each call adds one to RoundsAfterBoss, picks a formation from 1 to
    /// EndlessFormationNumber, shuffles it, and gives every enemy the same level and a random row.
    /// </summary>
    public void EndlessModeCheckStageNumber(){
        RoundsAfterBoss += 1;
        randomNum = Random.Range(1,EndlessFormationNumber + 1);
        // GetValue returns the stored End array itself, so Shuffle reorders that End list too, and
        // a later round that picks it starts from the shuffled order.
        TempEnemyList = GetType().GetField("End" + randomNum.ToString() + "EnemyList").
                          GetValue(this) as int[];
        Shuffle(TempEnemyList);
        EnemyList = TempEnemyList;
        
        // Every slot gets MasterScript's EndlessSpawnLevel, which the loop below overrides to 1
        // while EndlessLevel is under 1.
        SpawnEnemyLevel = new int[EnemyList.Length];
        for(int j = 0;j < SpawnEnemyLevel.Length;j++){
            SpawnEnemyLevel[j] = MasterScript.Instance.EndlessSpawnLevel;
        }

        if(MasterScript.Instance.EndlessLevel < 1){
            for(int i = 0;i < SpawnEnemyLevel.Length;i++){
               SpawnEnemyLevel[i] = 1;
            } 
        }
    
        // A copy, so the halving below leaves EndGeneralSecondsToSpawn as it is and each such round
        // turns 3 into 1.5.
        SecondsToSpawn = (float[])EndGeneralSecondsToSpawn.Clone();

        // Rows run from 1 to 10; Wave subtracts 1 to get a z index.
        SpawnRowNumber = new int[EnemyList.Length];
        for(int k = 0;k < EnemyList.Length;k++){
            SpawnRowNumber[k] = Random.Range(1,11);
        }

        WaveDelay = EndGeneralWaveDelay;
        // Boss rounds fall on EndlessLevel 4, 7, 10 and so on, since (4+2)%3 is 0. Level 1 also
        // passes the modulo test but fails the second check. The boss arrays replace all four
        // working arrays, and RoundsAfterBoss goes back to 0.
        if((MasterScript.Instance.EndlessLevel+2) % 3 == 0 && MasterScript.Instance.EndlessLevel > 1){
            EndBossEnemyList = new int[]{
            Random.Range(13,19)};
            EnemyList = EndBossEnemyList;

            SecondsToSpawn = EndBossSecondsToSpawn;

            SpawnRowNumber = EndBossSpawnRowNumber;

            WaveDelay = EndBossWaveDelay;

            StageWin.Instance.IsEndlessBossRound = true;

            RoundsAfterBoss = 0;
        }

        // A boss round resets the count to 0, so the next call makes it 1 and the one after makes
        // it 2. That makes the second round after a boss the first halved one. A boss round itself
        // has 0 here, so the boss timing is never halved.
        if(RoundsAfterBoss >= 2 && MasterScript.Instance.EndlessLevel > 2){
            for(int j = 0;j < SecondsToSpawn.Length;j++){
                SecondsToSpawn[j] *= 0.5f;
            }

            WaveDelay = EndGeneralWaveDelayTwoWaves;
        }
    }

    /// <summary>
    /// Reloads only the first countdown; ArrayX, WaveCount and the flags keep their values.
    /// </summary>
    public void ReStart(){
        if(IfRandomSpawn == true){
            cd = InitialSpawn;    
        }else{
            cd = SecondsToSpawn[0];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Random mode counts cd down by frame time, then spawns one random prefab at the spawn
        // edge and reloads cd from RandomSpawnCooldown. Wave mode is skipped entirely while
        // IfRandomSpawn is true.
        if(IfRandomSpawn == true){
            if(cd > 0){
                cd -= Time.deltaTime;
            } else if(IfRandomSpawn == true){
                randomEnemy = Random.Range(0,RandomEnemyList.Length);
                randomZ = Random.Range(0,vz);
                zfloat = randomZ;
                vy = RandomEnemyList[randomEnemy].transform.localScale.y;
                // x sits half a tile inside vx, y at the prefab's scale height, and z in the
                // middle of the chosen row, shifted by Zshift; row 3 with Zshift 0 gives z 3.5.
                Vector3 SpawnPos = new Vector3(vx-0.5f,vy,zfloat+0.5f-tcscr.Zshift);
                GameObject Enemy = Instantiate(RandomEnemyList[randomEnemy],SpawnPos, Quaternion.identity);
                // The health canvas starts at the screen position of a point HpBarHeight above the
                // enemy, then follows the enemy's transform once StartFollow is set.
                GameObject MyHealthCanvas = Instantiate(healthCanvas, Camera.main.WorldToScreenPoint(new Vector3(SpawnPos.x,SpawnPos.y + Enemy.GetComponent<EnemyStats>().HpBarHeight,SpawnPos.z)), Quaternion.identity);
            
                EnemyStats es = Enemy.GetComponent<EnemyStats>();
                // Random spawns always use the first level entry, so SpawnEnemyLevel must not be
                // empty in this mode.
                es.EnemyLevel = SpawnEnemyLevel[0];
                es.updateStats();
                MyHealthCanvas.GetComponent<HealthCanvas>().parentTransform = Enemy.transform;
                MyHealthCanvas.GetComponent<HealthCanvas>().StartFollow = true;
                cd = RandomSpawnCooldown;
            }
        } 
        //Wave system
        else if(MasterScript.Instance.EndlessMode == true && ArrayX < EnemyList.Length && StageWin.Instance.OnEndlessWin == false){
            // While WaveCount is 0, Wave runs once every frame until ArrayX reaches the end of
            // EnemyList. All timers of the first wave are therefore made within a few frames, each
            // carrying its own delay from SecondsToSpawn. In endless mode this branch also stops
            // once StageWin reports an endless win.
            if(WaveCount == 0){
                Wave();
            }
            // With WaveCount at 0 this test always holds, so once RunWave is set a single frame
            // can call Wave twice and create two timers.
            if(WaveCount <= WaveDelay.Length && RunWave == true){
                Wave();
            }
        }
        else if(MasterScript.Instance.EndlessMode == false && ArrayX < EnemyList.Length){
            if(WaveCount == 0){
                Wave();
            }
            if(WaveCount <= WaveDelay.Length && RunWave == true){
                Wave();
            }
        }

        // WaveTimer only counts down while RunWaveTimer is set; this script never changes
        // WaveCount or RunWaveTimer.
        if(RunWaveTimer == true && WaveCount <= WaveDelay.Length){
            WaveTimer();
        }



        //Cone Spawn
        if(ConeSpawn == true){
            // When the cone countdown reaches zero, a cone is placed on a random row 2.5 to 7.5
            // tiles in from the spawn edge, unless an obstacle is already there.
            if(cdCone > 0){
                cdCone -= Time.deltaTime;
            } else {
                
                randomZ = Random.Range(0,vz);
                zfloat = randomZ;
                vy = ConeObj.transform.localScale.y;
                float randomXpos = Random.Range(1,7);
                // randomXpos is a whole number from 1 to 6; with vx 10 and randomXpos 3, the cone
                // lands at x 5.5, centred on a tile.
                Vector3 SpawnPos = new Vector3(vx-0.5f-1-randomXpos,0,zfloat+0.5f-tcscr.Zshift);
                // The probe starts one unit below the floor and casts 2 units upward, so anything
                // tagged Poop or Cone between y -1 and 1 blocks the spot.
                Vector3 CheckSpawnPos = new Vector3(vx-0.5f-1-randomXpos,-1,zfloat+0.5f-tcscr.Zshift);

                RaycastHit hit;
                hit = new RaycastHit();
                bool hassomething = Physics.Raycast(CheckSpawnPos,Vector3.up,out hit, 2f);
                bool blocked = false;
                if (hassomething) {
                    if (hit.transform.tag == "Poop" || hit.transform.tag == "Cone") {
                        // A blocked spot retries after 0.1 seconds at a new random position
                        // instead of waiting a full interval.
                        cdCone = 0.1f;
                        blocked = true;
                    }
                }

                if (blocked == false) {
                    // Cones are tipped -90 degrees on x and given a 15 second
                    // ObjectDestructionTimer. The countdown clock is a UI object under
                    // HealthBarHolder, placed 1.4 units above the cone on screen, and
                    // startCountdown is set only after the clock and its text are linked.
                    GameObject Cone = Instantiate(ConeObj, SpawnPos, Quaternion.Euler(new Vector3(-90,0,0)));
                    Cone.GetComponent<ObjectDestructionTimer>().duration = 15;
                    GameObject TimerClock = Instantiate(ConeTimer, Camera.main.WorldToScreenPoint(new Vector3(SpawnPos.x,SpawnPos.y + 1.4f,SpawnPos.z)), Quaternion.identity,HealthBarHolder.transform);
                    Cone.GetComponent<ObjectDestructionTimer>().ObsTimer = TimerClock;
                    Cone.GetComponent<ObjectDestructionTimer>().timerText = TimerClock.GetComponentInChildren<Text>();
                    Cone.GetComponent<ObjectDestructionTimer>().startCountdown = true;
                    // The next cone waits the stage's interval, without the zero check used in
                    // Start.
                    cdCone = ConeInterval[ConeSpawnCurrentIndex];
                }
            }
        }

        //POOP SPAWN
        if(PoopSpawn == true){
            // Poops use the same placement and probe as cones, but with zero rotation.
            if(cdPoop > 0){
                cdPoop -= Time.deltaTime;
            } else {
                
                randomZ = Random.Range(0,vz);
                zfloat = randomZ;
                vy = PoopObj.transform.localScale.y;
                float randomXpos = Random.Range(1,7);
                Vector3 SpawnPos = new Vector3(vx-0.5f-1-randomXpos,0,zfloat+0.5f-tcscr.Zshift);
                Vector3 CheckSpawnPos = new Vector3(vx-0.5f-1-randomXpos,-1,zfloat+0.5f-tcscr.Zshift);

                RaycastHit hit;
                hit = new RaycastHit();
                bool hassomething = Physics.Raycast(CheckSpawnPos,Vector3.up,out hit, 2f);
                if (hassomething) {
                    if (hit.transform.tag == "Poop" || hit.transform.tag == "Cone") {
                        cdPoop = 0.1f;
                        // Returning ends this frame's Update; since the poop block is the last
                        // step, nothing else is skipped.
                        return;
                    }
                }

                GameObject Poop = Instantiate(PoopObj, SpawnPos, Quaternion.Euler(new Vector3(0,0,0)));
                Poop.GetComponent<ObjectDestructionTimer>().duration = 15;
                GameObject TimerClock = Instantiate(PoopTimer, Camera.main.WorldToScreenPoint(new Vector3(SpawnPos.x,SpawnPos.y + 1.4f,SpawnPos.z)), Quaternion.identity,HealthBarHolder.transform);
                Poop.GetComponent<ObjectDestructionTimer>().ObsTimer = TimerClock;
                Poop.GetComponent<ObjectDestructionTimer>().timerText = TimerClock.GetComponentInChildren<Text>();
                Poop.GetComponent<ObjectDestructionTimer>().startCountdown = true;
                cdPoop = PoopInterval[PoopSpawnCurrentIndex];
            }
        }
    }

    /// <summary>
    /// Creates one SpawnTimerScript object for the enemy at ArrayX, hands it the delay, row, level,
    /// prefab and grid data from the parallel arrays, then advances ArrayX. No enemy is
    /// instantiated here. EnemyObj is indexed by the EnemyList value, so a list entry of 8 hands
    /// over EnemyObj[8].
    /// </summary>
    public void Wave(){
        if(ArrayX < EnemyList.Length){
            //SPAWNS ALL CURRENT WAVE ENEMIES AT ONCE WITH EACH ENEMY OFF SET BY TIMERS
            GameObject[] TimerObj = new GameObject[EnemyList.Length];
            cdlist = new float[EnemyList.Length];
            cdlist[ArrayX] = SecondsToSpawn[ArrayX];
            // Row numbers count from 1 while z counts from 0, so row 5 becomes z 4.
            zfloat = SpawnRowNumber[ArrayX] - 1;
            vy = 0;
            TimerObj[ArrayX] = Instantiate(timer);
            TimerObj[ArrayX].transform.SetParent(timerMaster.transform);
            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().cd = cdlist[ArrayX];
            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().zfloat = zfloat;
            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().vx = vx;
            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().vy = vy;

            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().SpawnEnemyLevel = SpawnEnemyLevel[ArrayX];
            
            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().EnemyObj = EnemyObj[EnemyList[ArrayX]];
            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().healthCanvas = healthCanvas;
            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().tcscr = tcscr;
            TimerObj[ArrayX].GetComponent<SpawnTimerScript>().hasUpdatedData = true;
            // Only the final entry of the list is marked lastSpawn.
            if(ArrayX == EnemyList.Length-1){
                TimerObj[ArrayX].GetComponent<SpawnTimerScript>().lastSpawn = true;
            }
        }
        ArrayX ++;
        // After the last timer is made, cd holds that enemy's delay, which SpawnAllTrigger waits
        // out. The coroutine starts only once WaveCount has reached the length of WaveDelay, and
        // only while TimerSpawnedAll is still false.
        if(ArrayX == EnemyList.Length){
            StartSpawnedAllTimer = true;
            cd = cdlist[ArrayX-1];
            if(TimerSpawnedAll == false && WaveCount >= WaveDelay.Length){
                StartCoroutine(SpawnAllTrigger());
            }
        }
    }

    /// <summary>
    /// Counts Wavecd down by frame time and sets RunWave once it reaches 0 or below. Nothing in
    /// this script clears RunWave again.
    /// </summary>
    public void WaveTimer(){
        if(Wavecd > 0){
            Wavecd -= Time.deltaTime;
        } else {
            RunWave = true;
        }
    }

    public void StopSpawnAllTrigger()
    {
        StopCoroutine(SpawnAllTrigger());
    }

    /// <summary>
    /// Sets TimerSpawnedAll first, which stops Wave from starting another copy. It then waits cd
    /// seconds, but only when all timers exist and no waves remain.
    /// </summary>
    IEnumerator SpawnAllTrigger() // Use this for trigger spawning
    {
        TimerSpawnedAll = true;
        if(StartSpawnedAllTimer == true && WaveCount >= WaveDelay.Length){
            yield return new WaitForSeconds (cd);
            StopCoroutine(SpawnAllTrigger());
        }
    }
}
