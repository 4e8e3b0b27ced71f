using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends OnTouchDown, OnTouchStay and OnTouchUp to whatever each touch hits, and OnTouchExit to an
/// object a touch has left. It must update before CreateAlly, which reads on the same frame the
/// flag that OnTouchUp sets.
/// </summary>
public class TouchInput : MonoBehaviour {

	// What the touches that go on were over last frame.
	List<GameObject> touched = new List<GameObject> ();

	void Update () {
		List<GameObject> hitNow = new List<GameObject> ();
		List<GameObject> held = new List<GameObject> ();
		foreach (Touch touch in Input.touches) {
			RaycastHit hit;
			if (!Physics.Raycast (Camera.main.ScreenPointToRay (touch.position), out hit))
				continue;
			GameObject recipient = hit.transform.gameObject;
			hitNow.Add (recipient);
			if (touch.phase != TouchPhase.Ended)
				held.Add (recipient);

			// Sent upwards: the tiles sit under GameMaster (TilesMaster is its child), so CreateAlly
			// hears a touch on any tile, and CubeButton1 hears its own cube. OnTouchExit below goes
			// to the object left only, so sliding from tile to tile keeps aiming instead of
			// placing, and a slide off the grid with a release places nothing.
			switch (touch.phase) {
			case TouchPhase.Began:
				recipient.SendMessageUpwards ("OnTouchDown", SendMessageOptions.DontRequireReceiver);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				recipient.SendMessageUpwards ("OnTouchStay", SendMessageOptions.DontRequireReceiver);
				break;
			case TouchPhase.Ended:
				recipient.SendMessageUpwards ("OnTouchUp", SendMessageOptions.DontRequireReceiver);
				break;
			}
		}

		foreach (GameObject old in touched)
			if (old != null && !hitNow.Contains (old))
				old.SendMessage ("OnTouchExit", SendMessageOptions.DontRequireReceiver);
		touched = held;
	}
}
