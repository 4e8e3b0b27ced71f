/*
 * Moves the object from its spawn point to the SoulMaster's position, captured once in Start, over
 * travelDuration seconds after a short delay, then destroys it on arrival.
 */
using UnityEngine;

public class CollectElement : MonoBehaviour {
	
	// movement config
	public float delay;
	
	private Vector3 StartPos;
	private Vector3 EndPos;
	private float StartTime;

	public GameObject DestinationObj;
	public float travelDuration = 2.5f;
	
	// Use this for initialization
	void Start () {
		delay = 0.2f;
		DestinationObj = GameStat.Instance.SoulMaster;
		StartPos = transform.position;
		EndPos = DestinationObj.transform.position;
		StartTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(delay > 0) {
			delay -= Time.deltaTime;
		} else {
			// StartTime is taken in Start, so the delay counts toward travel time: movement begins
			// at t ≈ 0.2 / 2.5 = 0.08. Lerp clamps t at 1, so the object reaches EndPos and is
			// then destroyed.
			transform.position = Vector3.Lerp(StartPos, EndPos, (Time.time-StartTime)/travelDuration);
			if(transform.position == EndPos) {
				Destroy(gameObject);
			}
		}
		
	}
}
