/*
 * Runs the main menu. On load it fills in default saved preferences, starts analytics and purchase
 * setup, and submits stored best times to the leaderboard once story mode has been finished. Start
 * then shows the buttons and starts a looping menu playlist. While the LevelSkillBatTu preference
 * is still -1, Start also greys out the menu buttons and shows the finger object. UI buttons call
 * SwitchButtonMode, which flips a stored preference and then mirrors the matching switch knob
 * through SwitchButtonPos. They also call RateGame and ShowLeaderBoard.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SocialPlatforms;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using ALF.InApps;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour
{
    const string RATE_URL = "market://details?id=com.pelvetro.stick.Stickman.StickmanRevenge";
    public GameObject buttonPanel;
    /// <summary>
    /// Taken from this GameObject in Awake; MakeMenuMusic plays every track through it.
    /// </summary>
    AudioSource audioSource;
    public AudioClip[] menuMusic;
    /// <summary>
    /// The three switch knobs; SwitchButtonPos flips each one between two sides by negating its
    /// anchored x.
    /// </summary>
    [SerializeField]
    RectTransform rectTranSound;
    [SerializeField]
    RectTransform rectTranMusic;
    [SerializeField]
    RectTransform rectTranMode;
    /// <summary>
    /// Greyed out and made unclickable in Start while LevelSkillBatTu is still -1.
    /// </summary>
    [SerializeField]
    Button[] btnMenu;
    public GameObject finger;
    public GameObject leaderboard;
    [SerializeField]
    Text colorTextPlayMode;
    /// <summary>
    /// Handle to the running playlist coroutine, kept so MakeMenumusic can stop it before starting
    /// another.
    /// </summary>
    Coroutine menuMusicRoutine;
    void Awake()
    {
        Application.targetFrameRate = 60;
        SA.Common.Pattern.SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
        InAppPurcharse.init();
        // InitPref runs before the reads below and before Start, so every key they read already
        // has a value on first launch.
        InitPref();
        audioSource = GetComponent<AudioSource>();
        if (!ObscuredPrefs.HasKey("RemoveAds"))
        {
            ObscuredPrefs.SetBool("RemoveAds", false);
        }
        InAppPurcharse.init();

        // Scores are submitted only after story mode has been finished; on first launch InitPref
        // has just stored false here.
        if(ObscuredPrefs.GetBool("FinishStoryMode") == true)
        {
            leaderboard.gameObject.GetComponent<LeaderBoard>().SubmitScoreToStoryMode(ObscuredPrefs.GetInt("BestTimeStoryMode"));
            leaderboard.gameObject.GetComponent<LeaderBoard>().SubmitScoreToEndlessMode(ObscuredPrefs.GetInt("BestTimeRevenge"));
        }

        SA.Common.Pattern.SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("Main Menu");
    }
    void Update()
    {
        // Unity also raises Escape for the Android back key, so back quits the app from the menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the 0.2 second wait delays showing the
    /// buttons without blocking the frame.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);
        buttonPanel.SetActive(true);
        MakeMenumusic(ObscuredPrefs.GetBool("MusicOn"));
        // -1 is the default that InitPref writes, so this branch runs on every menu load until
        // that key is changed elsewhere.
        if (ObscuredPrefs.GetInt("LevelSkillBatTu") == -1)
        {
            foreach (Button i in btnMenu)
            {
                i.image.color = new Color32(122, 122, 122, 255);
                // Destroys only the Button component, so the grey image stays visible but can no
                // longer be clicked.
                Destroy(i);
            }
            yield return new WaitForSeconds(1);
            finger.SetActive(true);
        }
    }
    /// <summary>
    /// Writes a default for each key that has never been saved and leaves existing values
    /// untouched, so calling it on every menu load keeps stored progress.
    /// </summary>
    void InitPref()
    {
        if (!ObscuredPrefs.HasKey("BestTimeRevenge"))
        {
            ObscuredPrefs.SetInt("BestTimeRevenge", 0);
        }
        if (!ObscuredPrefs.HasKey("BestTimeStoryMode"))
        {
            ObscuredPrefs.SetInt("BestTimeStoryMode", 86400);
        }
        if (!ObscuredPrefs.HasKey("TotalCoin"))
        {
            ObscuredPrefs.SetInt("TotalCoin", 0);
        }
        if (!ObscuredPrefs.HasKey("TotalKilled"))
        {
            ObscuredPrefs.SetInt("TotalKilled", 0);
        }
        if (!ObscuredPrefs.HasKey("SaveMe"))
        {
            ObscuredPrefs.SetBool("SaveMe", false);
        }
        if (!ObscuredPrefs.HasKey("LastKilled"))
        {
            ObscuredPrefs.SetInt("LastKilled", 0);
        }
        if (!ObscuredPrefs.HasKey("LastTimeRevenge"))
        {
            ObscuredPrefs.SetInt("LastTimeRevenge", 0);
        }
        if (!ObscuredPrefs.HasKey("LastCoin"))
        {
            ObscuredPrefs.SetInt("LastCoin", 0);
        }
        if (!ObscuredPrefs.HasKey("LastScene"))
        {
            ObscuredPrefs.SetInt("LastScene", 0);
        }
        if (!ObscuredPrefs.HasKey("LevelASSkill"))
        {
            ObscuredPrefs.SetInt("LevelASSkill", 0);
        }
        if (!ObscuredPrefs.HasKey("LevelSkillBatTu"))
        {
            // The three skill levels start at -1 rather than 0; Start tests LevelSkillBatTu
            // against -1.
            ObscuredPrefs.SetInt("LevelSkillBatTu", -1);
        }
        if (!ObscuredPrefs.HasKey("LevelSkillChemGio"))
        {
            ObscuredPrefs.SetInt("LevelSkillChemGio", -1);
        }
        if (!ObscuredPrefs.HasKey("LevelSkillQuaiThu"))
        {
            ObscuredPrefs.SetInt("LevelSkillQuaiThu", -1);
        }
        if (!ObscuredPrefs.HasKey("MusicOn"))
        {
            ObscuredPrefs.SetBool("MusicOn", true);
        }
        if (!ObscuredPrefs.HasKey("SoundOn"))
        {
            ObscuredPrefs.SetBool("SoundOn", true);
        }
        if (!ObscuredPrefs.HasKey("SaveTime"))
        {
            ObscuredPrefs.SetInt("SaveTime", 0);
        }
        if (!ObscuredPrefs.HasKey("KillBoss1In1Game"))
        {
            ObscuredPrefs.SetInt("KillBoss1In1Game", 0);
        }
        if (!ObscuredPrefs.HasKey("KillBoss2In1Game"))
        {
            ObscuredPrefs.SetInt("KillBoss2In1Game", 0);
        }
        if (!ObscuredPrefs.HasKey("KillBoss3In1Game"))
        {
            ObscuredPrefs.SetInt("KillBoss3In1Game", 0);
        }
        if (!ObscuredPrefs.HasKey("TotalKillBoss1"))
        {
            ObscuredPrefs.SetInt("TotalKillBoss1", 0);
        }
        if (!ObscuredPrefs.HasKey("TotalKillBoss2"))
        {
            ObscuredPrefs.SetInt("TotalKillBoss2", 0);
        }
        if (!ObscuredPrefs.HasKey("TotalKillBoss3"))
        {
            ObscuredPrefs.SetInt("TotalKillBoss3", 0);
        }
        if (!ObscuredPrefs.HasKey("KillsLastScene"))
        {
            ObscuredPrefs.SetInt("KillsLastScene", 0);
        }
        if (!ObscuredPrefs.HasKey("StoryMode"))
        {
            ObscuredPrefs.SetBool("StoryMode", true);
        }
        if (!ObscuredPrefs.HasKey("LastHealthBoss"))
        {
            ObscuredPrefs.SetFloat("LastHealthBoss", 0);
        }
        if (!ObscuredPrefs.HasKey("Rated"))
        {
            ObscuredPrefs.SetBool("Rated", false);
        }
        if (!ObscuredPrefs.HasKey("FinishStoryMode"))
        {
            ObscuredPrefs.SetBool("FinishStoryMode", false);
        }
    }
    /// <summary>
    /// MakeBackGroundMusic
    /// </summary>
    public void MakeMenumusic(bool musicOn)
    {
        // Stopping the old routine first keeps only one playlist loop running; otherwise each
        // toggle would add another loop swapping clips in parallel.
        if (menuMusicRoutine != null)
        {
            StopCoroutine(menuMusicRoutine);
        }
        menuMusicRoutine = StartCoroutine(MakeMenuMusic(musicOn));
    }
    IEnumerator MakeMenuMusic(bool musicOn)
    {
        // Turning music off stops the source and ends the routine at once.
        if (!musicOn)
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
                yield break;
            }
            yield break;
        }
        // Random.Range with ints excludes the upper bound, so the first track can be any valid
        // index. menuMusic must hold at least one clip or the index below fails.
        int firstSong = UnityEngine.Random.Range(0, menuMusic.Length);
        audioSource.clip = menuMusic[firstSong];
        // The preference is read again here and before each later track, so a clip plays only
        // while MusicOn is still true.
        if (ObscuredPrefs.GetBool("MusicOn") == true)
        {
            audioSource.Play();
        }
        // Waits for the clip's length instead of polling isPlaying, so the next track starts on a
        // timer.
        yield return new WaitForSeconds(menuMusic[firstSong].length);
        while (true)
        {
            // Advances in order after the random start and wraps at the end: with 3 clips and a
            // start of 2, the index goes to 3, resets to 0, then 1.
            firstSong++;
            if (firstSong == menuMusic.Length)
            {
                firstSong = 0;
            }
            audioSource.clip = menuMusic[firstSong];
            if (ObscuredPrefs.GetBool("MusicOn") == true)
            {
                audioSource.Play();
            }
            yield return new WaitForSeconds(menuMusic[firstSong].length);
        }
    }
    /// <summary>
    /// Switch On,off
    /// </summary>
	public void SwitchButtonMode(string button)
	{
		// Each case flips one stored preference. The string must match a case exactly; an
		// unmatched value still reaches SwitchButtonPos, which then only plays the click sound.
		switch (button)
		{
		case "Music":
			if (ObscuredPrefs.GetBool("MusicOn"))
			{
				ObscuredPrefs.SetBool("MusicOn", false);
				MakeMenumusic(false);
			}
			else
			{
				ObscuredPrefs.SetBool("MusicOn", true);
				MakeMenumusic(true);
			}
			break;
		case "Sound":
			if (ObscuredPrefs.GetBool("SoundOn"))
			{
				ObscuredPrefs.SetBool("SoundOn", false);
				// Any exception from reaching SoundManager is swallowed, so the stored SoundOn
				// value still changes when that object is not available.
				try
				{
					SoundManager.soundManger.soundON = false;
				}
				catch
				{
				}
			}
			else
			{
				ObscuredPrefs.SetBool("SoundOn", true);
				try
				{
					SoundManager.soundManger.soundON = true;
				}
				catch
				{
				}
			}
			break;
		case "PlayMode":
			// Play mode can switch only after story mode is finished; otherwise the preference
			// stays as it is and SwitchButtonPos flashes the label instead.
			if (ObscuredPrefs.GetBool("FinishStoryMode") == true)
			{
				if (ObscuredPrefs.GetBool("StoryMode") == true)
				{
					ObscuredPrefs.SetBool("StoryMode", false);
				}
				else
				{
					ObscuredPrefs.SetBool("StoryMode", true);
				}
			}
			break;
		}
		// Runs after the preference change, for every button string, so the knob moves on each
		// press.
		SwitchButtonPos(button);
	}

    /// <summary>
    /// Change Button Position
    /// </summary>
    void SwitchButtonPos (string button)
    {
        // The click sound plays for every press, including unmatched strings.
        SoundManager.soundManger.MakeClickButtonSound();
        switch (button)
        {
            case "Music":
                // Negating x mirrors the knob across its anchor, for example 120 becomes -120, and
                // resets y and z to 0. The knob's side is never read from the preference; it only
                // flips in step with it.
                float x =  rectTranMusic.anchoredPosition3D.x;
                rectTranMusic.anchoredPosition3D = new Vector3(-x, 0, 0);
                break;
            case "Sound":
                 x = rectTranSound.anchoredPosition3D.x;
                rectTranSound.anchoredPosition3D = new Vector3(-x, 0, 0);
                break;
            case "PlayMode":
                // Same check as in SwitchButtonMode, so the knob moves only when the mode actually
                // changed.
                if (ObscuredPrefs.GetBool("FinishStoryMode") == true)
                {
                    x = rectTranMode.anchoredPosition3D.x;
                    rectTranMode.anchoredPosition3D = new Vector3(-x, 0, 0);
                }
                else
                {
                    StartCoroutine(PlayModeNotifi());
                }
                break;
        }
        
    }

    /// <summary>
    /// Flashes the label white and black for 0.07 seconds each, holds black for 2.5 seconds, then
    /// sets alpha to 0 to hide it, which takes about 2.85 seconds in all.
    /// </summary>
    IEnumerator PlayModeNotifi()
    {
        colorTextPlayMode.color = new Color32(255, 255, 255, 255);
        yield return new WaitForSeconds(0.07f);
        colorTextPlayMode.color = new Color32(0, 0, 0, 255);
        yield return new WaitForSeconds(0.07f);
        colorTextPlayMode.color = new Color32(255, 255, 255, 255);
        yield return new WaitForSeconds(0.07f);
        colorTextPlayMode.color = new Color32(0, 0, 0, 255);
        yield return new WaitForSeconds(0.07f);
        colorTextPlayMode.color = new Color32(255, 255, 255, 255);
        yield return new WaitForSeconds(0.07f);
        colorTextPlayMode.color = new Color32(0, 0, 0, 255);
        yield return new WaitForSeconds(2.5f);
        colorTextPlayMode.color = new Color32(0, 0, 0, 0);
    }

    public void RateGame()
    {
        SA.Common.Pattern.SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Button", "Click", "Rate Game");
        // Sends the click event first, then opens the rating page at RATE_URL.
        AndroidNativeUtility.OpenAppRatingPage(RATE_URL);
    }

    public void ShowLeaderBoard()
    {
        SA.Common.Pattern.SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Button", "Click", "Show Leaderboard");
        // Looks up the LeaderBoard component on each call rather than caching it.
        leaderboard.GetComponent<LeaderBoard>().ShowLeaderBoard();
    }
}
