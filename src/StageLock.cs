/*
 * Keeps the player's unlock and progress flags in PlayerPrefs and moves the whole game state into
 * and out of a serializable SaveStat. On Start it creates any missing PlayerPrefs keys for stages,
 * boss stages, characters and buddies, and in scene build index 0 it disables or hides the
 * matching menu buttons. Saving takes two steps. SaveProgress1 copies PlayerPrefs and the
 * singleton components' values into the static LocalSaveStat, and then Save2Local or SaveToBytes
 * serializes it. Loading runs the other way: a SaveStat is read back through the restricting
 * SaveStatBinder and held in LocalSaveStat, and LoadProgress2 pushes it into PlayerPrefs and the
 * singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class StageLock : MonoBehaviour
{
	/// <summary>
	/// Size of the progress grid, worlds by stages. The instance arrays below are sized from these
	/// statics when the component is constructed, so changing the statics later does not resize
	/// arrays that already exist.
	/// </summary>
	public static int worlds = 2;
	public static int stages = 42;

	/// <summary>
	/// Number of character slots. PlayerPrefs keys run from Character1 to CharaNumber, and array
	/// index is slot minus one, so Character3 maps to charaLock[2].
	/// </summary>
	public static int CharaNumber = 12;
	public static int BuddyNumber = 12;

	public string[] CharacterNames;
	public string[] BuddyNames;
	public Sprite[] AllyIcons;

	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static StageLock Instance;
	
	/// <summary>
	/// progress[w-1, s-1] mirrors the PlayerPrefs key "w.s". For example, world 1 stage 5 is key
	/// "1.5" and cell progress[0,4].
	/// </summary>
	public int[,] progress = new int[StageLock.worlds,StageLock.stages];

	/// <summary>
	/// Reassigned by GameObject.Find at the start of each Lock method when the active scene is
	/// build index 0.
	/// </summary>
	public GameObject SceneMgr;
	
	public GameObject CharaScroll;
	public GameObject CharaSelectScroll; //Selection Menu
	
	public GameObject Buddy1SelectScroll;
	public GameObject Buddy2SelectScroll;
	/// <summary>
	/// Cached copies of the Character, Buddy and CharacterPurchaseEnable flags, refreshed by
	/// SaveProgress1 and LoadProgress2.
	/// </summary>
	public int[] charaLock = new int[CharaNumber];
	public int[] buddyLock = new int[BuddyNumber];

	public int[] charaPurchase = new int[CharaNumber];
	
	/// <summary>
	/// Paired by index with StagesNumberReplacement. Start reassigns both arrays with these same
	/// values, so the code's values replace whatever Unity serialized into the fields.
	/// </summary>
	public string[] StagesNumberBeforeBoss = new string[8] {"10", "12", "15", "20", "25", "30", "35", "40"};
	/// <summary>
	/// Suffixes of the boss-stage PlayerPrefs keys, always under world 1. Entry 0 gives key
	/// "1.1001" and button "Button1.1001". The array's length drives the boss loops in LockStages,
	/// SaveProgress1 and the boss key lookup in LoadProgress2.
	/// </summary>
	public string[] StagesNumberReplacement = new string[8] {"1001", "1111", "1501", "2001", "2501", "3001", "3501", "4001"};

	/// <summary>
	/// Start replaces this seven-entry array with an eight-entry one.
	/// </summary>
	public int[] StagesUnlockNumber = new int[7] {12, 10, 1, 2, 4, 6, 5};
	public float[] CharacterStardustCost = new float[12] {400, 550, 200, 700, 1200, 950, 200, 200, 200, 300, 0, 200};
	
	private GameObject buttons;
	private string buttonName;

	/// <summary>
	/// Scratch loop values shared by several methods. After a call they hold only the last indices
	/// visited.
	/// </summary>
	private int worldIndex;
	private int stageIndex;
	
	[HideInInspector]
	public bool IsSaveToLocal = false;

	
	public static int BossStageArrayLength = 8;
	/// <summary>
	/// progressBoss[0, b] mirrors the key "1." plus StagesNumberReplacement[b]. Only row 0 is
	/// written in this class.
	/// </summary>
	public int[,] progressBoss = new int[StageLock.worlds, StageLock.BossStageArrayLength]; //8 is the number of boss stages
	
	/// <summary>
	/// The working save record: SaveProgress1 fills it, Save2Local and SaveToBytes serialize it,
	/// and LoadProgress2 reads it. LoadProgressLocal replaces it with the record read from disk.
	/// </summary>
	public static SaveStat LocalSaveStat = new SaveStat();
	
	/// <summary>
	/// LoadProgress2 treats a save as non-empty only when one of these two has A11Exp above zero.
	/// LoadProgressLocal assigns LocalSaveStat1.
	/// </summary>
	public static SaveStat LocalSaveStat0 = new SaveStat();
	public static SaveStat LocalSaveStat1 = new SaveStat();
	
	/// <summary>
	/// Registers the singleton, reassigns the code-defined tables, then runs the three lock passes
	/// in order. The lock passes depend on those tables, StagesNumberReplacement in particular, so
	/// the tables are set first.
	/// </summary>
	void Start ()
	{
		Instance = this;
		
		StagesNumberBeforeBoss = new string[8] {"10", "12", "15", "20", "25", "30", "35", "40"};
		StagesNumberReplacement = new string[8] {"1001", "1111", "1501", "2001", "2501", "3001", "3501", "4001"};
		StagesUnlockNumber = new int[8] {12, 0, 10, 1, 2, 4, 6, 5};
		CharacterStardustCost = new float[12] {400, 550, 200, 700, 1200, 950, 200, 200, 200, 300, 0, 200};
		
		LockStages();
		LockChara();
		LockBuddy();
		
	}

	
	/// <summary>
	/// In scene 0 it writes 0 to every missing "w.s" key for all worlds and stages, and to every
	/// missing world-1 boss key. It also makes the matching Canvas2 buttons non-interactable when
	/// they exist. Normal stage buttons are disabled whether or not their key already existed. Boss
	/// buttons are disabled only when their key was just created.
	/// </summary>
	public void LockStages ()
	{
		if (SceneManager.GetActiveScene().buildIndex == 0) {
				
			// Looked up by name on every call. If the SceneManager object or its Canvas2 child is
			// absent, dereferencing the result throws before any key is written.
			SceneMgr = GameObject.Find("SceneManager");

			for (int i = 1; i <= worlds; i++) {
				for (int b = 1; b <= stages; b++) {
					worldIndex = i;
					stageIndex = b;

					if (PlayerPrefs.HasKey(worldIndex.ToString() + "." + stageIndex.ToString()) == false) {
						PlayerPrefs.SetInt(worldIndex.ToString() + "." + stageIndex.ToString(), 0);
						// The null check lets a stage with no button under Canvas2 through, so its
						// key is still created.
						if (Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + stageIndex) != null) {
							Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + stageIndex).gameObject.GetComponent<Button>().interactable = false;
						}
					} else {
						if (Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + stageIndex) != null) {
							Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + stageIndex).gameObject.GetComponent<Button>().interactable = false;
						}
					}
				}
			}
			
			// Boss keys exist only for world 1. With the eight suffixes this adds keys from
			// "1.1001" to "1.4001".
			for (int b = 0; b < StagesNumberReplacement.Length; b++) {
				
				worldIndex = 1;
				if (PlayerPrefs.HasKey(worldIndex.ToString() + "." + StagesNumberReplacement[b]) == false)
				{
					PlayerPrefs.SetInt(worldIndex.ToString() + "." + StagesNumberReplacement[b], 0);
					if (Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + StagesNumberReplacement[b]) != null){
						Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + StagesNumberReplacement[b]).gameObject.GetComponent<Button>().interactable = false;
					}
				}
			}
		}
		
		// Runs in every scene, so key "1.1" is 1 after each call even if it held 0 before.
		PlayerPrefs.SetInt("1.1", 1);
		
	}
	
	
	/// <summary>
	/// In scene 0 it caches the character scroll content and the selection-panel content. For each
	/// slot with no Character key yet, it stores 0 and disables and hides that slot's Char button
	/// in both lists. Slots whose key already exists keep their current button state. Missing
	/// CharacterPurchaseEnable keys are set to 0 independently.
	/// </summary>
	public void LockChara ()
	{
		if (SceneManager.GetActiveScene().buildIndex == 0) {
			
			SceneMgr = GameObject.Find("SceneManager");
			CharaScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("Scroll View").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;
			CharaSelectScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("SelectionPanel").gameObject.transform.Find("Scroll View1").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;
			
			for (int b = 1; b <= StageLock.CharaNumber; b++)
			{
				if (PlayerPrefs.HasKey("Character" + b.ToString()) == false) {
					PlayerPrefs.SetInt("Character" + b.ToString(), 0);
					
					// Transform.Find returns null for a missing child, and .gameObject then
					// throws. Every slot from 1 to CharaNumber therefore needs a Char child in
					// both lists.
					GameObject AllyA = CharaScroll.transform.Find("Char" + b.ToString()).gameObject;
					AllyA.GetComponent<Button>().interactable = false;
					AllyA.SetActive (false);
					
					GameObject AllyS = CharaSelectScroll.transform.Find("Char" + b.ToString()).gameObject;
					AllyS.GetComponent<Button>().interactable = false;
					AllyS.SetActive (false);
				}
				
				if (PlayerPrefs.HasKey ("CharacterPurchaseEnable" + b.ToString()) == false) 
				{
					PlayerPrefs.SetInt("CharacterPurchaseEnable" + b.ToString(), 0);
				}
			}
		}

		// Forced to 1 on every call and in every scene, so slot 11 reads as unlocked afterwards.
		PlayerPrefs.SetInt("Character11", 1);
		
	}
	
	
	/// <summary>
	/// Writes 1 to Character{charaNumber} when the number is at most CharaNumber; UnlockChara(3)
	/// sets "Character3" to 1. A larger number writes nothing but still triggers CheckStageLock's
	/// refresh in scene 0.
	/// </summary>
	public void UnlockChara (int charaNumber)
	{
		if (charaNumber <= StageLock.CharaNumber) {
			PlayerPrefs.SetInt("Character" + charaNumber, 1);
		}
		
		if (SceneManager.GetActiveScene().buildIndex == 0) {
			CheckStageLock.Instance.CheckLock();
		}
		
	}
	
	
	
	/// <summary>
	/// Buddy version of LockChara, run in scene 0 only. For each missing Buddy key it stores 0 and
	/// disables that Buddy button in the character scroll, and it disables and hides the copies in
	/// the two buddy selection lists. The loop is bounded by CharaNumber.
	/// </summary>
	public void LockBuddy ()
	{
		if (SceneManager.GetActiveScene().buildIndex == 0) {
			
			SceneMgr = GameObject.Find("SceneManager");
			CharaScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("Scroll View").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;
			Buddy1SelectScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("SelectionPanel").gameObject.transform.Find("Scroll View2").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;
			Buddy2SelectScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("SelectionPanel").gameObject.transform.Find("Scroll View3").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;
			
			for (int b = 1; b <= StageLock.CharaNumber; b++)
			{
				if (PlayerPrefs.HasKey("Buddy" + b.ToString()) == false) {
					PlayerPrefs.SetInt("Buddy"+ b.ToString(), 0);
						
						// In the character scroll the button stays visible but non-interactable,
						// unlike the two selection lists, where it is also deactivated.
						CharaScroll.transform.Find("Buddy" + b.ToString()).gameObject.GetComponent<Button>().interactable  = false;
						Buddy1SelectScroll.transform.Find("Buddy" + b.ToString()).gameObject.GetComponent<Button>().interactable = false;
						Buddy1SelectScroll.transform.Find("Buddy" + b.ToString()).gameObject.SetActive(false);
						Buddy2SelectScroll.transform.Find("Buddy" + b.ToString()).gameObject.GetComponent<Button>().interactable = false;
						Buddy2SelectScroll.transform.Find("Buddy" + b.ToString()).gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Same rule as UnlockChara, for Buddy keys: numbers above CharaNumber skip the write, and the
	/// refresh runs only in scene 0.
	/// </summary>
	public void UnlockBuddy (int charaNumber)
	{
		if (charaNumber <= StageLock.CharaNumber) {
			PlayerPrefs.SetInt("Buddy" + charaNumber, 1);
		}
		if (SceneManager.GetActiveScene().buildIndex == 0) {
			CheckStageLock.Instance.CheckLock();
		}
		
	}
	
	/// <summary>
	/// Serializes the static LocalSaveStat with BinaryFormatter into a new byte array. ToArray is
	/// read after the using block has closed the stream, and a closed MemoryStream still returns
	/// its contents.
	/// </summary>
	public byte[] SaveToBytes(SaveStat data)
	{
		Debug.Log("Save to bytes START");
		MemoryStream streambuffer = new MemoryStream();
		using (streambuffer)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize(streambuffer, LocalSaveStat);
			streambuffer.Flush();
		}
		Debug.Log("Save to bytes FINISH");

		return streambuffer.ToArray();
	}
	
	/// <summary>
	/// Deserializes through SaveStatBinder, which throws SerializationException for any type
	/// outside its allowed set. The result is cast to T, so a T that does not match the stored root
	/// type throws InvalidCastException.
	/// </summary>
	public T LoadFromBytes<T>(byte[] data)
	{
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Binder = new SaveStatBinder();
		MemoryStream stream = new MemoryStream(data);

		return (T)formatter.Deserialize(stream);
	}

	public void SaveProgress ()
	{
		PlayGamesScript.Instance.SaveData ();
	}
	/// <summary>
	/// Snapshots the current game state into LocalSaveStat. Stage, boss, character, purchase and
	/// buddy flags are read from PlayerPrefs into both the instance arrays and fresh arrays on
	/// LocalSaveStat, and the rest is copied from singletons. For the file or bytes to hold current
	/// data, this must run before Save2Local or SaveToBytes. Every singleton it reads must already
	/// exist.
	/// </summary>
	public void SaveProgress1 ()
	{
		LocalSaveStat.SurvivalHighScore = MasterScript.Instance.SurvivalHighScore;
		LocalSaveStat.SurvivalScore_Prev = MasterScript.Instance.SurvivalScore_Prev;
		LocalSaveStat.SurvivalHighWave = MasterScript.Instance.SurvivalHighWave;
		
		// New arrays on each call keep the saved grid at the current worlds-by-stages size. Keys
		// that were never set read as 0 through GetInt.
		LocalSaveStat.progress = new int[StageLock.worlds,StageLock.stages];
		for (int i = 1; i <= StageLock.worlds; i++) {
			for (int b = 1; b <= StageLock.stages; b++) {
				worldIndex = i;
				stageIndex = b;

				progress[i-1,b-1] = PlayerPrefs.GetInt(worldIndex.ToString() + "." + stageIndex.ToString());
				
				LocalSaveStat.progress[i-1, b-1] = progress[i-1,b-1];
			}
		}
		
		
		// Only row 0, world 1, is filled. Other rows of the fresh array stay 0.
		LocalSaveStat.progressBoss = new int[StageLock.worlds, StageLock.BossStageArrayLength];
		for (int b = 0; b < StagesNumberReplacement.Length; b++) {

			worldIndex = 1;
			progressBoss[worldIndex - 1,b] = PlayerPrefs.GetInt(worldIndex.ToString() + "." + StagesNumberReplacement[b]);

			LocalSaveStat.progressBoss[0, b] = progressBoss[0, b];
		}
		

		LocalSaveStat.charaLock = new int[StageLock.CharaNumber];
		LocalSaveStat.charaPurchase = new int[StageLock.CharaNumber];

		for (int a = 1; a <= StageLock.CharaNumber; a++) {
			charaLock[a-1] = PlayerPrefs.GetInt("Character" + a.ToString());
			LocalSaveStat.charaLock[a-1] = charaLock[a-1];
			charaPurchase[a-1] = PlayerPrefs.GetInt("CharacterPurchaseEnable" + a.ToString());
			LocalSaveStat.charaPurchase[a-1] = charaPurchase[a-1];
		}
		
		
		LocalSaveStat.buddyLock = new int[StageLock.BuddyNumber];
		
		for (int b = 1; b <= StageLock.BuddyNumber; b++) {
			buddyLock[b-1] = PlayerPrefs.GetInt("Buddy" + b.ToString());
			LocalSaveStat.buddyLock[b-1] = buddyLock[b-1];
		}
		
		
				LocalSaveStat.Buddy1Ele = PlayerState.Instance.Buddy1Ele;
				LocalSaveStat.Buddy2Ele = PlayerState.Instance.Buddy2Ele;
				LocalSaveStat.AllySelection1 = PlayerState.Instance.AllySelection1;
				LocalSaveStat.AllySelection2 = PlayerState.Instance.AllySelection2;
				LocalSaveStat.AllySelection3 = PlayerState.Instance.AllySelection3;
				
				
				// In endless mode the survival loadout overwrites the normal one assigned just
				// above, so the save holds whichever loadout is active.
				if (MasterScript.Instance.EndlessMode == true) {
					LocalSaveStat.Buddy1Ele = PlayerState.Instance.Buddy1Ele_Surv;
					LocalSaveStat.Buddy2Ele = PlayerState.Instance.Buddy2Ele_Surv;
					LocalSaveStat.AllySelection1 = PlayerState.Instance.AllySelection1_Surv;
					LocalSaveStat.AllySelection2 = PlayerState.Instance.AllySelection2_Surv;
					LocalSaveStat.AllySelection3 = PlayerState.Instance.AllySelection3_Surv;
				}
				
				LocalSaveStat.Money = Upgrades.Instance.Money;
				LocalSaveStat.Stardust = Upgrades.Instance.Stardust;
				LocalSaveStat.CoinHpSN = Upgrades.Instance.CoinHpSN;
				LocalSaveStat.CoinAtkSN = Upgrades.Instance.CoinAtkSN;
				LocalSaveStat.CoinSpdSN = Upgrades.Instance.CoinSpdSN;
				LocalSaveStat.CoinDefSN = Upgrades.Instance.CoinDefSN;
				LocalSaveStat.CoinRegenSN = Upgrades.Instance.CoinRegenSN;
				LocalSaveStat.StardustHpSN = Upgrades.Instance.StardustHpSN;
				LocalSaveStat.StardustAtkSN = Upgrades.Instance.StardustAtkSN;
				LocalSaveStat.StardustSpdSN = Upgrades.Instance.StardustSpdSN;
				LocalSaveStat.StardustDefSN = Upgrades.Instance.StardustDefSN;
				
				// Ally stat blocks are copied for 01, 02, 04, 05, 06, 10, 11 and 12. LoadProgress2
				// restores the same eight.
				LocalSaveStat.A01SNh = AllyStats01.Instance.SNh;
				LocalSaveStat.A01SNatk = AllyStats01.Instance.SNatk;
				LocalSaveStat.A01SNspd = AllyStats01.Instance.SNspd;
				LocalSaveStat.A01SNdex = AllyStats01.Instance.SNdex;
				LocalSaveStat.A01SNdef = AllyStats01.Instance.SNdef;
				LocalSaveStat.A01Exp = AllyStats01.Instance.Exp;
				LocalSaveStat.A01UsedPts = AllyStats01.Instance.UsedPts;
				
				LocalSaveStat.A02SNh = AllyStats02.Instance.SNh;
				LocalSaveStat.A02SNatk = AllyStats02.Instance.SNatk;
				LocalSaveStat.A02SNspd = AllyStats02.Instance.SNspd;
				LocalSaveStat.A02SNdex = AllyStats02.Instance.SNdex;
				LocalSaveStat.A02SNdef = AllyStats02.Instance.SNdef;
				LocalSaveStat.A02Exp = AllyStats02.Instance.Exp;
				LocalSaveStat.A02UsedPts = AllyStats02.Instance.UsedPts;

				LocalSaveStat.A04SNh = AllyStats04.Instance.SNh;
				LocalSaveStat.A04SNatk = AllyStats04.Instance.SNatk;
				LocalSaveStat.A04SNspd = AllyStats04.Instance.SNspd;
				LocalSaveStat.A04SNdex = AllyStats04.Instance.SNdex;
				LocalSaveStat.A04SNdef = AllyStats04.Instance.SNdef;
				LocalSaveStat.A04Exp = AllyStats04.Instance.Exp;
				LocalSaveStat.A04UsedPts = AllyStats04.Instance.UsedPts;
				
				LocalSaveStat.A05SNh = AllyStats05.Instance.SNh;
				LocalSaveStat.A05SNatk = AllyStats05.Instance.SNatk;
				LocalSaveStat.A05SNspd = AllyStats05.Instance.SNspd;
				LocalSaveStat.A05SNdex = AllyStats05.Instance.SNdex;
				LocalSaveStat.A05SNdef = AllyStats05.Instance.SNdef;
				LocalSaveStat.A05Exp = AllyStats05.Instance.Exp;
				LocalSaveStat.A05UsedPts = AllyStats05.Instance.UsedPts;
				
				LocalSaveStat.A06SNh = AllyStats06.Instance.SNh;
				LocalSaveStat.A06SNatk = AllyStats06.Instance.SNatk;
				LocalSaveStat.A06SNspd = AllyStats06.Instance.SNspd;
				LocalSaveStat.A06SNdex = AllyStats06.Instance.SNdex;
				LocalSaveStat.A06SNdef = AllyStats06.Instance.SNdef;
				LocalSaveStat.A06Exp = AllyStats06.Instance.Exp;
				LocalSaveStat.A06UsedPts = AllyStats06.Instance.UsedPts;
				
				LocalSaveStat.A10SNh = AllyStats10.Instance.SNh;
				LocalSaveStat.A10SNatk = AllyStats10.Instance.SNatk;
				LocalSaveStat.A10SNspd = AllyStats10.Instance.SNspd;
				LocalSaveStat.A10SNdex = AllyStats10.Instance.SNdex;
				LocalSaveStat.A10SNdef = AllyStats10.Instance.SNdef;
				LocalSaveStat.A10Exp = AllyStats10.Instance.Exp;
				LocalSaveStat.A10UsedPts = AllyStats10.Instance.UsedPts;
				
				LocalSaveStat.A11SNh = AllyStats11.Instance.SNh;
				LocalSaveStat.A11SNatk = AllyStats11.Instance.SNatk;
				LocalSaveStat.A11SNspd = AllyStats11.Instance.SNspd;
				LocalSaveStat.A11SNdex = AllyStats11.Instance.SNdex;
				LocalSaveStat.A11SNdef = AllyStats11.Instance.SNdef;
				LocalSaveStat.A11Exp = AllyStats11.Instance.Exp;
				LocalSaveStat.A11UsedPts = AllyStats11.Instance.UsedPts;
				
				LocalSaveStat.A12SNh = AllyStats12.Instance.SNh;
				LocalSaveStat.A12SNatk = AllyStats12.Instance.SNatk;
				LocalSaveStat.A12SNspd = AllyStats12.Instance.SNspd;
				LocalSaveStat.A12SNdex = AllyStats12.Instance.SNdex;
				LocalSaveStat.A12SNdef = AllyStats12.Instance.SNdef;
				LocalSaveStat.A12Exp = AllyStats12.Instance.Exp;
				LocalSaveStat.A12UsedPts = AllyStats12.Instance.UsedPts;
				
				LocalSaveStat.AutoSaveBool = MasterScript.Instance.AutosaveIsOn;
				LocalSaveStat.GraphicIsOn = MasterScript.Instance.GraphicIsOn;
				LocalSaveStat.IapBought = MasterScript.Instance.IapBought;
				
				LocalSaveStat.bCount01 = Upgrades.Instance.bCount01;
				LocalSaveStat.bCount02 = Upgrades.Instance.bCount02;
				LocalSaveStat.bCount03 = Upgrades.Instance.bCount03;
				LocalSaveStat.bCount04 = Upgrades.Instance.bCount04;
				LocalSaveStat.bCount05 = Upgrades.Instance.bCount05;
				LocalSaveStat.bCount06 = Upgrades.Instance.bCount06;
				LocalSaveStat.bCount07 = Upgrades.Instance.bCount07;
				LocalSaveStat.bCount08 = Upgrades.Instance.bCount08;
				LocalSaveStat.bCount09 = Upgrades.Instance.bCount09;
				LocalSaveStat.bCount10 = Upgrades.Instance.bCount10;
				LocalSaveStat.bCount11 = Upgrades.Instance.bCount11;
				LocalSaveStat.bCount12 = Upgrades.Instance.bCount12;
				
				LocalSaveStat.AirCount = Upgrades.Instance.AirCount;
				LocalSaveStat.EarthCount = Upgrades.Instance.EarthCount;
				LocalSaveStat.FireCount = Upgrades.Instance.FireCount;
				LocalSaveStat.WaterCount = Upgrades.Instance.WaterCount;
	}
	
	/// <summary>
	/// Writes LocalSaveStat to SaveProgress.dat under persistentDataPath, replacing any existing
	/// file. LoadProgressLocal reads the same path.
	/// </summary>
	public void Save2Local()
	{
		using (FileStream fileStream = File.Create(Application.persistentDataPath + "/SaveProgress.dat"))
		{
		   BinaryFormatter binaryFormatter = new BinaryFormatter();
		   binaryFormatter.Serialize(fileStream, StageLock.LocalSaveStat);
		}

		Debug.Log("Saved Progress to Local");
	}
	
	/// <summary>
	/// Updates only the autosave flag on LocalSaveStat. Nothing is written to disk here.
	/// </summary>
	public void SaveOptions ()
	{
		LocalSaveStat.AutoSaveBool = MasterScript.Instance.AutosaveIsOn;
	}
	
	
	/// <summary>
	/// Sets a default active ally (Instance11, selection 10) before asking PlayGamesScript to load.
	/// If no loaded data replaces it, the player keeps that ally. LoadProgressLocal uses the same
	/// defaults when no file exists.
	/// </summary>
	public void LoadProgress ()
	{
		PlayerState.Instance.AllyInst = PlayerState.CurrentAllyInst.Instance11;
		PlayerState.Instance.AllySelection1 = 10;
		PlayGamesScript.Instance.LoadData ();
	}
	
	

	
	/// <summary>
	/// Pushes LocalSaveStat into PlayerPrefs and the singletons. The three survival values are
	/// always copied. Everything else is applied only when LocalSaveStat0 or LocalSaveStat1 has
	/// A11Exp above zero; otherwise current state is left untouched.
	/// </summary>
	public void LoadProgress2 ()
	{
		MasterScript.Instance.SurvivalHighScore = LocalSaveStat.SurvivalHighScore;
		MasterScript.Instance.SurvivalScore_Prev = LocalSaveStat.SurvivalScore_Prev;
		MasterScript.Instance.SurvivalHighWave = LocalSaveStat.SurvivalHighWave;
		
		
		//Note: "LoadProgress" is 1st step loading, "LoadProgress2" is 2nd step loading (sets data from google/local)
		if (LocalSaveStat0.A11Exp > 0 || LocalSaveStat1.A11Exp > 0) //Check if the latest save(cloud or local) is empty or not
		{
		
			// Loop bounds come from the loaded array, and cell [w-1, s-1] goes back to key "w.s",
			// e.g. [1,2] to "2.3".
			for (int i = 1; i <= LocalSaveStat.progress.GetLength(0); i++) {
				for (int b = 1; b <= LocalSaveStat.progress.GetLength(1); b++) {
					worldIndex = i;
					stageIndex = b;
					progress[i-1, b-1] = LocalSaveStat.progress[i-1, b-1];
					PlayerPrefs.SetInt(worldIndex.ToString() + "." + stageIndex.ToString(), progress[i-1, b-1]);
				}
			}
			// Saved2nd gates the character and buddy arrays. When it is false those arrays are not
			// applied, and the flag is set true on LocalSaveStat, so the next save of this record
			// carries the flag alongside the arrays SaveProgress1 fills.
			if (LocalSaveStat.Saved2nd == true) {
				for (int i = 1; i <= StageLock.CharaNumber; i++) {
					charaLock[i-1] = LocalSaveStat.charaLock[i-1];
					PlayerPrefs.SetInt("Character" + i.ToString(), charaLock[i-1]);
				}
				for (int b = 1; b <= StageLock.BuddyNumber; b++) {
					buddyLock[b-1] = LocalSaveStat.buddyLock[b-1];
					PlayerPrefs.SetInt("Buddy" + b.ToString(), buddyLock[b-1]);
				}
			} else {
				LocalSaveStat.Saved2nd = true;
			}
			
			// Saved3rd works like Saved2nd, gating the purchase flags and the boss progress.
			if (LocalSaveStat.Saved3rd == true) {
				for (int i = 1; i <= StageLock.CharaNumber; i++) {
					charaPurchase[i-1] = LocalSaveStat.charaPurchase[i-1];
					PlayerPrefs.SetInt("CharacterPurchaseEnable" + i.ToString(), charaPurchase[i-1]);
				}
				// Boss values return to world-1 keys, with the suffix taken from
				// StagesNumberReplacement at the same index.
				for (int b = 0; b < LocalSaveStat.progressBoss.GetLength(1); b++) {				
					worldIndex = 1;
					progressBoss[worldIndex - 1,b] = LocalSaveStat.progressBoss[0,b];
					PlayerPrefs.SetInt(worldIndex.ToString() + "." + StagesNumberReplacement[b], progressBoss[0,b]);
				}
			} else {
				LocalSaveStat.Saved3rd = true;
			}
			
			// Set again after the restore so a loaded 0 cannot leave Character11 locked.
			PlayerPrefs.SetInt("Character11", 1);
			
			PlayerState.Instance.Buddy1Ele = LocalSaveStat.Buddy1Ele;
			PlayerState.Instance.Buddy2Ele = LocalSaveStat.Buddy2Ele;
			
			PlayerState.Instance.AllySelection1 = LocalSaveStat.AllySelection1;
			// The active ally is derived by casting the integer selection to CurrentAllyInst, so
			// the two stay in step.
			PlayerState.Instance.AllyInst = (PlayerState.CurrentAllyInst)PlayerState.Instance.AllySelection1;
			
			PlayerState.Instance.AllySelection2 = LocalSaveStat.AllySelection2;
			PlayerState.Instance.AllySelection3 = LocalSaveStat.AllySelection3;
			
			Upgrades.Instance.Money = LocalSaveStat.Money;
			Upgrades.Instance.Stardust = LocalSaveStat.Stardust;
			
			Upgrades.Instance.CoinHpSN = LocalSaveStat.CoinHpSN;
			Upgrades.Instance.CoinAtkSN = LocalSaveStat.CoinAtkSN;
			Upgrades.Instance.CoinSpdSN = LocalSaveStat.CoinSpdSN;
			Upgrades.Instance.CoinDefSN = LocalSaveStat.CoinDefSN;
			Upgrades.Instance.CoinRegenSN = LocalSaveStat.CoinRegenSN;
			Upgrades.Instance.StardustHpSN = LocalSaveStat.StardustHpSN;
			Upgrades.Instance.StardustAtkSN = LocalSaveStat.StardustAtkSN;
			Upgrades.Instance.StardustSpdSN = LocalSaveStat.StardustSpdSN;
			Upgrades.Instance.StardustDefSN = LocalSaveStat.StardustDefSN;
			
			AllyStats01.Instance.SNh = LocalSaveStat.A01SNh;
			AllyStats01.Instance.SNatk = LocalSaveStat.A01SNatk;
			AllyStats01.Instance.SNspd = LocalSaveStat.A01SNspd;
			AllyStats01.Instance.SNdex = LocalSaveStat.A01SNdex;
			AllyStats01.Instance.SNdef = LocalSaveStat.A01SNdef;
			AllyStats01.Instance.Exp = LocalSaveStat.A01Exp;
			AllyStats01.Instance.UsedPts = LocalSaveStat.A01UsedPts;
			
			AllyStats02.Instance.SNh = LocalSaveStat.A02SNh;
			AllyStats02.Instance.SNatk = LocalSaveStat.A02SNatk;
			AllyStats02.Instance.SNspd = LocalSaveStat.A02SNspd;
			AllyStats02.Instance.SNdex = LocalSaveStat.A02SNdex;
			AllyStats02.Instance.SNdef = LocalSaveStat.A02SNdef;
			AllyStats02.Instance.Exp = LocalSaveStat.A02Exp;
			AllyStats02.Instance.UsedPts = LocalSaveStat.A02UsedPts;
			
			AllyStats04.Instance.SNh = LocalSaveStat.A04SNh;
			AllyStats04.Instance.SNatk = LocalSaveStat.A04SNatk;
			AllyStats04.Instance.SNspd = LocalSaveStat.A04SNspd;
			AllyStats04.Instance.SNdex = LocalSaveStat.A04SNdex;
			AllyStats04.Instance.SNdef = LocalSaveStat.A04SNdef;
			AllyStats04.Instance.Exp = LocalSaveStat.A04Exp;
			AllyStats04.Instance.UsedPts = LocalSaveStat.A04UsedPts;
			
			AllyStats05.Instance.SNh = LocalSaveStat.A05SNh;
			AllyStats05.Instance.SNatk = LocalSaveStat.A05SNatk;
			AllyStats05.Instance.SNspd = LocalSaveStat.A05SNspd;
			AllyStats05.Instance.SNdex = LocalSaveStat.A05SNdex;
			AllyStats05.Instance.SNdef = LocalSaveStat.A05SNdef;
			AllyStats05.Instance.Exp = LocalSaveStat.A05Exp;
			AllyStats05.Instance.UsedPts = LocalSaveStat.A05UsedPts;
			
			AllyStats06.Instance.SNh = LocalSaveStat.A06SNh;
			AllyStats06.Instance.SNatk = LocalSaveStat.A06SNatk;
			AllyStats06.Instance.SNspd = LocalSaveStat.A06SNspd;
			AllyStats06.Instance.SNdex = LocalSaveStat.A06SNdex;
			AllyStats06.Instance.SNdef = LocalSaveStat.A06SNdef;
			AllyStats06.Instance.Exp = LocalSaveStat.A06Exp;
			AllyStats06.Instance.UsedPts = LocalSaveStat.A06UsedPts;
			
			AllyStats10.Instance.SNh = LocalSaveStat.A10SNh;
			AllyStats10.Instance.SNatk = LocalSaveStat.A10SNatk;
			AllyStats10.Instance.SNspd = LocalSaveStat.A10SNspd;
			AllyStats10.Instance.SNdex = LocalSaveStat.A10SNdex;
			AllyStats10.Instance.SNdef = LocalSaveStat.A10SNdef;
			AllyStats10.Instance.Exp = LocalSaveStat.A10Exp;
			AllyStats10.Instance.UsedPts = LocalSaveStat.A10UsedPts;
			
			AllyStats11.Instance.SNh = LocalSaveStat.A11SNh;
			AllyStats11.Instance.SNatk = LocalSaveStat.A11SNatk;
			AllyStats11.Instance.SNspd = LocalSaveStat.A11SNspd;
			AllyStats11.Instance.SNdex = LocalSaveStat.A11SNdex;
			AllyStats11.Instance.SNdef = LocalSaveStat.A11SNdef;
			AllyStats11.Instance.Exp = LocalSaveStat.A11Exp;
			AllyStats11.Instance.UsedPts = LocalSaveStat.A11UsedPts;
			
			AllyStats12.Instance.SNh = LocalSaveStat.A12SNh;
			AllyStats12.Instance.SNatk = LocalSaveStat.A12SNatk;
			AllyStats12.Instance.SNspd = LocalSaveStat.A12SNspd;
			AllyStats12.Instance.SNdex = LocalSaveStat.A12SNdex;
			AllyStats12.Instance.SNdef = LocalSaveStat.A12SNdef;
			AllyStats12.Instance.Exp = LocalSaveStat.A12Exp;
			AllyStats12.Instance.UsedPts = LocalSaveStat.A12UsedPts;
			
			MasterScript.Instance.AutosaveIsOn = LocalSaveStat.AutoSaveBool;
			MasterScript.Instance.GraphicIsOn = LocalSaveStat.GraphicIsOn;
			MasterScript.Instance.IapBought = LocalSaveStat.IapBought;
			
			Upgrades.Instance.bCount01 = LocalSaveStat.bCount01;
			Upgrades.Instance.bCount02 = LocalSaveStat.bCount02;
			Upgrades.Instance.bCount03 = LocalSaveStat.bCount03;
			Upgrades.Instance.bCount04 = LocalSaveStat.bCount04;
			Upgrades.Instance.bCount05 = LocalSaveStat.bCount05;
			Upgrades.Instance.bCount06 = LocalSaveStat.bCount06;
			Upgrades.Instance.bCount07 = LocalSaveStat.bCount07;
			Upgrades.Instance.bCount08 = LocalSaveStat.bCount08;
			Upgrades.Instance.bCount09 = LocalSaveStat.bCount09;
			Upgrades.Instance.bCount10 = LocalSaveStat.bCount10;
			Upgrades.Instance.bCount11 = LocalSaveStat.bCount11;
			Upgrades.Instance.bCount12 = LocalSaveStat.bCount12;
			
			Upgrades.Instance.AirCount = LocalSaveStat.AirCount;
			Upgrades.Instance.EarthCount = LocalSaveStat.EarthCount;
			Upgrades.Instance.FireCount = LocalSaveStat.FireCount;
			Upgrades.Instance.WaterCount = LocalSaveStat.WaterCount;
			
			// These refresh calls come after every field is assigned, so they see the restored
			// values.
			PlayerState.Instance.AllyStatsUpdate();
			
			PlayerState.Instance.UpdateAllyInstance();
		} 
		
		// Cleared on every call, whether or not the data was applied.
		PlayGamesScript.Instance.LoadLengthZero = false;
	}

	/// <summary>
	/// If SaveProgress.dat exists, it is deserialized through SaveStatBinder into LocalSaveStat1,
	/// which also becomes LocalSaveStat, and LoadProgress2 then applies it. A type the binder
	/// rejects throws SerializationException before LocalSaveStat changes. With no file, only the
	/// default ally is set.
	/// </summary>
	public void LoadProgressLocal()
	{
		// Does the file exist?
		if(System.IO.File.Exists(Application.persistentDataPath + "/SaveProgress.dat"))
		{
			using (FileStream fileStream = File.Open(Application.persistentDataPath + "/SaveProgress.dat", FileMode.Open))
			{
			   BinaryFormatter binaryFormatter = new BinaryFormatter();
			   binaryFormatter.Binder = new SaveStatBinder();
			   
				 LocalSaveStat1 = (SaveStat) binaryFormatter.Deserialize(fileStream);
			}
			
			LocalSaveStat = LocalSaveStat1;
			
			LoadProgress2();
		}
		else {
			PlayerState.Instance.AllyInst = PlayerState.CurrentAllyInst.Instance11;
			PlayerState.Instance.AllySelection1 = 10;
		}
	}

	// Limits save data deserialization to the game's own types and plain core types.
	sealed class SaveStatBinder : SerializationBinder
	{
		/// <summary>
		/// Rebuilds the assembly-qualified name and resolves it. The single-argument Type.GetType
		/// returns null for a name it cannot resolve, and both that case and a type IsAllowed
		/// refuses throw, stopping deserialization at the first such type.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type)) {
				throw new SerializationException("Type not allowed in save data: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Arrays are judged by their element type, so int[,] reduces to int, a primitive. Types
		/// from SaveStat's own assembly pass. From the core library only primitives, enums, string,
		/// decimal, DateTime and System.Collections.Generic generics whose arguments all pass are
		/// accepted, e.g. List&lt;int&gt;. Every other type fails.
		/// </summary>
		static bool IsAllowed(Type type)
		{
			if (type.IsArray) {
				return IsAllowed(type.GetElementType());
			}
			if (type.Assembly == typeof(SaveStat).Assembly) {
				return true;
			}
			if (type.Assembly != typeof(object).Assembly) {
				return false;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)) {
				return true;
			}
			if (type.IsGenericType && type.Namespace == "System.Collections.Generic") {
				return type.GetGenericArguments().All(IsAllowed);
			}
			return false;
		}
	}
}
