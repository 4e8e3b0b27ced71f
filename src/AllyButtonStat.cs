/*
 * Keeps three ally-selection buttons in step with PlayerState: their portraits, element icons,
 * cost labels, level labels, locked overlays and which one is highlighted. Start saves each
 * button's original ColorBlock plus a copy with a highlight normal colour, then fills every label.
 * ChangeAllyEle must run before anything reads Ally1Ele. The first slot's element comes from the
 * AllyStats singletons, while the two buddy slots read 1-based element values stored on
 * PlayerState.
 */
using UnityEngine;
using UnityEngine.UI;
public class AllyButtonStat : MonoBehaviour
{

    public static AllyButtonStat Instance;

    public GameObject Char1btn, Char2btn, Char3btn;
    public GameObject Char1Locked, Char2Locked, Char3Locked;
    public Image Char1Img, Char2Img, Char3Img;
    public Image Char1Ele, Char2Ele, Char3Ele;
    public Text Char1SC, Char2SC, Char3SC, SkillSC;
    public Text Char1Lvl, Char2Lvl, Char3Lvl;

    /// <summary>
    /// Ally1Ele is 0-based and indexes EleIcons directly; it keeps its last value when
    /// AllySelection1 falls outside 0 to 11.
    /// </summary>
    int Ally1Ele, Ally1Lvl, Ally2Lvl, Ally3Lvl;

    public Sprite[] AllyIcons, EleIcons;

    /// <summary>
    /// ColorBlock is a struct, so each temp copy can take the highlight colour without altering the
    /// saved original.
    /// </summary>
    ColorBlock oriColor1, oriColor2, oriColor3, tempColor1, tempColor2, tempColor3;
    Color32 HighlightColor;




    // Use this for initialization
    void Start()
    {

        // Only the first instance to start becomes Instance; later ones keep running but cannot be
        // reached through it.
        if (Instance == null) { Instance = this; }

        HighlightColor = new Color32(0, 255, 191, 255);

        oriColor1 = Char1btn.GetComponent<Button>().colors;
        oriColor2 = Char2btn.GetComponent<Button>().colors;
        oriColor3 = Char3btn.GetComponent<Button>().colors;
        tempColor1 = oriColor1;
        tempColor1.normalColor = HighlightColor;
        tempColor2 = oriColor2;
        tempColor2.normalColor = HighlightColor;
        tempColor3 = oriColor3;
        tempColor3.normalColor = HighlightColor;

        CheckStageCharBtn();
        CreateAlly.Instance.ChangeAlly(0);
        ChangeAllyIcon();
        ChangeAllyEle();

        // Buddy element values are stored from 1, so 1 selects EleIcons[0]; a stored 0 gives index
        // -1, which throws IndexOutOfRangeException.
        Char1Ele.sprite = EleIcons[Ally1Ele];
        Char2Ele.sprite = EleIcons[PlayerState.Instance.Buddy1Ele - 1];
        Char3Ele.sprite = EleIcons[PlayerState.Instance.Buddy2Ele - 1];

        // Costs is indexed by the ally selection number, the same index used for the portrait
        // sprites.
        Char1SC.text = CreateAlly.Instance.Costs[PlayerState.Instance.AllySelection1].ToString();
        Char2SC.text = CreateAlly.Instance.Costs[PlayerState.Instance.AllySelection2].ToString();
        Char3SC.text = CreateAlly.Instance.Costs[PlayerState.Instance.AllySelection3].ToString();

        SkillSC.text = CreateAlly.Instance.CurrentAllySkillStarlightCost.ToString();
        CheckLvl();
    }

    public void CheckStageCharBtn()
    {
        // The two buddy buttons become usable and show their portraits only once the Upgrades flag
        // is set; the first button is left untouched.
        if (Upgrades.Instance.unlockbuddystagebtn)
        {
            Char2btn.GetComponent<Button>().interactable = true;
            Char3btn.GetComponent<Button>().interactable = true;

            Char2Img.gameObject.SetActive(true);
            Char3Img.gameObject.SetActive(true);
        }
        else
        {
            Char2btn.GetComponent<Button>().interactable = false;
            Char3btn.GetComponent<Button>().interactable = false;

            Char2Img.gameObject.SetActive(false);
            Char3Img.gameObject.SetActive(false);
        }
    }

    public void ChangeAllyHighlight(int allyNumber)
    {
        // allyNumber is 0-based here. For example, 1 highlights the second button and restores the
        // other two, while any value outside 0 to 2 leaves all colours as they are.
        switch (allyNumber)
        {
            case 0:
                Char1btn.GetComponent<Button>().colors = tempColor1;
                Char2btn.GetComponent<Button>().colors = oriColor2;
                Char3btn.GetComponent<Button>().colors = oriColor3;
                break;
            case 1:
                Char1btn.GetComponent<Button>().colors = oriColor1;
                Char2btn.GetComponent<Button>().colors = tempColor2;
                Char3btn.GetComponent<Button>().colors = oriColor3;
                break;
            case 2:
                Char1btn.GetComponent<Button>().colors = oriColor1;
                Char2btn.GetComponent<Button>().colors = oriColor2;
                Char3btn.GetComponent<Button>().colors = tempColor3;
                break;
            default:
                break;
        }
    }

    public void CheckLvl()
    {

        // All three labels show the same player level.
        Char1Lvl.text = PlayerState.Instance.Lvl.ToString();
        Char2Lvl.text = PlayerState.Instance.Lvl.ToString();
        Char3Lvl.text = PlayerState.Instance.Lvl.ToString();

    }

    public void ChangeAllyIcon()
    {
        Char1Img.sprite = StageLock.Instance.AllyIcons[PlayerState.Instance.AllySelection1];
        Char2Img.sprite = StageLock.Instance.AllyIcons[PlayerState.Instance.AllySelection2];
        Char3Img.sprite = StageLock.Instance.AllyIcons[PlayerState.Instance.AllySelection3];
    }

    public void ChangeAllyIcon1()
    {
        Char1Img.sprite = StageLock.Instance.AllyIcons[PlayerState.Instance.AllySelection1];
        // Uses the stored Ally1Ele, so call ChangeAllyEle first when AllySelection1 changes or the
        // old element icon stays.
        Char1Ele.sprite = EleIcons[Ally1Ele];
    }

    public void ChangeAllyIcon2()
    {

        Char2Img.sprite = StageLock.Instance.AllyIcons[PlayerState.Instance.AllySelection2];

    }
    public void ChangeAllyIcon3()
    {

        Char3Img.sprite = StageLock.Instance.AllyIcons[PlayerState.Instance.AllySelection3];

    }

    public void ChangeAllyEle()
    {

        // Selections 0 to 11 map to AllyStats01 to AllyStats12; for example, 4 reads AllyStats05.
        // The Element enum value is then used as the icon index.
        switch (PlayerState.Instance.AllySelection1)
        {
            case 0: Ally1Ele = (int)AllyStats01.Instance.Element; break;
            case 1: Ally1Ele = (int)AllyStats02.Instance.Element; break;
            case 2: Ally1Ele = (int)AllyStats03.Instance.Element; break;
            case 3: Ally1Ele = (int)AllyStats04.Instance.Element; break;
            case 4: Ally1Ele = (int)AllyStats05.Instance.Element; break;
            case 5: Ally1Ele = (int)AllyStats06.Instance.Element; break;
            case 6: Ally1Ele = (int)AllyStats07.Instance.Element; break;
            case 7: Ally1Ele = (int)AllyStats08.Instance.Element; break;
            case 8: Ally1Ele = (int)AllyStats09.Instance.Element; break;
            case 9: Ally1Ele = (int)AllyStats10.Instance.Element; break;
            case 10: Ally1Ele = (int)AllyStats11.Instance.Element; break;
            case 11: Ally1Ele = (int)AllyStats12.Instance.Element; break;
            default: break;
        }
    }
    public void ChangeAllyEle2()
    {
        Char2Ele.sprite = EleIcons[PlayerState.Instance.Buddy1Ele - 1];
    }
    public void ChangeAllyEle3()
    {
        Char3Ele.sprite = EleIcons[PlayerState.Instance.Buddy2Ele - 1];
    }

    public void LockedButton(int buttonNumber)
    {

        // Button numbers here start at 1, unlike the 0-based allyNumber of ChangeAllyHighlight;
        // other values do nothing.
        switch (buttonNumber)
        {
            case 1: Char1Locked.SetActive(true); break;
            case 2: Char2Locked.SetActive(true); break;
            case 3: Char3Locked.SetActive(true); break;

            default: break;
        }

    }

    public void NotLocked(int buttonNumber)
    {

        switch (buttonNumber)
        {
            case 1: Char1Locked.SetActive(false); break;
            case 2: Char2Locked.SetActive(false); break;
            case 3: Char3Locked.SetActive(false); break;
            default: break;
        }

    }

}
