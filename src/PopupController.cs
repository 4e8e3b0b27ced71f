/*
 * Spawns floating UI text popups for damage, critical hits, enemy hits, coins, stardust, healing,
 * skills, poison, knockouts and full-screen messages. Initialize loads one prefab per popup kind
 * and looks up the two holder transforms; every Create method depends on it having run first. Each
 * combat or reward method clones a prefab under PopupHolder, moves it to the target's world
 * position converted to screen pixels, and hands the number to a PopupTextScript setter that
 * formats it. Screen messages go under PopupTextHolder instead and are not positioned.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupController : MonoBehaviour {

	/// <summary>
	/// Prefab templates, one per popup look, filled by Initialize and cloned on each Create call;
	/// being static they are shared by the whole scene and stay null until Initialize runs.
	/// </summary>
	private static PopupTextScript popuptextscript;
	private static PopupTextScript popuptextscript2;
	private static PopupTextScript popuptextscriptE1;
	private static PopupTextScript popuptextscriptE2;
	private static PopupTextScript popuptextscriptCoin;
	private static PopupTextScript popuptextscriptCoinBonus;
	private static PopupTextScript popuptextscriptStardust;
	private static PopupTextScript popuptextscriptHeal;
	private static PopupTextScript popupscreentext;
	private static PopupTextScript popuptextscriptskill;
	private static PopupTextScript popuptextscriptpoison;
	private static PopupTextScript popuptextscriptKO;
	private static PopupTextScript popuptextscriptKO_E;
	/// <summary>
	/// Parents for spawned popups: PopupHolder takes every positioned popup, PopupTextHolder only
	/// the screen messages, whose child count CreatePopupScreenTextFast reads.
	/// </summary>
	private static Transform PopupHolder;
	private static Transform PopupTextHolder;

	/// <summary>
	/// Must run before any Create method; the static fields outlive any instance, so the holder
	/// references are only as current as the last call.
	/// </summary>
	public static void Initialize() {
		popuptextscript = Resources.Load<PopupTextScript>("Prefabs/PopupParent"); 
		popuptextscript2 = Resources.Load<PopupTextScript>("Prefabs/PopupParent2"); 
		popuptextscriptE1 = Resources.Load<PopupTextScript>("Prefabs/PopupParentE1"); 
		popuptextscriptE2 = Resources.Load<PopupTextScript>("Prefabs/PopupParentE2");
		popuptextscriptCoin = Resources.Load<PopupTextScript>("Prefabs/PopupParentCoin");
		popuptextscriptCoinBonus = Resources.Load<PopupTextScript>("Prefabs/PopupParentCoin2");
		popuptextscriptStardust = Resources.Load<PopupTextScript>("Prefabs/PopupParentStardust");
		popuptextscriptHeal = Resources.Load<PopupTextScript>("Prefabs/PopupHeal"); 
		popupscreentext = Resources.Load<PopupTextScript>("Prefabs/PopupScreenText");
		popuptextscriptskill = Resources.Load<PopupTextScript>("Prefabs/PopupParentSkill");
		popuptextscriptpoison = Resources.Load<PopupTextScript>("Prefabs/PopupPoison");
		popuptextscriptKO = Resources.Load<PopupTextScript>("Prefabs/PopupKO");
		popuptextscriptKO_E = Resources.Load<PopupTextScript>("Prefabs/PopupKO_E");
		// GameObject.Find returns null when no active object has this name, so both holders must
		// exist and be active in the scene when this runs or the .transform access throws.
		PopupHolder = GameObject.Find ("PopupHolder").transform;
		PopupTextHolder = GameObject.Find ("PopupTextHolder").transform;
	}

	public static void CreatePopup(float value, Transform location, bool critbool) { //Critical hit
		if (critbool) {
			// Critical hits use the second prefab; both branches otherwise take the same steps.
			PopupTextScript newPopUp = Instantiate(popuptextscript2, PopupHolder); //PopupParent2
			// WorldToScreenPoint gives pixel coordinates, with z as the distance from the camera,
			// and they become the popup's position, so it appears over the target at spawn time
			// and does not follow it afterwards.
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
			// SetDamageToText rounds up, so 12.2 shows as 13.
			newPopUp.SetDamageToText(value);
		} else {
			PopupTextScript newPopUp = Instantiate(popuptextscript, PopupHolder); //PopupParent
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
			newPopUp.SetDamageToText(value);
		}
	}
		
	/// <summary>
	/// Same flow as CreatePopup but with the enemy-side prefab pair: E2 for a critical hit, E1
	/// otherwise.
	/// </summary>
	public static void CreatePopupE(float value, Transform location, bool critbool) { //Critical hit
		if (critbool) {
			PopupTextScript newPopUp = Instantiate(popuptextscriptE2, PopupHolder); //PopupParentE2, PopupHolder
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
			newPopUp.SetDamageToText(value);
		} else {
			PopupTextScript newPopUp = Instantiate(popuptextscriptE1, PopupHolder); //PopupParentE1, PopupHolder
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
			newPopUp.SetDamageToText(value);
		}
	}

	/// <summary>
	/// The flag only picks the prefab; the text format is the same either way, so 40.7 shows as
	/// $40.
	/// </summary>
	public static void CreatePopupCoin(float coinValue, Transform coinLocation, bool coinBonusBool) { //Coin bonus
		if (coinBonusBool) {
			PopupTextScript newPopUp = Instantiate(popuptextscriptCoinBonus, PopupHolder); //PopupParentCoin2
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(coinLocation.position);
			newPopUp.SetCoinToText(coinValue);
		} else {
			PopupTextScript newPopUp = Instantiate(popuptextscriptCoin, PopupHolder); //PopupParentCoin
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(coinLocation.position);
			newPopUp.SetCoinToText(coinValue);
		}
	}
		
	/// <summary>
	/// Stardust is floored with no prefix, so 7.9 shows as 7.
	/// </summary>
	public static void CreatePopupStardust(float stardustValue, Transform stardustLocation) {
			PopupTextScript newPopUp = Instantiate(popuptextscriptStardust, PopupHolder); //PopupParentStardust
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(stardustLocation.position);
			newPopUp.SetStardustToText(stardustValue);
	}

	/// <summary>
	/// Healing reuses the damage formatter, so the amount is rounded up like damage.
	/// </summary>
	public static void CreatePopupHeal(float value, Transform location) {
		PopupTextScript newPopUp = Instantiate(popuptextscriptHeal, PopupHolder);	//PopupHeal
		newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
		newPopUp.SetDamageToText(value);
	}

	/// <summary>
	/// Screen messages keep the prefab's own layout under PopupTextHolder, and repeated calls add
	/// one child each.
	/// </summary>
	public static void CreatePopupScreenText(string textToShow) {
		PopupTextScript newPopUp = Instantiate(popupscreentext, PopupTextHolder);
		newPopUp.setScreenText(textToShow);
	}

	public static void CreatePopupScreenTextFast(string textToShow) {
		// Skips the call while any screen message is still a child of PopupTextHolder, so a new
		// message is dropped, not queued. Each popup stays a child until the Destroy timer set in
		// its Start fires.
		if (PopupTextHolder.childCount < 1) {

		PopupTextScript newPopUp = Instantiate(popupscreentext, PopupTextHolder);
		newPopUp.setScreenText(textToShow);

		// This is set after the text; the lifetime chosen in Start still comes from the clip's
		// length, so the holder stays occupied for that full time.
		newPopUp.animator.SetFloat("TextSpeed", 10000);

		}
	}


	/// <summary>
	/// Skill hits have no critical variant and share the damage rounding.
	/// </summary>
	public static void CreatePopupSkill(float value, Transform location) { //hit
		PopupTextScript newPopUp = Instantiate(popuptextscriptskill, PopupHolder); //PopupParentSkill
		newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
		newPopUp.SetDamageToText(value);
	}
		
	public static void CreatePopupPoison(float value, Transform location) { //hit
		PopupTextScript newPopUp = Instantiate(popuptextscriptpoison, PopupHolder); //PopupPoison
		newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
		newPopUp.SetDamageToText(value);
	}
		
	/// <summary>
	/// FromEnemy picks the KO_E prefab, otherwise the KO prefab; the value is rounded up like
	/// damage.
	/// </summary>
	public static void CreatePopupKO(float value, Transform location, bool FromEnemy) {
		if(FromEnemy == true){
			PopupTextScript newPopUp = Instantiate(popuptextscriptKO_E, PopupHolder);
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
			newPopUp.SetDamageToText(value);
		} else {
			PopupTextScript newPopUp = Instantiate(popuptextscriptKO, PopupHolder);
			newPopUp.transform.position = Camera.main.WorldToScreenPoint(location.position);
			newPopUp.SetDamageToText(value);
		}
	}
}
