using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle's Money, Stardust and Starlight counters.
/// </summary>
public class MoneyUI : MonoBehaviour {

	public static MoneyUI Instance;

	public Text MoneyText;
	public Text StardustText;
	public Text StarlightText;

	void Awake () {
		Instance = this;
	}

	// Whole units only, so 1.9 starlight shows 1 and does not seem to pay for a cost of 2.
	public void moneyupdate () {
		MoneyText.text = Mathf.FloorToInt (Upgrades.Instance.Money).ToString ();
		StardustText.text = Mathf.FloorToInt (Upgrades.Instance.Stardust).ToString ();
		StarlightText.text = Mathf.FloorToInt (Upgrades.Instance.Starlight).ToString ();
	}
}
