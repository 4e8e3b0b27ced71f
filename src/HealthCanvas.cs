using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A unit's health bar in screen space. Once StartFollow is set it keeps above parentTransform,
/// and it removes itself when that unit is gone.
/// </summary>
public class HealthCanvas : MonoBehaviour {

	public Transform parentTransform;
	public bool StartFollow;
	// Range 0..1; the slider clamps Hp / MaxHp into it, since Hp can fall below 0.
	public Slider HealthSlider;

	void Update () {
		// Owners destroy their bar when they die, but InstaKill and the random spawn leave theirs.
		if (parentTransform == null) {
			Destroy (gameObject);
			return;
		}

		float hp, maxHp, height;
		AllyStats ally = parentTransform.GetComponent<AllyStats> ();
		if (ally != null) {
			hp = ally.Hp;
			maxHp = ally.MaxHp;
			height = ally.HpBarHeight;
		} else {
			EnemyStats enemy = parentTransform.GetComponent<EnemyStats> ();
			hp = enemy.Hp;
			maxHp = enemy.MaxHp;
			height = enemy.HpBarHeight;
		}

		if (StartFollow)
			transform.position = Camera.main.WorldToScreenPoint (parentTransform.position + Vector3.up * height);
		HealthSlider.value = hp / maxHp;
	}
}
