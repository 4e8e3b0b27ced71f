using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An obstacle's life. Once startCountdown is set it counts duration down in game time, shows the
/// seconds left on its clock, and at 0 removes the obstacle.
/// </summary>
public class ObjectDestructionTimer : MonoBehaviour {

	public float duration;
	public GameObject ObsTimer;
	public Text timerText;
	public bool startCountdown;

	void Update () {
		if (!startCountdown)
			return;
		duration -= Time.deltaTime;
		timerText.text = Mathf.CeilToInt (duration).ToString ();
		if (duration <= 0)
			Destroy (gameObject);
	}

	// The clock goes with the obstacle, however the obstacle is removed.
	void OnDestroy () {
		Destroy (ObsTimer);
	}
}
