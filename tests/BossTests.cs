/*
 * Drives the boss fights from a revive save. NearBoss writes the save for a scene and a boss
 * health, loads scene 1 with regular enemies and red chance set to zero, and runs 3.5 seconds. The
 * tests then click Attack or Skill2 and run time, checking boss health, the boss bar, saved prefs
 * and the state that follows the fight. Slash waits for the boss's BoxCollider2D to be enabled
 * before it strikes, so it can only be used once the boss can be hit.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{

    // A revived run with a full bar in the given scene: the game calls that scene's boss at once.
    static void NearBoss(int scene, float bossHealth, int coins = 0)
    {
        Returning(coins, slash: 0);
        ObscuredPrefs.SetBool("SaveMe", true);
        ObscuredPrefs.SetInt("LastScene", scene);
        // The kill count grows with the scene: scene 0 stores 30, scene 1 stores 40 and scene 2
        // stores 50.
        ObscuredPrefs.SetInt("KillsLastScene", 30 + 10 * scene);
        ObscuredPrefs.SetInt("LastTimeRevenge", 300);
        ObscuredPrefs.SetFloat("LastHealthBoss", bossHealth);
        Load(1, 0.1f);
        // These limits are set only after Load's first 0.1 seconds, so they hold for the 3.5
        // seconds that follow.
        gc.minEnemies = gc.maxEnemies = 0;
        gc.redChance = 0;
        Run(3.5f);
    }

    // Once the boss has flown in and can be hit, wind slashes until one hits it.
    static void Slash(Component boss, System.Func<float> health)
    {
        while (!boss.GetComponent<BoxCollider2D>().enabled) Run(0.1f);
        // Health is read before Skill2 so the loop below can stop at the first change. It stops
        // after at most six attacks spaced 1.2 seconds apart, and it does not fail when nothing
        // hits, so each caller checks the health itself.
        float before = health();
        Do("click Skill2");
        for (int i = 0; i < 6 && health() == before; i++)
        {
            Do("click Attack");
            Run(1.2f);
        }
    }

    [Fact]
    public void J15_ABossIsHitByTheBladeDiesDropsRewardsAndTheRunMovesOn()
    {
        NearBoss(0, 0.15f);
        var boss = Find<Boss12>();
        // Scene 0 gives a Boss12 with bossNumber 1; ARevivedBossKeepsItsHealth shows that scene 1
        // gives bossNumber 2.
        Assert.Equal(1, boss.bossNumber);
        Assert.Equal(Color.red, gc.healthBossBar.color);
        Run(1);
        // The bar shows the 0.15 saved as LastHealthBoss. One Attack hit then brings it to 0.05,
        // so a hit takes 0.1 of the bar. Both checks round to three decimals.
        Assert.Equal(0.15f, gc.healthBossBar.fillAmount, 3);
        while (boss.transform.position.x > hero.transform.position.x + 3) Run(0.05f);
        Do("click Attack");
        Run(0.6f);
        Assert.Equal(0.05f, gc.healthBossBar.fillAmount, 3);
        while (boss.health > 0)
        {
            Run(0.9f);
            Do("click Attack");
        }
        // Coins are read before the 7 seconds that follow, so the check below sees the 100-coin
        // reward arrive after the boss dies.
        int coins = gc.CoinLastGame;
        Run(3);
        Assert.Equal(1, Pref("KillBoss1In1Game"));
        Assert.False(boss);
        Assert.True(hero.tamKhoa);
        Run(4);
        Assert.Equal(coins + 100, gc.CoinLastGame);
        // After boss 1 the run is in scene 1 and killToBoss is 40. The ground shows the "Floor 2"
        // sprite, new enemies can spawn again and the bar turns blue.
        Assert.Equal(1, gc.lastScene);
        Assert.Equal(40, (int)gc.killToBoss);
        Assert.Equal("Floor 2", Named("Ground 1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(gc.genarateAble && !hero.tamKhoa && !gc.hasBoss);
        Assert.Equal(Color.blue, gc.healthBossBar.color);
    }

    // Story mode, boss 3 at full health, no skills: the hero attacks only when a bomb comes within reach.
    [Fact]
    public void J15_BombsSentBackByTheBladeBeatBossThree()
    {
        NearBoss(2, 0);
        var boss = Find<Boss3>();
        Assert.Equal(150, boss.health);
        // The loop is capped at 3000 steps of 0.05 seconds, which is 150 seconds of game time. The
        // hero attacks only while an active bomb that is not kinematic is less than 1.8 units
        // ahead on x. A bomb behind the hero also passes this check.
        for (int i = 0; i < 3000 && boss; i++)
        {
            Run(0.05f);
            if (gc.danBoss3List.Any(b => b.activeSelf && !b.GetComponent<Rigidbody2D>().isKinematic
                && b.transform.position.x - hero.transform.position.x < 1.8f))
                Do("click Attack");
        }
        Assert.False(boss);
        Assert.True(ObscuredPrefs.GetBool("FinishStoryMode"));
    }

    // With no free bomb in the pool, a drop attack drops nothing (Dispose checks that nothing threw).
    [Fact]
    public void BossThreeWithNoFreeBombDropsNothing()
    {
        NearBoss(2, 0);
        // Emptying the list leaves no bomb to drop. The 20 seconds give the boss time to try.
        gc.danBoss3List.Clear();
        Run(20);
    }

    [Fact]
    public void J16_BossThreeEndsTheStoryKeepsTheBestTimeAndShowsTheEnd()
    {
        // With 0.05 health left, one hit from Slash brings the boss to 0.
        NearBoss(2, 0.05f);
        var boss = Find<Boss3>();
        Slash(boss, () => boss.health);
        Assert.Equal(0, boss.health);
        Run(3);
        Assert.True(ObscuredPrefs.GetBool("FinishStoryMode"));
        int best = Pref("BestTimeStoryMode");
        // The range starts at the 300 seconds saved as LastTimeRevenge in NearBoss, with up to ten
        // seconds more for the time run since the revive.
        Assert.InRange(best, 300, 310);
        Run(2);
        Assert.True(hero.tamKhoa);
        Run(4);
        Assert.True(Find<PopUp>().gameoverPanel.activeSelf);
        Assert.Equal("Gameover", Find<PopUp>().content);
    }

    [Fact]
    public void ARevivedBossKeepsItsHealth()
    {
        // Scene 1 with a full bar and 600 coins.
        NearBoss(1, 1, 600);
        var boss = Find<Boss12>();
        Assert.Equal(2, boss.bossNumber);
        Slash(boss, () => boss.health);
        float health = boss.health;
        Assert.InRange(health, 50, 90);
        // Losing 100 health ends the run. SaveMe is clicked after 3.5 seconds, and maxEnemies is
        // set to 0 again before running on.
        hero.ChangeHealthValue(-100);
        Run(3.5f);
        Do("click SaveMe");
        Run(0.2f);
        gc.maxEnemies = 0;
        Run(3.5f);
        // A Boss12 found after the revive must have the health recorded before the hero died, to
        // three decimals.
        Assert.Equal(health, Find<Boss12>().health, 3);
    }
}
