using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends OnTouchDown, OnTouchStay and OnTouchUp to whatever each touch hits on touchInputMask, and
/// OnTouchExit to an object a touch has left. It must update before CreateAlly, which reads on the
/// same frame the flags that OnTouchUp and OnTouchExit set.
/// </summary>
public class TouchInput : MonoBehaviour {

	// The layers of the objects that take touches, so a unit standing on a tile lets the touch
	// through to the tile.
	public LayerMask touchInputMask;

	// What the touches that go on were over last frame.
	List<GameObject> touched = new List<GameObject> ();

	void Update () {
		List<GameObject> hitNow = new List<GameObject> ();
		List<GameObject> held = new List<GameObject> ();
		foreach (Touch touch in Input.touches) {
			RaycastHit hit;
			if (!Physics.Raycast (Camera.main.ScreenPointToRay (touch.position), out hit, Mathf.Infinity, touchInputMask))
				continue;
			GameObject recipient = hit.transform.gameObject;
			hitNow.Add (recipient);
			if (touch.phase != TouchPhase.Ended)
				held.Add (recipient);

			// Sent upwards: the tiles sit under GameMaster (TilesMaster is its child), so CreateAlly
			// hears a touch on any tile, and CubeButton1 hears its own cube.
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
				old.SendMessageUpwards ("OnTouchExit", SendMessageOptions.DontRequireReceiver);
		touched = held;
	}
}
