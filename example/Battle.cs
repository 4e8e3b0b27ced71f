/*
 * Builds the battle scene in code, object by object, when scene 1 is loaded. Build sets up a
 * camera rig, the touch sender, a SceneControl and an instance of the GameMaster prefab. It then
 * adds the castle, one canvas with its counters, party buttons, sliders, tutorial pointers, win,
 * game-over and pause panels, and finally the battle state object and a few world props. Most
 * steps create an object and store it in a field of a component that reads it later. A field left
 * unassigned here stays null in that component.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 1, the battle, as the Unity scene file holds it. Objects are made in the order the
/// loop should run them: the touch sender before GameMaster, GameMaster before the party buttons.</summary>
public static class Battle
{
    /// <summary>
    /// Layer for the world cube button; it joins the tile layer in the touch mask, so touches can
    /// hit the cube as well as tiles.
    /// </summary>
    const int CubeLayer = 9;

    /// <summary>
    /// Instantiates Prefabs.GameMaster and Prefabs.AllyHealthBar, so Prefabs.Register must have run
    /// before this scene loads, as it does in Game's constructor.
    /// </summary>
    public static void Build()
    {
        // The camera rig: a top-down camera over the grid (x 0..10, z -2.5..7.5), arrow keys push it.
        GameObject rig = Ui.Obj("CameraRig", null, typeof(Rigidbody), typeof(CameraControl));
        // (5, 20, 2.5) is the middle of the grid: x 0..10 gives 5, z -2.5..7.5 gives 2.5, with the
        // camera 20 units above.
        rig.transform.position = new Vector3(5f, 20f, 2.5f);
        // High drag slows the rig to a stop soon after the arrow key push ends, instead of letting
        // it drift on.
        rig.GetComponent<Rigidbody>().drag = 8f;
        rig.GetComponent<CameraControl>().MoveSpeed = 20f;
        GameObject cam = Ui.Obj("Main Camera", rig.transform, typeof(Camera));
        // The tag lets Camera.main find this camera; Game refuses tap and touch commands while
        // Camera.main is null.
        cam.tag = "MainCamera";
        // A 90° turn about x points the camera straight down, so +x is screen right and +z is
        // screen up.
        cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        // Touches reach the tiles and the cube's layer, through the units that stand on them.
        Ui.Obj("TouchInput", null, typeof(TouchInput)).GetComponent<TouchInput>().touchInputMask = 1 << Prefabs.TileLayer | 1 << CubeLayer;
        SceneControl control = Ui.Obj("SceneManager", null).AddComponent<SceneControl>();

        // CreateAlly, EnemySpawn and StageWin are read from this instance; if the prefab lacks
        // one, GetComponent returns null and the later assignments to it throw.
        GameObject master = Object.Instantiate(Prefabs.GameMaster);
        master.name = "GameMaster";
        CreateAlly create = master.GetComponent<CreateAlly>();
        EnemySpawn spawn = master.GetComponent<EnemySpawn>();
        StageWin win = master.GetComponent<StageWin>();
        control.GameMaster = master;

        // The castle spans every lane just behind column 0, where the enemies stop and strike.
        GameObject home = new GameObject("Home") { tag = "Ally" };
        // At x -0.5 the castle sits half a unit before column 0; its z of 2.5 matches the middle
        // of the lanes.
        home.transform.position = new Vector3(-0.5f, 0f, 2.5f);
        BoxCollider wall = home.AddComponent<BoxCollider>();
        wall.center = new Vector3(0f, 0.5f, 0f);
        // A size of 10 in z around z 2.5 covers z -2.5..7.5, every lane of the grid. The 0.5
        // centre height rests the 1-unit box on the ground.
        wall.size = new Vector3(1f, 1f, 10f);
        Prefabs.Paint(home, new Color(0.8f, 0.8f, 0.7f));
        AllyStats castle = home.AddComponent<AllyStats>();
        castle.AllyInst = AllyStats.allyInst.Home;
        castle.HpBarHeight = 1.5f;

        GameObject canvas = Ui.Panel("Canvas", null);
        Transform c = canvas.transform;
        MoneyUI money = canvas.AddComponent<MoneyUI>();
        ReadTextSpeech speech = canvas.AddComponent<ReadTextSpeech>();
        ScoreScript score = canvas.AddComponent<ScoreScript>();
        Advert advert = canvas.AddComponent<Advert>();
        create.Canvas = canvas;
        // The GameMaster prefab must have a direct child named TilesMaster; otherwise Find returns
        // null and reading .gameObject throws.
        speech.TilesMaster = master.transform.Find("TilesMaster").gameObject;

        control.SceneNumberTxt = Ui.Txt("StageText", c);
        money.MoneyText = Ui.Txt("Money", Ui.Panel("MoneyBar", c).transform);
        // Looks up the MoneyBar made on the line above, so the stardust text shares the money bar.
        money.StardustText = Ui.Txt("Stardust", c.Find("MoneyBar"));
        money.StarlightText = Ui.Txt("Starlight", Ui.Panel("StarlightBarBG", c).transform);
        score.ScoreDisp = Ui.Panel("ScoreDisp", c);
        score.CurrScore = Ui.Txt("Score", score.ScoreDisp.transform);

        GameObject holder = Ui.Panel("HealthBarHolder", c);
        spawn.HealthBarHolder = holder;
        // The castle's bar lives under the same holder that EnemySpawn receives.
        GameObject castleBar = Object.Instantiate(Prefabs.AllyHealthBar, holder.transform);
        castleBar.name = "CastleHealth";
        // Follows the castle's transform once StartFollow is set.
        castleBar.GetComponent<HealthCanvas>().parentTransform = home.transform;
        castleBar.GetComponent<HealthCanvas>().StartFollow = true;
        // Only named here; no field in this scene refers to these two holders.
        Ui.Panel("PopupHolder", c);
        Ui.Panel("PopupTextHolder", c);

        // The party: lead and two buddies, each with portrait, element, cost, level and lock.
        GameObject party = Ui.Panel("PartyPanel", c);
        AllyButtonStat buttons = party.AddComponent<AllyButtonStat>();
        buttons.EleIcons = Prefabs.EleIcons;
        // 24 slots, left empty here: the 12 characters and 12 buddies Menu lists.
        buttons.AllyIcons = new Sprite[24];
        GameObject[] slots = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // A copy per iteration: the lambda would otherwise capture the shared i, and after the
            // loop every button would call ChangeAlly(3).
            int slot = i;
            Button b = Ui.Btn("Char" + (i + 1), party.transform, "", () => create.ChangeAlly(slot));
            slots[i] = b.gameObject;
            Image icon = Ui.Img("Icon", b.transform);
            Image element = Ui.Img("Element", b.transform);
            Text cost = Ui.Txt("Cost", b.transform);
            Text level = Ui.Txt("Level", b.transform);
            // The lock overlay starts hidden.
            GameObject locked = Ui.Panel("Locked", b.transform, false);
            Ui.Txt("Text", locked.transform, "Locked");
            // Each index fills its own group of Char1/Char2/Char3 fields, so the slot's button,
            // icon, element, cost, level and lock stay together.
            if (i == 0) { buttons.Char1btn = b.gameObject; buttons.Char1Img = icon; buttons.Char1Ele = element; buttons.Char1SC = cost; buttons.Char1Lvl = level; buttons.Char1Locked = locked; }
            if (i == 1) { buttons.Char2btn = b.gameObject; buttons.Char2Img = icon; buttons.Char2Ele = element; buttons.Char2SC = cost; buttons.Char2Lvl = level; buttons.Char2Locked = locked; }
            if (i == 2) { buttons.Char3btn = b.gameObject; buttons.Char3Img = icon; buttons.Char3Ele = element; buttons.Char3SC = cost; buttons.Char3Lvl = level; buttons.Char3Locked = locked; }
        }
        // Slot 1, the "Char2" button, is the first buddy; the tutorial's buddy pointer clicks it.
        speech.Buddy1Btn = slots[1].GetComponent<Button>();
        // The callback ignores the new value and calls SkillOnOff on every change.
        Toggle skill = Ui.Tog("SkillToggle", party.transform, "Skill", false, on => control.SkillOnOff());
        buttons.SkillSC = Ui.Txt("Cost", skill.transform);
        party.AddComponent<SkillButtonStat>().btn1 = skill.gameObject;

        // Flashes when a unit of that element is summoned.
        GameObject flashes = Ui.Panel("EleCreate", c);
        // One hidden panel per element name, under EleCreate.
        foreach (string e in new[] { "AIR", "EARTH", "FIRE", "WATER", "VEIL" }) Ui.Panel(e, flashes.transform, false);

        GameObject pauseButton = Ui.Btn("PauseButton", c, "Pause", control.PauseGame).gameObject;
        // The button calls TimeScaleAdjust with no argument, while the slider below passes its
        // value on each change.
        GameObject timeButton = Ui.Btn("TimeButton", c, "Speed", () => control.TimeScaleAdjust()).gameObject;
        control.timeScaleText = Ui.Txt("SpeedText", c, "Speed: x1");
        control.TimeSlider = Ui.Sld("TimeSlider", c, 1, 4, 1, v => control.TimeScaleAdjust(v)).gameObject;
        // Survival lets the party change in battle; SceneControl hides these on normal stages.
        control.SliderAllySelect = Ui.Sld("SliderAllySelect", c, 0, 11, 0, create.SwitchButtonAlly).gameObject;
        // SwitchButtonAlly and SwitchElement get the slider values directly.
        control.SliderEleSelect = Ui.Sld("SliderEleSelect", c, 1, 4, 1, create.SwitchElement).gameObject;

        // The cheats the scene wires.
        GameObject cheats = Ui.Panel("Cheats", c);
        Ui.Btn("CheatStarlight", cheats.transform, "Starlight", control.InstaStarlight);
        Ui.Btn("CheatKill", cheats.transform, "Kill all", control.InstaKill);
        Ui.Btn("CheatMoney", cheats.transform, "Money", control.MoneyPlus);

        // Speech and reward panel, tutorial panel and the tutorial's pointers.
        GameObject speechPanel = Ui.Panel("Speech", c, false);
        speech.SpeechText = Ui.Txt("Text", speechPanel.transform);
        Ui.Btn("NextLine", speechPanel.transform, "OK", speech.NextLine);
        GameObject tutorial = Ui.Panel("Speech2", c, false);
        speech.SpeechText2 = Ui.Txt("Text", tutorial.transform);
        Ui.Btn("NextButton", tutorial.transform, "Next", speech.TutorialNext);
        Button skip = Ui.Btn("SkipTutorial", tutorial.transform, "Skip", speech.TutorialClose);
        Ui.Panel("SpeechBGPanel", c, false);
        speech.TutorialCursorA = Pointer("TutorialCursorA", c, "Starlight");
        speech.TutorialCursorB = Pointer("TutorialCursorB", c, "Castle health");
        speech.TutorialCursorC = Pointer("TutorialCursorC", c, "Party");
        // TutorialClose hides only the later pointers; skipping early hides the first ones too.
        foreach (GameObject pointer in new[] { speech.TutorialCursorA, speech.TutorialCursorB, speech.TutorialCursorC })
            skip.onClick.AddListener(() => pointer.SetActive(false));
        speech.TutorialCursor1 = Pointer("TutorialCursor1", c, "Summon on a tile");
        speech.TutorialCursor2 = Pointer("TutorialCursor2", c, "Skill");
        // The skill pointer's button turns on the skill toggle built above.
        TutorialSwitches toSkill = speech.TutorialCursor2.AddComponent<TutorialSwitches>();
        toSkill.targetToggle = skill;
        Ui.Btn("UseSkill", speech.TutorialCursor2.transform, "Use the skill", toSkill.ActivateToggle);
        speech.TutorialCursor3 = Pointer("TutorialCursor3", c, "Buddy");
        // The buddy pointer's button clicks Buddy1Btn, the second party slot.
        TutorialSwitches toBuddy = speech.TutorialCursor3.AddComponent<TutorialSwitches>();
        toBuddy.targetButton = speech.Buddy1Btn;
        Ui.Btn("PickBuddy", speech.TutorialCursor3.transform, "Pick your buddy", toBuddy.ActivateButton);

        // Winning: the reward shows in the speech panel; the win panel offers the video and the way back.
        GameObject winPanel = Ui.Panel("WinPanel", c, false);
        Ui.Txt("Title", winPanel.transform, "Stage clear!");
        speech.plusCointxt = Ui.Txt("PlusCoin", winPanel.transform);
        speech.plusStardusttxt = Ui.Txt("PlusStardust", winPanel.transform);
        // Both reward buttons call RequestRewardBasedVideo on this canvas's Advert. RewardNumber 0
        // here is different from the 1 that Menu gives the character screen's Advert.
        GameObject extra = Ui.Btn("ExtraReward", winPanel.transform, "Watch a video for 3x the reward", advert.RequestRewardBasedVideo).gameObject;
        Ui.Btn("Continue", winPanel.transform, "Continue", control.WonGame);
        GameObject endlessPanel = Ui.Panel("EndlessWinPanel", c, false);
        Ui.Txt("Title", endlessPanel.transform, "Wave cleared!");
        score.Highscore = Ui.Txt("Highscore", endlessPanel.transform);
        score.LastScore = Ui.Txt("LastScore", endlessPanel.transform);
        score.HighWave = Ui.Txt("HighWave", endlessPanel.transform);
        GameObject extraSurv = Ui.Btn("ExtraRewardSurv", endlessPanel.transform, "Watch a video for 3x the reward", advert.RequestRewardBasedVideo).gameObject;
        Ui.Btn("NextWave", endlessPanel.transform, "Next wave", control.EndlessContinueNextStage);
        // Ending survival uses the same WonGame handler as the normal win panel's Continue.
        Ui.Btn("EndSurvival", endlessPanel.transform, "Back to menu", control.WonGame);
        advert.RewardNumber = 0;
        // Created visible, unlike the win panels.
        advert.StageWinAdPanel = Ui.Panel("AdPanel", c);
        Ui.Txt("Text", advert.StageWinAdPanel.transform, "Watch a video to triple the reward?");
        Ui.Btn("Watch", advert.StageWinAdPanel.transform, "Watch", advert.ShowRewardedAd);
        Ui.Btn("CloseAd", advert.StageWinAdPanel.transform, "Close", advert.CloseAdPopUp);
        control.WinPanel = winPanel;
        control.WinSavePanel = Ui.Panel("WinSavePanel", c, false);
        Ui.Txt("Text", control.WinSavePanel.transform, "Save your progress?");
        Ui.Btn("SaveYes", control.WinSavePanel.transform, "Save", control.WonGameSave);
        Ui.Btn("SaveNo", control.WinSavePanel.transform, "Don't save", control.WonGameNoSave);
        // StageWin receives both win panels, both reward buttons, and the pause and speed buttons.
        win.WinPanel = winPanel;
        win.EndlessWinPanel = endlessPanel;
        win.ExtraRewardButton = extra;
        win.ExtraRewardButton_Surv = extraSurv;
        win.PauseBtn = pauseButton;
        win.TimeBtn = timeButton;

        GameObject gameOver = Ui.Panel("GameOverPanel", c, false);
        Ui.Txt("Text", gameOver.transform, "The castle has fallen.");
        Ui.Btn("GameOverOK", gameOver.transform, "OK", control.GameOver);

        // Pause: resume, the upgrade shop, quit with a confirmation.
        control.pauseBGPanel = Ui.Panel("PauseBGPanel", c, false);
        control.pauseGamePanel = Ui.Panel("PausePanel", c, false);
        Ui.Btn("Resume", control.pauseGamePanel.transform, "Resume", control.ResumeGame);
        Ui.Btn("InGameUpgrades", control.pauseGamePanel.transform, "Upgrades", control.UpgradesInGame);
        Ui.Btn("QuitStage", control.pauseGamePanel.transform, "Quit", control.QuitGame);
        control.pauseGamePanel2 = Ui.Panel("QuitPanel", c, false);
        Ui.Txt("Text", control.pauseGamePanel2.transform, "Leave the stage?");
        Ui.Btn("QuitYes", control.pauseGamePanel2.transform, "Yes", control.ReturnMenu);
        Ui.Btn("QuitNo", control.pauseGamePanel2.transform, "No", control.CancelQuitGame);
        control.pauseGamePanelUpgrades = Ui.Panel("PauseUpgrades", c, false);
        // Reuses Menu's builder, so the pause menu has the same UpgradePanel children as the
        // menu's Canvas5.
        Menu.UpgradePanel(control.pauseGamePanelUpgrades.transform);
        Ui.Btn("UpgradesBack", control.pauseGamePanelUpgrades.transform, "Back", control.UpgradesReturnMenu);

        // The battle state; stun timers and spawn timers gather under their masters.
        GameStat stat = Ui.Obj("GameStat", null).AddComponent<GameStat>();
        // TimerMaster is a child of GameStat; SpawnTimers below is a separate root object.
        stat.TimerMaster = Ui.Obj("TimerMaster", stat.transform);
        stat.gameOverPanel = gameOver;
        // Souls fly to the money counter's corner of the field.
        stat.SoulMaster = Ui.Obj("SoulMaster", null);
        // x -4 and z 8 lie past the grid's x 0 and z 7.5 edges, the upper left corner as the
        // downward camera sees it.
        stat.SoulMaster.transform.position = new Vector3(-4f, 0f, 8f);
        spawn.timerMaster = Ui.Obj("SpawnTimers", null);

        // One each of the small scripts.
        GameObject panel = Ui.Panel("WorldPanel", null);
        // Centred on the grid's x, just beyond its far z edge (7.5), one unit up.
        panel.transform.position = new Vector3(5f, 1f, 8.5f);
        panel.AddComponent<Canvas2Cam>();
        Ui.Txt("Text", panel.transform, "Defend the castle!");
        GameObject cube = Ui.Obj("CubeButton", null, typeof(BoxCollider));
        // The layer that the touch mask above includes.
        cube.layer = CubeLayer;
        // x 12 lies two units past the grid's x 10 edge.
        cube.transform.position = new Vector3(12f, 0f, 0f);
        Prefabs.Paint(cube, Color.white);
        CubeButton1 tint = cube.AddComponent<CubeButton1>();
        tint.color1 = new Color(1f, 0f, 0f);
        tint.color2 = new Color(0f, 1f, 0f);
        tint.color3 = new Color(0f, 0f, 1f);
        tint.color4 = new Color(1f, 1f, 0f);
        GameObject wheel = Ui.Obj("Wheel", null, typeof(Rigidbody));
        wheel.transform.position = new Vector3(12f, 0.5f, 5f);
        ExampleWheelController spin = wheel.AddComponent<ExampleWheelController>();
        spin.acceleration = 20f;
        // The renderer returned by Paint becomes the wheel controller's renderer.
        spin.motionVectorRenderer = Prefabs.Paint(wheel, new Color(0.2f, 0.2f, 0.2f));
        GameObject coin = Ui.Obj("CoinMarker", null, typeof(TempTestCoin));
        coin.transform.position = new Vector3(-4f, 0f, -2f);
    }

    /// <summary>A tutorial pointer: a hidden label at the thing it points to.</summary>
    static GameObject Pointer(string name, Transform parent, string label)
    {
        GameObject g = Ui.Panel(name, parent, false);
        Ui.Txt("Text", g.transform, label);
        return g;
    }
}
