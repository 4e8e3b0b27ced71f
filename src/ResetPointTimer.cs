using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Counts down before the reset video can be watched again. IsCounting keeps two countdowns from
/// running at once.
/// </summary>
public class ResetPointTimer : MonoBehaviour
{
    public Button rButton;
    public float timeInterval = 60;
    public static ResetPointTimer Instance;
    public Text ButtonTxt;
    public bool IsCounting;
    float timeRemaining;
    string OriString;
    string TimerString;


    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        OriString = "Watch video to Reset Points";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartTimer()
    {
        if (IsCounting == false)
        {
            StartCoroutine(StartTimerCount());
        }
    }

    private IEnumerator StartTimerCount()
    {
        IsCounting = true;
        // Outside scene 0, the coroutine does nothing and clears IsCounting straight away.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            rButton.interactable = false;
            // The loop runs from timeInterval down to 0, so 60 shows 61 ticks, about 61 seconds.
            // WaitForSeconds uses scaled time, so a reduced timeScale makes the countdown slower.
            for (int t = 0; t <= timeInterval; t++)
            {
                timeRemaining = timeInterval - t;
                TimerString = timeRemaining.ToString() + " seconds remaining";
                // The menu's button and text are gone while another scene is loaded; the count
                // goes on without them.
                if (ButtonTxt != null)
                    ButtonTxt.text = TimerString;
                yield return new WaitForSeconds(1);
            }
            if (ButtonTxt != null)
                ButtonTxt.text = OriString;
            if (rButton != null)
                rButton.interactable = true;
        }
        IsCounting = false;
    }


}
