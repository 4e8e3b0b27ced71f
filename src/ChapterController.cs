/*
 * Drives a stage-selection screen with chapter tabs, one button per stage plus boss-stage buttons,
 * enemy preview slots and a story intro panel. Start builds the button and panel arrays, then
 * shows the saved stage from PlayerPrefs "StageNumber". SetChapter swaps which "ContentN" child
 * the scroll view shows. SetStage highlights the chosen button, reads that stage's enemy ids from
 * the GameMaster prefab and fills the preview slots. SetInfoSelection then shows the info panel
 * for one slot. The story panel text comes from two fixed intro arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class ChapterController : MonoBehaviour
{

	/// <summary>
	/// Assigned in Start, so it is unset until this component's Start has run.
	/// </summary>
	public static ChapterController Instance;
	int ChapterNumber;
	public int StageNumber;
	GameObject ScrollView;
	GameObject contentBox;
	public GameObject Ch1btn;
	public GameObject Ch2btn;
	public GameObject StageInfoPanel;
	/// <summary>
	/// Button color blocks taken from the two chapter tabs; the temp copies differ only in
	/// normalColor, which is set to HighlightColor.
	/// </summary>
	ColorBlock oriColor1;
	ColorBlock oriColor2;
	ColorBlock tempColor1;
	ColorBlock tempColor2;
	Color32 HighlightColor;
	Color32 oriImgColor1;
	/// <summary>
	/// White with alpha 0, used to hide slot images without deactivating them.
	/// </summary>
	Color32 InvisibleColor;
	public Button[] buttonList;
	public Button[] BossbuttonList;
	public Sprite[] EnemyIcons;
	public Sprite[] EleIcons;
	public List<int> StageEnemyList;
	public List<int> StageEnemyElement;
	public int[] EnemyList;
	public GameObject[] EnemyObj;
	public Image[] StageInfoImages;
	/// <summary>
	/// Enemy id shown in each preview slot, parallel to StageInfoImages; 0 marks an empty slot.
	/// </summary>
	public int[] InfoEnemyInt;
	public GameObject EnemyInfo;
	GameObject[] EnemyInfoList;
	public GameObject StageIntro;
	string[] StageIntrosList;
	string[] BossStageIntrosList;
	/// <summary>
	/// Lets OnEnable tell whether Start has already built the arrays it needs.
	/// </summary>
	public bool hasStarted;
	void Start ()
	{
		Instance = this;
		ScrollView = this.gameObject.transform.Find ("Scroll View").gameObject;
		ChapterNumber = 1;
		HighlightColor = new Color32 (0, 255, 191, 255);
		InvisibleColor = new Color32 (255, 255, 255, 0);
		oriColor1 = Ch1btn.GetComponent<Button> ().colors;
		oriColor2 = Ch2btn.GetComponent<Button> ().colors;
		
		// ColorBlock is a struct, so these assignments copy it and editing tempColor1 leaves
		// oriColor1 as it was.
		tempColor1 = oriColor1;
		tempColor1.normalColor = HighlightColor;
		tempColor2 = oriColor2;
		tempColor2.normalColor = HighlightColor;
		// The first slot's starting color becomes the visible color for every filled slot.
		oriImgColor1 = StageInfoImages [0].color;
		
		ChapterContentCheck ();

		SetChapter (1);
		contentBox = Upgrades.getChildGameObject (this.gameObject, "Content" + ChapterNumber.ToString ());
		// Both arrays must be sized and filled before SetStage runs, because SetStage indexes them
		// directly.
		buttonList = new Button[StageLock.stages];
		BossbuttonList = new Button[StageLock.Instance.StagesNumberReplacement.Length];
		InfoEnemyInt = new int[StageInfoImages.Length];
		// EnemyInfoList must also be filled before SetStage, because SetStage ends in
		// SetInfoSelection, which reads it.
		EnemyInfoList = new GameObject[EnemyInfo.transform.childCount];
		SetButtonList ();
		for (int i = 0; i < EnemyInfo.transform.childCount; i++) 
		{
			EnemyInfoList[i] = EnemyInfo.transform.GetChild (i).gameObject;
			EnemyInfoList [i].gameObject.SetActive (false);
			
		}
		
		// Defaults to stage 1 when nothing has been saved.
		SetStage (PlayerPrefs.GetInt ("StageNumber", 1));
		StageIntro.SetActive (false);
		
		StageIntrosList = new string[]{"Stage 1 (Tutorial)\nA mysterious dark energy has affected the surrounding lands and infested the cute animals.\n(ಥ﹏ಥ)" +
			" Rats are approaching the castle.\n\nDefend the castle.",
			"Stage 2\nMore rats are approaching from the bridge.\nThese animals have never been so organized... and violent.\n\nDefend the castle.",
			"Stage 3\nRats are approaching from all lanes. They brought new friends; dogs.\nTo think the two species would band together like this.\n\nDefend the castle.",
			"Stage 4\nThe number of incoming rats has almost doubled. But...there is no cheese here.\n(ಠ_ಠ)\n\nDefend the castle.",
			"Stage 5\nThey are approaching faster than before.\nWhatever is happening, when will it end?\n\nDefend the castle.",
			"Stage 6\nMore dogs are coming.\n\nDefend the castle.",
			"Stage 7\nRats and dogs are coming. Do they not get tired?\n\nDefend the castle.",
			"Stage 8\nRats have stopped coming;More dogs are approaching. They have brought new friends.\n\nDefend the castle.",
			"Stage 9\nNumerous waves of dogs & chickens incoming.\n\nDefend the castle.",
			"Stage 10\nThe rats are back, with style.\n\nDefend the castle.",
			"Stage 11\nThe rats & chickens are lining up and focusing the attack on certain lanes.\n\nDefend the castle.",
			"Stage 12\nDogs are back, with new friends.\n\nDefend the castle.",
			"Stage 13\nWaves of dogs and goats are coming.\n\nDefend the castle.",
			"Stage 14\nRats & chickens have joined the waves.\n\nDefend the castle.",
			"Stage 15\nRats, dogs, goats.\n\nDefend the castle.",
			"Stage 16\nGoats all over the bridge.\n\nDefend the castle.",
			"Stage 17\nGoats again.\n\nDefend the castle.",
			"Stage 18\nRats. Goats. Chickens.\n\nDefend the castle.",
			"Stage 19\nGoats first.\n\nDefend the castle.",
			"Stage 20\nDogs and goats lining up.\n\nDefend the castle.",
			"Stage 21\nWhoa!\n\nDefend the castle.",
			"Stage 22\nAre those cows?\n\nDefend the castle.",
			"Stage 23\nMore cows.\n\nDefend the castle.",
			"Stage 24\nCows are leading the attack.\n\nDefend the castle.",
			"Stage 25\nThey are focusing their attack.\n\nDefend the castle.",
			"Stage 26\nMonkeys? Are they coming for bananas?\n( ͡° ͜ʖ ͡°)\n\nDefend the castle.",
			"Stage 27\nMore waves incoming.\n\nDefend the castle.",
			"Stage 28\nGallop.Meh.Moo.\n\nDefend the castle.",
			"Stage 29\nGallop.Meh.Moo.Part2\n\nDefend the castle.",
			"Stage 30\nGallop.Meh.Banana.\n\nDefend the castle.",
			"Stage 31\nPrepare for long battle. Something slithering in the distance.\n\nDefend the castle.",
			"Stage 32\nMore slithering.\n\nDefend the castle.",
			"Stage 33\nIntroducing, ROAR~!!!\n\nDefend the castle.",
			"Stage 34\nMore tiger!\n\nDefend the castle.",
			"Stage 35\nIntroducing cute piggy <3.\n\nDefend the castle.",
			"Stage 36\nRoar.Oink.\n\nDefend the castle.",
			"Stage 37\nFarm animals in a nutshell.\n\nDefend the castle.",
			"Stage 38\nRabbit, GG.\n\nDefend the castle.",
			"Stage 39\nDouble knockout!\n\nDefend the castle.",
			"Stage 40\nDRAGON!!!OMG!!! Eastern Zodiac animals have all appeared.ᕙ(⇀‸↼‶)ᕗ\n\nDefend the castle.",
			"Stage 41\nMore DRAGONS!!!\n\nDefend the castle.",
			"Stage 42\nCrouching tiger, hidden dragon.\n\nDefend the castle."
		};
		
		BossStageIntrosList = new string[]{
			"Beware Boss Rat is here!\n\nComplete this boss stage to discover the Sagittarius.",
			" ",
			"Beware Boss Dog is here! It seems to be alone...?\n\nComplete this boss stage to discover the Libra.",
			"Beware Boss Goat is here!\n\nComplete this boss stage to discover the Capricorn.",
			"Beware Boss Chicken is here!\n\nComplete this boss stage to discover the Aquarius.",
			"Beware Boss Cow is here!\n\nComplete this boss stage to discover the Aries.",
			"Beware Boss Monkey is here!\n\nComplete this boss stage to discover the Gemini.",
			"Beware Boss Horse is here!\n\nComplete this boss stage to discover the Taurus.",

		};
		
		// Sets the intro text and activates StageIntro again.
		SetStoryInfo (PlayerPrefs.GetInt ("StageNumber", 1));
		hasStarted = true;

		// Moves the content by 45 units per row so the saved stage comes into view; nine or fewer
		// stages need no offset.
		if (PlayerPrefs.GetInt ("StageNumber", 1) > 9) 
		{
			for (int i = 0; i < StageLock.Instance.StagesNumberBeforeBoss.Length; i++) 
			{
				if (PlayerPrefs.GetInt ("StageNumber", 1) > int.Parse (StageLock.Instance.StagesNumberBeforeBoss [i])) 
				{
					// The (i + 1) term counts the boss rows placed before this point; for entry
					// "10" at i = 0, the offset is (10 - 9 + 1) * 45 = 90.
					contentBox.transform.localPosition = new Vector2 (0,(int.Parse (StageLock.Instance.StagesNumberBeforeBoss [i]) - 9 + (i + 1)) * 45);
				}
				else 
				{
					// For saved stage 12, this gives (12 - 9) * 45 = 135.
					contentBox.transform.localPosition = new Vector2 (0, (PlayerPrefs.GetInt ("StageNumber", 1) - 9) * 45);
				}
			}
		}
	}

	/// <summary>
	/// On the first enable, OnEnable runs before Start, so the guard skips SetStage until the
	/// arrays exist.
	/// </summary>
	void OnEnable()
	{
		if (hasStarted)
			SetStage (PlayerPrefs.GetInt ("StageNumber", 1));
	}

	void Update ()
	{
	}

	/// <summary>
	/// Hides every chapter content, shows the chosen one and makes it the ScrollRect content, then
	/// highlights the matching tab.
	/// </summary>
	public void SetChapter (int chapterNumber)
	{
		ChapterContentCheck ();

		ChapterNumber = chapterNumber;
		contentBox = Upgrades.getChildGameObject (this.gameObject, "Content" + ChapterNumber.ToString ());
		contentBox.SetActive (true);
		ScrollView.GetComponent<ScrollRect> ().content = contentBox.GetComponent<RectTransform> ();
		
		// This loop only hides the other chapters; ChapterContentCheck has already hidden all of
		// them.
		for (int i = 1; i <= StageLock.worlds; i++) 
		{
			if (i != chapterNumber)
				Upgrades.getChildGameObject (this.gameObject, "Content" + i.ToString ()).SetActive (false);
		}
		
		// Only chapters 1 and 2 have tabs; any other number leaves both tab colors unchanged.
		switch (chapterNumber) 
		{
		
		case 1:
			ResetColor ();
			Ch1btn.GetComponent<Button> ().colors = tempColor1;	
			break;
			
		case 2:
			ResetColor ();
			Ch2btn.GetComponent<Button> ().colors = tempColor2;
			break;
			
		}

	}

	void ResetColor ()
	{
		Ch1btn.GetComponent<Button> ().colors = oriColor1;
		Ch2btn.GetComponent<Button> ().colors = oriColor2;
	}

	/// <summary>
	/// Finds buttons by name, such as "Button1.3" for stage 3 of chapter 1. Boss buttons use the
	/// StagesNumberReplacement string as the suffix.
	/// </summary>
	void SetButtonList ()
	{
		for (int i = 1; i <= StageLock.stages; i++) 
		{
			buttonList [i - 1] = Upgrades.getChildGameObject (this.gameObject, "Button" + ChapterNumber.ToString () + "." + i.ToString ()).GetComponent<Button> ();
		}
		for (int i = 0; i < StageLock.Instance.StagesNumberReplacement.Length; i++) 
		{
			BossbuttonList [i] = Upgrades.getChildGameObject (this.gameObject, "Button" + ChapterNumber.ToString () + "." + StageLock.Instance.StagesNumberReplacement[i]).GetComponent<Button> ();
		}
	}


	/// <summary>
	/// Stores the stage, updates the button highlight and rebuilds the enemy preview.
	/// </summary>
	public void SetStage (int stageNumber)
	{
		StageNumber = stageNumber;
		MasterScript.Instance.CurrentStageNumber = stageNumber;

		// Stage numbers above StageLock.stages are boss stages. They are matched by their string
		// form against StagesNumberReplacement, and the matching boss button is highlighted.
		if (stageNumber > StageLock.stages) 
		{
			for (int i = 0; i < StageLock.Instance.StagesNumberReplacement.Length; i++) 
			{
				if (stageNumber.ToString () == StageLock.Instance.StagesNumberReplacement[i]) 
				{
					BossbuttonList [i].GetComponent<Button> ().colors = tempColor1;
					
				}
				else 
				{
					BossbuttonList [i].GetComponent<Button> ().colors = oriColor1;

				}
			}
			for (int i = 1; i <= StageLock.stages; i++) 
			{
				buttonList [i - 1].GetComponent<Button> ().colors = oriColor1;
			}
			
		} 
		else 
		{
			// A regular stage N uses button index N - 1, so stage 1 maps to buttonList[0].
			buttonList [StageNumber - 1].GetComponent<Button> ().colors = tempColor1;
			for (int i = 1; i <= StageLock.stages; i++) 
			{
				if (i != StageNumber)
					buttonList [i - 1].GetComponent<Button> ().colors = oriColor1;

			}
			for (int i = 0; i < StageLock.Instance.StagesNumberReplacement.Length; i++) 
			{
				BossbuttonList [i].GetComponent<Button> ().colors = oriColor1;
			}
		}
		
		StageEnemyList.Clear ();
		StageEnemyElement.Clear ();
		
		// Reads, by reflection, the EnemySpawn field named after the stage (for example
		// "ST5EnemyList" for stage 5) as an int array of enemy ids.
		EnemyList = (int[])Resources.Load<EnemySpawn> ("Prefabs/GameMaster").GetType ().GetField ("ST" + StageNumber.ToString () + "EnemyList").GetValue (Resources.Load<EnemySpawn> ("Prefabs/GameMaster"));

		// Removes duplicate ids and keeps the order of first appearance; {1, 1, 2, 1} becomes {1,
		// 2}. Each kept id records the Element of EnemyObj at that same index.
		for (int i = 0; i < EnemyList.Length; i++) 
		{
			if (!StageEnemyList.Contains (EnemyList [i])) 
			{
				StageEnemyList.Add (EnemyList [i]);
				StageEnemyElement.Add ((int)EnemyObj [EnemyList [i]].GetComponent<EnemyStats> ().Element);
			}
		}
		
		// Clears every slot first, so slots left over from a previous stage stay hidden.
		for (int i = 0; i < StageInfoImages.Length; i++) 
		{
			StageInfoImages [i].GetComponent<Image> ().color = InvisibleColor;
			StageInfoImages [i].gameObject.transform.GetChild (0).GetComponent<Image> ().color = InvisibleColor;
			StageInfoImages [i].sprite = null;
			InfoEnemyInt [i] = 0;
		}
		// Fills the slots in list order; when a stage has more distinct enemies than slots, the
		// extra enemies get no slot.
		for (int i = 0; i < StageInfoImages.Length; i++) 
		{
			
			if (i >= StageEnemyList.Count) 
			{
				continue;
			}
			
			StageInfoImages [i].GetComponent<Image> ().color = oriImgColor1;
			// Enemy icons are indexed by id - 1, while EnemyObj above uses the id itself.
			StageInfoImages [i].sprite = EnemyIcons [StageEnemyList [i] - 1];
			InfoEnemyInt [i] = StageEnemyList [i];
			StageInfoImages [i].gameObject.transform.GetChild (0).GetComponent<Image> ().color = oriImgColor1;
			// Child 0 of each slot is its element badge.
			StageInfoImages [i].gameObject.transform.GetChild (0).GetComponent<Image> ().sprite = EleIcons [StageEnemyElement [i]];
		}
		
		SetInfoSelection (0);
	}
	/// <summary>
	/// Shows the info panel for the enemy in the given slot and moves the highlight frame (child 1)
	/// onto that slot.
	/// </summary>
	public void SetInfoSelection(int ImageNumber)
	{
		for (int i = 0; i < EnemyInfo.transform.childCount; i++) 
		{
			EnemyInfoList[i].gameObject.SetActive (false);
		}
		// An empty slot holds 0, so 0 - 1 = -1 fails the test and every panel stays hidden.
		if(InfoEnemyInt[ImageNumber]-1 >= 0)
			EnemyInfoList [InfoEnemyInt [ImageNumber] - 1].SetActive (true);
		
		
		
		for (int i = 0; i < StageInfoImages.Length; i++) 
		{
			StageInfoImages [i].gameObject.transform.GetChild (1).GetComponent<Image> ().color = InvisibleColor;
			
			if (i == ImageNumber)
			{
				StageInfoImages [i].gameObject.transform.GetChild (1).GetComponent<Image> ().color = HighlightColor;
				
			}
		}
	}
	
	/// <summary>
	/// Chooses the intro text, then shows the panel. Boss intros are looked up by the stage's
	/// position in StagesNumberReplacement, so the two arrays must stay in the same order. A boss
	/// stage with no match keeps the previous text.
	/// </summary>
	public void SetStoryInfo(int stageNo)
	{
		if (stageNo > StageLock.stages) 
		{
			for (int i = 0; i < StageLock.Instance.StagesNumberReplacement.Length; i++) 
			{
				if (stageNo.ToString () == StageLock.Instance.StagesNumberReplacement[i]) 
				{
					StageIntro.transform.GetComponentInChildren<Text> (true).text = BossStageIntrosList [i];
				}
			}
			
			
		} 
		else 
		{
			// Regular stage N reads entry N - 1 of the 42 intros.
			StageIntro.transform.GetComponentInChildren<Text> (true).text = StageIntrosList [stageNo - 1];
		}
		StageIntro.SetActive (true);
	}

	/// <summary>
	/// Empties all preview slots without loading an enemy list; SetInfoSelection(0) then hides
	/// every info panel, since slot 0 holds 0.
	/// </summary>
	public void SetStageEndless ()
	{

		for (int i = 0; i < StageInfoImages.Length; i++) 
		{
			StageInfoImages [i].GetComponent<Image> ().color = InvisibleColor;
			StageInfoImages [i].gameObject.transform.GetChild (0).GetComponent<Image> ().color = InvisibleColor;
			StageInfoImages [i].sprite = null;
			InfoEnemyInt [i] = 0;
		}

		SetInfoSelection (0);

	}


	public void SetStoryInfoEndless()
	{
		StageIntro.transform.GetComponentInChildren<Text> (true).text = "This is the survival stage. The enemies are stronger in each wave.\nThis stage can be played repeatedly for achieving highscore.\nGood Luck!\nNote : No characters unlockable in this stage.";
		
		StageIntro.SetActive (true);
	}

	public void CloseStoryInfo ()
	{
		StageIntro.SetActive (false);
	}

	/// <summary>
	/// Deactivates every descendant named "Content1" through "Content" + StageLock.worlds,
	/// including inactive ones, and skips this object itself.
	/// </summary>
	void ChapterContentCheck ()
	{
		var allTransforms = GetComponentsInChildren<Transform> (true);
		foreach (var t in allTransforms.Where(t => t != transform)) 
		{
			for (int i = 1; i <= StageLock.worlds; i++) 
			{
				if (t.gameObject.name == "Content"+i.ToString ()) 
				{
					t.gameObject.SetActive (false);
				}
			}
		}
	}
}
