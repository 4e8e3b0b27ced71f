/*
 * Plays battles end to end through Game.Run text commands such as click, tap, touch, slide, toggle
 * and key, moves time with Wait and Frames, and checks scene objects, UI text and saved values.
 * Stage enters a battle from the menu. Summon and Defend place units. Watch steps the frames and
 * records what appeared, so several tests read their results from its Seen and First after the
 * run. Setup goes through PlayerPrefs and Instance singletons such as Upgrades.Instance and
 * AllyStats11.Instance, and results are read back from the same places.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The battle, reached from the menu and played with the example's commands.</summary>
public class BattleTests
{
    /// <summary>Play, the stage's button, Start: the way a player enters a battle.</summary>
    static Game Stage(int stage, Game game = null, bool tutorial = false)
    {
        // A new game is made only when none is passed, so a caller that first set up menus, saves
        // or options on its own game keeps that state.
        game = game ?? Play.New();
        // The "1.<stage>" key matches the Button1.<stage> name clicked below, and the win tests
        // check the next key and button as a pair (1.11 and Button1.11), so it is written before
        // Play is clicked.
        PlayerPrefs.SetInt("1." + stage, 1);
        game.Run("click Play");
        game.Run("click Button1." + stage);
        game.Run("click Confirm");
        // A short wait follows Confirm before the battle's own buttons are used; stage 1 then has
        // its tutorial skipped unless the caller asks to keep it.
        game.Wait(0.1f);
        if (stage == 1 && !tutorial) game.Run("click SkipTutorial");
        return game;
    }

    /// <summary>
    /// Game.Find takes a slash path such as "Speech2/Text", and the string of that object's Text
    /// component is returned.
    /// </summary>
    static string Text(string path) { return Game.Find(path).GetComponent<Text>().text; }
    static GameObject[] All(string name, bool byTag = false)
    {
        // Matches by tag when byTag is set and by name otherwise, and leaves out objects that are
        // not active in the hierarchy, so Count and the unit checks never count disabled clones.
        return PlayerLoop.Objects.Where(g => (byTag ? g.tag : g.name) == name && g.activeInHierarchy).ToArray();
    }
    static int Count(string name) { return All(name).Length; }
    static float Starlight() { return Upgrades.Instance.Starlight; }

    /// <summary>Summons the party slot's unit on each tile, topping up starlight with the cheat.</summary>
    static void Summon(Game game, string slot, params string[] tiles)
    {
        // The slot is clicked once, and every tile after it is tapped with that same slot.
        game.Run("click " + slot);
        foreach (string tile in tiles)
        {
            // Checked before every tap: below 3 the cheat is clicked, for example at the 2 that
            // stage 1 starts with, so a run of summons is not cut short by cost.
            if (Starlight() < 3) game.Run("click CheatStarlight");
            game.Run("tap " + tile);
        }
    }

    /// <summary>What a player does each second: an archer into each lane an enemy walks alone.</summary>
    static void Defend(Game game)
    {
        // Enemies are found by tag, so every enemy kind counts, but only lanes with z from -2 to 7
        // get an archer.
        foreach (GameObject enemy in All("Enemy", true))
        {
            float z = enemy.transform.position.z;
            // All is evaluated again for each enemy, so a second enemy in the same lane sees the
            // archer just placed. For example, two enemies at z 2 with no archer there give one
            // tap at "0.5 2" in a call. The lane match compares z exactly.
            if (z >= -2f && z <= 7f && !All("Scorpio(Clone)").Any(a => a.transform.position.z == z)) Summon(game, "Char1", "0.5 " + z);
        }
    }

    /// <summary>What the battle shows while it runs: every object that appears, each popup's text
    /// as "popup=text", the units' states, and the first object of each name.</summary>
    class Watch
    {
        /// <summary>
        /// One set holds object names, "popup=text" entries and state phrases such as "ally
        /// stunned", so a test checks any of them with Contains.
        /// </summary>
        public readonly HashSet<string> Seen = new HashSet<string>();
        /// <summary>
        /// Holds the earliest object of each name; tests later compare it with null to learn it has
        /// since been destroyed, since a destroyed Unity object compares equal to null.
        /// </summary>
        public readonly Dictionary<string, GameObject> First = new Dictionary<string, GameObject>();

        public Watch(Game game, float seconds, Func<bool> until = null, Action everySecond = null)
        {
            // Runs at most seconds / Game.FrameTime frames and checks until before each frame, so
            // the loop stops on the frame after the condition first holds.
            for (int f = 0; f < seconds / Game.FrameTime && (until == null || !until()); f++)
            {
                // everySecond runs on frames 0, 30, 60 and so on, before the frame is stepped, so
                // it also runs once before any frame has passed.
                if (everySecond != null && f % 30 == 0) everySecond();
                game.Frames(1);
                // Only active objects are scanned after each frame, so anything that shows for a
                // single frame is still caught.
                foreach (GameObject g in PlayerLoop.Objects.Where(o => o.activeInHierarchy))
                {
                    // HashSet.Add gives true only the first time, so later clones of the same name
                    // never replace the stored one.
                    if (Seen.Add(g.name)) First[g.name] = g;
                    // A child of PopupHolder adds "name=text" from the first Text on it or below
                    // it, for example "PopupParent(Clone)=5" for a popup that reads 5.
                    if (g.transform.parent != null && g.transform.parent.name == "PopupHolder") Seen.Add(g.name + "=" + g.GetComponentInChildren<Text>().text);
                    AllyStats a = g.GetComponent<AllyStats>();
                    // A stun counts only while the unit is not also pushing, because a push back
                    // is recorded on its own below.
                    if (a != null && a.IsStunned && !a.IsPushing) Seen.Add("ally stunned");
                    if (a != null && a.IsPushing) Seen.Add("ally pushed back");
                    if (a != null && a.IsConfused) Seen.Add("ally confused");
                    if (a != null && a.IsPoisoned) Seen.Add("ally poisoned");
                    if (a != null && a.IsHealing) Seen.Add("ally healing");
                    // Needs both lost Hp and the bar's slider under 1, so the entry shows that the
                    // bar follows the damage, not only the stat.
                    if (a != null && a.Hp < a.MaxHp && a.HealthBar != null && a.HealthBar.GetComponent<HealthCanvas>().HealthSlider.value < 1f) Seen.Add("ally bar down");
                    EnemyStats e = g.GetComponent<EnemyStats>();
                    if (e != null && e.IsPoisoned) Seen.Add("enemy poisoned");
                }
            }
        }
    }

    [Fact]
    public void StageOneFromTheMenuShowsTheFieldThePartyStarlightAndRunsTheTutorial()
    {
        // The lead has come up two levels, and the character screen last showed another character.
        Game game = Play.New();
        AllyStats11.Instance.Exp = 20;
        PlayerPrefs.SetInt("Character1", 1);
        game.Wait(1.1f);
        game.Run("click Characters");
        game.Run("click Char1");
        game.Run("click Back");
        // Leaving from a tutorial step ends the tutorial: the menu runs at full speed and its fade goes.
        Stage(1, game, tutorial: true);
        game.Run("click PauseButton");
        game.Run("click QuitStage");
        game.Run("click QuitYes");
        Assert.Equal(1f, Time.timeScale);
        // The 1.5 s lets the menu's fade end before Play is clicked again; the win test shows that
        // a click during the fade is refused.
        game.Wait(1.5f);
        Stage(1, game, tutorial: true);
        // The field holds 100 tiles, each with a Taken component.
        Assert.Equal(100, Game.Find("TilesMaster").GetComponentsInChildren<Taken>().Length);
        string hud = game.Show("Canvas");
        Assert.Contains("image PartyPanel/Char1/Icon: Scorpio", hud);
        Assert.Contains("text PartyPanel/Char1/Cost: 2", hud);
        Assert.Contains("text PartyPanel/Char1/Level: 3", hud);
        Assert.Contains("button PartyPanel/Char2 (not interactable)", hud);
        // Stage 1 starts with 2 starlight, the same as the Char1 cost shown above, so one summon
        // is possible at once.
        Assert.Contains("text StarlightBarBG/Starlight: 2", hud);
        Assert.Contains("Starlight is required to summon", Text("Speech2/Text"));
        Assert.True(Play.Active("TutorialCursorA"));
        // While this tutorial step is shown, time runs at 0.0001; it must be back at 1 after the
        // summon below.
        Assert.Equal(0.0001f, Time.timeScale);

        game.Run("click NextButton");
        Assert.Contains("Castle's heatlh", Text("Speech2/Text"));
        Assert.True(Play.Active("TutorialCursorB"));
        game.Run("click NextButton");
        game.Run("click NextButton");
        Assert.Contains("Try to summon a unit now", Text("Speech2/Text"));
        // Run gives an error text for a control that is not interactable, so the test can assert
        // that Next is blocked until a unit is summoned.
        Assert.Equal("NextButton is not interactable", game.Run("click NextButton"));
        game.Run("tap 2.5 2");
        game.Wait(0.1f);
        Assert.Equal(1, Count("Scorpio(Clone)"));
        Assert.False(Play.Active("Speech2"));
        Assert.Equal(1f, Time.timeScale);

        // After 17 s of play the tutorial comes back for the skill.
        game.Run("click TimeButton");
        // TimeButton gives x4 speed, as the pause test checks, so 4.4 s here is 17.6 s of play at
        // that rate, past the 17 s the skill step needs.
        game.Wait(4.4f);
        Assert.Contains("Try to use the skill now", Text("Speech2/Text"));
        Assert.True(Play.Active("TutorialCursor2"));
        game.Run("click UseSkill");
        // Clicking UseSkill must also switch the skill toggle on.
        Assert.True(Game.Find("SkillToggle").GetComponent<Toggle>().isOn);
        Assert.False(Play.Active("Speech2"));
        // The whole run must leave PlayerLoop.errors empty.
        Assert.Empty(PlayerLoop.errors);
    }

    [Fact]
    public void SummoningByTapAndByTouchPaysStarlightWhichComesBackOverTime()
    {
        Game game = Stage(1);
        Assert.Equal("2", Text("StarlightBarBG/Starlight"));
        // A tap spends 2 starlight: the count goes from 2 to 0 and one archer appears.
        game.Run("tap 2.5 2");
        Assert.Equal(1, Count("Scorpio(Clone)"));
        Assert.Equal("0", Text("StarlightBarBG/Starlight"));
        // With 0 left, a tap and a touch on another tile are both refused, and the count stays at
        // 1.
        game.Run("tap 2.5 3");
        game.Run("touch 2.5 3");
        Assert.Equal(1, Count("Scorpio(Clone)"));

        // Four seconds at normal speed refill starlight from 0 to 2, and the touch below then
        // succeeds.
        game.Wait(4f);
        Assert.Equal("2", Text("StarlightBarBG/Starlight"));
        game.Run("touch 2.5 3");
        Assert.Equal(2, Count("Scorpio(Clone)"));
        // The unit placed by touch stands on the touched lane, z 3.
        Assert.Contains(All("Scorpio(Clone)"), g => g.transform.position.z == 3f);
        Assert.Equal("0", Text("StarlightBarBG/Starlight"));
        // Each summoned unit brings one AllyHealth bar, so two units give two.
        Assert.Equal(2, Count("AllyHealth(Clone)"));
    }

    [Fact]
    public void WavesComeOnTheirTimersAndObstaclesGoWhenTheirClocksRunOut()
    {
        // Stage 3: rat, rat, dog at 3, 7 and 11 s; the wave again 6 s after its last one; a cone
        // every 10 s, each lasting 15 s.
        Game game = Stage(3);
        game.Run("click TimeButton");
        // Three spawn timers are pending at the start, one for each enemy of the wave.
        Assert.Equal(3, Game.Find("SpawnTimers").transform.childCount);
        // At x4, 0.5 s is 2 s of play, before the rat due at 3 s, and the next 0.5 s brings play
        // to 4 s, so the rat is then present.
        game.Wait(0.5f);
        Assert.Equal(0, Count("Rat(Clone)"));
        game.Wait(0.5f);
        Assert.Equal(1, Count("Rat(Clone)"));
        // Pushed back off the grid, an enemy keeps its last cell and goes on.
        EnemyStats pushed = All("Rat(Clone)").Single().GetComponent<EnemyStats>();
        // Pushback(2f) and six frames carry the rat past x 10, off the grid, and no error may
        // follow.
        pushed.Pushback(2f);
        game.Frames(6);
        Assert.True(pushed.transform.position.x > 10f);
        Assert.Empty(PlayerLoop.errors);
        // 2.1 s more brings play to 12.4 s, past the rat at 7 s and the dog at 11 s, so all three
        // timers are used up.
        game.Wait(2.1f);
        Assert.Equal(2, Count("Rat(Clone)"));
        Assert.Equal(1, Count("Dog(Clone)"));
        Assert.Equal(0, Game.Find("SpawnTimers").transform.childCount);
        GameObject cone = Game.Find("Cone(Clone)");
        Assert.Equal("Cone", cone.tag);
        // The first cone came at 10 s and lasts 15 s, so at about 12.4 s some 12.6 s remain, which
        // the 10–14 range allows.
        Assert.InRange(int.Parse(Text("ConeTimer(Clone)/Text")), 10, 14);

        // At 4.6 s, that is 18.4 s of play, the wave has started again (11 + 6 = 17), so there are
        // three timers once more.
        game.Wait(1.5f);
        Assert.Equal(3, Game.Find("SpawnTimers").transform.childCount);
        // At 26.8 s of play the second wave's rats from 20 s and 24 s make 4. The first cone (10 s
        // to 25 s) is gone, and the one from 20 s is the only cone.
        game.Wait(2.1f);
        Assert.Equal(4, Count("Rat(Clone)"));
        Assert.True(cone == null);
        Assert.Equal(1, Count("Cone(Clone)"));
        Assert.Equal(1, Count("ConeTimer(Clone)"));
    }

    [Fact]
    public void UnitsFightWithBladesArrowsAndHealingShowingPopupsHealthBarsAndSouls()
    {
        Game game = Play.New();
        // A player who has the rat and the rabbit as buddies takes the rabbit, a healer, along.
        PlayerPrefs.SetInt("Buddy1", 1);
        PlayerPrefs.SetInt("Buddy4", 1);
        game.Run("click Characters");
        game.Run("click Party");
        game.Wait(1.1f);
        // The rabbit is chosen from the third scroll view, which puts it in party slot Char3, as
        // the next assert checks.
        game.Run("click Scroll View3/Viewport/Content/Buddy4");
        game.Run("click Close");
        game.Run("click Back");
        Stage(1, game);
        Assert.Contains("image Char3/Icon: Rabbit", game.Show("PartyPanel"));
        Summon(game, "Char2", "6.5 2");
        Summon(game, "Char1", "4.5 2");
        Summon(game, "Char3", "3.5 2");
        game.Run("click TimeButton");
        // Runs for up to 30 s and stops when Speech shows; WinPanel is asserted afterwards, so the
        // stage must be won within that time.
        var watch = new Watch(game, 30f, () => Game.Find("Speech").activeInHierarchy);
        foreach (string seen in new[] { "Arrow(Clone)", "HealOrb(Clone)", "PopupHeal(Clone)", "ally healing", "PopupParent(Clone)=5",
            "PopupParentE1(Clone)", "PopupParentCoin(Clone)=$1", "HealthEnemy(Clone)", "ally bar down", "EleAIRsoul(Clone)" })
            Assert.True(watch.Seen.Contains(seen), seen + " not seen in " + string.Join(", ", watch.Seen.Where(x => x.Contains("=") || x.Contains(" "))));
        // The damage popup and the air soul are both gone by the end, so each is removed after it
        // has shown.
        Assert.True(watch.First["PopupParent(Clone)"] == null);
        Assert.True(watch.First["EleAIRsoul(Clone)"] == null);
        // After the fight in which EleAIRsoul objects appeared, AirCount must be 8.
        Assert.Equal(8, Upgrades.Instance.AirCount);
        Assert.True(Play.Active("WinPanel"));
        Assert.Equal(0, Count("HealthEnemy(Clone)"));
    }

    [Fact]
    public void KillCountersRiseAndTheRatBuddyJoinsAtItsGoal()
    {
        Game game = Stage(1);
        Summon(game, "Char1", "3.5 2", "4.5 2");
        // Char2 stays locked until the rat buddy is earned.
        Assert.False(Game.Find("Char2").GetComponent<Button>().interactable);
        game.Run("click TimeButton");
        // Stops as soon as bCount01 reaches 10; the 10–12 range allows further kills that land
        // before the check.
        new Watch(game, 15f, () => Upgrades.Instance.bCount01 >= 10);
        Assert.InRange(Upgrades.Instance.bCount01, 10, 12);
        game.Wait(0.1f);
        // Within 0.1 s of the tenth kill, Buddy1 is saved and the rat fills slot Char2.
        Assert.Equal(1, PlayerPrefs.GetInt("Buddy1"));
        Assert.Contains("image Char2/Icon: Rat", game.Show("PartyPanel"));
        Summon(game, "Char2", "5.5 2");
        // Exactly one rat is tagged Ally, the summoned one, which tells it apart from enemy rats
        // of the same name.
        Assert.Single(All("Rat(Clone)"), r => r.tag == "Ally");
    }

    [Fact]
    public void StageFiveFightersPushStunConfusePoisonAndBurnAndEachEffectEnds()
    {
        // Stage 5 sends a cow, a monkey, a rabbit, a snake and a dog (then a pig and a dragon) down
        // one lane, twice. One archer holds the lane, and another comes whenever it falls.
        Game game = Stage(5);
        // Pushed back off the grid, a unit keeps its last cell and goes on.
        Summon(game, "Char1", "0.5 7");
        AllyStats pushed = All("Scorpio(Clone)").Single().GetComponent<AllyStats>();
        pushed.Pushback(2f);
        game.Wait(0.5f);
        Assert.True(pushed.transform.position.x < 0f);
        Assert.Empty(PlayerLoop.errors);
        // The seed fixes Random, so the same sequence of effects plays on every run.
        UnityEngine.Random.InitState(2);
        game.Run("click TimeButton");
        // Every 30 frames another archer is summoned at 7.5 2 when fewer than two stand.
        var watch = new Watch(game, 20f, () => Game.Find("Speech").activeInHierarchy,
            () => { if (Count("Scorpio(Clone)") < 2) Summon(game, "Char1", "7.5 2"); });
        foreach (string seen in new[] { "ally pushed back", "ally stunned", "Timer(Clone)", "ally confused", "ally poisoned",
            "PopupPoison(Clone)", "ParticleEnemyAOE(Clone)", "TileOnFire(Clone)" })
            Assert.True(watch.Seen.Contains(seen), seen + " not seen in " + string.Join(", ", watch.Seen.Where(x => x.Contains("=") || x.Contains(" "))));
        // Each timed object must be destroyed by the end, so each effect ends on its own.
        foreach (string timed in new[] { "Timer(Clone)", "TileOnFire(Clone)", "PopupPoison(Clone)" })
            Assert.True(watch.First[timed] == null, timed + " is still there");
        Assert.Empty(PlayerLoop.errors);
    }

    [Fact]
    public void DamageFollowsElementAndDefence()
    {
        // Stage 5 sends a rabbit, an armoured pig (both water) and a dragon (air) down one lane at
        // the lead, an air archer with attack 5: 5 x 1.5 = 7.5 on the rabbit (air beats water),
        // 7.5 x 0.7 = 5.25 on the pig (Def 100), 5 on the dragon.
        Game game = Stage(5);
        // Seeded, so the fight goes the same way each time.
        UnityEngine.Random.InitState(1);
        game.Run("click TimeButton");
        var watch = new Watch(game, 20f, () => Game.Find("Speech").activeInHierarchy,
            () => { if (Count("Scorpio(Clone)") < 2) Summon(game, "Char1", "3.5 2"); });
        // The popups round the damage up: 7.5 shows as 8, 5.25 as 6 and 5 as 5, so 5.25 proves it
        // is not rounding to nearest.
        Assert.Contains("PopupParent(Clone)=8", watch.Seen);
        Assert.Contains("PopupParent(Clone)=6", watch.Seen);
        Assert.Contains("PopupParent(Clone)=5", watch.Seen);
    }

    [Fact]
    public void TheLeadsTileSkillIsArmedAimedReleasedAndPaidWithStarlight()
    {
        Game game = Stage(1);
        // The toggle starts out not interactable and can be used only after the cheat and a 4 s
        // wait below.
        Assert.Equal("SkillToggle is not interactable", game.Run("toggle SkillToggle"));
        game.Run("click CheatStarlight");
        game.Wait(4f);
        // The pointer rests on one tile, then with the skill armed on another, which the summon
        // aim takes over when the skill is put away.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(6.5f, 0f, 6f));
        game.Frames(1);
        game.Run("toggle SkillToggle");
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(7.5f, 0f, 7f));
        game.Wait(0.1f);
        // Putting the skill away and arming it again must raise no error, and TileSkillOn is then
        // true.
        game.Run("toggle SkillToggle");
        Assert.Empty(PlayerLoop.errors);
        game.Run("toggle SkillToggle");
        Assert.True(Game.Find("GameMaster").GetComponent<CreateAlly>().TileSkillOn);
        GameObject rat = All("Rat(Clone)").Single();
        float before = Starlight();
        // The floor of the rat's x plus 0.5 is the centre of its tile; for example, x 5.8 gives
        // "tap 5.5 2".
        game.Run("tap " + (Mathf.Floor(rat.transform.position.x) + 0.5f) + " 2");
        // The release costs 3 starlight, compared to one decimal place.
        Assert.Equal(before - 3f, Starlight(), 1);
        Assert.False(Game.Find("SkillToggle").GetComponent<Toggle>().isOn);
        Assert.Contains("text PopupParentSkill(Clone)/Text: 18", game.Show("PopupHolder"));
        Assert.NotEmpty(All("Particle11(Clone)"));
        Assert.True(rat.GetComponent<EnemyStats>().IsPoisoned);
        game.Wait(5f);
        // Five seconds later the poisoned rat has been destroyed.
        Assert.True(rat == null);
    }

    [Fact]
    public void PauseResumeSpeedTheUpgradeShopAndQuitToTheMenu()
    {
        // A returning player, whose save the menu must not load again when the battle ends.
        Game game = Play.New();
        AllyStats11.Instance.Exp = 1;
        game.Run("click Save");
        Stage(1, game);
        game.Run("click TimeButton");
        Assert.Equal("Speed: x4", Text("SpeedText"));
        Assert.Equal(4f, Time.timeScale);
        game.Run("click TimeButton");
        Assert.Equal(1f, Time.timeScale);
        // Slider value 4 chooses x4, the same as the button.
        game.Run("slide TimeSlider 4");
        Assert.Equal(4f, Time.timeScale);
        game.Wait(1f);
        GameObject rat = All("Rat(Clone)").Single();

        game.Run("click PauseButton");
        Assert.True(Play.Active("PausePanel"));
        // While paused, a full second leaves the rat exactly where it was.
        Vector3 frozen = rat.transform.position;
        game.Wait(1f);
        Assert.True(frozen == rat.transform.position);
        game.Run("click InGameUpgrades");
        Assert.Contains("text UpgradePanel/CoinUp/CHtxt: Rank 0: +0, next 100", game.Show("PauseUpgrades"));
        game.Run("click CheatMoney");
        game.Run("click CH+");
        Assert.Contains("text UpgradePanel/CoinUp/CHtxt: Rank 1: +50, next 200", game.Show("PauseUpgrades"));
        // Rank 1 costs 100 and 900 is left, so the cheat brought money to 1000.
        Assert.Equal("900", Text("UpgradePanel/Moneytxt"));
        game.Run("click UpgradesBack");
        game.Run("click Resume");
        Assert.False(Play.Active("PausePanel"));
        // Resume brings speed back to x1, not the x4 set before pausing.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Speed: x1", Text("SpeedText"));
        game.Run("tap 2.5 2");
        // Bought in the pause menu: +50 Hp for units summoned from now on.
        Assert.Equal(100f, All("Scorpio(Clone)").Single().GetComponent<AllyStats>().MaxHp);

        game.Run("click PauseButton");
        game.Run("click QuitStage");
        // QuitNo keeps the pause panel open; only QuitYes loads scene 0.
        game.Run("click QuitNo");
        Assert.True(Play.Active("PausePanel"));
        game.Run("click QuitStage");
        game.Run("click QuitYes");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Play.Active("Canvas1"));
        Assert.Equal(1f, Time.timeScale);
        game.Wait(1.5f);
        // 900 is what was left after the shop, so the menu must keep it after the return.
        Assert.Equal(900, Upgrades.Instance.Money);
    }

    [Fact]
    public void WinningPaysTheRewardAndTheVideoBonusLevelsTheLeadSavesAndOpensTheNextStage()
    {
        string folder;
        // Play.New(out folder) gives the save folder, which is checked for SaveProgress.dat after
        // SaveYes.
        Game game = Stage(1, Play.New(out folder));
        Summon(game, "Char1", "3.5 2", "4.5 2", "5.5 2");
        game.Run("click TimeButton");
        new Watch(game, 60f, () => Game.Find("Speech").activeInHierarchy);
        Assert.True(Play.Active("WinPanel"));
        Assert.Contains("Coin Reward: 100.0 % x $7", Text("Speech/Text"));
        Assert.Equal("+7", Text("WinPanel/PlusCoin"));
        Assert.False(Play.Active("PauseButton"));
        float money = Upgrades.Instance.Money;
        game.Run("click NextLine");
        // The $7 reward is paid only when NextLine is clicked, so money rises by 7 at that point.
        Assert.Equal(money + 7f, Upgrades.Instance.Money);
        Assert.False(Play.Active("Speech"));

        game.Run("click ExtraReward");
        game.Run("click Watch");
        game.Wait(0.2f);
        // The video adds 21, three times the base 7, for 28 above the money before the reward.
        Assert.Equal(money + 28f, Upgrades.Instance.Money);
        Assert.Equal("+21", Text("WinPanel/PlusCoin"));
        // The bonus can be taken only once.
        Assert.Equal("ExtraReward is not interactable", game.Run("click ExtraReward"));
        Assert.Equal(2, AllyStats11.Instance.Level);

        game.Run("click Continue");
        Assert.True(Play.Active("WinSavePanel"));
        game.Run("click SaveYes");
        Assert.True(File.Exists(Path.Combine(folder, "SaveProgress.dat")));
        // A click during the menu's fade is refused; after 1.5 s it goes through.
        Assert.Equal("Play is behind the fade", game.Run("click Play"));
        game.Wait(1.5f);
        game.Run("click Play");
        // Only the next stage, 1.2, opens; 1.3 stays locked.
        Assert.True(Game.Find("Button1.2").GetComponent<Button>().interactable);
        Assert.False(Game.Find("Button1.3").GetComponent<Button>().interactable);
    }

    [Fact]
    public void WinningABossStageWithAutosaveOpensTheNextStageAndACharacterToBuy()
    {
        Game game = Play.New();
        game.Run("click Options");
        // Autosave is switched on in Options before the stage.
        game.Run("toggle AutosaveToggle");
        game.Run("click Back");
        // A lead that has come through the first ten stages.
        AllyStats11.Instance.Exp = 200;
        Stage(1001, game);
        Summon(game, "Char1", "2.5 1", "2.5 2");
        game.Run("click TimeButton");
        var watch = new Watch(game, 30f, () => Game.Find("Speech").activeInHierarchy, () => Defend(game));
        Assert.Contains("BossRat(Clone)", watch.Seen);
        Assert.True(Play.Active("WinPanel"));
        // The win writes the keys for stage 1.11 and for buying character 12 on its own.
        Assert.Equal(1, PlayerPrefs.GetInt("1.11"));
        Assert.Equal(1, PlayerPrefs.GetInt("CharacterPurchaseEnable12"));
        game.Run("click NextLine");
        // With autosave on, Continue goes straight to scene 0, with no WinSavePanel as in the test
        // above.
        game.Run("click Continue");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        game.Wait(1.5f);
        game.Run("click Play");
        Assert.True(Game.Find("Button1.11").GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheCastleFallsToUnopposedEnemiesAndGameOverLeadsBackToTheMenu()
    {
        Game game = Stage(1);
        game.Run("click TimeButton");
        new Watch(game, 25f, () => Play.Active("GameOverPanel"));
        Assert.True(Play.Active("GameOverPanel"));
        Assert.Contains("The castle has fallen.", game.Show("GameOverPanel"));
        // Home and CastleHealth are destroyed once the castle falls.
        Assert.Null(Game.Find("Home"));
        Assert.Null(Game.Find("CastleHealth"));
        // Game over stops time at 0, and leaving through SaveNo restores 1.
        Assert.Equal(0f, Time.timeScale);
        game.Run("click GameOverOK");
        Assert.True(Play.Active("WinSavePanel"));
        game.Run("click SaveNo");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SurvivalWavesRiseToABossRoundKeepTheScoreAndQuittingRestoresTheParty()
    {
        string folder;
        Game game = Play.New(out folder);
        PlayerPrefs.SetInt("1.1111", 1);
        PlayerPrefs.SetInt("Buddy1", 1);
        PlayerPrefs.SetInt("Buddy2", 1);
        AllyStats11.Instance.Exp = 200;
        // Buddy1Ele starts at 2, so the change made in battle and its undo can be told apart.
        PlayerState.Instance.Buddy1Ele = 2;
        game.Run("click Play");
        game.Run("click Button1.1111");
        // Seeded before Confirm, so the battle's random draws repeat on each run.
        UnityEngine.Random.InitState(3);
        game.Run("click Confirm");
        game.Wait(0.1f);
        game.Run("click TimeButton");
        game.Run("click Char2");
        game.Run("slide SliderAllySelect 1");
        game.Run("slide SliderEleSelect 3");
        // In battle, slider values 1 and 3 on slot Char2 give AllySelection2 13 and Buddy1Ele 3.
        Assert.Equal(13, PlayerState.Instance.AllySelection2);
        Assert.Equal(3, PlayerState.Instance.Buddy1Ele);

        new Watch(game, 90f, () => Play.Active("EndlessWinPanel"), () => Defend(game));
        Assert.True(Play.Active("EndlessWinPanel"));
        game.Frames(1);
        int score = MasterScript.Instance.SurvivalScore;
        Assert.True(score > 0);
        Assert.Equal(score, MasterScript.Instance.SurvivalHighScore);
        Assert.Equal("Highest Wave in Survival : \nWave 1", Text("HighWave"));
        // From wave 3 on, the second round after a boss round (or the start) comes twice as fast.
        MasterScript.Instance.EndlessLevel = 2;
        // NextWave adds one to EndlessLevel, so setting it to 2 first starts wave 3 without wave 2
        // being played.
        game.Run("click NextWave");
        Assert.Equal(3, MasterScript.Instance.EndlessLevel);
        Assert.Equal(1.5f, EnemySpawn.Instance.SecondsToSpawn[0]);
        Assert.Equal(3f, EnemySpawn.Instance.EndGeneralSecondsToSpawn[0]);
        new Watch(game, 90f, () => Play.Active("EndlessWinPanel"), () => Defend(game));
        // Winning wave 3 raises the high wave to 3.
        Assert.Equal(3, MasterScript.Instance.SurvivalHighWave);

        // Waves 4, 7, 10... are boss rounds, and their enemies come at a higher spawn level.
        MasterScript.Instance.EndlessLevel = 3;
        game.Run("click NextWave");
        Assert.True(StageWin.Instance.IsEndlessBossRound);
        // The boss round's spawn level is 2, and the first enemy id it lists falls in 13–18.
        Assert.Equal(2, MasterScript.Instance.EndlessSpawnLevel);
        Assert.InRange(EnemySpawn.Instance.EnemyList[0], 13, 18);
        new Watch(game, 120f, () => Play.Active("EndlessWinPanel"), () => Defend(game));
        Assert.True(Play.Active("EndlessWinPanel"));
        // After a won round, no unit tagged Ally other than Home is left on the field.
        Assert.DoesNotContain(All("Ally", true), a => a.name != "Home");

        game.Run("click EndSurvival");
        game.Run("click SaveYes");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // EndSurvival turns survival mode off and puts the party back as it was: AllySelection2 12
        // and Buddy1Ele 2.
        Assert.False(MasterScript.Instance.EndlessMode);
        Assert.Equal(12, PlayerState.Instance.AllySelection2);
        Assert.Equal(2, PlayerState.Instance.Buddy1Ele);
        game.Frames(1);
        Assert.Equal("Highest Wave in Survival : \nWave 4", Text("Canvas1/HighWave"));
        // A new Game on the same folder loads the save again, which keeps high wave 4 from the won
        // boss round and the restored element 2.
        new Game(folder);
        Assert.Equal(4, MasterScript.Instance.SurvivalHighWave);
        Assert.Equal(2, PlayerState.Instance.Buddy1Ele);
    }

    [Fact]
    public void TheBattlesSmallScriptsMoveTintSpinFaceTheCameraAndPopUp()
    {
        Game game = Stage(1);
        Vector3 rig = Game.Find("CameraRig").transform.position;
        // Holding RightArrow for 0.5 s moves the camera rig along positive x.
        game.Run("key RightArrow 0.5");
        Assert.True(Game.Find("CameraRig").transform.position.x > rig.x);

        // WorldPanel must face the same way as the main camera.
        Assert.Equal(Game.Find("Main Camera").transform.rotation * Vector3.forward,
            Game.Find("WorldPanel").transform.rotation * Vector3.forward);

        // A touch at 12 0 turns the cube green, and a slide from 12 0 to 15 0 turns it yellow.
        game.Run("touch 12 0");
        Assert.Contains("colour RGBA(0.000, 1.000, 0.000, 1.000)", game.Show("CubeButton"));
        game.Run("touch 12 0 15 0");
        Assert.Contains("colour RGBA(1.000, 1.000, 0.000, 1.000)", game.Show("CubeButton"));
        // Slid onto the cube, the touch stays a frame there before it ends.
        var tints = new List<string>();
        Action record = null;
        // record posts itself again until it holds three samples, so tints[2] is the cube's look
        // on the third pass, which must be blue.
        record = () => { tints.Add(game.Show("CubeButton")); if (tints.Count < 3) PlayerLoop.Post(record); };
        PlayerLoop.Post(record);
        game.Run("touch 15 0 12 0");
        Assert.Contains("colour RGBA(0.000, 0.000, 1.000, 1.000)", tints[2]);

        // Holding UpArrow for 1 s spins the wheel with negative x angular velocity and sets its
        // material's _MotionAmount to 0.2, checked to two decimals.
        game.Run("key UpArrow 1");
        Renderer wheel = Game.Find("Wheel").GetComponent<Renderer>();
        Assert.True(Game.Find("Wheel").GetComponent<Rigidbody>().angularVelocity.x < 0f);
        Assert.Equal(0.2f, wheel.sharedMaterial.GetFloat(Shader.PropertyToID("_MotionAmount")), 2);

        var watch = new Watch(game, 2.5f);
        // Within 2.5 s a PopupParentE2 popup reading 8888 must show under PopupHolder.
        Assert.Contains("PopupParentE2(Clone)=8888", watch.Seen);
    }
}
