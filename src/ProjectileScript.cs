/*
 * Moves a projectile from its anchor toward a target along the x axis only and, on arrival, asks
 * the firing ally or enemy to resolve the hit or heal. Until other code sets HasStarted it follows
 * Anchor; afterwards it travels from the fixed SpawnPosition and destroys itself if the target is
 * gone or its z changes.
 */
using UnityEngine;

public class ProjectileScript : MonoBehaviour {

	public bool Healing;
	public bool HasStarted = false;
	public bool FromAlly = false;
	public AllyStats allyS;
	public EnemyStats enemS;
	public GameObject TargetObj;
	public Vector3 TargetPosition;
	public GameObject Anchor;
	public float projectileSpeed;
	public float ProjXOffset;
	public bool ProjSpins;
	public float InitRotX;
	public float InitRotY;
	public float InitRotZ;
	private Vector3 SpawnPosition;
	private float MoveTimeDelta;
	private float ProjRotZ;
	private float TargetInitZ;

	// Use this for initialization
	void Start () {

		if (Anchor != null) {
			SpawnPosition = new Vector3(Anchor.transform.position.x + ProjXOffset, Anchor.transform.position.y, Anchor.transform.position.z);
		} else {
			SpawnPosition = transform.position;
		}

		MoveTimeDelta = 0;
		ProjRotZ = InitRotZ;
		// TargetObj must be assigned before Start; its starting z is kept so Update can tell when
		// the target's depth changes.
		TargetInitZ = TargetObj.transform.position.z;

	}
	
	// Update is called once per frame
	void Update () {

		//maintain anchor position when not moving
		if (Anchor != null && HasStarted == false) {
			transform.position = new Vector3 (Anchor.transform.position.x + ProjXOffset, Anchor.transform.position.y, Anchor.transform.position.z);
			SpawnPosition = transform.position;
		}
		
		if (HasStarted == true) {
			
			//keep target positions straight along movement axis
			if (TargetObj == null || TargetObj.transform.position.z != TargetInitZ) {
				//destroy if target is lost
				Destroy (gameObject);
			} else {
				// Only the target's x is used, so the path keeps the spawn height and depth.
				TargetPosition = new Vector3 (TargetObj.transform.position.x, SpawnPosition.y, SpawnPosition.z);
			}

			//Move object towards targetposition
			transform.position = Vector3.MoveTowards (SpawnPosition, TargetPosition, projectileSpeed * MoveTimeDelta);
			MoveTimeDelta += Time.deltaTime;

			//on arrival
			if (TargetObj != null) {
				// MoveTowards returns the target exactly once the distance covers it, and Unity's
				// Vector3 equality is approximate, so this holds on the arrival frame.
				if (transform.position == TargetPosition) {
					//do maths
					if (FromAlly == true) {
						if (Healing) {
							allyS.AttackCalculation (true);
						} else {
							allyS.AttackCalculation (false);
						}
					} else {
						if (Healing) {
							enemS.AttackCalculation (true);
						} else {
							enemS.AttackCalculation (false);
						}

					}
					Destroy (this.gameObject);
				}
			} else {
				//destroy if target is lost
				Destroy (this.gameObject);
			}
		}

		if (ProjSpins) {
			// Spins 600 degrees per second around z, keeping the initial x and y angles.
			ProjRotZ += 600.0f * Time.deltaTime;
			gameObject.transform.rotation = Quaternion.Euler (InitRotX, InitRotY, ProjRotZ);
		}
	}
}
