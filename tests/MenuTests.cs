/*
 * Drives the menu scene through commands sent to a Game and checks the state left in PlayerPrefs
 * and in singletons such as Upgrades, AllyStats10, AllyStats11, PlayerState and MasterScript. Each
 * test starts from Play.New, which builds a Game over a fresh temporary save folder. Tests that
 * need a returning player build a second Game over the same folder. Run takes "click X" or "toggle
 * X" and returns a refusal text such as "X is not interactable" or "X is not on screen", which
 * tests compare to prove a control was blocked. Wait and Frames advance time so timed panels and
 * callbacks can finish.
 */
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu, played through scene 0 as the example builds it.</summary>
public class MenuTests
{
    /// <summary>
    /// Both helpers look the object up through Game.Find, so the path must name an object the
    /// current scene holds; they read component state without clicking.
    /// </summary>
    static string Text(string path) { return Game.Find(path).GetComponent<Text>().text; }
    static bool Interactable(string path) { return Game.Find(path).GetComponent<Button>().interactable; }

    [Fact]
    public void LaunchOpensCharacter11AndStage1ForANewPlayerAndRestoresAReturningOne()
    {
        string folder;
        // The folder is kept so a second Game can later be built over the same save files.
        Game game = Play.New(out folder);
        Assert.Equal(1, PlayerPrefs.GetInt("Character11"));
        Assert.Equal(0, PlayerPrefs.GetInt("Character1"));
        game.Run("click Play");
        // Only stage 1.1 is open at first; clicking a closed stage returns the refusal text
        // instead of acting.
        Assert.True(Interactable("Button1.1"));
        Assert.False(Interactable("Button1.2"));
        Assert.Equal("Button1.2 is not interactable", game.Run("click Button1.2"));

        // Progress is set directly on the singletons and the stage key, then stored through the
        // Save button.
        AllyStats11.Instance.Exp = 30;
        Upgrades.Instance.Money = 120;
        PlayerPrefs.SetInt("1.2", 1);
        game.Run("click Back");
        game.Run("click Save");

        // The prefs text file is removed before the restart, so the asserts that follow check a
        // restore without it; Exp 30 is expected to come back as level 4.
        File.Delete(Path.Combine(folder, "PlayerPrefs.txt"));
        game = new Game(folder);
        Assert.Equal(120, Upgrades.Instance.Money);
        Assert.Equal(4, AllyStats11.Instance.Level);
        game.Run("click Play");
        Assert.True(Interactable("Button1.2"));
    }

    [Fact]
    public void StageSelectShowsTheStageEnemiesAndIntroAndConfirmStartsTheBattle()
    {
        Game game = Play.New();
        game.Run("click Play");
        // Picking a chapter shows its own content panel and hides the other one.
        game.Run("click Chapter2");
        Assert.True(Play.Active("Content2"));
        Assert.False(Play.Active("Content1"));
        game.Run("click Chapter1");
        game.Run("click CloseIntro");
        Assert.False(Play.Active("StageIntro"));
        // Clicking a stage opens its intro and info panel; Show returns a panel's contents as
        // text.
        game.Run("click Button1.1");
        Assert.Contains("Stage 1 (Tutorial)", game.Show("StageIntro"));
        string enemies = game.Show("StageInfoPanel");
        // The stage's first enemy is an index into the GameMaster prefab's EnemyObj array, so the
        // expected image name is read from that same prefab.
        int first = Resources.Load<EnemySpawn>("Prefabs/GameMaster").ST1EnemyList[0];
        Assert.Contains("image Enemy1: " + Resources.Load<EnemySpawn>("Prefabs/GameMaster").EnemyObj[first].name, enemies);
        game.Run("click Enemy1");
        // The info object is named after the same index, so an index of 0 would open
        // EnemyInfo/Info0.
        Assert.True(Play.Active("EnemyInfo/Info" + first));
        game.Run("click Confirm");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, MasterScript.Instance.CurrentStageNumber);
    }

    [Fact]
    public void SurvivalShowsItsIntroAndConfirmStartsIt()
    {
        Game game = Play.New();
        // The survival stage opens through its key 1.1111; confirming sets endless mode and stage
        // number 1111.
        PlayerPrefs.SetInt("1.1111", 1);
        game.Run("click Play");
        game.Run("click Button1.1111");
        Assert.Contains("This is the survival stage", game.Show("StageIntro"));
        game.Run("click Confirm");
        Assert.True(MasterScript.Instance.EndlessMode);
        Assert.Equal(1111, MasterScript.Instance.CurrentStageNumber);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void StatPointsAreBoughtWithinTheBalanceTakenBackToTheSavedRankAndSaved()
    {
        Game game = Play.New();
        PlayerPrefs.SetInt("Character10", 1);
        // With Exp 20, the balance text for AllyStats10 reads 3 points.
        AllyStats10.Instance.Exp = 20;
        game.Run("click Characters");
        game.Wait(1.1f);
        game.Run("click Char10");
        Assert.Equal("3", Text("BalPtstxt"));
        game.Run("click HpUp");
        game.Run("click HpUp");
        // Saving fixes both HP steps: SNh and UsedPts become 2, and bHealth must equal 150 times
        // FactorHealth plus 20, compared to 3 decimal places.
        game.Run("click SaveStats");
        Assert.Equal(2, AllyStats10.Instance.SNh);
        Assert.Equal(2, AllyStats10.Instance.UsedPts);
        Assert.Equal(150 * AllyStats10.Instance.FactorHealth + 20, AllyStats10.Instance.bHealth, 3);
        // After the save one point is left, so only the first of these two attack steps is taken:
        // balance goes 1 to 0 and used points 2 to 3.
        game.Run("click AtkUp");
        game.Run("click AtkUp");
        Assert.Equal("0", Text("BalPtstxt"));
        Assert.Equal("3", Text("UsedPtstxt"));
        // A step bought in another stat does not free the saved ones; the unsaved step goes back.
        game.Run("click HpDown");
        Assert.Equal("20", Text("curHptxt"));
        Assert.Equal("3", Text("UsedPtstxt"));
        // AtkDown removes the one unsaved attack step, taking used points from 3 back to 2.
        game.Run("click AtkDown");
        Assert.Equal("2", Text("UsedPtstxt"));
    }

    [Fact]
    public void CharacterScreenShowsThePickedUnitItsInfoAndHelp()
    {
        Game game = Play.New();
        // Owning Buddy1 puts it in the list; picking it sets selection 13 and shows
        // CanvasChara/Model13.
        PlayerPrefs.SetInt("Buddy1", 1);
        game.Run("click Characters");
        game.Wait(1.1f);
        game.Run("click Buddy1");
        Assert.Equal(13, PlayerState.Instance.currentCharaScreenSelection);
        Assert.True(Play.Active("FilterPanel"));
        Assert.True(Play.Active("CanvasChara/Model13"));
        // Picking another unit swaps the shown model; Char1 is not owned, so it is not on screen.
        game.Run("click Char11");
        Assert.True(Play.Active("CanvasChara/Model11"));
        Assert.False(Play.Active("CanvasChara/Model13"));
        Assert.Equal("Char1 is not on screen", game.Run("click Char1"));

        PlayerPrefs.SetInt("Character2", 1);
        // The key is set first, then time is advanced before the new entry's Info button is
        // clicked.
        game.Wait(1.1f);
        game.Run("click Scroll View/Viewport/Content/Char2/Info");
        Assert.StartsWith("~ADELINA AQUARIUS~", Text("InfoPanel/Text"));
        game.Run("click CloseInfo");
        Assert.False(Play.Active("InfoPanel"));

        // NextHelp pages forward to the second help page and CloseHelp hides it again.
        game.Run("click HelpButton");
        game.Run("click NextHelp");
        Assert.True(Play.Active("Help2"));
        game.Run("click CloseHelp");
        Assert.False(Play.Active("Help2"));
    }

    [Fact]
    public void PartyTakesUnlockedUnitsOnlyAndBuddyElements()
    {
        // A second start: the lock keys exist, so only the scene keeps locked units hidden.
        string folder;
        // The first Game only creates the save folder; its return value is dropped.
        Play.New(out folder);
        Game game = new Game(folder);
        // Buddies owned, but not the Rat that the slots start with.
        PlayerPrefs.SetInt("Character3", 1);
        PlayerPrefs.SetInt("Buddy2", 1);
        PlayerPrefs.SetInt("Buddy4", 1);
        game.Wait(1.1f);
        game.Run("click Characters");
        game.Run("click Party");
        // Char1 is not owned, so the first party list does not show it; picking the owned Char3
        // sets AllySelection1 to 2.
        Assert.Equal("Scroll View1/Viewport/Content/Char1 is not on screen", game.Run("click Scroll View1/Viewport/Content/Char1"));
        game.Run("click Scroll View1/Viewport/Content/Char3");
        Assert.Equal(2, PlayerState.Instance.AllySelection1);
        // Buddy4 sets slot 3 to 15; Buddy5 is not owned, so slot 2's list does not show it.
        game.Run("click Scroll View3/Viewport/Content/Buddy4");
        Assert.Equal(15, PlayerState.Instance.AllySelection3);
        Assert.Equal("Scroll View2/Viewport/Content/Buddy5 is not on screen", game.Run("click Scroll View2/Viewport/Content/Buddy5"));
        // Element buttons store a number per buddy: Fire gives 3 and Water 4, and Random keeps the
        // value within 1 to 4.
        game.Run("click Buddy1Fire");
        game.Run("click Buddy2Water");
        Assert.Equal(3, PlayerState.Instance.Buddy1Ele);
        Assert.Equal(4, PlayerState.Instance.Buddy2Ele);
        game.Run("click Buddy1Random");
        Assert.InRange(PlayerState.Instance.Buddy1Ele, 1, 4);
        // Slot 2 still holds 13 because nothing was picked for it, and the player loop logged no
        // errors.
        Assert.Equal(13, PlayerState.Instance.AllySelection2);
        Assert.Empty(PlayerLoop.errors);
    }

    [Fact]
    public void ACharacterOpenForPurchaseIsBoughtWithStardustAndRefusedWhenShort()
    {
        Game game = Play.New();
        PlayerPrefs.SetInt("CharacterPurchaseEnable1", 1);
        // 300 stardust is short, so Purchase is refused; at 450 the purchase goes through and
        // takes 400, leaving 50.
        Upgrades.Instance.Stardust = 300;
        game.Run("click Characters");
        game.Wait(1.1f);
        game.Run("click Scroll View/Viewport/Content/Char1");
        Assert.Equal("Purchase is not interactable", game.Run("click Purchase"));
        Upgrades.Instance.Stardust = 450;
        game.Wait(1.1f);
        game.Run("click Purchase");
        Assert.Equal(1, PlayerPrefs.GetInt("Character1"));
        Assert.Equal(50, Upgrades.Instance.Stardust);
        // After a further wait the unlock panel has closed.
        game.Wait(1.1f);
        Assert.False(Play.Active("UnlockCharaPanel"));
    }

    [Fact]
    public void UpgradesArePaidRaiseTheirRankAndAreRefusedWhenShort()
    {
        Game game = Play.New();
        // Coin upgrades cost money: the first CH+ costs 100 (300 to 200) and gives +50 at rank 1,
        // and the second costs 200 (200 to 0).
        Upgrades.Instance.Money = 300;
        Upgrades.Instance.Stardust = 5;
        game.Run("click Upgrades");
        game.Run("click CH+");
        Assert.Equal(1, Upgrades.Instance.CoinHpSN);
        Assert.Equal(50, Upgrades.Instance.CoinHp);
        Assert.Equal(200, Upgrades.Instance.Money);
        Assert.Equal("Rank 1: +50, next 200", Text("CHtxt"));
        game.Run("click CH+");
        Assert.Equal(2, Upgrades.Instance.CoinHpSN);
        Assert.Equal(0, Upgrades.Instance.Money);
        // With no money left, CA+ is refused and its rank stays 0.
        game.Run("click CA+");
        Assert.Equal(0, Upgrades.Instance.CoinAtkSN);
        // Stardust upgrades stay hidden until SwapButton, which then hides the coin upgrades.
        Assert.Equal("SH+ is not on screen", game.Run("click SH+"));
        game.Run("click SwapButton");
        Assert.Equal("CH+ is not on screen", game.Run("click CH+"));
        // With 5 stardust SH+ is refused; at 10, SDf+ reaches rank 1 and spends all 10.
        game.Run("click SH+");
        Assert.Equal(0, Upgrades.Instance.StardustHpSN);
        Upgrades.Instance.Stardust = 10;
        game.Run("click SDf+");
        Assert.Equal(1, Upgrades.Instance.StardustDefSN);
        Assert.Equal(0, Upgrades.Instance.Stardust);
    }

    [Fact]
    public void OptionsToggleSettingsDeleteTheSaveOnlyWhenConfirmedAndExit()
    {
        Game game = Play.New();
        game.Run("click Options");
        game.Run("toggle AutosaveToggle");
        game.Run("toggle BetterGraphicToggle");
        Assert.True(MasterScript.Instance.AutosaveIsOn);
        Assert.True(MasterScript.Instance.GraphicIsOn);
        game.Run("click Credits");
        Assert.True(Play.Active("ScrollText"));
        game.Run("click CloseCredits");
        Assert.False(Play.Active("ScrollText"));
        game.Run("click DeleteSave");
        // No keeps the save, as stage key 1.1 shows; Yes removes keys such as Character1, and 1.5
        // seconds later Canvas1 is shown again.
        game.Run("click No");
        Assert.True(PlayerPrefs.HasKey("1.1"));
        game.Run("click DeleteSave");
        game.Run("click Yes");
        Assert.False(PlayerPrefs.HasKey("Character1"));
        game.Wait(1.5f);
        Assert.True(Play.Active("Canvas1"));
        game.Run("click Options");
        // Exit only sets the Game's Quit flag, which the test reads.
        game.Run("click Exit");
        Assert.True(game.Quit);
    }

    [Fact]
    public void SaveAndLoadRestoreFromTheLocalFileAndFromTheCloudCopy()
    {
        string folder;
        Game game = Play.New(out folder);
        AllyStats11.Instance.Exp = 20;
        AllyStats11.Instance.SNatk = 2;
        Upgrades.Instance.Money = 300;
        Upgrades.Instance.CoinDefSN = 3;
        PlayerState.Instance.Buddy1Ele = 2;
        PlayerState.Instance.Buddy2Ele = 4;
        PlayerPrefs.SetInt("1.7", 1);
        // Save writes SaveProgress.dat into the folder; the values are then wiped on the
        // singletons and in prefs.
        game.Run("click Save");
        Assert.True(File.Exists(folder + "/SaveProgress.dat"));

        Upgrades.Instance.Money = 0;
        Upgrades.Instance.CoinDefSN = 0;
        AllyStats11.Instance.SNatk = 0;
        PlayerState.Instance.Buddy1Ele = PlayerState.Instance.Buddy2Ele = 1;
        PlayerPrefs.SetInt("1.7", 0);
        // Signed out, Load restores everything from the local file at once, stage key 1.7
        // included.
        PlayGamesPlatform.Instance.SignOut();
        game.Run("click Load");
        Assert.Equal(300, Upgrades.Instance.Money);
        Assert.Equal(3, Upgrades.Instance.CoinDefSN);
        Assert.Equal(2, AllyStats11.Instance.SNatk);
        Assert.Equal(2, PlayerState.Instance.Buddy1Ele);
        Assert.Equal(4, PlayerState.Instance.Buddy2Ele);
        Assert.Equal(1, PlayerPrefs.GetInt("1.7"));

        // Signed in and with the local file deleted, the values come back from the cloud copy,
        // checked one frame after Load.
        PlayGamesPlatform.Instance.localUser.Authenticate(ok => { });
        File.Delete(folder + "/SaveProgress.dat");
        Upgrades.Instance.Money = 0;
        PlayerState.Instance.Buddy2Ele = 1;
        game.Run("click Load");
        game.Frames(1);
        Assert.Equal(300, Upgrades.Instance.Money);
        Assert.Equal(4, PlayerState.Instance.Buddy2Ele);
    }

    [Fact]
    public void ResetPointsPlaysTheVideoResetsThePointsAndCountsDown()
    {
        Game game = Play.New();
        // One spent HP point on AllyStats11 is what the reset must clear.
        AllyStats11.Instance.SNh = 1;
        AllyStats11.Instance.UsedPts = 1;
        game.Run("click Characters");
        Assert.False(Play.Active("AdPanel"));
        // ResetPoints opens the ad panel; Watch plays the video, and half a second later the
        // points are zero.
        game.Run("click ResetPoints");
        game.Run("click Watch");
        game.Wait(0.5f);
        Assert.Equal(0, AllyStats11.Instance.SNh);
        Assert.Equal(0, AllyStats11.Instance.UsedPts);
        // The button then locks with a countdown label; 62 seconds later it is usable again with
        // its normal label.
        Assert.Equal("ResetPoints is not interactable", game.Run("click ResetPoints"));
        Assert.EndsWith("seconds remaining", Text("ResetPoints/Text"));
        game.Wait(62f);
        Assert.True(Interactable("ResetPoints"));
        Assert.Equal("Watch video to Reset Points", Text("ResetPoints/Text"));
    }

    [Fact]
    public void RemoveAdsSignsInFirstTheUnpaidStoreRefusesAndAPaidOneStopsTheAds()
    {
        Game game = Play.New();
        var log = new StringWriter();
        // Debug output goes to a writer so the purchase failure message can be searched.
        Debug.output = log;
        PlayGamesPlatform.Instance.SignOut();
        // Signed out, the first RemoveAds only signs in; the second starts a purchase the store
        // declines, so IapBought stays false.
        game.Run("click RemoveAds");
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        game.Run("click RemoveAds");
        game.Frames(1);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'zcd.removeads', PurchaseFailureReason: PaymentDeclined", log.ToString());
        Assert.False(MasterScript.Instance.IapBought);

        // Paid, the ads stop: the stat reset comes without the video.
        UnityPurchasing.storePays = true;
        game.Run("click RemoveAds");
        game.Frames(1);
        // storePays and the Debug output are set back so the tests that follow see the default
        // store and log.
        UnityPurchasing.storePays = false;
        Debug.output = System.Console.Error;
        Assert.True(MasterScript.Instance.IapBought);
        AllyStats11.Instance.SNh = 1;
        game.Run("click Characters");
        // With IapBought set, ResetPoints clears SNh at once and the ad panel never opens.
        game.Run("click ResetPoints");
        Assert.False(Play.Active("AdPanel"));
        Assert.Equal(0, AllyStats11.Instance.SNh);
    }

    [Fact]
    public void CheatUnlocksEveryStage()
    {
        Game game = Play.New();
        // UnlockAll opens stages up to 1.42 and 1.4001 and adds buddies such as Buddy12.
        game.Run("click UnlockAll");
        // The buddies it brings are in the party lists at once.
        game.Run("click Characters");
        game.Run("click Party");
        Assert.True(Play.Active("Scroll View2/Viewport/Content/Buddy12"));
        Assert.Empty(PlayerLoop.errors);
        // Close and Back leave the party and character screens so Play can be clicked.
        game.Run("click Close");
        game.Run("click Back");
        game.Run("click Play");
        Assert.True(Interactable("Button1.42"));
        Assert.True(Interactable("Button1.4001"));
    }

    [Fact]
    public void MaterialFactoryCachesUntilDisposed()
    {
        Game game = Play.New();
        // The shader must be registered before the factory can build a material from it; an
        // unregistered name throws ArgumentException.
        Shader.Register("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        // The material gets the name "PostFX - Bloom", and a second Get returns the same cached
        // object.
        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        // Dispose destroys the cached material; after a frame the old reference equals null
        // through Unity's overloaded equality, and Get builds a new one.
        factory.Dispose();
        game.Frames(1);
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Throws<System.ArgumentException>(() => factory.Get("Hidden/Missing"));
    }
}
