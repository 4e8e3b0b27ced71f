/*
 * Keeps the main menu scene (build index 0) in step with saved progress. It reads PlayerPrefs
 * flags to enable or disable stage buttons, then shows and fills character and buddy buttons in
 * several scroll lists and records which ones are owned. Start publishes the singleton, sizes the
 * button arrays and runs one pass. Update then keeps one CheckLockTimer coroutine alive, which
 * repeats the pass and a PlayerState experience check once a second while scene 0 is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CheckStageLock : MonoBehaviour {
	public GameObject SceneMgr;
	public GameObject CharaScroll;
	public GameObject CharaSelectScroll;
	public GameObject Buddy1SelectScroll;
	public GameObject Buddy2SelectScroll;

	/// <summary>
	/// Slots 0 to CharaNumber-1 hold character buttons from the main scroll. The next BuddyNumber
	/// slots hold buddy buttons, in the same order as AllyIcons.
	/// </summary>
	public GameObject[] CharaScrollBtns;
	public GameObject[] CharaSelectBtns;
	/// <summary>
	/// Buddy2SelectBtns is filled from Buddy1SelectScroll, and Buddy3SelectBtns from
	/// Buddy2SelectScroll.
	/// </summary>
	public GameObject[] Buddy2SelectBtns;
	public GameObject[] Buddy3SelectBtns;

	public static CheckStageLock Instance;

	float cd;
	/// <summary>
	/// True while a CheckLockTimer coroutine owns the refresh loop; Update starts a new one
	/// whenever this is false.
	/// </summary>
	public bool CLTRunning;
	int worldIndex;
	int stageIndex;

	/// <summary>
	/// Indexed by number minus one and sized to 12 in Start, so CharaNumber and BuddyNumber must
	/// not exceed 12.
	/// </summary>
	public bool[] CharaUnlocked;
	public bool[] BuddyUnlocked;

	// Use this for initialization
	void Start () {
		Instance = this;

		// These arrays must exist before the CheckLock call below writes into them.
		CharaScrollBtns = new GameObject[StageLock.CharaNumber + StageLock.BuddyNumber];
		CharaSelectBtns = new GameObject[StageLock.CharaNumber];
		Buddy2SelectBtns = new GameObject[StageLock.BuddyNumber];
		Buddy3SelectBtns = new GameObject[StageLock.BuddyNumber];

		CharaUnlocked = new bool[12];
		BuddyUnlocked = new bool[12];
		CheckLock();
		CLTRunning = false;
	}           

	/// <summary>
	/// Only acts in build index 0; in any other scene it returns without touching anything.
	/// </summary>
	public void CheckLock(){
		if(SceneManager.GetActiveScene().buildIndex == 0) {
			
			SceneMgr = GameObject.Find("SceneManager");

			for(int i = 1; i <= StageLock.worlds; i++) {
				for(int j = 1; j <= StageLock.stages; j++) {
					worldIndex = i;
					stageIndex = j;

					// PlayerPrefs.GetInt returns 0 for a missing key, so a stage with no saved
					// flag stays locked. Example: world 2, stage 3 reads key "2.3" and toggles the
					// Canvas2 child "Button2.3"; a button that is not found is skipped.
					if(PlayerPrefs.GetInt(worldIndex.ToString() + "." + stageIndex.ToString()) == 1) {
						if(Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + (worldIndex) + "."+ (stageIndex)) != null) {
							Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + (worldIndex) + "."+ (stageIndex)).gameObject.GetComponent<Button>().interactable = true;
						}
					} else {
						if(Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + (worldIndex) + "."+ (stageIndex)) != null) {
							Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + (worldIndex) + "."+ (stageIndex)).gameObject.GetComponent<Button>().interactable = false;
						}
					}
				}
			}

			// World 1 stages listed in StagesNumberReplacement get the same treatment, with each
			// entry used as the stage part of both the key and the button name.
			for(int i = 0; i < StageLock.Instance.StagesNumberReplacement.Length; i++) {
				worldIndex = 1;

				if(PlayerPrefs.GetInt(worldIndex.ToString() + "." + StageLock.Instance.StagesNumberReplacement[i]) == 1) {
					if(Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + StageLock.Instance.StagesNumberReplacement[i]) != null) {
						Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + StageLock.Instance.StagesNumberReplacement[i]).gameObject.GetComponent<Button>().interactable = true;
					}
				} else {
					if(Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + StageLock.Instance.StagesNumberReplacement[i]) != null) {
						Upgrades.getChildGameObject(SceneMgr.gameObject.transform.Find("Canvas2").gameObject, "Button" + worldIndex + "." + StageLock.Instance.StagesNumberReplacement[i]).gameObject.GetComponent<Button>().interactable = false;
					}
				}
			}

			// Character Stuff
			CharaScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("Scroll View").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;
			// Like CharaScroll, these Content objects sit at fixed paths under Canvas4. If any
			// part of a path is missing, Find returns null and the .gameObject access throws.
			CharaSelectScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("SelectionPanel").gameObject.transform.Find("Scroll View1").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;
			Buddy1SelectScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("SelectionPanel").gameObject.transform.Find("Scroll View2").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;
			Buddy2SelectScroll = SceneMgr.gameObject.transform.Find("Canvas4").gameObject.transform.Find("SelectionPanel").gameObject.transform.Find("Scroll View3").gameObject.transform.Find("Viewport").gameObject.transform.Find("Content").gameObject;

			for(int i = 1; i <= StageLock.CharaNumber; i++) {
				if(PlayerPrefs.GetInt("Character" + i.ToString()) == 1) {
					// The first owned character becomes the screen selection only when none is set
					// (0), so an existing choice survives the once-a-second refreshes.
					if(PlayerState.Instance.currentCharaScreenSelection == 0) {
						PlayerState.Instance.currentCharaScreenSelection = i;
					}

					GameObject newChar = CharaScroll.transform.Find("Char" + i.ToString()).gameObject;
					newChar.GetComponent<Button>().interactable = true;
					newChar.SetActive(true);
					// Child 1 holds the name Text and child 0 the icon Image; both the name and
					// the icon are looked up at i - 1.
					newChar.transform.GetChild(1).GetComponent<Text>().text = StageLock.Instance.CharacterNames[i - 1];
					newChar.transform.GetChild(0).GetComponent<Image>().sprite = StageLock.Instance.AllyIcons[i - 1];
					CharaScrollBtns[i - 1] = newChar;

					// Owned characters also appear in the selection panel list, which purchasable
					// characters do not.
					GameObject charSelect = CharaSelectScroll.transform.Find("Char" + i.ToString()).gameObject;
					charSelect.GetComponent<Button>().interactable = true;
					charSelect.SetActive(true);
					charSelect.transform.GetChild(1).GetComponent<Text>().text = StageLock.Instance.CharacterNames[i - 1];
					charSelect.transform.GetChild(0).GetComponent<Image>().sprite = StageLock.Instance.AllyIcons[i - 1];
					CharaSelectBtns[i - 1] = charSelect;
					CharaUnlocked[i - 1] = true;
				} else {
					CharaUnlocked[i - 1] = false;
				}

				// A character that can be bought but is not owned is shown in the main scroll
				// only, and its CharaUnlocked entry stays false.
				if(PlayerPrefs.GetInt("CharacterPurchaseEnable" + i.ToString()) == 1 && PlayerPrefs.GetInt("Character" + i.ToString()) == 0) {
					GameObject charPreview = CharaScroll.transform.Find("Char" + i.ToString()).gameObject;
					charPreview.GetComponent<Button>().interactable = true;
					charPreview.SetActive(true);
					charPreview.transform.GetChild(1).GetComponent<Text>().text = StageLock.Instance.CharacterNames[i - 1];
					charPreview.transform.GetChild(0).GetComponent<Image>().sprite = StageLock.Instance.AllyIcons[i - 1];
					CharaScrollBtns[i - 1] = charPreview;
				}

			}

			// The unlock panel appears when the current selection is purchasable and not owned.
			// Purchase is enabled once Stardust reaches the cost: with a cost of 500, 499 Stardust
			// leaves it disabled and 500 enables it.
			if(PlayerPrefs.GetInt("CharacterPurchaseEnable" + PlayerState.Instance.currentCharaScreenSelection.ToString()) == 1 && PlayerPrefs.GetInt("Character" + PlayerState.Instance.currentCharaScreenSelection.ToString()) == 0) {
				SceneMgr.gameObject.transform.Find("Canvas4/UnlockCharaPanel").gameObject.SetActive(true);

				if(Upgrades.Instance.Stardust < StageLock.Instance.CharacterStardustCost[PlayerState.Instance.currentCharaScreenSelection - 1]) {
					SceneMgr.gameObject.transform.Find("Canvas4/UnlockCharaPanel/Purchase").gameObject.GetComponent<Button>().interactable = false;
				} else {
					SceneMgr.gameObject.transform.Find("Canvas4/UnlockCharaPanel/Purchase").gameObject.GetComponent<Button>().interactable = true;
				}
			} else {
				SceneMgr.gameObject.transform.Find("Canvas4/UnlockCharaPanel").gameObject.SetActive(false);
			}

			// Buddy Stuff
			for(int i = 1; i <= StageLock.BuddyNumber; i++) {
				// Every buddy is shown in the main scroll but is made interactable only when
				// owned; a locked buddy's button keeps whatever state it already had.
				GameObject newBuddy = CharaScroll.transform.Find("Buddy" + i.ToString()).gameObject;
				newBuddy.SetActive(true);
				newBuddy.transform.GetChild(1).GetComponent<Text>().text = StageLock.Instance.BuddyNames[i - 1];
				// Buddy icons come after the characters in AllyIcons, so with CharaNumber 6, buddy
				// 1 uses index 6.
				newBuddy.transform.GetChild(0).GetComponent<Image>().sprite = StageLock.Instance.AllyIcons[StageLock.CharaNumber + i - 1];
				CharaScrollBtns[StageLock.CharaNumber + i - 1] = newBuddy;

				if(PlayerPrefs.GetInt("Buddy" + i.ToString()) == 1) {
					newBuddy.GetComponent<Button>().interactable = true;

					// Owned buddies are added to both buddy selection lists.
					GameObject buddy1Select = Buddy1SelectScroll.transform.Find("Buddy" + i.ToString()).gameObject;
					buddy1Select.GetComponent<Button>().interactable = true;
					buddy1Select.SetActive(true);
					buddy1Select.transform.GetChild(1).GetComponent<Text>().text = StageLock.Instance.BuddyNames[i - 1];
					buddy1Select.transform.GetChild(0).GetComponent<Image>().sprite = StageLock.Instance.AllyIcons[StageLock.CharaNumber + i - 1];
					Buddy2SelectBtns[i - 1] = buddy1Select;

					GameObject buddy2Select = Buddy2SelectScroll.transform.Find("Buddy" + i.ToString()).gameObject;
					buddy2Select.GetComponent<Button>().interactable = true;
					buddy2Select.SetActive(true);
					buddy2Select.transform.GetChild(1).GetComponent<Text>().text = StageLock.Instance.BuddyNames[i - 1];
					buddy2Select.transform.GetChild(0).GetComponent<Image>().sprite = StageLock.Instance.AllyIcons[StageLock.CharaNumber + i - 1];
					Buddy3SelectBtns[i - 1] = buddy2Select;

					BuddyUnlocked[i - 1] = true;
				} else {
					BuddyUnlocked[i - 1] = false;
				}
			}
		}
	}

	/// <summary>
	/// Leaving scene 0 clears the flag. Outside scene 0, the coroutine started here finishes inside
	/// StartCoroutine because its loop condition fails at once, so the flag ends false again.
	/// </summary>
	void Update () {
		if(SceneManager.GetActiveScene().buildIndex > 0) {
			CLTRunning = false;
		}

		if(!CLTRunning) {
			StartCoroutine(CheckLockTimer());
		}
	}

	IEnumerator CheckLockTimer() {
		CLTRunning = true;
		// Waits before each pass, so the first timed refresh comes one second after the coroutine
		// starts; Start has already done an immediate pass.
		while(SceneManager.GetActiveScene().buildIndex == 0) {
			yield return new WaitForSeconds(1f);
			CheckLock();
			PlayerState.Instance.CheckExp();
		}
		// Reached once the active scene changes, which lets Update start a fresh timer later.
		CLTRunning = false;
	}

}
