using UnityEngine;

public class CameraControl : MonoBehaviour {

	public float MoveSpeed;
	public bool ControlOn = true;
	private Vector3 input;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
				if (ControlOn) {
						input = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
						// Force is applied every frame while input is held, so the rig accelerates
						// rather than moving at a fixed speed.
						GetComponent<Rigidbody> ().AddForce (input * MoveSpeed);
				}
				
	}
}
