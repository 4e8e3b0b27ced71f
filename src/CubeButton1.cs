/*
 * Tints this object's material by touch phase, one color each for touch down, up, stay and exit.
 */
using UnityEngine;

public class CubeButton1 : MonoBehaviour
{
    public Color color1;
    public Color color2;
    public Color color3;
    public Color color4;
    private Material cubeMat;

    void Start()
    {
        cubeMat = GetComponent<Renderer>().material;
    }

    void OnTouchDown()
    {
        cubeMat.color = color1;
    }

    void OnTouchUp()
    {
        cubeMat.color = color2;
    }

    void OnTouchStay()
    {
        cubeMat.color = color3;
    }

    void OnTouchExit()
    {
        cubeMat.color = color4;
    }
}
