using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialSwitches : MonoBehaviour {

	public Toggle targetToggle;
	public Button targetButton;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	 
	public void ActivateToggle() {
		// Fires the toggle's onValueChanged only if it was off; the prompt closes either way.
		targetToggle.isOn = true;
		ReadTextSpeech.Instance.TutorialClose();
		

	}

	public void ActivateButton() {
		targetButton.onClick.Invoke();
		ReadTextSpeech.Instance.TutorialClose();


	}
}
