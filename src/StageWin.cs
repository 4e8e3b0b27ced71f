/*
 * Ends a stage once spawning has finished and EnemyCount is zero or less, with separate paths for
 * normal and endless mode. In normal mode, Update schedules WinGame two seconds later. WinGame
 * unlocks stages by writing PlayerPrefs keys of the form "world.stage", shows the win panel, saves
 * if autosave is on, and freezes time two seconds after that. In endless mode, EndlessWinGame
 * records survival scores and freezes time at once; EndlessContinue then advances the level and
 * resumes play, while EndlessQuit leaves endless mode. The NeverWin and Checked flags stop each
 * win body from running twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.Impl;
using System.Linq;

public class StageWin : MonoBehaviour
{
	public GameObject WinPanel;
	public GameObject EndlessWinPanel;
	public GameObject ExtraRewardButton;
	public GameObject ExtraRewardButton_Surv;

	public static StageWin Instance;
	public GameObject GameMaster;

	public bool SpawnStarted = false;

	public GameObject PauseBtn;
	public GameObject TimeBtn;

	EnemySpawn EnemySpawnScr;

	int currentSceneNumber, currentWorldNumber;
	int worldIndex, stageIndex;

	private bool NeverWin;

	private float windelay;

	public int EnemyCount;

	private bool WinStageChecked;

	private int extraStageIndex;

	public bool EndlessNeverWin;
	public bool OnEndlessWin;
	private bool EndlessWinStageChecked;

	public bool IsEndlessBossRound;

	void Start()
	{
		// Stage and world numbers are cached only here, and extraStageIndex starts at -1 to mean
		// that no extra stage has matched yet.
		Instance = this;

		SpawnStarted = false;
		EnemySpawnScr = GameMaster.GetComponent<EnemySpawn>();
		currentSceneNumber = MasterScript.Instance.CurrentStageNumber;
		currentWorldNumber = MasterScript.Instance.CurrentWorldNumber;
		NeverWin = true;
		EndlessNeverWin = true;
		IsEndlessBossRound = false;

		WinStageChecked = false;
		EndlessWinStageChecked = false;

		MasterScript.Instance.SurvivalScore = 0;

		extraStageIndex = -1;
	
	}

	void UnlockStage()
	{
		// Scene numbers below 1000 are regular stages and numbers above 1000 are extra stages;
		// exactly 1000 takes neither branch.
		if (currentSceneNumber < 1000)
		{

			// Only world 1 is scanned, and the string test matches only when the current world is
			// 1 and the stage equals s. Example: world 1, stage 5, not listed before a boss, sets
			// key "1.6" to 1.
			for (int w = 1; w <= 1; w++)
			{
				worldIndex = w;


				for (int s = 1; s <= StageLock.stages; s++)//for example 12
				{

					stageIndex = s + 1;


					if (currentWorldNumber.ToString() + "." + currentSceneNumber.ToString() == w.ToString() + "." + s.ToString())
					{
						//Stage 13 unlocking
						if (s.ToString() == "12")
						{
							PlayerPrefs.SetInt(worldIndex.ToString() + "." + "13", 1);
						}

						//Stage unlocking except stages before boss
						if (!StageLock.Instance.StagesNumberBeforeBoss.Contains(s.ToString()))
						{
							PlayerPrefs.SetInt(worldIndex.ToString() + "." + stageIndex.ToString(), 1);
						}

						//Boss stage unlocking

						for (int x = 0; x < StageLock.Instance.StagesNumberBeforeBoss.Length; x++)
						{
							if (s.ToString() == StageLock.Instance.StagesNumberBeforeBoss[x])
							{
								PlayerPrefs.SetInt(worldIndex.ToString() + "." + StageLock.Instance.StagesNumberReplacement[x], 1);
							}
						}

					}

				}

			}
			CheckStageLock.Instance.CheckLock();

		}


		////extra stage part

		if (currentSceneNumber > 1000)
		{
			worldIndex = 1;

			// Finds the replacement entry equal to the scene number and opens the stage after its
			// paired before-boss entry. For example, a pair of "4" and this scene sets key "1.5".
			if (!WinStageChecked)
			{
				for (int mm = 0; mm < StageLock.Instance.StagesNumberReplacement.Length; mm++)
				{
					if (currentSceneNumber.ToString() == StageLock.Instance.StagesNumberReplacement[mm])
					{
						extraStageIndex = mm;
						PlayerPrefs.SetInt(worldIndex.ToString() + "." + (int.Parse(StageLock.Instance.StagesNumberBeforeBoss[extraStageIndex]) + 1).ToString(), 1);
					}

				}

				CheckStageLock.Instance.CheckLock();
			}

			// If no replacement matched, extraStageIndex is still -1 and this index is out of range.
			Upgrades.Instance.UnlockCheck(StageLock.Instance.StagesUnlockNumber[extraStageIndex]);





		}

	}

	void Update()
	{
		// The condition holds every frame until the first WinGame clears NeverWin, so several
		// WinGame calls can be queued. UnlockStage runs in each of them, but WinStageChecked lets
		// only the first show the panel.
		if (NeverWin && EnemySpawnScr.SpawnedAll && SpawnStarted && !MasterScript.Instance.EndlessMode && EnemyCount <= 0)
		{
			Invoke("WinGame", 2f);

		}

		if (EndlessNeverWin && EnemySpawnScr.SpawnedAll && SpawnStarted && MasterScript.Instance.EndlessMode && EnemyCount <= 0)
		{
			Invoke("EndlessWinGame", 2f);
			// Clearing SpawnedAll makes the condition false on the next frame, so only one
			// EndlessWinGame is queued per wave end.
			EnemySpawnScr.SpawnedAll = false;

		}
	}


	void WinGame()
	{
		UnlockStage();

		if (!WinStageChecked)
		{
			PlayerState.Instance.CheckExp();

			WinPanel.SetActive(true);
			if (MasterScript.Instance.IapBought)
			{
				ExtraRewardButton.SetActive(false);
			}

			if (MasterScript.Instance.AutosaveIsOn)
			{

				StageLock.Instance.SaveProgress();
			}

			PauseBtn.SetActive(false);
			TimeBtn.SetActive(false);
			NeverWin = false;
			ReadTextSpeech.Instance.RewardOn = true;
			StartCoroutine(PauseAfterWin());
			WinStageChecked = true;
		}
	}

	void EndlessWinGame()
	{
		// After a boss round, every ally still in the list is destroyed, null entries are skipped,
		// and the list is replaced with an empty one.
		if (IsEndlessBossRound)
		{
			for (int i = 0; i < CreateAlly.Instance.AllyObjectsOnScene.Count; i++)
			{
				if (CreateAlly.Instance.AllyObjectsOnScene[i] != null)
				{
					Destroy(CreateAlly.Instance.AllyObjectsOnScene[i].gameObject);
				}
			}
			CreateAlly.Instance.AllyObjectsOnScene = new List<GameObject>();
		}

		IsEndlessBossRound = false;

		OnEndlessWin = true;

		EnemySpawn.Instance.StopSpawnAllTrigger();

		if (!EndlessWinStageChecked)
		{
			EnemySpawn.Instance.StartSpawnedAllTimer = false;

			PlayerState.Instance.CheckExp();

			EndlessWinPanel.SetActive(true);
			if (MasterScript.Instance.IapBought)
			{
				ExtraRewardButton.SetActive(false);
				ExtraRewardButton_Surv.SetActive(false);
			}


			// The previous score is overwritten on every endless win, while the high score and
			// high wave change only when beaten.
			MasterScript.Instance.SurvivalScore_Prev = MasterScript.Instance.SurvivalScore;
			if (MasterScript.Instance.SurvivalHighScore < MasterScript.Instance.SurvivalScore)
			{
				MasterScript.Instance.SurvivalHighScore = MasterScript.Instance.SurvivalScore;
			}

			if (MasterScript.Instance.SurvivalHighWave < MasterScript.Instance.EndlessLevel)
			{
				MasterScript.Instance.SurvivalHighWave = MasterScript.Instance.EndlessLevel;
			}


			if (MasterScript.Instance.AutosaveIsOn)
			{

				StageLock.Instance.SaveProgress();
			}

			PauseBtn.SetActive(false);
			TimeBtn.SetActive(false);

			ReadTextSpeech.Instance.RewardOn = true;
			// Time stops immediately here, unlike the delayed pause after WinGame; EndlessContinue
			// sets it back to 1.
			Time.timeScale = 0f;
			EnemySpawnScr.WaveCount = 0;


			EndlessWinStageChecked = true;
		}
		EndlessNeverWin = false;

		EnemySpawn.Instance.WaveCount = 0;
	}
	public void EndlessContinue()
	{
		MasterScript.Instance.EndlessLevel++;

		// Spawn level is (EndlessLevel + 2) / 3 in integer division, so levels 1 to 3 give 1 and
		// levels 4 to 6 give 2. From level 298 on the result would be 100, so the spawn level
		// stays at 99.
		if ((MasterScript.Instance.EndlessLevel + 2) / 3 <= 99)
		{
			MasterScript.Instance.EndlessSpawnLevel = Mathf.FloorToInt((MasterScript.Instance.EndlessLevel + 2) / 3);
		}

		EnemySpawn.Instance.EndlessModeCheckStageNumber();


		PauseBtn.SetActive(true);
		TimeBtn.SetActive(true);

		ReadTextSpeech.Instance.RewardOn = false;
		// Resetting these flags rearms the endless win check in Update for the next wave.
		EndlessWinStageChecked = false;

		EndlessWinPanel.SetActive(false);
		EnemySpawnScr.TimerSpawnedAll = false;
		ReadTextSpeech.Instance.plusCointxt.gameObject.SetActive(false);
		ReadTextSpeech.Instance.plusStardusttxt.gameObject.SetActive(false);
		Time.timeScale = 1f;
		SceneControl.Instance.TimeScaleReset();
		EndlessNeverWin = true;


		SpawnStarted = false;
		OnEndlessWin = false;

		gameObject.GetComponent<CreateAlly>().enabled = true;
		EnemySpawnScr.ArrayX = 0;

	}

	public void EndlessQuit()
	{

		PlayerState.Instance.Surv_AllyEleRetain();


		MasterScript.Instance.EndlessMode = false;
	}

	/// <summary>
	/// Waits two seconds of scaled time after the win, then sets timeScale to 0 to freeze the game
	/// behind the win panel.
	/// </summary>
	IEnumerator PauseAfterWin()
	{
		float cd = 2f;

		bool paused = false;

		if (!paused)
		{
			yield return new WaitForSeconds(cd);
			Time.timeScale = 0f;
			paused = true;
		}

	}

}
