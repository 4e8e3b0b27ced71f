/*
 * Shows one of two upgrade panels at a time, scaling the chosen one to Scale and the other to
 * zero; each Swap call flips between them.
 */
using UnityEngine;

public class UpgradeSwap : MonoBehaviour {

	public GameObject CoinUp;
	public GameObject StardustUp;

	public int CurrentPanel;
	public float Scale;

	// Use this for initialization
	void Start () {
		CurrentPanel = 2;
		Scale = 1.5f;
		// CurrentPanel is 2 here, so this Swap flips it to 1 and CoinUp shows first.
		Swap();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Swap() {

		if (CurrentPanel == 1) {
			CurrentPanel = 2;
		} else {
			CurrentPanel = 1;
		}

		switch (CurrentPanel) {
			case 1:
				CoinUp.transform.localScale = new Vector3(Scale, Scale, Scale);
				StardustUp.transform.localScale = new Vector3(0f, 0f, 0f);
				break;
			case 2:
				CoinUp.transform.localScale = new Vector3(0f, 0f, 0f);
				StardustUp.transform.localScale = new Vector3(Scale, Scale, Scale);
				break;

		}

	}
}
