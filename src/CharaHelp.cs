using UnityEngine;

/// <summary>
/// Two-page help popup; NextHelp swaps page one for page two, and CloseHelp hides both whichever is
/// open.
/// </summary>
public class CharaHelp : MonoBehaviour
{
	public GameObject Help1;
	public GameObject Help2;
	// Use this for initialization
	void Start ()
	{
	

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void HelpOpen ()
	{
		Help1.SetActive (true);
	}

	public void NextHelp() 
	{
		Help1.SetActive (false);
		Help2.SetActive (true);
	}


	public void CloseHelp()
	{
		Help1.SetActive (false);
		Help2.SetActive (false);
	}

}
