/*
 * Colors the character and buddy selection buttons so the current selections stand out, and shows
 * a description per character in an info panel. Start takes the template button's colors as the
 * normal look and makes a copy whose normal color is the highlight. It then runs SelectCheck,
 * fills CharaInfoList and passes PlayerState's stored screen selection back to PlayerState.
 * SelectCheck reads the selections from PlayerState, unlock flags from PlayerPrefs and the button
 * arrays from CheckStageLock. Update shows the filter panels only while the screen selection is
 * above StageLock.CharaNumber.
 */
using UnityEngine.UI;
using UnityEngine;

public class CharaSelectionController : MonoBehaviour {
    /// <summary>
    /// Set only when empty, so the first controller to start keeps it. CharaScreen.SelectAllyReset
    /// calls SelectCheck through it.
    /// </summary>
    public static CharaSelectionController Instance;

    public GameObject TemplateBtn;
    public GameObject FilterPanel;
    public GameObject FilterPanel2;
    public GameObject InfoPanel;
    /// <summary>
    /// Colors of the template button, put back on unselected buttons that are unlocked.
    /// </summary>
    ColorBlock oriColor1;
    Color32 HighlightColor;
    /// <summary>
    /// ColorBlock is a struct, so the assignment in Start copies it, and changing normalColor on
    /// the copy leaves oriColor1 as it was.
    /// </summary>
    ColorBlock tempColor1;

    /// <summary>
    /// Description per character, indexed by selection number minus one, so the entries must stay
    /// in selection order; selection 13 reads index 12. It stays null until Start fills it, so
    /// CharaInfo needs Start to have run.
    /// </summary>
    string[] CharaInfoList;
    
    // Start is called before the first frame update
    void Start()
    {
        if (Instance == null) Instance = this;

        HighlightColor = new Color32(0,255,191,255);
        // Captured once here; every later recolor uses these two blocks.
        oriColor1 = TemplateBtn.GetComponent<Button>().colors;
        tempColor1 = oriColor1;
        tempColor1.normalColor = HighlightColor;

        // Runs before CharaInfoList is filled, which does no harm because SelectCheck does not use
        // the list.
        SelectCheck();

        CharaInfoList = new string[] {
            "~CLARA CAPRICORNUS~\n" +
                "Melee 1-tile-AOE attack.\n" +
                "Starlight cost: 2\n" +
                "Element: Earth\n" +
                "\n" +
                "Special Skill: 3 lanes enemy knockback for 2 tiles (1 tile for bosses). Damage: 2 x ATK.\n" +
                "Cost: 2.",
            "~ADELINA AQUARIUS~\n" +
                "Long-ranged (3 tiles range) AOE attack.\n" +
                "Starlight cost: 2\n" +
                "Element:Air\n" +
                "\n" +
                "Special Skill: 1 lane stuns 10 seconds (5 seconds for bosses). Damage: 2 x ATK.\n" +
                "Cost: 2.",
            "~PENNY PISCES~\n",
            "~ABRA ARIES~\n" +
                "Melee attack.\n" +
                "Starlight cost: 2\n" +
                "Element:Fire\n" +
                "\n" +
                "Special Skill: Chance (critical chance x3) to burn enemies. 1 lane. Damage: 2%HP x 10 hits (max per hit: enemy level x 3).\n" +
                "Cost: 2.",
            "~TONY TAURUS~\n" +
                "Long-ranged (6 tiles range) attack.\n" +
                "Starlight cost: 2\n" +
                "Element:Earth\n" +
                "\n" +
                "Special Skill: 6 tiles area. Attacks 6 times with chance to critical hit. Damage: 0.5 x ATK x 6 hits.\n" +
                "Cost: 2.",
            "~GARY & GABRIEL GEMINI~\n" +
                "Deploys 2 units. Melee & long-ranged (4 tiles range) attacks.\n" +
                "Starlight cost: 2.5\n" +
                "Element:Air\n" +
                "\n" +
                "Special Skill: 3 lane damage. Damage: 3 x ATK.\n" +
                "Cost: 2.",
            "~CECIL CANCER~\n",
            "~LIONEL LEO~\n",
            "~VICTORIA VIRGO~\n",
            "~LOUIS LIBRA~\n" +
                "Long-ranged (3 tiles range) attack & healing.\n" +
                "Starlight cost: 2\n" +
                "Element:Air\n" +
                "\n" +
                "Special Skill: 6 tiles area. Stuns 5 seconds. Damage: 3.5 x ATK.\n" +
                "Cost: 2.",
            "~SANDY SCORPIO~\n" +
                "Melee attack.\n" +
                "Starlight cost: 2\n" +
                "Element:Water\n" +
                "\n" +
                "Special Skill: 6 tiles area. Poisons enemies. Damage: 3.5 x ATK. Poison Damage: 20%HP (12% for bosses).\n" +
                "Cost: 2.",
            "~SOPHIA SAGITTARIUS~\n" +
                "Long-ranged (5 tiles range) attack.\n" +
                "Starlight cost: 2\n" +
                "Element:Fire\n" +
                "\n" +
                "Special Skill: wide area damage. Damage: 3 x ATK.\n" +
                "Cost: 2.",
            "~RAT~\n" +
                "Fast-moving, speedy melee attacker. Low HP.\n" +
                "Starlight cost: 1.",
            "~COW~\n" +
                "High HP and high attack. Attacks multiple targets in AOE. Moves slowly.\n"+
                "Starlight cost: 3.",
            "~TIGER~\n" +
                "High HP, high attack melee.\n"+
                "Has chance to knockout (reduce HP to 1) target. KO chance: 2 x critical chance.\n" +
                "Starlight cost: 2.5.",
            "~RABBIT~\n" +
                "High defense, low HP.\n" +
                "When attacked, rabbit will have chance to inflict random effect on its attacker(s).\n" +
                "Chance to inflict effect: 2 x critical chance.\n" +
                "Starlight cost: 1.5.",
            "~DRAGON~\n" +
                "High HP, high attack and high defense.\n" +
                "Long-ranged (3 tiles range) AOE attack.\n" +
                "On each attack, one random tile ignites and burns enemies on it (Max damage: -20% HP).\n" +
                "Starlight cost: 5.",
            "~SNAKE~\n" +
                "Attacks in a straight line AOE (4 tiles).\n" +
                "Poisons targets. Poison: -2% per second for 5 seconds.\n" +
                "Starlight cost: 1.5.",
            "~HORSE~\n" +
                "Fast movement. AOE melee attack.\n" +
                "Chance to stun targets in AOE. Stun chance: 3 x critical chance.\n" +
                "Starlight cost: 2.",
            "~GOAT~\n" +
                "Speedy long-ranged (3 tiles range) low-damage attacker and healer.\n"+
                "Attacks when there is no friendly unit to heal.\n" +
                "Starlight cost: 1.",
            "~MONKEY~\n" +
                "Long-ranged (2 tiles range) AOE (1 tile) attacker with medium HP.\n" +
                "High critical attack chance.\n" +
                "Starlight cost: 2.",
            "~CHICKEN~\n" +
                "Long-ranged (3.5 tiles range) high-damage attacker.\n" +
                "Knockbacks target. Knockback: 0.75 tile distance.\n" +
                "Starlight cost: 3.",
            "~DOG~\n" +
                "Medium-damage melee attacker, medium speed and high critical attack chance.\n" +
                "Starlight cost: 1.5.",
            "~PIG~\n" +
                "Long-ranged, high-damage attack. Low speed.\n" +
                "Has chance to confuse target to damage self.\n" +
                "Confusion chance: 4 x critical chance. Duration: 2 seconds.\n" +
                "Starlight cost: 2."
        };
        // Hands the stored selection to PlayerState.CharaScreenSelect once the colors and the info
        // list are ready.
        FirstCharaScreenSelect();
    }

    public void FirstCharaScreenSelect() {
        PlayerState.Instance.CharaScreenSelect(PlayerState.Instance.currentCharaScreenSelection);
    }

    /// <summary>
    /// Recolors three groups of buttons. Scroll buttons count selections from one, so selection 3
    /// highlights index 2. Main select buttons use AllySelection1 directly, and buddy buttons use
    /// the buddy selection minus StageLock.CharaNumber. An unselected button gets the normal colors
    /// back only when one of its PlayerPrefs unlock keys is 1. GetInt returns 0 for a missing key,
    /// so locked buttons keep whatever colors they already have.
    /// </summary>
    public void SelectCheck() {
        //Color to Chara Scroll Selection Btns
        for (int i = 0; i < CheckStageLock.Instance.CharaScrollBtns.Length; i++) {
            if (i == PlayerState.Instance.currentCharaScreenSelection - 1) {
                //Check if the color is highlight or not, to avoid changing colour every update.
                if (CheckStageLock.Instance.CharaScrollBtns[PlayerState.Instance.currentCharaScreenSelection - 1].GetComponent<Button>().colors != tempColor1)
                    CheckStageLock.Instance.CharaScrollBtns[PlayerState.Instance.currentCharaScreenSelection - 1].GetComponent<Button>().colors = tempColor1;
            } else if (i != PlayerState.Instance.currentCharaScreenSelection - 1) {
                // Default first 12 characters
                if (PlayerPrefs.GetInt("CharacterPurchaseEnable" + (i + 1).ToString()) == 1)
                    CheckStageLock.Instance.CharaScrollBtns[i].GetComponent<Button>().colors = oriColor1;
                // Index i maps to key number i + 1, so index 0 checks Character1, the same
                // numbering the purchase key above uses.
                if (PlayerPrefs.GetInt("Character" + (i + 1).ToString())== 1)
                    CheckStageLock.Instance.CharaScrollBtns[i].GetComponent<Button>().colors = oriColor1;

                // Buddy
                if (i>11) {
                    // From index 12 on, the buddy key number starts again at 1: index 12 checks
                    // Buddy1 and index 13 checks Buddy2.
                    if (PlayerPrefs.GetInt("Buddy" + (i-11).ToString()) == 1)
                        CheckStageLock.Instance.CharaScrollBtns[i].GetComponent<Button>().colors = oriColor1;
                }
            }
        }

        // Select main character btn color
        for (int i = 0; i < CheckStageLock.Instance.CharaSelectBtns.Length; i++) {
            // AllySelection1 is used as a zero-based index here, unlike
            // currentCharaScreenSelection in the loop above, which is one-based.
            if (i == PlayerState.Instance.AllySelection1) {
                CheckStageLock.Instance.CharaSelectBtns[PlayerState.Instance.AllySelection1].GetComponent<Button>().colors = tempColor1;
            } else if (PlayerPrefs.GetInt("Character" + (i + 1).ToString()) == 1) //Default first 12 characters
                CheckStageLock.Instance.CharaSelectBtns[i].GetComponent<Button>().colors = oriColor1;
        }

        // Buddy btn color
        if (Upgrades.Instance.unlockbuddystagebtn == true) {
            // Buddy buttons are recolored only while this Upgrades flag is set; otherwise they
            // keep their current colors.
            for (int i = 0; i < CheckStageLock.Instance.Buddy2SelectBtns.Length; i++) {
                // The selection is shifted by StageLock.CharaNumber to get an index: if
                // CharaNumber were 12, an AllySelection2 of 14 would highlight index 2. Unselected
                // buttons check Buddy(i + 1), so index 0 checks Buddy1.
                if (i == PlayerState.Instance.AllySelection2 - StageLock.CharaNumber) {
                    CheckStageLock.Instance.Buddy2SelectBtns[PlayerState.Instance.AllySelection2 - StageLock.CharaNumber].GetComponent<Button>().colors = tempColor1;
                } else if (PlayerPrefs.GetInt("Buddy" + (i + 1).ToString()) == 1)
                    CheckStageLock.Instance.Buddy2SelectBtns[i].GetComponent<Button>().colors = oriColor1;
            }
            // Same as the loop above, for the third ally slot and with the same Buddy keys.
            for (int i = 0; i < CheckStageLock.Instance.Buddy3SelectBtns.Length; i++) {
                if (i == PlayerState.Instance.AllySelection3 - StageLock.CharaNumber) {
                    CheckStageLock.Instance.Buddy3SelectBtns[PlayerState.Instance.AllySelection3 - StageLock.CharaNumber].GetComponent<Button>().colors = tempColor1;
                } else if (PlayerPrefs.GetInt("Buddy" + (i + 1).ToString()) == 1)
                    CheckStageLock.Instance.Buddy3SelectBtns[i].GetComponent<Button>().colors = oriColor1;
            }
        }
    }

    /// <summary>
    /// mainSelection counts from one, so 1 shows the first entry, and 0 or a value above the list
    /// length throws. Passing true to GetComponentInChildren also searches inactive children, so
    /// the text is found while the panel is still hidden, before SetActive shows it.
    /// </summary>
    public void CharaInfo(int mainSelection) {
        InfoPanel.GetComponentInChildren<Text>(true).text = CharaInfoList[mainSelection - 1];
        InfoPanel.SetActive(true);
    }

    public void CloseCharaInfo() {
        InfoPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        // Show filter panels only for buddy selections
        if (PlayerState.Instance.currentCharaScreenSelection <= StageLock.CharaNumber) {
            // Both panels are hidden for selections up to StageLock.CharaNumber and shown above
            // it. They are set again every frame, so they follow a selection change on the next
            // frame.
            FilterPanel.SetActive(false);
            FilterPanel2.SetActive(false);
        } else {
            FilterPanel.SetActive(true);
            FilterPanel2.SetActive(true);
        }
    }
}
