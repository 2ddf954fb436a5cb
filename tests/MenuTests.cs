/*
 * Checks the main menu, its settings, the story panel, Play, Rate, the leaderboards and quitting,
 * plus the tutorial scene. Each test loads scenes and sends click and key commands through
 * Program.Command. It then asserts on saved prefs, objects found by name, audio sources, captured
 * console output and the Local boards. Tests that skip Returning start from the fresh save folder
 * that GameTest sets up, which is how a new player starts.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_OpeningWritesDefaultsThenShowsTheMenuGreyedForANewPlayer()
    {
        Load(0, 0.1f);
        // On a new player's first load, LevelSkillBatTu is -1; Returning sets it to 0.
        Assert.Equal(86400, Pref("BestTimeStoryMode"));
        Assert.Equal(-1, Pref("LevelSkillBatTu"));
        Assert.True(ObscuredPrefs.GetBool("StoryMode") && ObscuredPrefs.GetBool("MusicOn") && ObscuredPrefs.GetBool("SoundOn"));
        Assert.True(ObscuredPrefs.HasKey("RemoveAds") && !ObscuredPrefs.GetBool("RemoveAds"));
        Assert.Contains("Analytics: view Main Menu", output.ToString());
        // The finger is absent 0.1 seconds after loading. It is active after a further 1.2
        // seconds.
        Assert.False(Named("Finger"));
        Run(0.2f);
        Assert.True(Named("ButtonPanel").activeSelf);
        Assert.True(Find<MainMenu>().GetComponent<AudioSource>().isPlaying);
        // For a new player Story has no Button, its image's red channel is 122/255, and Do reports
        // that there is nothing to click.
        Assert.Null(Named("Story").GetComponent<Button>());
        Assert.Equal(122 / 255f, Named("Story").GetComponent<Image>().color.r, 3);
        Assert.Equal("no button Story to click", Do("click Story"));
        Assert.NotNull(Named("Play").GetComponent<Button>());
        Run(1);
        Assert.True(Named("Finger").activeSelf);
    }

    [Fact]
    public void J2_SettingsSwitchMusicSoundAndThePlayModeOnlyOnceTheStoryIsFinished()
    {
        Returning();
        Load(0, 0.5f);
        Do("click Setting");
        Run(0.5f);
        var music = (RectTransform)Named("Music").transform;
        var menuMusic = Find<MainMenu>().GetComponent<AudioSource>();
        Assert.True(menuMusic.isPlaying);
        // Each Music click flips MusicOn and the menu music together. The switch sits at x -40
        // when off and x 40 when on.
        Do("click Music");
        Assert.False(ObscuredPrefs.GetBool("MusicOn"));
        Assert.False(menuMusic.isPlaying);
        Assert.Equal(-40, music.anchoredPosition3D.x);
        Do("click Music");
        Assert.True(menuMusic.isPlaying && music.anchoredPosition3D.x == 40);
        Do("click Sound");
        Assert.False(ObscuredPrefs.GetBool("SoundOn") || SoundManager.soundManger.soundON);

        var notice = Named("ModeNotice").GetComponent<Text>();
        // While FinishStoryMode is unset, clicking PlayMode leaves StoryMode true and the switch
        // at x 40. The notice appears at full alpha and has faded to 0 within 3 seconds.
        Do("click PlayMode");
        Assert.True(ObscuredPrefs.GetBool("StoryMode"));
        Assert.Equal(40, Named("PlayMode").transform.localPosition.x);
        Assert.Equal(1, notice.color.a);
        Run(3);
        Assert.Equal(0, notice.color.a);
        ObscuredPrefs.SetBool("FinishStoryMode", true);
        // Once the story is finished, the same click clears StoryMode and moves the switch to x
        // -40.
        Do("click PlayMode");
        Assert.False(ObscuredPrefs.GetBool("StoryMode"));
        Assert.Equal(-40, Named("PlayMode").transform.localPosition.x);
    }

    [Fact]
    public void J3_TheStoryStopsTheMusicHidesTheFingerAndShowsItsPanel()
    {
        Returning();
        Load(0, 0.5f);
        var finger = Find<MainMenu>().finger;
        // The finger is forced on first, so the test can see the Story click hide it.
        finger.SetActive(true);
        Do("click Story");
        Assert.False(Find<MainMenu>().GetComponent<AudioSource>().isPlaying);
        Assert.False(finger.activeSelf);
        Assert.True(Named("StoryPanel").GetComponent<AudioSource>().enabled);
        Assert.NotNull(Program.Clickable("PlayStory"));
    }

    [Fact]
    public void J4_PlayLoadsTheTutorialForANewPlayerAndTheGameOtherwise()
    {
        Load(0, 0.5f);
        Do("click Play");
        var bar = Named("LoadingBar").transform;
        // Right after the click, the loading bar is between x -520 and 0. A new player then
        // reaches scene 2 and a returning one reaches scene 1.
        Assert.True(bar.localPosition.x >= -520 && bar.localPosition.x < 0);
        Run(0.2f);
        Assert.Equal(2, PlayerLoop.Scene);

        Returning();
        Load(0, 0.5f);
        Do("click Play");
        Run(0.2f);
        Assert.Equal(1, PlayerLoop.Scene);
    }

    [Fact]
    public void J5_RateOpensTheRatingPage()
    {
        Returning();
        Load(0, 0.5f);
        Do("click Rate");
        Assert.Contains("Rating page: market://", output.ToString());
    }

    [Fact]
    public void J6_AFinishedStorySubmitsBothBestTimesAndTheBoardsShow()
    {
        // Local.boards is static and outlives each test, so it is cleared first. A load before the
        // story is finished submits nothing. A second load after it is finished adds exactly one
        // score to each board.
        Local.boards.Clear();
        Load(0, 0);
        Assert.Empty(Local.boards);
        ObscuredPrefs.SetBool("FinishStoryMode", true);
        ObscuredPrefs.SetInt("BestTimeStoryMode", 500);
        ObscuredPrefs.SetInt("BestTimeRevenge", 700);
        ObscuredPrefs.SetInt("LevelSkillBatTu", 0);
        Load(0, 0.5f);
        Assert.Equal(new long[] { 500 }, Local.boards[LeaderBoard.STORY_BOARD]);
        Assert.Equal(new long[] { 700 }, Local.boards[LeaderBoard.ENDLESS_BOARD]);
        Do("click Leaderboard");
        // The leaderboard click prints each board's scores to the console, which the base class
        // captures in output.
        Assert.Contains(LeaderBoard.ENDLESS_BOARD + ": 700", output.ToString());
    }

    [Fact]
    public void J7_EscapeInTheMenuAndQuitInTheGameEndTheProgram()
    {
        Load(0, 0.5f);
        Do("key Escape");
        Assert.True(PlayerLoop.QuitRequested);

        // The engine is reset before the in-game half. There, Pause alone must not request a quit
        // and Quit must.
        PlayerLoop.Reset();
        Returning();
        Load(1, 0.5f);
        Do("click Pause");
        Assert.False(PlayerLoop.QuitRequested);
        Do("click Quit");
        Assert.True(PlayerLoop.QuitRequested);
    }
}

/// <summary>
/// Follows the tutorial in scene 2. LevelSkillBatTu stays at -1 until the angel reaches IDLE and
/// one more 0.1-second step has run, then becomes 0. The angel later turns to DISAPPEAR, and scene
/// 1 is loaded 2 seconds after that.
/// </summary>
public class TutorialTests : GameTest
{
    [Fact]
    public void J8_TheAngelBringsTheImmortalitySkillThenTheGameLoads()
    {
        Load(0, 0.5f);
        Load(2, 1);
        var piece = Named("Background 1").transform;
        // After a second in scene 2 the background piece has moved left of x 0. The Angel appears
        // only within the next 1.5 seconds.
        Assert.True(piece.localPosition.x < 0);
        Assert.False(Named("Angel"));
        Run(1.5f);
        var angel = Find<AngelInTut>();
        Assert.Equal(-1, Pref("LevelSkillBatTu"));
        while (angel.angelState != AngelInTutState.IDLE) Run(0.1f);
        Run(0.1f);
        Assert.Equal(0, Pref("LevelSkillBatTu"));
        Run(3);
        Assert.Equal(AngelInTutState.DISAPPEAR, angel.angelState);
        Run(2);
        Assert.Equal(1, PlayerLoop.Scene);
    }
}
