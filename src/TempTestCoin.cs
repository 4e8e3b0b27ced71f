/*
 * Every two seconds of scaled time, asks PopupController to create a popup with the value 8888 at
 * this transform.
 */
using UnityEngine;

public class TempTestCoin : MonoBehaviour
{
    float cd;
    void Start()
    {
        cd = 2f;
    }

    // Update is called once per frame
    void Update()
    {
        if(cd>0)
        {
            cd -= Time.deltaTime;
        }
        else
        {
            PopupController.CreatePopupE(8888, transform, true);
            cd = 2f;
        }
    }

}
