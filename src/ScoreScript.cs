/*
 * Writes MasterScript's survival high score, last score, current score and highest wave into
 * whichever Text fields are assigned, every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreScript : MonoBehaviour {
	public static ScoreScript Instance;
	public Text Highscore, LastScore, CurrScore, HighWave;
	public GameObject ScoreDisp;


	void Start () {
		if (Instance != this) {
			Instance = this;
		}
	}
	
	void Update () {
		// Null checks let a scene assign only some of these texts. The format groups thousands and
		// keeps one zero, so 1234567 shows as 1,234,567 and 0 shows as 0.
		if (Highscore != null) {
			Highscore.text = "Surival Stage - Highscore : \n" + MasterScript.Instance.SurvivalHighScore.ToString ("###,###,###,###,##0");
		}
		if (LastScore != null) {
			LastScore.text = "Surival Stage - Last Score : \n" + MasterScript.Instance.SurvivalScore_Prev.ToString ("###,###,###,###,##0");
		}
		if (CurrScore != null) {
			CurrScore.text = "Score : " + MasterScript.Instance.SurvivalScore.ToString ("###,###,###,###,##0");
		}
		if (HighWave != null) {
			HighWave.text = "Highest Wave in Survival : \nWave " + MasterScript.Instance.SurvivalHighWave.ToString ("###,###,###,###,##0");
		}
	}
}
