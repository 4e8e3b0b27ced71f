/*
 * Highlights the chosen element button for each of the two buddies and writes the choice to
 * PlayerState. Update reapplies both choices every frame from Buddy1Ele and Buddy2Ele, so a value
 * set elsewhere shows within one frame. Index 0 acts as "random": it is replaced by an element
 * from 1 to 4, which is then highlighted.
 */
using UnityEngine;
using UnityEngine.UI;


public class ElementButton : MonoBehaviour {

    public Button[] ElementB1Btn;
    public Button[] ElementB2Btn;
    private ColorBlock[] oriColors;
    private ColorBlock[] tempColors;
    private Color32 HighlightColor;
    public int Buddy1Ele = 1;
    public int Buddy2Ele = 1;
    

    // Use this for initialization
    void Start()
    {
        // Sized from ElementB1Btn and reused for ElementB2Btn, so the second row is indexed by the
        // same positions and must be no longer.
        oriColors = new ColorBlock[ElementB1Btn.Length];
        tempColors = new ColorBlock[ElementB1Btn.Length];
        HighlightColor = new Color32(255, 58, 58, 255);

        for (int i = 0; i < ElementB1Btn.Length; i++)
        {
            oriColors[i] = ElementB1Btn[i].colors;
            tempColors[i] = oriColors[i];
        }
        for (int i = 0; i < ElementB1Btn.Length; i++)
        {
            // The highlight copy differs from the saved colors only in normalColor.
            tempColors[i].normalColor = HighlightColor;
        }

        Buddy1Ele = PlayerState.Instance.Buddy1Ele;
        Buddy2Ele = PlayerState.Instance.Buddy2Ele;

    }

	// Update is called once per frame
	void Update () {
        // Calls the change methods every frame, which also writes to PlayerState every frame.
        ElementBuddy1Change(Buddy1Ele);
        ElementBuddy2Change(Buddy2Ele);
    }

    /// <summary>
    /// Pulls choices made elsewhere into the fields that Update reapplies.
    /// </summary>
    public void UpdateBuddyEle()
    {
        Buddy1Ele = PlayerState.Instance.Buddy1Ele;
        Buddy2Ele = PlayerState.Instance.Buddy2Ele;
    }

    public void ElementBuddy1Change(int buttonIndex)
    {
        Buddy1Ele = buttonIndex;
        PlayerState.Instance.Buddy1Ele = buttonIndex;

        // Restores every button first, so only the chosen one keeps the highlight.
        for (int i = 0; i < ElementB1Btn.Length; i++)
        {
            ElementB1Btn[i].colors = oriColors[i];
        }
        ElementB1Btn[Buddy1Ele].colors = tempColors[Buddy1Ele];

        // Int Range(1, 5) gives 1–4. The recursive call therefore gets a non-zero index and does
        // not recurse again.
        if (Buddy1Ele == 0)
        {
            Buddy1Ele = UnityEngine.Random.Range(1, 5);
            PlayerState.Instance.Buddy1Ele = Buddy1Ele;
            ElementBuddy1Change(Buddy1Ele);
        }

    }

    public void ElementBuddy2Change(int buttonIndex)
    {
        Buddy2Ele = buttonIndex;
        PlayerState.Instance.Buddy2Ele = buttonIndex;
        for (int i = 0; i < ElementB2Btn.Length; i++)
        {
            ElementB2Btn[i].colors = oriColors[i];
        }
        ElementB2Btn[Buddy2Ele].colors = tempColors[Buddy2Ele];
        if (Buddy2Ele == 0)
        {
            Buddy2Ele = UnityEngine.Random.Range(1, 5);
            PlayerState.Instance.Buddy2Ele = Buddy2Ele;
            ElementBuddy2Change(Buddy2Ele);
        }
    }
}
