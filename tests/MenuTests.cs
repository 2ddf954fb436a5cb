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
        Assert.Equal(86400, Pref("BestTimeStoryMode"));
        Assert.Equal(-1, Pref("LevelSkillBatTu"));
        Assert.True(ObscuredPrefs.GetBool("StoryMode") && ObscuredPrefs.GetBool("MusicOn") && ObscuredPrefs.GetBool("SoundOn"));
        Assert.True(ObscuredPrefs.HasKey("RemoveAds") && !ObscuredPrefs.GetBool("RemoveAds"));
        Assert.Contains("Analytics: view Main Menu", output.ToString());
        Assert.False(Named("Finger"));
        Run(0.2f);
        Assert.True(Named("ButtonPanel").activeSelf);
        Assert.True(Find<MainMenu>().GetComponent<AudioSource>().isPlaying);
        Assert.Null(Named("Story").GetComponent<Button>());
        Assert.Equal(122 / 255f, Named("Story").GetComponent<Image>().color.r, 3);
        Assert.Equal("no button Story to click", Do("click Story"));
        Assert.NotNull(Named("Play").GetComponent<Button>());
        Run(1);
        Assert.True(Named("Finger").activeSelf);
    }
}
