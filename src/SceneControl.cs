/*
 * Routes UI button events to game state. Menu canvases are found by name under this object and
 * shown or hidden, pause and speed controls change Time.timeScale, and stage, save, unlock and
 * purchase actions are passed on to singletons such as MasterScript, StageLock, PlayerState and
 * ChapterController. Picking a stage takes two steps: LoadSceneWorld1 or LoadSceneWorldEndless1
 * records the choice, then LoadSceneConfirm loads scene 1. The Canvas fields are cached by the
 * handler that opens each menu, so the matching close handler must run after it. Each return to
 * scene 0 also sets Time.timeScale back to 1, since pausing leaves it at 0.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneControl : MonoBehaviour {

	/// <summary>
	/// Set to the most recent SceneControl to run Start; other scripts reach these handlers through
	/// it.
	/// </summary>
	public static SceneControl Instance;
	public GameObject pauseGamePanel;
	public GameObject pauseGamePanel2;
	public GameObject pauseBGPanel;
	public GameObject pauseGamePanelUpgrades;
	public GameObject WinPanel;
	public GameObject WinSavePanel;
	public Text SceneNumberTxt;
	public GameObject GameMaster;

	private int SceneNumber;
	/// <summary>
	/// Filled by Transform.Find in the opening handlers and null until one of them has run.
	/// </summary>
	private GameObject Canvas1, Canvas2, Canvas3, Canvas4, CanvasChara, Canvas5;
	/// <summary>
	/// Records which canvas CharactersMenu hid (1 or 2), so CharactersReturnMenu can show it again.
	/// </summary>
	private int CharacterMenuChoice;

	private GameObject GameMasterP;
	private GameObject[] enemyobjs;

	public Text timeScaleText;
	/// <summary>
	/// Whole-number speed written to Time.timeScale; TimeScaleAdjust switches it between 1 and 4.
	/// </summary>
	private int timeScaleValue = 1; 
	public GameObject TimeSlider;

	/// <summary>
	/// True only while Options writes toggle states. Setting Toggle.isOn raises its change event,
	/// so this flag makes OptionsAutosave and OptionsGraphic ignore calls made during that sync.
	/// </summary>
	private bool updatingOptions;
	/// <summary>
	/// One-shot flags, so each scene-1 setup step in Update runs a single time.
	/// </summary>
	private bool CheckEndless,CheckEndless2;

	public GameObject SliderEleSelect, SliderAllySelect;

	void Start () {
		updatingOptions = false;
		if (Instance != this) {
			Instance = this;
		}
	}
	
	void Update () {
		// Refreshed every frame: survival shows the endless wave, and other modes show the stage
		// number from MasterScript.
		if (SceneNumberTxt != null) {
			if (MasterScript.Instance.EndlessMode) {
				SceneNumberTxt.text = "Survival Wave " + MasterScript.Instance.EndlessLevel;
			} else {
				SceneNumber = MasterScript.Instance.CurrentStageNumber;
				SceneNumberTxt.text = "Stage: " + SceneNumber;
			}

		}

		// In a non-endless run on scene 1, hides the element and ally sliders and the score
		// display once; after that the flag skips this block.
		if (!MasterScript.Instance.EndlessMode && !CheckEndless) {
			if (SceneManager.GetActiveScene ().buildIndex == 1) {
				SliderEleSelect.SetActive (false);
				SliderAllySelect.SetActive (false);
				ScoreScript.Instance.ScoreDisp.SetActive (false);
				CheckEndless = true;
			}
		}
		// In endless mode on scene 1, calls PlayerState.Surv_AllyElePreserve once.
		if (MasterScript.Instance.EndlessMode && !CheckEndless2) {
			if (SceneManager.GetActiveScene ().buildIndex == 1) {
				PlayerState.Instance.Surv_AllyElePreserve ();
				CheckEndless2 = true;
			}
		}
	}

	public void SaveGame() {
		StageLock.Instance.SaveProgress ();
	}
	public void LoadGame() {
		StageLock.Instance.LoadProgress ();
	}
	public void DeleteSaveGame() {
		// Removes the save file under persistentDataPath and the first-run key; other PlayerPrefs
		// keys stay unless DeleteSaveConfirm also clears them.
		File.Delete (Application.persistentDataPath + "/SaveProgress.dat");
		PlayerPrefs.DeleteKey ("IsFirstTime");
	}

	public void MoneyPlus() {
		GameStat.Instance.MoneyPlus ();
	}


	public void PauseGame() {
		// Timescale 0 freezes timers driven by deltaTime. Disabling the CreateAlly component on
		// GameMaster stops its Update until ResumeGame turns it back on.
		Time.timeScale = 0;
		pauseGamePanel.SetActive (true);
		pauseBGPanel.SetActive (true);
		GameMaster.GetComponent<CreateAlly> ().enabled = false;
	}
	public void CancelQuitGame() {
		pauseGamePanel2.SetActive (false);
		pauseGamePanel.SetActive (true);
	}
	public void ResumeGame() {
		// Resuming always returns to 1x, and TimeScaleReset also sets the slider back to 1, so a
		// 4x speed chosen before pausing is not kept.
		Time.timeScale = 1;
		TimeScaleReset ();
		pauseGamePanel.SetActive (false);
		pauseBGPanel.SetActive (false);
		GameMaster.GetComponent<CreateAlly> ().enabled = true;
	}
	public void QuitGame() {
		pauseGamePanel.SetActive (false);
		pauseGamePanel2.SetActive (true);
	}
	/// <summary>
	/// Swaps the pause panel for the upgrades panel; UpgradesReturnMenu reverses this outside scene
	/// 0.
	/// </summary>
	public void UpgradesInGame() {
		pauseGamePanel.SetActive (false);
		pauseGamePanelUpgrades.SetActive (true);
		Upgrades.Instance.AssignTexts ();
	}


	// Unlock all stages
	public void UnlockAllStages(int untilStage) {
		// If pass 0, unlocks ALL levels.
		if (untilStage == 0) {
			// Keys take the form world.stage; for example, world 2 stage 3 writes key 2.3 = 1.
			for (int world = 1; world <= StageLock.worlds; world++) {
				for (int stage = 1; stage <= StageLock.stages; stage++) {
					string key = world + "." + stage;
					PlayerPrefs.SetInt (key, 1);
				}
			}
		} else {
			// A nonzero argument unlocks stages 1 through untilStage in every world. With three
			// worlds, untilStage 2 writes 1.1, 1.2, 2.1, 2.2, 3.1 and 3.2.
			for (int world = 1; world <= StageLock.worlds; world++) {
				for (int stage = 1; stage <= untilStage; stage++) {
					string key = world + "." + stage;
					PlayerPrefs.SetInt (key, 1);
				}
			}
		}

		// Runs CheckStageLock.CheckLock after the world.stage keys are written and before the
		// fixed keys below are set.
		CheckStageLock.Instance.CheckLock ();

		PlayerPrefs.SetInt ("1.1001", 1);
		PlayerPrefs.SetInt ("1.1501", 1);
		PlayerPrefs.SetInt ("1.2001", 1);
		PlayerPrefs.SetInt ("1.2501", 1);
		PlayerPrefs.SetInt ("1.3001", 1);
		PlayerPrefs.SetInt ("1.3501", 1);
		PlayerPrefs.SetInt ("1.4001", 1);

		PlayerPrefs.SetInt ("Buddy1", 1);
		PlayerPrefs.SetInt ("Buddy2", 1);
		PlayerPrefs.SetInt ("Buddy3", 1);
		PlayerPrefs.SetInt ("Buddy4", 1);
		PlayerPrefs.SetInt ("Buddy6", 1);
		PlayerPrefs.SetInt ("Buddy7", 1);
		PlayerPrefs.SetInt ("Buddy8", 1);
		PlayerPrefs.SetInt ("Buddy9", 1);
		PlayerPrefs.SetInt ("Buddy10", 1);
		PlayerPrefs.SetInt ("Buddy11", 1);
		PlayerPrefs.SetInt ("Buddy12", 1);
	}



	// Loads Scene
	// World 1
	public void LoadSceneWorld1(int scene)
	{
		// Stores the chosen stage without loading anything; LoadSceneConfirm does the load.
		MasterScript.Instance.CurrentStageNumber = scene;
		PlayerPrefs.SetInt ("StageNumber", scene);
		ChapterController.Instance.SetStage (scene);
		// Story info reads the stage back from PlayerPrefs, which was just set to scene; 1 is the
		// default if the key is missing.
		ChapterController.Instance.SetStoryInfo (PlayerPrefs.GetInt("StageNumber",1));
		MasterScript.Instance.EndlessMode = false;
	}
	public void LoadSceneConfirm() {
		// 1111 is the stage number LoadSceneWorldEndless1 assigns, so confirming an endless pick
		// runs that setup again and resets the endless counters to 1 before loading.
		if (MasterScript.Instance.CurrentStageNumber == 1111) {
			LoadSceneWorldEndless1 ();
		}
		SceneManager.LoadScene(1);
		// Starlight starts at 2 only for world 1 stage 1, and at 0 otherwise.
		if (MasterScript.Instance.CurrentStageNumber == 1 && MasterScript.Instance.CurrentWorldNumber == 1) {
			Upgrades.Instance.Starlight = 2;
		} else {
			Upgrades.Instance.Starlight = 0;
		}
		// LoadScene completes on the next frame, so this still sees the calling scene. The
		// GameMaster lookup and EnemySpawn.ReStart run only when confirming from outside scene 0.
		if (SceneManager.GetActiveScene().buildIndex != 0) {
			GameMasterP = GameObject.Find ("GameMaster");
			GameMasterP.GetComponent<EnemySpawn> ().ReStart ();
		}
	}
	public void LoadSceneSetChapter(int chapter)
	{
		MasterScript.Instance.CurrentWorldNumber = chapter;
	}

	public void LoadSceneWorldEndless1()
	{
		// Endless mode uses stage number 1111 in both MasterScript and PlayerPrefs, and the level
		// and spawn level counters restart at 1.
		MasterScript.Instance.CurrentStageNumber = 1111;
		PlayerPrefs.SetInt ("StageNumber", 1111);
		ChapterController.Instance.SetStage (1111);
		MasterScript.Instance.EndlessMode = true;
		MasterScript.Instance.CurrentStageNumber = 1111;
		MasterScript.Instance.EndlessLevel = 1;
		MasterScript.Instance.EndlessSpawnLevel = 1;
		ChapterController.Instance.SetStageEndless ();
		ChapterController.Instance.SetStoryInfoEndless ();
	}








	// Endless
	public void EndlessContinueNextStage() {
		StageWin.Instance.EndlessContinue ();
	}


	// Stage Win / End Game
	public void ReturnMenu() {
		// Clears the tutorial flag, closes endless bookkeeping through StageWin.EndlessQuit, then
		// loads the menu. timeScale is reset because it is global and survives scene loads.
		ReadTextSpeech.Instance.TutorialOn = false;
		if (MasterScript.Instance.EndlessMode) {
			StageWin.Instance.EndlessQuit ();
		}
		SceneManager.LoadScene(0);
		Time.timeScale = 1;
	}


	public void WonGame() {
		// With autosave on, goes straight to the menu; otherwise WonGame2 shows the save prompt.
		// JustWonGame is set in both cases.
		if (MasterScript.Instance.AutosaveIsOn) {
			if (MasterScript.Instance.EndlessMode) {
				StageWin.Instance.EndlessQuit ();
			}
			SceneManager.LoadScene (0);
			Time.timeScale = 1;
			MasterScript.Instance.JustWonGame = true;
		} else {
			WonGame2 ();
			MasterScript.Instance.JustWonGame = true;
		}
	}
	public void WonGame2() {
		// Replaces the win panel with the save prompt and keeps the background panel visible.
		WinPanel.SetActive (false);
		WinSavePanel.SetActive (true);
		pauseBGPanel.SetActive (true);
	}
	public void GameOver2() {
		// Shows the same save prompt after a game over, hiding GameStat's game over panel.
		GameStat.Instance.gameOverPanel.SetActive (false);
		WinSavePanel.SetActive (true);
	}
	public void WonGameSave() {
		// Saves through StageLock before EndlessQuit and the menu load.
		StageLock.Instance.SaveProgress ();
		if (MasterScript.Instance.EndlessMode) {
			StageWin.Instance.EndlessQuit ();
		}
		SceneManager.LoadScene(0);
		Time.timeScale = 1;
	}
	public void WonGameNoSave() {
		if (MasterScript.Instance.EndlessMode) {
			StageWin.Instance.EndlessQuit ();
		}
		SceneManager.LoadScene(0);
		Time.timeScale = 1;
	}

	public void GameOver() {
		// Without autosave, the player is asked through the save prompt; with autosave, the run
		// goes straight to the menu.
		if (!MasterScript.Instance.AutosaveIsOn) {
			GameOver2 ();
		} else {
			
			if (MasterScript.Instance.EndlessMode) {
				StageWin.Instance.EndlessQuit ();
			}
			
			SceneManager.LoadScene(0);
			Time.timeScale = 1;
		}
	}

	// Exits Game
	public void ExitGame() {
		Application.Quit ();
	}

	// Stage Select
	public void StageSelect() {
		// Transform.Find searches direct children by name, so Canvas1 and Canvas2 must be children
		// of this object.
		Canvas1 = gameObject.transform.Find ("Canvas1").gameObject;
		Canvas2 = gameObject.transform.Find ("Canvas2").gameObject;
		Canvas1.gameObject.SetActive (false);
		Canvas2.gameObject.SetActive (true);
		// Calls StageLock.LockStages and then CheckStageLock.CheckLock each time stage select
		// opens.
		StageLock.Instance.LockStages ();
		CheckStageLock.Instance.CheckLock ();
	}

	public void StageSelectReturnMenu() {
		// Uses the canvases cached by StageSelect, so it must run after it.
		Canvas1.gameObject.SetActive (true);
		Canvas2.gameObject.SetActive (false);
	}

	// Options
	public void Options() {
		Canvas1 = gameObject.transform.Find ("Canvas1").gameObject;
		Canvas3 = gameObject.transform.Find ("Canvas3").gameObject;
		Canvas1.gameObject.SetActive (false);
		Canvas3.gameObject.SetActive (true);

		// Both toggles sit under a child named Panel of Canvas3.
		Toggle AutoSaveTick = Canvas3.gameObject.transform.Find ("Panel").gameObject.transform.Find ("AutosaveToggle").gameObject.GetComponent<Toggle>();
		Toggle GraphicTick = Canvas3.gameObject.transform.Find ("Panel").gameObject.transform.Find ("BetterGraphicToggle").gameObject.GetComponent<Toggle>();

		// Each toggle is written only when it differs from MasterScript, with updatingOptions
		// raised around the write.
		if (MasterScript.Instance.AutosaveIsOn && AutoSaveTick.isOn == false) {
			updatingOptions = true;
			AutoSaveTick.isOn = true;
			updatingOptions = false;
		} else if (!MasterScript.Instance.AutosaveIsOn && AutoSaveTick.isOn == true) {
			updatingOptions = true;
			AutoSaveTick.isOn = false;
			updatingOptions = false;
		}
		if (MasterScript.Instance.GraphicIsOn && GraphicTick.isOn == false) {
			updatingOptions = true;
			GraphicTick.isOn = true;
			updatingOptions = false;
		} else if (!MasterScript.Instance.GraphicIsOn && GraphicTick.isOn == true) {
			updatingOptions = true;
			GraphicTick.isOn = false;
			updatingOptions = false;
		}
	}

	public void OptionsReturnMenu() {
		Canvas1.gameObject.SetActive (true);
		Canvas3.gameObject.SetActive (false);
		// Options are saved through StageLock when leaving the options screen, not on each toggle.
		StageLock.Instance.SaveOptions ();
	}

	public void OptionsAutosave() {
		// Flips the MasterScript setting on each user change; ignored while Options is syncing the
		// toggle.
		if (updatingOptions == false) {
			if (MasterScript.Instance.AutosaveIsOn) {
				MasterScript.Instance.AutosaveIsOn = false;
			} else {
				MasterScript.Instance.AutosaveIsOn = true;
			}
		}
	}
	public void OptionsGraphic() {
		if (updatingOptions == false) {
			if (MasterScript.Instance.GraphicIsOn) {
				MasterScript.Instance.GraphicIsOn = false;
			} else {
				MasterScript.Instance.GraphicIsOn = true;
			}
		}
		
	}

	public void DeleteSavePanel() {
		Canvas3 = gameObject.transform.Find ("Canvas3").gameObject;
		Canvas3.transform.Find ("PanelConfirm").gameObject.SetActive (true);
	}

	public void DeleteSaveConfirm() {
		// Deletes the save file and first-run key, then DeleteAll wipes every PlayerPrefs key,
		// including unlocks and options, before scene 0 reloads. Canvas3 must already be cached by
		// an earlier Canvas3 handler.
		DeleteSaveGame ();
		PlayerPrefs.DeleteAll ();
		Canvas3.transform.Find ("PanelConfirm").gameObject.SetActive (false);
		SceneManager.LoadScene (0);
	}

	public void DeletePanelBack() {
		Canvas3 = gameObject.transform.Find ("Canvas3").gameObject;
		Canvas3.transform.Find ("PanelConfirm").gameObject.SetActive (false);
	}



	// Characters Menu
	public void CharactersMenu(int CharMenuChoice) {
		// Choice 1 hides the main canvas and 2 hides stage select; any other value hides neither
		// but still opens the character canvases.
		CharacterMenuChoice = CharMenuChoice;
		Canvas1 = gameObject.transform.Find ("Canvas1").gameObject;
		Canvas2 = gameObject.transform.Find ("Canvas2").gameObject;
		Canvas4 = gameObject.transform.Find ("Canvas4").gameObject;
		CanvasChara = gameObject.transform.Find ("CanvasChara").gameObject;
		switch (CharacterMenuChoice) {
		case 1:
			Canvas1.gameObject.SetActive (false);
			break;
		case 2: 
			Canvas2.gameObject.SetActive (false);
			break;
		}
		CanvasChara.gameObject.SetActive (true);
		Canvas4.gameObject.SetActive (true);
		PlayerState.Instance.UpdateAllyInstance ();
	}
	public void CharactersReturnMenu () {
		Canvas4.gameObject.SetActive (false);
		CanvasChara.gameObject.SetActive (false);
		// Shows the canvas CharactersMenu hid; unknown choices fall back to Canvas1.
		switch (CharacterMenuChoice) {
		case 1:
			Canvas1.gameObject.SetActive (true);
			break;
		case 2: 
			Canvas2.gameObject.SetActive (true);
			break;
		default :
			Canvas1.gameObject.SetActive (true);
			break;
		}
	}
	public void CharacterSelection() {
		Canvas4 = gameObject.transform.Find ("Canvas4").gameObject;
		Canvas4.gameObject.transform.Find ("SelectionPanel").gameObject.SetActive (true);
	}
	public void CharacterSelectionClose() {
		Canvas4.gameObject.transform.Find ("SelectionPanel").gameObject.SetActive (false);
	}


	// Upgrade Menu
	public void UpgradesMenu() {
		Canvas1 = gameObject.transform.Find ("Canvas1").gameObject;
		Canvas5 = gameObject.transform.Find ("Canvas5").gameObject;
		Canvas1.gameObject.SetActive (false);
		Canvas5.gameObject.SetActive (true);
		Upgrades.Instance.AssignTexts ();
	}
	public void UpgradesReturnMenu() {
		// Scene 0 is the menu, so this returns to Canvas1; in other scenes it returns to the pause
		// panel that UpgradesInGame replaced.
		if (SceneManager.GetActiveScene ().buildIndex == 0) {
			Canvas5.gameObject.SetActive (false);
			Canvas1.gameObject.SetActive (true);
		} else {
			pauseGamePanelUpgrades.SetActive (false);
			pauseGamePanel.SetActive (true);
		}
	}


	// Credits
	public void Credits() {
		Canvas3 = gameObject.transform.Find ("Canvas3").gameObject;
		Canvas3.transform.Find ("ScrollText").gameObject.SetActive (true);
	}
	public void CloseCredits() {
		// Needs Canvas3 cached by Credits or another Canvas3 handler.
		Canvas3.transform.Find ("ScrollText").gameObject.SetActive (false);
	}
	// Facebook
	public void Facebook() {
		Application.OpenURL ("http://www.facebook.com/ExampleGameStudio/");
	}



	// Insta kill
	public void InstaKill() {
		// Destroys every active GameObject tagged Enemy at the moment of the call.
		enemyobjs = GameObject.FindGameObjectsWithTag ("Enemy");
		for (int i = 0; i < enemyobjs.Length; i++) {
			Destroy (enemyobjs [i]);
		}
	}


	// Insta Starlight
	public void InstaStarlight() {
		Upgrades.Instance.Starlight = 10;
	}


	// Save Progress
	public void SaveProgress() {
		StageLock.Instance.SaveProgress ();
	}

	// Load Progress
	public void LoadProgress() {
		StageLock.Instance.LoadProgress ();
	}


	// Time Scale
	public void TimeScaleAdjust() {
		// Switches between 1x and 4x; from any other value, such as 2 set by the slider, it goes
		// back to 1.
		if (timeScaleValue == 1) {
			timeScaleValue = 4;
		} else {
			timeScaleValue = 1;
		}
		Time.timeScale = timeScaleValue;
		timeScaleText.text = "Speed: x" + timeScaleValue;
	}

	public void TimeScaleAdjust(float timeScaleFloat) {
		// The slider value is rounded, so 2.6 becomes speed 3.
		timeScaleValue = Mathf.RoundToInt (timeScaleFloat);
		Time.timeScale = timeScaleValue;
		timeScaleText.text = "Speed: x" + timeScaleValue;
	}
	public void TimeScaleReset() {
		timeScaleValue = 1;
		Time.timeScale = timeScaleValue;
		timeScaleText.text = "Speed: x" + timeScaleValue;
		TimeSlider.GetComponent<Slider> ().value = 1;
	}
		





	
	

	// Skill on/off
	public void SkillOnOff() {
		// TouchCount is reset to zero before TileSkillOn flips, so each switch starts with no
		// touches counted.
		CreateAlly.Instance.TouchCount = 0;
		if (!CreateAlly.Instance.TileSkillOn) {
			CreateAlly.Instance.TileSkillOn = true;
		} else {
			CreateAlly.Instance.TileSkillOn = false;
		}
	}


	// Character Screen
	// Alter displaying of character when pressed
	public void CharaScreenSelect(int MainSelection)
	{
		PlayerState.Instance.CharaScreenSelect (MainSelection);
		// Lock state is checked again after the displayed character changes.
		CheckStageLock.Instance.CheckLock ();
	}

	// Select Character
	public void SelectMain(int mainSelection)
	{
		PlayerState.Instance.SelectMain (mainSelection);
	}
	public void SelectBuddy1(int buddySelection)
	{
		PlayerState.Instance.SelectBuddy1 (buddySelection);
	}
	public void SelectBuddy2(int buddySelection)
	{
		PlayerState.Instance.SelectBuddy2 (buddySelection);
	}
		
	// Buy Characters
	public void PurchaseCharacter() {
		// currentCharaScreenSelection starts at 1 while the cost array starts at 0, so selection 3
		// is priced at index 2 and writes Character3 = 1, then saves and rechecks locks. With too
		// little Stardust, nothing changes.
		if (Upgrades.Instance.Stardust >= StageLock.Instance.CharacterStardustCost[PlayerState.Instance.currentCharaScreenSelection-1]) {
			Upgrades.Instance.Stardust -= StageLock.Instance.CharacterStardustCost[PlayerState.Instance.currentCharaScreenSelection-1];
			PlayerPrefs.SetInt ("Character" + PlayerState.Instance.currentCharaScreenSelection.ToString(), 1);
			StageLock.Instance.SaveProgress ();
			CheckStageLock.Instance.CheckLock ();
		}
	}

	public void BuyIAP() {
		// Sets the IAP flag and saves straight away.
		MasterScript.Instance.IapBought = true;
		StageLock.Instance.SaveProgress ();
	}
}
