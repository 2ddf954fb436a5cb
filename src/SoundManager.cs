/*
 * Plays sound effects and a looping music playlist through one AudioSource on the same GameObject.
 * Awake publishes the instance in a static field and caches the AudioSource. Start waits half a
 * second, starts the music according to the saved "MusicOn" preference and reads "SoundOn" into
 * soundON. Each public sound method hands one clip to MakeSound, which plays it as a one-shot only
 * while soundON is true. Music runs as a coroutine that plays gamePlayMusic tracks in order,
 * starting at a random index and wrapping around.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last SoundManager to wake replaces any earlier one.
    /// </summary>
    public static SoundManager soundManger;

    /// <summary>
    /// Stays false until Start reads the preference, so sounds requested during the first half
    /// second are dropped.
    /// </summary>
    [HideInInspector]
    public bool soundON;

    AudioSource audioSource;
    /// <summary>
    /// Handle of the running playlist coroutine, kept so a new call to MakeGameplayMusic can stop
    /// the old one.
    /// </summary>
    Coroutine musicCoroutine;

    public AudioClip heroJump, heroHurt;
    public AudioClip heroTransform, heroTakeEnergyBox;
    /// <summary>
    /// Indexed directly by the kill count: kills 2 plays element 2, and a count outside the array
    /// throws before MakeSound is reached.
    /// </summary>
    public AudioClip[] multiKillSound;
    public AudioClip heroDieSound, heroHitSound;
    public AudioClip heroBatTu;

    public AudioClip pressButton;
    public AudioClip enemyHit, enemyShoot, enemyAttack;
    public AudioClip boss1Attack, boss1Laugh, boss1Die;
    public AudioClip boss2Attack, boss2Laugh, boss2Die;
    public AudioClip boss3Die,boss3Laugh;
    public AudioClip bomBoss3Fire;
    public AudioClip takeCoin, upgradeSucceed, questCompleted;

    public AudioClip[] gamePlayMusic;

    void Awake()
    {
        soundManger = this; 
        audioSource = GetComponent<AudioSource>();
    }

    IEnumerator Start()
    {
        // Music and the sound setting are applied only after this half-second delay.
        yield return new WaitForSeconds(0.5f);

        // Music is started only when at least one track is assigned.
        if (gamePlayMusic.Length > 0)
            MakeGameplayMusic(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MusicOn"));
		
		soundON = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("SoundOn");
    }

    public void MakeHeroJumpSound()
    {
        MakeSound(heroJump);
    }

    public void MakeHeroHurtSound()
    {
        MakeSound(heroHurt);
    }

    public void MakeHeroToTransformSound()
    {
        MakeSound(heroTransform);
    }

    public void MakeHeroTakeBoxSound()
    {
        MakeSound(heroTakeEnergyBox);
    }

    public void MakeMultiKillSound(int kills)
    {
        MakeSound(multiKillSound[kills]);
    }

    public void MakeHeroDieSound()
    {
        MakeSound(heroDieSound);
    }

    public void MakeHeroHitSound()
    {
        MakeSound(heroHitSound);
    }

    public void MakeHeroBatTuSound()
    {
        MakeSound(heroBatTu);
    }

    public void MakeEnemyHitSound()
    {
        MakeSound(enemyHit);
    }

    public void MakeEnemyAttackSound()
    {
        MakeSound(enemyAttack);
    }


    /// <summary>
    /// Only 1 and 2 have attack clips; any other number, including 3, plays nothing.
    /// </summary>
    public void MakeBossHitSound(int bossNumber)
    {
        switch (bossNumber)
        {
            case 1:
                MakeSound(boss1Attack);
                break;
            case 2:
                MakeSound(boss2Attack);
                break;
        }
    }

    public void MakeBossLaughSound(int bossNumber)
    {
        // Numbers 1 to 3 have laugh clips; any other value plays nothing.
        switch (bossNumber)
        {
            case 1:
                MakeSound(boss1Laugh);
                break;
            case 2:
                MakeSound(boss2Laugh);
                break;
            case 3:
                MakeSound(boss3Laugh);
                break;
        }
    }

    public void MakeBossDieSound(int bossNumber)
    {
        switch (bossNumber)
        {
            case 1:
                MakeSound(boss1Die);
                break;
            case 2:
                MakeSound(boss2Die);
                break;
            case 3:
                MakeSound(boss3Die);
                break;
        }
    }

    public void MakeEnemyShootSound()
    {
        MakeSound(enemyShoot);
    }

    public void MakeClickButtonSound()
    {
        MakeSound(pressButton);
    }

    public void MakeTakeCoinSound()
    {
        MakeSound(takeCoin);
    }

    public void MakeGameplayMusic(bool musicOn)
    {
        // A playlist already running is stopped, so only one swaps the tracks.
        if (musicCoroutine != null)
            StopCoroutine(musicCoroutine);
        musicCoroutine = StartCoroutine(MakeGamePlayMusic(musicOn));
    }

    public void MakeUpgradeSucceed()
    {
        MakeSound(upgradeSucceed);
    }

    public void MakeBomBoss3Fire()
    {
        MakeSound(bomBoss3Fire);
    }

    public void MakeQuestCompletedSound()
    {
        MakeSound(questCompleted);
    }

    /// <summary>
    /// Both effects and music share audioSource; PlayOneShot layers the clip without replacing the
    /// music clip. Any exception from the call is caught and logged, so the caller carries on.
    /// </summary>
    void MakeSound(AudioClip originalClip)
    {
        if (
		!soundON
		)
            return;

        try
        {
            audioSource.PlayOneShot(originalClip);
        }
        catch
        {
            Debug.Log("Null");
        }
    }

    /// <summary>
    /// When musicOn is false, whatever the source is playing is stopped and the coroutine ends.
    /// </summary>
    IEnumerator MakeGamePlayMusic(bool musicOn)
    {
        if (!musicOn)
        {
            if (audioSource.isPlaying)
                audioSource.Stop();

            yield break;
        }


        // The integer overload excludes the maximum, so with 3 tracks this picks 0, 1 or 2.
        int firstSong = Random.Range(0, gamePlayMusic.Length);
        audioSource.clip = gamePlayMusic[firstSong];

        // The first track plays only if the stored preference is also on, yet the wait below
        // happens either way.
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MusicOn"))
            audioSource.Play();

        // Waits the clip's length in scaled game time before moving on.
        yield return new WaitForSeconds(gamePlayMusic[firstSong].length);

        // The preference is re-read after each track; MakeGameplayMusic stops the cycle at once
        // when music is turned off.
        while (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("MusicOn"))
        {
            firstSong++;

            // Wraps to the first track: with 3 tracks, index 2 becomes 3 and is reset to 0.
            if (firstSong == gamePlayMusic.Length)
            { firstSong = 0;
            }
            audioSource.clip = gamePlayMusic[firstSong];
            audioSource.Play();
            yield return new WaitForSeconds(gamePlayMusic[firstSong].length);
        }
    }
}
