/*
 * Each frame, casts a one-unit ray along local up. Hitting an "Ally"-tagged collider sets IsTaken,
 * hitting nothing clears it, and other hits leave it unchanged.
 */
using UnityEngine;

public class Taken : MonoBehaviour
{
    public bool IsTaken;
    public int XArrayLocation;
    public int ZArrayLocation;

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.up), out hit, 1f))
        {
            if (hit.collider.tag == "Ally")
            {

                IsTaken = true;
            }
        }

        else
        {
            IsTaken = false;
        }
    }

}
