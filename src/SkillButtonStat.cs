/*
 * Keeps a skill Toggle in step with CreateAlly.TileSkillOn each frame, and lets the player use it
 * only when Starlight covers the current main ally's skill cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButtonStat : MonoBehaviour {
	
	public static SkillButtonStat Instance;
	public GameObject btn1;

	void Start () {
		// Here the first instance keeps the singleton slot; later ones do not replace it.
		if (Instance == null) {
			Instance = this;
		}
	}

	// Turns btn off
	public void toggleOff() {
		btn1.GetComponent<Toggle> ().isOn = false;
		CreateAlly.Instance.TileSkillOn = false;
		updateColor ();
	}

	public void updateColor () {
		// Writes isOn only when it disagrees with TileSkillOn.
		if (!CreateAlly.Instance.TileSkillOn && btn1.GetComponent<Toggle> ().isOn == true) {
			btn1.GetComponent<Toggle> ().isOn = false;
		} else if (CreateAlly.Instance.TileSkillOn && btn1.GetComponent<Toggle> ().isOn == false) {
			btn1.GetComponent<Toggle> ().isOn = true;
		}
	}
	void Update() {
		updateColor ();

		// For example, a cost of 3 with 2 Starlight leaves the toggle non-interactable.
		if (Upgrades.Instance.Starlight >= CreateAlly.Instance.currentMainAllystats.SkillStarlightCost) {
			btn1.GetComponent<Toggle> ().interactable = true;
		} else {
			btn1.GetComponent<Toggle> ().interactable = false;
		}
	}
		
}
