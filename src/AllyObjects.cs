/*
 * Collects the 24 ally child objects named Obj1 to Obj24 into ObjList, with this object at index
 * 0. Their AllyStats components go into compoList in the same order, so compoList[i - 1] belongs
 * to ObjList[i].
 */
using UnityEngine;
using System.Collections.Generic;

public class AllyObjects : MonoBehaviour {
    public GameObject[] ObjList;
    public static AllyObjects Instance;

    public List<Component> compoList;

    public int AllyCount;
    // Use this for initialization
    void Start () {
        Instance = this;
        AllyCount = 24;
        ObjList = new GameObject[AllyCount + 1];
        ObjList[0] = this.gameObject;
        for (int i = 1; i <= AllyCount; i++)
        {
            ObjList[i] = gameObject.transform.Find("Obj" +i).gameObject;
        }
        for (int i = 1; i <= AllyCount; i++)
        {
            // Numbers below 10 are zero-padded to match the component names, so 7 gives
            // AllyStats07 and 12 gives AllyStats12.
            if (i <10)
            {
            compoList.Add(ObjList[i].GetComponent("AllyStats0" + i));
            }
            else
            {
                compoList.Add(ObjList[i].GetComponent("AllyStats" + i));
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
