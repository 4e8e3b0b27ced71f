using UnityEngine;

/// <summary>
/// Stuns TargetObject for Timercd seconds of game time, then frees it and removes itself. The
/// fields are set right after Instantiate, so nothing is read before Start. Only FunctionNumber 0
/// (stun) is used.
/// </summary>
public class GeneralTimer : MonoBehaviour {

	public GameObject TargetObject;
	public bool isAlly;
	public bool isEnemy;
	public int FunctionNumber;
	public float Timercd;

	void Start () {
		if (TargetObject != null)
			SetStunned (true);
	}

	void Update () {
		Timercd -= Time.deltaTime;
		if (TargetObject == null) {
			Destroy (gameObject);
		} else if (Timercd <= 0) {
			SetStunned (false);
			Destroy (gameObject);
		}
	}

	void SetStunned (bool stunned) {
		if (isAlly)
			TargetObject.GetComponent<AllyStats> ().IsStunned = stunned;
		if (isEnemy)
			TargetObject.GetComponent<EnemyStats> ().IsStunned = stunned;
	}
}
