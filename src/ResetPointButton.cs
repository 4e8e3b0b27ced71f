/*
 * In build index 0, while the button is disabled and ResetPointTimer is not counting, this hands
 * the scene's reset button and label to ResetPointTimer so its countdown updates them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResetPointButton : MonoBehaviour
{
    public Button rButton;
    public static ResetPointButton Instance;
    public Text ButtonTxt;
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            if( rButton.interactable == false && ResetPointTimer.Instance.IsCounting == false)
            {
                ResetPointTimer.Instance.rButton = rButton;
                ResetPointTimer.Instance.ButtonTxt = ButtonTxt;
            }
        }
    }
}
