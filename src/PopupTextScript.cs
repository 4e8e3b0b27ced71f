/*
 * Drives one spawned popup: a setter writes the formatted value into the Text on the animator's
 * object, and Start then schedules the popup's destruction after the length of the clip it is
 * playing.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupTextScript : MonoBehaviour {

	public Animator animator;
	public Text valueText;

	// Use this for initialization
	void Start () {
		// Needs a clip already playing on layer 0; the first clip's length in seconds becomes the
		// popup's lifetime.
		AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo (0);
		Destroy (gameObject, clipInfo [0].clip.length);
	}

	public void SetDamageToText(float dmgvalue) {
		valueText = animator.GetComponent<Text>();
		valueText.text = Mathf.CeilToInt(dmgvalue).ToString();
	}

	public void SetCoinToText(float coinvalue) {
		valueText = animator.GetComponent<Text>();
		valueText.text = "$"+(Mathf.Floor(coinvalue)).ToString();
	}

	public void SetStardustToText(float Stardustvalue) {
		valueText = animator.GetComponent<Text>();
		valueText.text = (Mathf.Floor(Stardustvalue)).ToString();
	}

	public void setScreenText(string textToShow) {
		valueText = animator.GetComponent<Text>();
		valueText.text = textToShow;
	}
}
