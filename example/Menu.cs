/*
 * Builds the menu scene in code when scene 0 loads. It creates the persistent Master with its
 * managers first, then a SceneControl whose transform holds the canvases: the main buttons, then
 * hidden canvases for stage select, options, characters, upgrades and unit models. Each builder
 * wires buttons to SceneControl or to components it adds, and it names objects and orders children
 * so scripts that look them up by name, path or child index find them. A Fade image ends the build
 * and is destroyed after 1.5 s; while it exists, Game refuses every control.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Scene 0, the menu, as the Unity scene file holds it.</summary>
public static class Menu
{
    public static void Build()
    {
        // Master comes first: its managers start before the menu's scripts read them.
        Master();
        GameObject manager = Ui.Obj("SceneManager", null);
        SceneControl scene = manager.AddComponent<SceneControl>();
        Transform m = manager.transform;

        GameObject canvas1 = Ui.Panel("Canvas1", m);
        Transform c1 = canvas1.transform;
        // Canvas1 is the only canvas created visible; the buttons open the hidden ones through
        // SceneControl.
        Ui.Btn("Play", c1, "Play", scene.StageSelect);
        Ui.Btn("Characters", c1, "Characters", () => scene.CharactersMenu(1));
        Ui.Btn("Upgrades", c1, "Upgrades", scene.UpgradesMenu);
        Ui.Btn("Options", c1, "Options", scene.Options);
        Ui.Btn("Save", c1, "Save", scene.SaveGame);
        Ui.Btn("Load", c1, "Load", scene.LoadGame);
        // Purchaser() looks up "Master" by name, which works here because Master() ran first.
        Ui.Btn("RemoveAds", c1, "Remove ads", Purchaser().BuyNonConsumable);
        Ui.Btn("UnlockAll", c1, "Cheat: unlock all stages", () => scene.UnlockAllStages(0));
        ScoreScript score = canvas1.AddComponent<ScoreScript>();
        score.Highscore = Ui.Txt("Highscore", c1);
        score.LastScore = Ui.Txt("LastScore", c1);
        score.HighWave = Ui.Txt("HighWave", c1);

        // Each builder adds its canvas under the SceneControl object, Canvas2 to Canvas5 in this
        // order.
        StageSelect(m, scene);
        Options(m, scene);
        Characters(m, scene);
        Upgrades(m, scene);

        // The menu fades in over a second and a half; the fade takes the clicks meanwhile. By then
        // the Master's lock check has filled its lists from this scene, also after a battle.
        Object.Destroy(Ui.Img("Fade", null, "Fade").gameObject, 1.5f);
    }

    /// <summary>The persistent managers; MasterScript keeps the first copy alive across loads.</summary>
    static void Master()
    {
        GameObject master = Ui.Obj("Master", null, typeof(MasterScript), typeof(PlayerState), typeof(Upgrades),
            typeof(StageLock), typeof(CheckStageLock), typeof(PlayGamesScript), typeof(AdvertSingleton),
            typeof(Purchaser), typeof(ResetPointTimer), typeof(AllyObjects));
        StageLock locks = master.GetComponent<StageLock>();
        // Index i < 12 takes CharacterNames[i], later ones ZodiacNames[i - 12]; i = 12 gives
        // ZodiacNames[0].
        locks.CharacterNames = Units.CharacterNames;
        locks.BuddyNames = Units.ZodiacNames;
        locks.AllyIcons = new Sprite[24];
        for (int i = 0; i < 24; i++) locks.AllyIcons[i] = new Sprite(i < 12 ? Units.CharacterNames[i] : Units.ZodiacNames[i - 12]);
        // The Google path of the reset ad starts the countdown.
        master.GetComponent<AdvertSingleton>().IsGoogleAd = true;
        // Adds children Obj1..Obj24, each with the type found by name: the "00" format pads 1 to
        // "AllyStats01", up to "AllyStats24", from the Assembly-CSharp assembly.
        for (int i = 1; i <= 24; i++) Ui.Obj("Obj" + i, master.transform, System.Type.GetType("AllyStats" + i.ToString("00") + ", Assembly-CSharp"));
    }

    /// <summary>
    /// GameObject.Find only returns active objects with that exact name.
    /// </summary>
    static Purchaser Purchaser() { return GameObject.Find("Master").GetComponent<Purchaser>(); }

    /// <summary>A list entry: child 0 the icon, child 1 the label, as CheckStageLock reads them.</summary>
    static Button Entry(Transform content, string name, string label, UnityAction onClick)
    {
        Button b = Ui.Panel(name, content).AddComponent<Button>();
        Ui.Img("Icon", b.transform);
        Ui.Txt("Label", b.transform, label);
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>"Scroll View/Viewport/Content", the path the scripts look up.</summary>
    static Transform Scroll(string name, Transform parent)
    {
        GameObject view = Ui.Panel(name, parent);
        view.AddComponent<ScrollRect>();
        return Ui.Panel("Content", Ui.Panel("Viewport", view.transform).transform).transform;
    }

    static void StageSelect(Transform m, SceneControl scene)
    {
        GameObject canvas2 = Ui.Panel("Canvas2", m, false);
        GameObject panel = Ui.Panel("Chapters", canvas2.transform);
        ChapterController chapter = panel.AddComponent<ChapterController>();
        // Builds the Scroll View/Viewport path first, then finds the view by name to add its
        // ScrollRect.
        Transform viewport = Ui.Panel("Viewport", Ui.Panel("Scroll View", panel.transform).transform).transform;
        panel.transform.Find("Scroll View").gameObject.AddComponent<ScrollRect>();
        // Content1 holds every stage button; Content2 only holds the placeholder text.
        Transform content1 = Ui.Panel("Content1", viewport).transform;
        Ui.Txt("Text", Ui.Panel("Content2", viewport).transform, "Chapter 2 is coming.");
        // Each chapter button tells both the ChapterController and SceneControl which chapter was
        // chosen.
        chapter.Ch1btn = Ui.Btn("Chapter1", panel.transform, "Chapter 1", () => { chapter.SetChapter(1); scene.LoadSceneSetChapter(1); }).gameObject;
        chapter.Ch2btn = Ui.Btn("Chapter2", panel.transform, "Chapter 2", () => { chapter.SetChapter(2); scene.LoadSceneSetChapter(2); }).gameObject;
        // Stage buttons are named "Button1.1" up to "Button1." plus StageLock.stages; the copied
        // stage keeps each closure's number.
        for (int i = 1; i <= StageLock.stages; i++)
        {
            int stage = i;
            Ui.Btn("Button1." + i, content1, "Stage " + i, () => scene.LoadSceneWorld1(stage));
        }
        // Integer division labels them: 1001 / 100 gives "Boss 10", 1501 gives "Boss 15", 4001
        // gives "Boss 40".
        foreach (int boss in new[] { 1001, 1501, 2001, 2501, 3001, 3501, 4001 })
            Ui.Btn("Button1." + boss, content1, "Boss " + boss / 100, () => scene.LoadSceneWorld1(boss));
        Ui.Btn("Button1.1111", content1, "Survival", scene.LoadSceneWorldEndless1);

        // The enemies of the chosen stage: icon slots with an element child (0) and a frame (1).
        chapter.StageInfoPanel = Ui.Panel("StageInfoPanel", panel.transform);
        chapter.StageInfoImages = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            int slot = i;
            // The Image goes on the button object itself, so the Element and Frame children stay
            // at indices 0 and 1.
            Button b = Ui.Panel("Enemy" + (i + 1), chapter.StageInfoPanel.transform).AddComponent<Button>();
            b.onClick.AddListener(() => chapter.SetInfoSelection(slot));
            chapter.StageInfoImages[i] = b.gameObject.AddComponent<Image>();
            Ui.Img("Element", b.transform);
            Ui.Img("Frame", b.transform);
        }
        chapter.EleIcons = Prefabs.EleIcons;
        // Reads EnemyObj from the GameMaster prefab's EnemySpawn without instantiating it.
        chapter.EnemyObj = Resources.Load<EnemySpawn>("Prefabs/GameMaster").EnemyObj;
        // Entry 0 of EnemyObj is skipped, so enemy id n uses icon n - 1 and text "Info" + n.
        chapter.EnemyIcons = new Sprite[chapter.EnemyObj.Length - 1];
        chapter.EnemyInfo = Ui.Panel("EnemyInfo", panel.transform);
        for (int id = 1; id < chapter.EnemyObj.Length; id++)
        {
            string name = chapter.EnemyObj[id].name;
            chapter.EnemyIcons[id - 1] = new Sprite(name);
            Text page = Ui.Txt("Info" + id, chapter.EnemyInfo.transform, name + ": " + chapter.EnemyObj[id].GetComponent<EnemyStats>().Element);
            // The twelve zodiac enemies show how close their buddy is.
            if (id <= 12) page.gameObject.AddComponent<EnemyInfo>().EnemyNumber = id;
        }
        chapter.StageIntro = Ui.Panel("StageIntro", panel.transform);
        Ui.Txt("Text", chapter.StageIntro.transform);
        Ui.Btn("Confirm", chapter.StageIntro.transform, "Start", scene.LoadSceneConfirm);
        Ui.Btn("CloseIntro", chapter.StageIntro.transform, "Close", chapter.CloseStoryInfo);
        // The stage screen's Characters button passes 2, the main menu's passes 1.
        Ui.Btn("Characters", canvas2.transform, "Characters", () => scene.CharactersMenu(2));
        Ui.Btn("Back", canvas2.transform, "Back", scene.StageSelectReturnMenu);
    }

    static void Options(Transform m, SceneControl scene)
    {
        Transform c3 = Ui.Panel("Canvas3", m, false).transform;
        Transform panel = Ui.Panel("Panel", c3).transform;
        // Both toggles ignore the new value and call their option handler on every change.
        Ui.Tog("AutosaveToggle", panel, "Autosave", false, on => scene.OptionsAutosave());
        Ui.Tog("BetterGraphicToggle", panel, "Better graphics", false, on => scene.OptionsGraphic());
        Ui.Btn("DeleteSave", c3, "Delete save", scene.DeleteSavePanel);
        Transform confirm = Ui.Panel("PanelConfirm", c3, false).transform;
        Ui.Txt("Text", confirm, "Delete all progress?");
        Ui.Btn("Yes", confirm, "Yes", scene.DeleteSaveConfirm);
        Ui.Btn("No", confirm, "No", scene.DeletePanelBack);
        Ui.Btn("Credits", c3, "Credits", scene.Credits);
        Transform credits = Ui.Panel("ScrollText", c3, false).transform;
        Ui.Txt("Text", credits, "Made by a small team. Thank you for playing.");
        Ui.Btn("CloseCredits", credits, "Close", scene.CloseCredits);
        Ui.Btn("Facebook", c3, "Facebook", scene.Facebook);
        Ui.Btn("Exit", c3, "Exit game", scene.ExitGame);
        Ui.Btn("Back", c3, "Back", scene.OptionsReturnMenu);
    }

    static void Characters(Transform m, SceneControl scene)
    {
        GameObject canvas4 = Ui.Panel("Canvas4", m, false);
        Transform c4 = canvas4.transform;

        // The character list: Char1..12 and Buddy1..12; a click shows that unit. The lock check
        // shows the characters owned or for sale and lets the buddies owned be picked.
        Transform content = Scroll("Scroll View", c4);
        // i 1..12 gives Char1..Char12, hidden; i 13..24 gives Buddy1..Buddy12 (i = 13 gives
        // ZodiacNames[0]), shown but not clickable.
        for (int i = 1; i <= 24; i++)
        {
            int unit = i;
            Button b = Entry(content, i <= 12 ? "Char" + i : "Buddy" + (i - 12), i <= 12 ? Units.CharacterNames[i - 1] : Units.ZodiacNames[i - 13],
                () => scene.CharaScreenSelect(unit));
            if (i <= 12) b.gameObject.SetActive(false);
            else b.interactable = false;
        }

        // The party: main character and two buddies with their elements.
        GameObject selection = Ui.Panel("SelectionPanel", c4, false);
        Transform s = selection.transform;
        // Three separate lists: the main character and each of the two buddy slots.
        Transform mains = Scroll("Scroll View1", s), buddies1 = Scroll("Scroll View2", s), buddies2 = Scroll("Scroll View3", s);
        // Hidden until the lock check shows the units owned.
        for (int i = 1; i <= 12; i++)
        {
            int unit = i;
            // Buddy entries of the same name exist in both buddy lists, and Char names also exist
            // in Canvas4's list, so a suffix like "Buddy1" is ambiguous; a longer path such as
            // "Scroll View3/Viewport/Content/Buddy1" picks one.
            foreach (Button b in new[] { Entry(mains, "Char" + i, Units.CharacterNames[i - 1], () => PlayerState.Instance.SelectMain(unit)),
                Entry(buddies1, "Buddy" + i, Units.ZodiacNames[i - 1], () => PlayerState.Instance.SelectBuddy1(unit)),
                Entry(buddies2, "Buddy" + i, Units.ZodiacNames[i - 1], () => PlayerState.Instance.SelectBuddy2(unit)) })
            {
                b.interactable = false;
                b.gameObject.SetActive(false);
            }
        }
        ElementButton elements = selection.AddComponent<ElementButton>();
        elements.ElementB1Btn = new Button[5];
        elements.ElementB2Btn = new Button[5];
        // Index 0 is Random and 1..4 the elements; the index is what ElementBuddy1Change and
        // ElementBuddy2Change receive.
        string[] labels = { "Random", "Air", "Earth", "Fire", "Water" };
        for (int i = 0; i < 5; i++)
        {
            int e = i;
            elements.ElementB1Btn[i] = Ui.Btn("Buddy1" + labels[i], s, "Buddy 1: " + labels[i], () => elements.ElementBuddy1Change(e));
            elements.ElementB2Btn[i] = Ui.Btn("Buddy2" + labels[i], s, "Buddy 2: " + labels[i], () => elements.ElementBuddy2Change(e));
        }
        Ui.Btn("Close", s, "Close", scene.CharacterSelectionClose);

        CharaSelectionController picker = canvas4.AddComponent<CharaSelectionController>();
        // The template button sits in a hidden Templates panel.
        picker.TemplateBtn = Ui.Btn("Template", Ui.Panel("Templates", c4, false).transform, "").gameObject;
        picker.FilterPanel = Ui.Panel("FilterPanel", c4);
        picker.FilterPanel2 = Ui.Panel("FilterPanel2", c4);
        picker.InfoPanel = Ui.Panel("InfoPanel", c4, false);
        Ui.Txt("Text", picker.InfoPanel.transform);
        Ui.Btn("CloseInfo", picker.InfoPanel.transform, "Close", picker.CloseCharaInfo);
        // Info texts exist for the first four characters.
        for (int i = 1; i <= 4; i++)
        {
            int unit = i;
            // Added after Icon and Label, so the Info button becomes child 2 and doesn't shift the
            // indices the lock check reads.
            Ui.Btn("Info", content.Find("Char" + i), "Info", () => picker.CharaInfo(unit));
        }

        // The stat screen: a Text for each of CharaScreen's Text fields, and its buttons.
        GameObject sheet = Ui.Panel("CharaScreen", c4);
        CharaScreen chara = sheet.AddComponent<CharaScreen>();
        // Each Text field CharaScreen declares publicly gets a Text named after the field, so a
        // new Text field gets its object here without changes to this code.
        foreach (FieldInfo f in typeof(CharaScreen).GetFields())
            if (f.FieldType == typeof(Text)) f.SetValue(chara, Ui.Txt(f.Name, sheet.transform));
        foreach (string stat in new[] { "Hp", "Atk", "Spd", "Dex", "Def" })
        {
            // Binds by name, e.g. "TryUpHp". If CharaScreen lacks a matching parameterless method,
            // CreateDelegate throws ArgumentException while the scene builds.
            Ui.Btn(stat + "Up", sheet.transform, "+", (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), chara, "TryUp" + stat));
            Ui.Btn(stat + "Down", sheet.transform, "-", (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), chara, "TryDown" + stat));
        }
        Ui.Btn("SaveStats", sheet.transform, "Save", chara.Saving);
        Ui.Btn("ResetStats", sheet.transform, "Reset", chara.ResetTry);

        GameObject unlock = Ui.Panel("UnlockCharaPanel", c4, false);
        Ui.Txt("Text", unlock.transform, "Buy this character with stardust?");
        Ui.Btn("Purchase", unlock.transform, "Purchase", scene.PurchaseCharacter);

        // Stat reset through a rewarded video, with its countdown.
        Advert advert = canvas4.AddComponent<Advert>();
        // 1 here and 0 on the battle canvas's Advert.
        advert.RewardNumber = 1;
        Button reset = Ui.Btn("ResetPoints", c4, "Watch video to Reset Points", advert.RequestRewardBasedVideo);
        ResetPointButton resetButton = reset.gameObject.AddComponent<ResetPointButton>();
        resetButton.rButton = reset;
        // Finds the button's label Text, including inactive ones.
        resetButton.ButtonTxt = reset.GetComponentInChildren<Text>(true);
        ResetPointTimer timer = GameObject.Find("Master").GetComponent<ResetPointTimer>();
        // The Master's timer gets the same button and label as the ResetPointButton.
        timer.rButton = reset;
        timer.ButtonTxt = resetButton.ButtonTxt;
        advert.CharaScreenAdPanel = Ui.Panel("AdPanel", c4);
        Ui.Txt("Text", advert.CharaScreenAdPanel.transform, "Watch a video to get all stat points back?");
        Ui.Btn("Watch", advert.CharaScreenAdPanel.transform, "Watch", advert.ShowRewardedAd1);
        Ui.Btn("CloseAd", advert.CharaScreenAdPanel.transform, "Close", advert.CloseAdPopUp1);

        CharaHelp help = canvas4.AddComponent<CharaHelp>();
        help.Help1 = Ui.Panel("Help1", c4, false);
        help.Help2 = Ui.Panel("Help2", c4, false);
        Ui.Txt("Text", help.Help1.transform, "Pick a character, then spend its stat points.");
        Ui.Txt("Text", help.Help2.transform, "Save keeps the points; Reset takes them back.");
        Ui.Btn("HelpButton", c4, "?", help.HelpOpen);
        Ui.Btn("NextHelp", help.Help1.transform, "Next", help.NextHelp);
        Ui.Btn("CloseHelp", help.Help2.transform, "Close", help.CloseHelp);

        Ui.Btn("Party", c4, "Party", scene.CharacterSelection);
        Ui.Btn("Back", c4, "Back", scene.CharactersReturnMenu);

        // The unit models the character screen shows, one at a time.
        GameObject models = Ui.Panel("CanvasChara", m, false);
        CanvasCharaController shown = models.AddComponent<CanvasCharaController>();
        shown.CanvasCharaList = new GameObject[24];
        // Model1..Model24, one per unit, all hidden.
        for (int i = 0; i < 24; i++) shown.CanvasCharaList[i] = Ui.Panel("Model" + (i + 1), models.transform, false);
    }

    static void Upgrades(Transform m, SceneControl scene)
    {
        Transform c5 = Ui.Panel("Canvas5", m, false).transform;
        UpgradePanel(c5);
        Ui.Btn("Back", c5, "Back", scene.UpgradesReturnMenu);
    }

    /// <summary>The coin and stardust upgrades; the battle's pause menu holds one too.</summary>
    public static void UpgradePanel(Transform parent)
    {
        GameObject panel = Ui.Panel("UpgradePanel", parent);
        panel.AddComponent<CheckButton>();
        Ui.Txt("Moneytxt", panel.transform);
        Ui.Txt("Stardusttxt", panel.transform);
        UpgradeSwap swap = panel.AddComponent<UpgradeSwap>();
        swap.CoinUp = Ui.Panel("CoinUp", panel.transform);
        swap.StardustUp = Ui.Panel("StardustUp", panel.transform);
        // Five coin rows and four stardust rows, each a "+" button and a text named from the code,
        // e.g. "CH+" and "CHtxt".
        foreach (string up in new[] { "CH", "CA", "CS", "CDf", "CRg" })
        {
            Ui.Btn(up + "+", swap.CoinUp.transform, "+");
            Ui.Txt(up + "txt", swap.CoinUp.transform);
        }
        foreach (string up in new[] { "SH", "SA", "SS", "SDf" })
        {
            Ui.Btn(up + "+", swap.StardustUp.transform, "+");
            Ui.Txt(up + "txt", swap.StardustUp.transform);
        }
        // Calls Swap on the UpgradeSwap component that holds the CoinUp and StardustUp panels.
        Ui.Btn("SwapButton", panel.transform, "Coins / Stardust", swap.Swap);
    }
}
