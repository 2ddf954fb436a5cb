/*
 * Drives the pause panel, the game-over revive offer, the results screen, shop purchases and
 * upgrades, ads and the rating prompt, all through the GameTest helpers. Returning seeds saved
 * data, Load opens a scene and runs it for the given seconds, Do sends a click, key, focus or
 * answer command, Run advances game time, and Pref reads a saved value. Most tests start a run,
 * kill the hero with Die and then walk through the popups. Prefs set between Returning and Load
 * are what the loaded scene sees.
 */
using ALF.InApps;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopUpTests : GameTest
{
    /// <summary>
    /// Looked up on every access, so it always refers to the PopUp in the scene that is loaded now.
    /// </summary>
    static PopUp popUp => Find<PopUp>();
    static string Text(string name) => Named(name).GetComponent<Text>().text;

    // A run of the given length, with coins and kills, that ends in the hero's death.
    static void Die(float afterSeconds = 3.5f)
    {
        // Takes away 100 health; every caller expects the run to end in game over after this.
        hero.ChangeHealthValue(-100);
        Run(afterSeconds);
    }

    /// <summary>
    /// Starts a scene-1 run with the given saved coins and caps enemies at zero, so only the test's
    /// own steps change coins, kills and health.
    /// </summary>
    static void Playing(int coins = 0)
    {
        Returning(coins);
        Load(1, 1);
        gc.maxEnemies = 0;
    }

    [Fact]
    public void J17_PauseStopsTimeAndSoundsByButtonEscapeOrLostFocus()
    {
        Playing();
        // Music starts off so that the later click on Music can be seen turning the saved flag on.
        ObscuredPrefs.SetBool("MusicOn", false);
        var music = gc.GetComponent<AudioSource>();
        // Each way of pausing is checked in turn, and each pass must resume fully before the next
        // one pauses again.
        foreach (var pause in new[] { "click Pause", "key Escape", "focus off" })
        {
            Do(pause);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(0, music.volume);
            Assert.True(Named("PausePanel").activeSelf);
            // While paused the Pause button is not offered, so a second pause cannot stack on the
            // first.
            Assert.Null(Program.Clickable("Pause"));
            float x = hero.transform.position.x;
            // With timeScale at 0, a second of game time must leave the hero exactly where it was.
            Run(1);
            Assert.Equal(x, hero.transform.position.x);
            // Each toggle knob's x sign shows its state: left is off and right is on, matching
            // MusicOn false and sound still on.
            Assert.True(Named("Music").transform.localPosition.x < 0 && Named("Sound").transform.localPosition.x > 0);
            Do("click Resume");
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(1, music.volume);
            Assert.False(gc.canvasPopUp.activeSelf);
        }
        Do("click Pause");
        Do("click Music");
        Assert.True(ObscuredPrefs.GetBool("MusicOn"));
        Assert.True(Named("Music").transform.localPosition.x > 0);
        Do("click Sound");
        // Turning sound off clears both the live flag and the saved pref, and it mutes the hero's
        // own AudioSource.
        Assert.False(SoundManager.soundManger.soundON || ObscuredPrefs.GetBool("SoundOn"));
        Assert.Equal(0, hero.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void J18_GameOverSavesTheRunAndOffersARevive()
    {
        // Worked numbers: 600 saved plus 40 taken gives 640 saved at death, and the first revive
        // costs 500, which leaves 140.
        Playing(600);
        gc.TakeACoin(40);
        gc.KilledLastGame++;
        Die(2);
        Assert.Equal(640, Pref("TotalCoin"));
        Assert.Equal(1, Pref("TotalKilled"));
        Assert.Equal("500", gc.saveCostText.text);
        // The revive button is not offered at the moment of death; it becomes clickable only after
        // the panel's extra 1.5 seconds.
        Assert.Null(Program.Clickable("SaveMe"));
        Run(1.5f);
        int time = gc.TimeRevenge;
        Do("click SaveMe");
        Assert.Equal(140, Pref("TotalCoin"));
        Run(0.3f);
        // The revive reloads scene 1 with the run's clock, coins and kills restored, and SaveTime
        // counts the revives used.
        Assert.Equal(1, PlayerLoop.Scene);
        Assert.False(gc.gameOver);
        Assert.Equal(time, gc.TimeRevenge);
        Assert.Equal(40, gc.CoinLastGame);
        Assert.Equal(1, gc.KilledLastGame);
        Assert.Equal(1, Pref("SaveTime"));
        Assert.Equal("140", gc.coinText.text);
        gc.TakeACoin(1);
        Assert.Equal("141", gc.coinText.text);

        // After the second death the total is 141 and kills stay at 1, so the restored run's coins
        // and kills are not saved a second time. The cost doubles to 1000, so with 141 coins the
        // click only shows a notice and the scene does not change.
        Die();
        Assert.Equal(141, Pref("TotalCoin"));
        Assert.Equal(1, Pref("TotalKilled"));
        Assert.Equal("1000", gc.saveCostText.text);
        Do("click SaveMe");
        Assert.True(Named("SaveMeNotice").activeSelf);
        Assert.Equal(1, PlayerLoop.Scene);
    }

    [Fact]
    public void J18_NoReviveShowsTheResultsThenReplayOrMainMenu()
    {
        Playing(100);
        // 74 seconds is shown as 01:14 on the results panel.
        gc.TimeRevenge = 74;
        gc.TakeACoin(20);
        gc.KilledLastGame++;
        gc.KilledLastGame++;
        Die();
        Do("click NoSaveMe");
        // The results count up: after 0.9 seconds the earned coins still read 0 while the total
        // already reads 100 + 20 = 120, and 0.8 seconds later the counters reach 20 coins and 2
        // kills.
        Run(0.9f);
        Assert.True(popUp.gameoverPanel.activeSelf);
        Assert.Equal("0", Text("CoinEarned"));
        Assert.Equal("01:14", Text("RunTime"));
        Assert.Equal("120", Text("TotalCoins"));
        Run(0.8f);
        Assert.Equal("20", Text("CoinEarned"));
        Assert.Equal("2", Text("Killed"));
        Do("click Replay");
        Run(0.3f);
        Assert.Equal(1, PlayerLoop.Scene);
        // Replay counts as the second play.
        Assert.Equal(2, Pref("turnPlay"));

        Die();
        Do("click NoSaveMe");
        Run(1);
        Do("click MainMenu");
        Run(0.3f);
        Assert.Equal(0, PlayerLoop.Scene);
    }

    [Fact]
    public void TheReviveCostGrowsWithTheRevivesUsed()
    {
        // Cost by revives used: 0 gives 500, 1 gives 1000, 2 gives 2000, and from 3 on it stays at
        // 4000.
        int[] costs = { 500, 1000, 2000, 4000, 4000 };
        for (int used = 0; used < costs.Length; used++)
        {
            Playing();
            ObscuredPrefs.SetInt("SaveTime", used);
            Die(0.1f);
            Assert.Equal(costs[used].ToString(), gc.saveCostText.text);
        }
    }

    [Fact]
    public void TheEndlessBestTimeKeepsTheLongestRunOutsideStoryMode()
    {
        // Each case gives the story flag, the run's time and the expected best. Story mode saves
        // nothing, so the best is 0. An endless 90 is saved, and the third case passes only if the
        // 90 saved by the second case still stands against 60.
        foreach (var (story, time, best) in new[] { (true, 90, 0), (false, 90, 90), (false, 60, 90) })
        {
            Playing();
            ObscuredPrefs.SetBool("StoryMode", story);
            gc.TimeRevenge = time;
            Die(0.1f);
            Assert.Equal(best, Pref("BestTimeRevenge"));
        }
    }

    [Fact]
    public void TheClockShowsMinutesAndSecondsWithLeadingZeros()
    {
        // Resuming a saved run loads its time, and the 1.6-second load adds one counted second, so
        // 8 becomes 00:09 and 5999 becomes 6000, shown as 100:00. Minutes are not limited to two
        // digits.
        foreach (var (seconds, shown) in new[] { (8, "00:09"), (74, "01:15"), (604, "10:05"), (5999, "100:00") })
        {
            Returning();
            ObscuredPrefs.SetBool("SaveMe", true);
            ObscuredPrefs.SetInt("LastTimeRevenge", seconds);
            Load(1, 1.6f);
            Assert.Equal(shown, gc.timeRevengeText.text);
        }
    }

    [Fact]
    public void J19_PurchasesStayUnpaidUnlessBillingAnswersPaid()
    {
        Returning(1200);
        Load(0, 0.5f);
        Do("click Shop");
        Run(0.5f);
        // Unless a paid answer has been set up, the purchase adds nothing and the output reports
        // it as not paid.
        Do("click Buy3000");
        Assert.Equal(1200, Pref("TotalCoin"));
        Assert.Contains("not paid", output.ToString());

        // Sets up a paid answer; the test sets one up again before each later purchase.
        Billing.PayNextPurchase();
        Do("click Buy3000");
        Assert.Equal(4200, Pref("TotalCoin"));
        Run(0.2f);
        // The shop label counts up: 0.2 seconds in it lies strictly between the old and new
        // totals, and 0.5 seconds later it reads 4200.
        Assert.InRange(int.Parse(Text("ShopCoins")), 1201, 4199);
        Run(0.5f);
        Assert.Equal("4200", Text("ShopCoins"));

        Billing.PayNextPurchase();
        Do("click RemoveAds");
        Assert.True(ObscuredPrefs.GetBool("RemoveAds"));
        // Once ads are removed, buying again only reports that it was already purchased.
        Do("click RemoveAds");
        Assert.Contains("You have purchased", output.ToString());
    }

    [Fact]
    public void J20_AnUpgradeSpendsCoinsRaisesTheLevelAndTheMarkerShowsWhenAffordable()
    {
        Returning(800);
        Load(0, 0.8f);
        Do("click Shop");
        Run(0.5f);
        // With 800 coins the shop's marker is shown, since an upgrade is affordable.
        var marker = Get<GameObject>(popUp, "chamThan");
        Assert.True(marker.activeSelf);
        Do("click PowerUps");
        Run(0.7f);
        // The skill is Locked until its first upgrade. That costs 500 (800 to 300) and shows Lv 0.
        // The next upgrade takes the last 300, and by the third click, made with no coins, the
        // level reads 1.
        Assert.Equal("Locked", Named("LevelSkillQuaiThu").transform.Find("Level").GetComponent<Text>().text);
        Do("click UpgradeSkillQuaiThu");
        Assert.Equal(300, Pref("TotalCoin"));
        Assert.Equal(0, Pref("LevelSkillQuaiThu"));
        Assert.Equal("Lv 0", Named("LevelSkillQuaiThu").transform.Find("Level").GetComponent<Text>().text);
        Assert.Equal("300", Text("PowerUpsCoins"));
        Assert.Equal(SoundManager.soundManger.upgradeSucceed, SoundManager.soundManger.GetComponent<AudioSource>().lastOneShot);
        Do("click UpgradeSkillQuaiThu");
        Assert.Equal(0, Pref("TotalCoin"));
        Do("click UpgradeSkillQuaiThu");
        Assert.Equal(1, Pref("LevelSkillQuaiThu"));
    }

    [Fact]
    public void J21_TheBannerHidesUntilGameOverAndEveryThirdPlayShowsAnInterstitial()
    {
        Returning();
        // Load raises turnPlay to 3, the third play, which requests an interstitial at the start
        // and shows it at game over.
        ObscuredPrefs.SetInt("turnPlay", 2);
        Load(1, 1);
        gc.maxEnemies = 0;
        string log = output.ToString();
        // The banner is created and then hidden during the run. It is shown with the results and
        // destroyed when Replay is clicked.
        Assert.Contains("Ads: banner 1 created", log);
        Assert.Contains("Ads: banner 1 hidden", log);
        Assert.Contains("Ads: interstitial requested", log);
        Die();
        Do("click NoSaveMe");
        Run(1);
        Assert.Contains("Ads: interstitial shown", output.ToString());
        Assert.Contains("Ads: banner 1 shown", output.ToString());
        Do("click Replay");
        Assert.Contains("Ads: banner 1 destroyed", output.ToString());
        Run(0.3f);

        ObscuredPrefs.SetBool("RemoveAds", true);
        // Clearing the output means only the ad-free load is checked, and it must log no Ads line
        // at all.
        output.GetStringBuilder().Clear();
        Load(1, 1);
        Assert.DoesNotContain("Ads:", output.ToString());
    }

    [Fact]
    public void J22_TheTenthPlayAsksForARatingUntilRated()
    {
        Returning();
        // Load makes this the tenth play, which opens the rating dialog after game over.
        ObscuredPrefs.SetInt("TimePlay", 9);
        Load(1, 1);
        gc.maxEnemies = 0;
        Die();
        Do("click NoSaveMe");
        Run(1);
        Assert.Contains("Rate dialog:", output.ToString());
        // Do returns the reply; answering RATED saves Rated and closes the dialog, so a second
        // answer finds nothing open.
        Assert.Equal("answered RATED", Do("answer RATED"));
        Assert.True(ObscuredPrefs.GetBool("Rated"));
        Assert.Equal("no rate dialog is open", Do("answer DECLINED"));
    }
}
