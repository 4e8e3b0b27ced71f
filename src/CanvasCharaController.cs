using UnityEngine;

public class CanvasCharaController : MonoBehaviour
{
	public GameObject[] CanvasCharaList;

	public static CanvasCharaController Instance;
	// Use this for initialization
	void Start ()
	{
		
		// Instance is overwritten by each new Start, so the last enabled controller wins.
		Instance = this;

		// The selection is stored 1-based, so value 1 activates element 0; a value of 0 or above
		// the list length throws.
		CanvasCharaList [PlayerState.Instance.currentCharaScreenSelection - 1].SetActive (true);
		

	}
	
	// Update is called once per frame
	void Update ()
	{
	}

}
