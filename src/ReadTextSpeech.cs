/*
 * Runs the in-battle text panels: a story dialogue chosen by stage number, an end-of-stage reward
 * summary, and a six-step tutorial shown only on world 1, stage 1. Update checks SpeechOn,
 * RewardOn and TutorialOn in that order each frame, then sets the time scale, toggles the panels
 * and turns off the CreateAlly component on GameMaster. The button handlers NextLine,
 * TutorialNext, TutorialClose, ExtraReward and NoVideo move forward through or close these panels,
 * and NextLine pays the reward into Upgrades. Update also polls the tiles and the buddy button so
 * that some tutorial steps advance when the player acts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadTextSpeech : MonoBehaviour
{
    /// <summary>
    /// Start sets this to the instance; NextLine calls ExtraReward through it.
    /// </summary>
    public static ReadTextSpeech Instance;
    private string[] fileLines;
    /// <summary>
    /// Column index into the current stage's SpeechLines row. Start resets it to 0, and NextLine
    /// raises it until the row's last line.
    /// </summary>
    public int TextLine;
    public Text SpeechText;
    public Text SpeechText2;
    /// <summary>
    /// One row per stage number, read as SpeechLines[CurrentStageNumber]. Start fills only rows 0
    /// to 3, so the other rows stay null.
    /// </summary>
    private string[][] SpeechLines = new string[10][];
    private GameObject SpeechPanel;
    private GameObject SpeechPanel2;
    private GameObject SpeechBGPanel;
    private int maxLine;
    /// <summary>
    /// Only the first of SpeechOn, RewardOn and TutorialOn that is true drives the panels in a
    /// given frame.
    /// </summary>
    public bool SpeechOn;
    public bool RewardOn;
    public bool TutorialOn;
    public GameObject Canvas;
    public GameObject SceneMgr;
    public Text plusCointxt;
    public Text plusStardusttxt;
    private GameObject pausebtn;
    private GameObject StarlightUI;
    private GameObject GameMaster;
    float HealthPercentage;
    /// <summary>
    /// SetReward recomputes these every frame while RewardOn is true. NextLine adds them to
    /// Upgrades once, and ExtraReward adds three times as much again.
    /// </summary>
    float CoinReward;
    float StardustReward;
    public float CoinThisStage;
    public float StardustThisStage;
    public bool hasBuddyUnlocked;
    public int UnlockedBuddyNumber;
    /// <summary>
    /// Index into TutorialLines, from 0 to 5. TutorialNext stops it at the last index.
    /// </summary>
    private int TutorialSteps;
    private string[] TutorialLines;
    private GameObject TutorialNextBtn;
    public GameObject TutorialCursorA;
    public GameObject TutorialCursorB;
    public GameObject TutorialCursorC;
    public GameObject TutorialCursor1;
    public GameObject TutorialCursor2;
    public GameObject TutorialCursor3;
    /// <summary>
    /// While true, Update checks every Taken component under TilesMaster for a tile the player has
    /// filled.
    /// </summary>
    private bool TutorialMonitor1;
    public GameObject TilesMaster;
    /// <summary>
    /// Seconds left before the tutorial moves to the skill step after the first unit is placed.
    /// </summary>
    private float cdToNextTut;
    private bool cooldownOn;
    public Button Buddy1Btn;
    private bool TutorialEnded;
    /// <summary>
    /// Gates the last tutorial step, which shows the buddy button.
    /// </summary>
    private bool Tutorial5;
    public RuntimeAnimatorController PopupscreentextAnim;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        TextLine = 0;
        Canvas = GameObject.Find("Canvas").gameObject;
        SceneMgr = GameObject.Find("SceneManager").gameObject;
        pausebtn = Upgrades.getChildGameObject(Canvas, "PauseButton").gameObject;
        StarlightUI = Upgrades.getChildGameObject(Canvas, "StarlightBarBG").gameObject;
        SpeechPanel = Canvas.transform.Find("Speech").gameObject;
        SpeechPanel2 = Canvas.transform.Find("Speech2").gameObject;
        TutorialNextBtn = SpeechPanel2.transform.Find("NextButton").gameObject;
        SpeechBGPanel = Canvas.transform.Find("SpeechBGPanel").gameObject;
        GameMaster = GameObject.Find("GameMaster").gameObject;
        SpeechOn = false;
        RewardOn = false;

        // Speech Lines
        SpeechLines[0] = new string[] { "line1", "line2", "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum." };
        SpeechLines[1] = new string[] { "line1", "line2", "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum." };
        SpeechLines[2] = new string[] { "line1", "line2", "line3" };
        SpeechLines[3] = new string[] { "line1", "line2", "line3" };

        // Tutorial Lines
        TutorialLines = new string[] { "This bar contains an energy called Starlight.\nStarlight is required to summon units or use special skill.\nStarlight recharges itself over time as energy is collected from the stars.",
                                       "This chart shows the Castle's heatlh.\nWhen the health reaches zero, the battle is lost.\nThe more health remains, the higher the reward at the end of the stage.\nThe stage ends when all incoming enemies are defeated.",
                                       "Starlight required to summon unit is shown on the bottom left of the character icon.\nThe Element of the character is shown on the bottom right of the icon.\nSummoned units will fight enemies encounterd on the lane.",
                                       "Press and hold on any tile, continue holding and slide around to aim at the desired spot, then release to summon the character.\nTo cancel, slide away from the tiled area and release.\nTry to summon a unit now.",
                                       "Press the special skill button to select the skill, press and hold on any tile to aim at an area with enemies, then release to activate the skill.\nEnemies within the highlighted area will receive damage and be poisoned.\nTry to use the skill now.",
                                       "You can now summon new character.\nSome defeated enemies have awoken from the effect of the dark energy and joined you.\nPress on the icon to select your new buddy and press on any tile to summon.\nTry to summon buddy now." };
        // Only world 1, stage 1 opens the tutorial, and it starts with the first cursor showing.
        if (MasterScript.Instance.CurrentStageNumber == 1 && MasterScript.Instance.CurrentWorldNumber == 1)
        {
            TutorialOn = true;
            TutorialCursorA.SetActive(true);
        }
        else
        {
            TutorialOn = false;
        }

        TutorialSteps = 0;
        cooldownOn = false;
        TutorialMonitor1 = false;
        TutorialEnded = false;
        Tutorial5 = true;
        // GetInt returns 0 for a missing key, so the buddy step stays on unless "Buddy1" is stored
        // as 1.
        if (PlayerPrefs.GetInt("Buddy1") == 1)  // check if buddy bought or not
        {
            Tutorial5 = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SpeechOn == true)
        {
            SetText();
            // A scale of 0 stops everything driven by Time.deltaTime while the player reads the
            // dialogue.
            Time.timeScale = 0f;
            GameMaster.GetComponent<CreateAlly>().enabled = false;
            pausebtn.SetActive(false);
            StarlightUI.SetActive(false);
            SpeechPanel.SetActive(true);
            SpeechBGPanel.SetActive(true);
        }
        else if (RewardOn == true)
        {
            // The reward and tutorial panels use a tiny scale that is not zero, which leaves the
            // game nearly frozen while time still moves.
            Time.timeScale = 0.0001f;
            SetReward();
            GameMaster.GetComponent<CreateAlly>().enabled = false;
            pausebtn.SetActive(false);
            SpeechPanel.SetActive(true);
            SpeechBGPanel.SetActive(true);
        }
        else if (TutorialOn == true)
        {
            Time.timeScale = 0.0001f;
            SetTutorial();
            SpeechPanel2.SetActive(true);

            // Summoning stays off for steps 0 to 2. At step 3, TutorialNext turns it back on so
            // the player can place a unit.
            if (TutorialSteps < 3)
            {
                GameMaster.GetComponent<CreateAlly>().enabled = false;
            }
        }
        else
        {
            // This branch only hides the panels. NextLine and TutorialClose are what restore the
            // time scale.
            SpeechPanel.SetActive(false);
            SpeechBGPanel.SetActive(false);
            SpeechPanel2.SetActive(false);
        }


        // Tutorial to check the summoned unit 
        if (TutorialMonitor1 == true)
        {
            // Any taken tile ends step 3: the panel closes, time returns to normal, and a
            // 17-second countdown starts. Every later taken tile in the same loop repeats the same
            // assignments.
            Taken[] checkTakenTile = TilesMaster.GetComponentsInChildren<Taken>();
            foreach (Taken item in checkTakenTile)
            {

                {
                    if (item.IsTaken == true)
                    {
                        TutorialOn = false;
                        TutorialCursor1.SetActive(false);
                        Time.timeScale = 1f;
                        cdToNextTut = 17f;
                        cooldownOn = true;
                        TutorialMonitor1 = false;
                    }
                }
            }
        }

        // The else branch runs once, because it clears cooldownOn. It grants 3 Starlight, turns
        // off summoning and opens the next tutorial step.
        if (cooldownOn == true && cdToNextTut > 0)
        {
            cdToNextTut -= Time.deltaTime;
        }
        else if (cooldownOn == true)
        {
            Upgrades.Instance.Starlight = Upgrades.Instance.Starlight + 3;
            GameMaster.GetComponent<CreateAlly>().enabled = false;
            TutorialNext();
            cooldownOn = false;
        }

        // Tutorial to check the summon new unit
        if (Tutorial5 == true)
        {
            // From step 4 on, the first frame in which Buddy1Btn is interactable advances to step
            // 5. TutorialEnded stops this from happening more than once.
            if (TutorialSteps >= 4)
            {
                if (Buddy1Btn.interactable == true)
                {
                    if (TutorialEnded == false)
                    {
                        TutorialNext();
                        TutorialEnded = true;
                    }
                }
            }
        }
    }

    private void SetText()
    {

        // The stage number picks the row and TextLine picks the line within it.
        SpeechText.text = SpeechLines[MasterScript.Instance.CurrentStageNumber][TextLine];
    }

    private void SetTutorial()
    {
        SpeechText2.text = TutorialLines[TutorialSteps];
    }

    private void SetReward()
    {
        // The remaining castle health as a ratio of its maximum. It is shown with "P1", so 0.5
        // appears as 50.0%.
        HealthPercentage = Upgrades.Instance.CastleHealth / Upgrades.Instance.MaxCastleHealth;

        // Stage numbers of 1000 and above use a level of stage/100, so stage 1234 uses level 12.
        if (MasterScript.Instance.CurrentStageNumber >= 1000)
        {
            int TempLevel = (int)Mathf.Round(MasterScript.Instance.CurrentStageNumber / 100);
            // Coin(level)^1.4 × 3 × health, with health floored at 0.1. For example, Coin 100
            // gives 630.96 × 3 ≈ 1893 coins at full health, and Stardust is a tenth of that, about
            // 189.
            CoinReward = Mathf.Pow(PlayerState.Instance.Coin(TempLevel), 1.4f) * 1.5f * Mathf.Max(0.1f, HealthPercentage) * 2f;
            StardustReward = CoinReward / 20 * 2;
            // Endless mode replaces both values with a formula based on EndlessSpawnLevel, where
            // Stardust is coin/20.
            if (MasterScript.Instance.EndlessMode == true)
            {
                CoinReward = Mathf.Pow(PlayerState.Instance.Coin(MasterScript.Instance.EndlessSpawnLevel), 1.4f) * 3f * Mathf.Max(0.1f, HealthPercentage);
                StardustReward = CoinReward / 20;
                // The summary repeats the health multiplier and the base amount separately. "####"
                // drops decimals and prints nothing for zero, and "C0" uses the current culture's
                // currency format.
                SpeechText.text = "Castle Health Remaining: " + HealthPercentage.ToString("P1") + "\n\nCoin Reward: " + Mathf.Max(0.1f, HealthPercentage).ToString("P1") + " x $" + (Mathf.Pow(PlayerState.Instance.Coin(MasterScript.Instance.EndlessSpawnLevel), 1.4f) * 3f).ToString("####") + " = +" + CoinReward.ToString("C0") + "\n\nStardust Reward: +" + StardustReward.ToString("####");
            }
            else
            {
                SpeechText.text = "Castle Health Remaining: " + HealthPercentage.ToString("P1") + "\n\nCoin Reward: " + Mathf.Max(0.1f, HealthPercentage).ToString("P1") + " x $" + (Mathf.Pow(PlayerState.Instance.Coin(TempLevel), 1.4f) * 1.5f * 2f).ToString("####") + " = +" + CoinReward.ToString("C0") + "\n\nStardust Reward: +" + StardustReward.ToString("####");
            }
        }
        else
        {
            // Normal stages pay Coin(stage) × 7 × health. For example, Coin 50 at half health
            // gives 175 coins and 8.75 Stardust. Because health is floored at 0.1, zero health
            // still pays 35 coins.
            CoinReward = PlayerState.Instance.Coin(MasterScript.Instance.CurrentStageNumber) * 7 * Mathf.Max(0.1f, HealthPercentage);
            StardustReward = CoinReward / 20;
            SpeechText.text = "Castle Health Remaining: " + HealthPercentage.ToString("P1") + "\n\nCoin Reward: " + Mathf.Max(0.1f, HealthPercentage).ToString("P1") + " x $" + (PlayerState.Instance.Coin(MasterScript.Instance.CurrentStageNumber) * 7).ToString("####") + " = +" + CoinReward.ToString("C0") + "\n\nStardust Reward: +" + StardustReward.ToString("####");
        }
        plusCointxt.text = "+" + CoinReward.ToString("####");
        plusStardusttxt.text = "+" + StardustReward.ToString("####");
        plusCointxt.gameObject.SetActive(true);
        plusStardusttxt.gameObject.SetActive(true);
    }

    public void ExtraReward()
    {

        // A coin reward of 1 or less gives a flat 3 money and 0.15 Stardust; otherwise both
        // rewards are tripled. The ExtraReward button is then disabled.
        if (CoinReward <= 1)
        {
            Upgrades.Instance.Money = Upgrades.Instance.Money + 3;
            Upgrades.Instance.Stardust = Upgrades.Instance.Stardust + 0.15f;
        }
        else
        {
            Upgrades.Instance.Money = Upgrades.Instance.Money + 3 * CoinReward;
            Upgrades.Instance.Stardust = Upgrades.Instance.Stardust + 3 * StardustReward;
        }
        Upgrades.getChildGameObject(this.gameObject, "ExtraReward").GetComponent<Button>().interactable = false;

        plusCointxt.text = "+" + (CoinReward <= 1 ? 3 : CoinReward * 3).ToString("####");
        plusStardusttxt.text = "+" + (StardustReward * 3).ToString("####");
        plusCointxt.gameObject.SetActive(true);
        plusStardusttxt.gameObject.SetActive(true);
    }

    /// <summary>
    /// Disables the ExtraReward button and shows a popup message instead of granting the bonus.
    /// </summary>
    public void NoVideo()
    {
        Upgrades.getChildGameObject(this.gameObject, "ExtraReward").GetComponent<Button>().interactable = false;
        PopupController.CreatePopupScreenText("Video Unavailable Now. Try again later.");
    }

    /// <summary>
    /// In reward mode this pays the reward once, hides the panels, grants ExtraReward automatically
    /// when IapBought is set, and clears RewardOn.
    /// </summary>
    public void NextLine()
    {
        if (RewardOn == true)
        {
            Upgrades.Instance.Money = Upgrades.Instance.Money + CoinReward;
            Upgrades.Instance.Stardust = Upgrades.Instance.Stardust + StardustReward;
            plusCointxt.gameObject.SetActive(false);
            plusStardusttxt.gameObject.SetActive(false);

            MoneyUI.Instance.moneyupdate();
            SpeechPanel.SetActive(false);
            SpeechBGPanel.SetActive(false);
            if (MasterScript.Instance.IapBought == true)
            {
                Instance.ExtraReward();
            }
            RewardOn = false;

        }
        else
        {
            // Shows the next line of dialogue. After the last line it restores time, summoning,
            // the pause button and the Starlight bar.
            maxLine = SpeechLines[MasterScript.Instance.CurrentStageNumber].Length;
            if (TextLine < maxLine - 1)
            {
                TextLine++;
                SetText();
            }
            else
            {
                SpeechPanel.SetActive(false);
                SpeechBGPanel.SetActive(false);
                SpeechOn = false;
                Time.timeScale = 1f;
                GameMaster.GetComponent<CreateAlly>().enabled = true;
                pausebtn.SetActive(true);
                StarlightUI.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides the tutorial panel and cursors 2 and 3 and restores normal time and summoning.
    /// TutorialSteps is left unchanged.
    /// </summary>
    public void TutorialClose()
    {
        Time.timeScale = 1f;
        TutorialOn = false;
        TutorialCursor2.SetActive(false);
        TutorialCursor3.SetActive(false);
        GameMaster.GetComponent<CreateAlly>().enabled = true;
    }

    public void TutorialNext()
    {

        // Steps at or above 3 wait for the player to act rather than for the Next button, so the
        // button is disabled for them.
        if (TutorialSteps < TutorialLines.Length - 1)
        {
            TutorialSteps++;
        }

        if (TutorialSteps >= 3)
        {
            TutorialNextBtn.GetComponent<Button>().interactable = false;
        }
        else
        {
            TutorialNextBtn.GetComponent<Button>().interactable = true;
        }

        // Each step swaps the cursor it highlights. Step 3 also starts watching the tiles and
        // turns summoning back on.
        switch (TutorialSteps)
        {
            case 1:
                {
                    TutorialCursorA.SetActive(false);
                    TutorialCursorB.SetActive(true);
                }
                break;
            case 2:
                {
                    TutorialCursorA.SetActive(false);
                    TutorialCursorB.SetActive(false);
                    TutorialCursorC.SetActive(true);
                }
                break;
            case 3:
                {
                    TutorialMonitor1 = true;
                    TutorialCursorA.SetActive(false);
                    TutorialCursorB.SetActive(false);
                    TutorialCursorC.SetActive(false);
                    TutorialCursor1.SetActive(true);
                    GameMaster.GetComponent<CreateAlly>().enabled = true;
                }
                break;
            case 4:
                {
                    TutorialCursor2.SetActive(true);
                }
                break;
            case 5:
                {
                    TutorialCursor3.SetActive(true);
                }
                break;
        }
        // This always reopens the panel, which is how the countdown in Update and the buddy check
        // bring the tutorial back.
        TutorialOn = true;
    }

    public void TutorialTarget(int tutTarget)
    {
        switch (tutTarget)
        {
            case 1:
            case 2:
            case 3:
                break;
        }
    }
}
