/*
 * Appends a "Buddy Unlock Progress" line to this Text while the counter for EnemyNumber is below
 * its goal.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyInfo : MonoBehaviour {

    public int EnemyNumber;
    private int bcount;
    private int bcountgoal;
    public Text counterText;

	// Use this for initialization
	void Start () {
        counterText = gameObject.GetComponent<Text>();
        setCounter();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void setCounter()
    {
        // Reads fields by name through reflection: EnemyNumber 7 reads "bCount07" and
        // "bCount07goal". A missing field makes GetField return null, and GetValue then throws.
        bcount = (int)Upgrades.Instance.GetType().GetField("bCount" + EnemyNumber.ToString("00")).GetValue(Upgrades.Instance);
        bcountgoal = (int)Upgrades.Instance.GetType().GetField("bCount" + EnemyNumber.ToString("00") + "goal").GetValue(Upgrades.Instance);

        if (bcount < bcountgoal)
        {
            counterText.text = counterText.text + "\n" + "Buddy Unlock Progress: " + bcount.ToString() + " / " + bcountgoal.ToString();
        }
    }

}
