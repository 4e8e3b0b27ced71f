using UnityEngine;

/// <summary>
/// Game-wide settings and the current run: stage, world, survival state and records. Lives on the
/// persistent "Master" object, which this script keeps alive across scene loads.
/// </summary>
public class MasterScript : MonoBehaviour {

	public static MasterScript Instance;

	public int CurrentStageNumber;
	// Stages unlock and the tutorial runs only in world 1, the only world there is.
	public int CurrentWorldNumber = 1;

	public bool EndlessMode;
	public int EndlessLevel;
	public int EndlessSpawnLevel;
	public int SurvivalScore;
	public int SurvivalScore_Prev;
	public int SurvivalHighScore;
	public int SurvivalHighWave;

	public bool AutosaveIsOn;
	public bool GraphicIsOn;
	public bool IapBought;
	public bool JustWonGame;

	void Awake () {
		// The first Master survives every load. Loading scene 0 again brings a second copy, which
		// removes itself, and with it the other managers on that object.
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		} else if (Instance != this) {
			Destroy (gameObject);
		}
	}
}
