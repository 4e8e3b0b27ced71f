using UnityEngine;

/// <summary>
/// Billboard: each frame turns this object so its forward and up match the main camera's, keeping
/// world-space panels readable.
/// </summary>
public class Canvas2Cam : MonoBehaviour
{
		public Camera Camera1;
		private GameObject CameraObj;

    // Use this for initialization
    void Start()
    {
			Camera1 = Camera.main;

    }

    // Update is called once per frame
    void Update()
    {
			transform.LookAt(transform.position + Camera1.transform.rotation * Vector3.forward,Camera1.transform.rotation * Vector3.up);
    }
}
