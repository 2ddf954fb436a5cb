/*
 * Plays single runs in scene 1 and checks the clock, camera and ground, jumping, the blade,
 * pickups, damage, the three skills, self-hiding effects, enemy pools and spawn spots, and the
 * boss bar. Ahead puts a pooled object at an offset from the hero and activates it, so each case
 * is set up at a known distance. HealthBar and ManaBar read the bars' x positions, which slide
 * left by a fixed step per missing point (3.25 for health, 3 for mana), so 0 means full and -325
 * means no health.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
    static float HealthBar => hero.healthBar.transform.localPosition.x;
    static float ManaBar => hero.manaBar.transform.localPosition.x;

    /// <summary>
    /// Position is set before and again after activation, because activation can run the object's
    /// own start-up code, which may move it; the second assignment puts it back at place.
    /// </summary>
    static GameObject Ahead(GameObject pooled, float dx, float dy = 0)
    {
        var place = hero.transform.position + new Vector3(dx, dy, 0);
        pooled.transform.position = place;
        pooled.SetActive(true);
        pooled.transform.position = place;
        return pooled;
    }

    [Fact]
    public void J9_ARunStartsCountsAndFillsTheGroundAsItComesIntoView()
    {
        Returning();
        Load(1, 0.1f);
        // The first load counts one play in both counters, fills the pools and sets 30 kills to
        // the boss.
        Assert.Equal(1, Pref("turnPlay"));
        Assert.Equal(1, Pref("TimePlay"));
        Assert.Equal(4, gc.enemy3List.Count);
        Assert.Equal(6, gc.stoneList.Count);
        Assert.Equal(30, (int)gc.killToBoss);
        Assert.Equal("00:00", gc.timeRevengeText.text);
        Assert.Equal("Floor 1", Named("Ground 1").GetComponent<SpriteRenderer>().sprite.name);
        // The clock shows whole seconds, so 1.5 seconds reads 00:01.
        Run(1.5f);
        Assert.Equal("00:01", gc.timeRevengeText.text);
        Run(6);
        Assert.True(hero.transform.position.x > 25);
        // The camera leads the hero by 4 units, checked to 3 decimals.
        Assert.Equal(hero.transform.position.x + 4, Camera.main.transform.position.x, 3);
        // Ground 1 has moved past 25, so ground pieces are reused ahead of the hero.
        Assert.True(Named("Ground 1").transform.position.x > 25);
        var active = gc.stoneList.Concat(gc.enemy2List).Concat(gc.enemy3List).Concat(gc.enemy5List).Concat(gc.packList).Count(o => o.activeSelf);
        Assert.True(active > 0);
    }

    [Fact]
    public void J10_JumpTwiceButNotAThirdTimeNorWhileLocked()
    {
        Returning();
        Load(1, 0.5f);
        var body = hero.GetComponent<Rigidbody2D>();
        Do("click Jump");
        Assert.True(body.velocity.y > 8);
        Run(0.4f);
        // A second jump, by Space 0.4 seconds later, again sets a fast upward speed, but a third
        // one 0.1 seconds after that adds nothing and gravity keeps slowing the hero.
        Do("key Space");
        Assert.True(body.velocity.y > 8);
        Run(0.1f);
        float rising = body.velocity.y;
        Do("click Jump");
        Assert.True(body.velocity.y < rising);
        Run(3);
        Assert.Equal(-2, hero.transform.position.y, 2);
        // Once the hero has landed at y -2, setting tamKhoa blocks the jump and leaves vertical
        // speed at 0.
        hero.tamKhoa = true;
        Do("click Jump");
        Assert.Equal(0, body.velocity.y, 2);
    }

    [Fact]
    public void J11_TheBladeKillsCountsKillsAndPaysForCombosAndMultiKills()
    {
        Returning();
        Load(1, 1.5f);
        // With redChance 0 the enemy is an ordinary one. The attack empties the cooldown fill, and
        // the kill adds 1/30 to reachValue since 30 kills call the boss. Half a second later the
        // enemy is hidden and the fill is full again.
        gc.redChance = 0;
        var first = Ahead(gc.enemy3List[0], 1.5f);
        Do("click Attack");
        Assert.Equal(0, hero.baseAttackIMG.fillAmount, 1);
        Run(0.5f);
        Assert.False(first.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1, gc.KilledLastGame);
        Assert.Equal(1, gc.killsLastScene);
        Assert.Equal(1f / 30, gc.reachValue, 4);
        Run(0.5f);
        Assert.False(first.activeSelf);
        Assert.Equal(1, hero.baseAttackIMG.fillAmount, 1);

        // Two enemies hit in one swing give a 3-hit combo and a two-kill badge, and the three
        // kills bring the run's coins to 5.
        Ahead(gc.enemy3List[1], 1.2f);
        Ahead(gc.enemy2List[0], 1.8f);
        Do("click Attack");
        Run(0.5f);
        Assert.Equal(3, gc.KilledLastGame);
        Assert.Equal("3 Hit!", hero.hitText.text);
        var multiKill = Get<Image>(hero, "imgMultiKill");
        Assert.True(multiKill.gameObject.activeSelf);
        Assert.Equal("2 kills", multiKill.sprite.name);
        Assert.Equal(5, gc.CoinLastGame);
        Assert.Equal("5", gc.coinText.text);
    }

    [Fact]
    public void J12_CoinsAndBoxesArePickedUpOnTheRun()
    {
        Returning(coins: 10);
        Load(1, 0.5f);
        // The coin pack is placed in the hero's path, so the run picks up 5 coins and the label
        // shows the saved 10 plus 5.
        Ahead(gc.packList[0], 1, 0.5f);
        Run(1.5f);
        Assert.Equal(5, gc.CoinLastGame);
        Assert.Equal("15", gc.coinText.text);

        // After both values are halved, the two boxes are picked up; afterwards health is 20
        // points short and mana 16 short.
        hero.ChangeHealthValue(-50);
        hero.ChangeManaValue(-50);
        var boxes = Get<GameObject[]>(gc, "boxItems");
        Ahead(boxes[0], 1.5f, 0.5f);
        Ahead(boxes[1], 3f, 0.5f);
        Run(1.5f);
        Assert.False(boxes[0].activeSelf || boxes[1].activeSelf);
        Assert.Equal(-3.25f * 20, HealthBar, 1);
        Assert.Equal(-3f * 16, ManaBar, 1);
    }

    [Fact]
    public void J13_WeaponsAndRedEnemiesHurtUntilTheHeroDiesAndTheGameIsOver()
    {
        Returning();
        Load(1, 0.5f);
        // Contact with this enemy shows the blood panel and enemy blood, and it costs 15 health,
        // so the bar is at -48.75.
        Ahead(gc.enemy2List[0], 1.5f);
        Run(0.3f);
        Assert.True(Find<BloodPanel>().GetComponent<Image>().enabled);
        Assert.Contains(gc.mauQuaiList, b => b.activeSelf);
        Run(0.4f);
        Assert.Equal(-3.25f * 15, HealthBar, 1);

        // A red enemy finishes the hero: game over with the bar at -325. Two seconds later the
        // hero has stopped and the revive costs 500, and 1.5 more seconds bring up the save-me
        // panel.
        gc.redChance = 100;
        Ahead(gc.enemy3List[0], 3);
        Run(1.5f);
        Assert.True(gc.gameOver);
        Assert.Equal(-325, HealthBar, 1);
        Run(2);
        Assert.Equal(0, hero.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal("500", gc.saveCostText.text);
        Run(1.5f);
        Assert.True(gc.canvasPopUp.activeSelf);
        Assert.True(Find<PopUp>().saveMePanel.activeSelf);
    }

    [Fact]
    public void J13_TheBladeKnocksAnArcherArrowAway()
    {
        Returning();
        Load(1, 0.5f);
        // The blade turns off the arrow's collider and gives it gravity 3 so it falls, and health
        // stays full.
        var arrow = Ahead(gc.arrowPool[0], 3.5f, 1);
        Do("click Attack");
        Run(0.3f);
        Assert.False(arrow.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(3, arrow.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(0, HealthBar);

        // This enemy, placed 8 ahead, costs 10 health within 2 seconds.
        Ahead(gc.enemy4List[0], 8);
        Run(2);
        Assert.Equal(-3.25f * 10, HealthBar, 1);
    }

    [Fact]
    public void J14_SkillsCostManaLastTheirLevelsTimeAndShieldTheHero()
    {
        // Skill 1 raises speed from 5 to 7.5, and skill 2 does not start while it runs. Attacks
        // use the skill's collider, damage triggers shield particles and leaves health full, and
        // mana ends at -99 on the bar. After it ends, speed is back to 5.
        Returning(beast: 0, slash: 0);
        Load(1, 0.5f);
        Do("click Skill1");
        Assert.True(hero.skill1InUse);
        Assert.Equal(7.5f, hero.speed);
        Do("click Skill2");
        Assert.False(hero.skill2InUse);
        Do("click Attack");
        Assert.True(hero.quaiThuCollider.enabled);
        hero.ChangeHealthValue(-50);
        Assert.Contains(hero.laChanParticleList, s => s.activeSelf);
        Run(0.6f);
        Assert.False(hero.quaiThuCollider.enabled);
        Assert.Equal(0, HealthBar);
        Assert.Equal(-99, ManaBar, 1);
        Run(6);
        Assert.False(hero.skill1InUse);
        Assert.Equal(5, hero.speed);

        Do("click Skill2");
        var slashes = Get<GameObject[]>(hero, "arrayKiemKhi");
        var spots = new[] { hero.kk1Position, hero.kk2Position, hero.kk3Position };
        var seen = new System.Collections.Generic.HashSet<int>();
        // Across three swings each active slash must appear more than 1.5 ahead of the hero at the
        // height of its own spot, and at least two different slots must show up.
        for (int swing = 0; swing < 3; swing++)
        {
            Do("click Attack");
            Run(0.3f);
            for (int i = 0; i < 3; i++)
                if (slashes[i].activeSelf)
                {
                    seen.Add(i);
                    Assert.True(slashes[i].transform.position.x > hero.transform.position.x + 1.5f);
                    Assert.Equal(spots[i].position.y, slashes[i].transform.position.y, 3);
                }
            Run(0.6f);
        }
        Assert.True(seen.Count >= 2);
        Run(3.5f);

        // Skill 3's angel keeps health full while it is there and disappears after about 5
        // seconds. The button turns grey, and with mana spent, skill 1 shows the notice instead of
        // starting.
        Do("click Skill3");
        var angel = hero.angel.GetComponent<Angel>();
        Assert.True(hero.angel.activeSelf && hero.skill3InUse);
        Assert.Equal(AngelInTutState.APPEAR, angel.angelState);
        hero.ChangeHealthValue(-50);
        Run(0.6f);
        Assert.Equal(0, HealthBar);
        Run(4.5f);
        Assert.Equal(AngelInTutState.DISAPPEAR, angel.angelState);
        Assert.Equal(Color.gray, hero.btnSkillBatTu.GetComponent<Image>().color);
        Do("click Skill1");
        Assert.True(hero.manaNotifi1.activeSelf);
        Assert.False(hero.skill1InUse);
    }

    [Fact]
    public void J14_LockedSkillsAreHidden()
    {
        // With no beast level given, skill 1 has no button and shows the Locked sprite, while
        // slash level 2 leaves skill 2 usable.
        Returning(slash: 2);
        Load(1, 0.2f);
        Assert.Null(Program.Clickable("Skill1"));
        Assert.NotNull(Program.Clickable("Skill2"));
        Assert.Equal("Locked", Get<Image[]>(hero, "imgSkill")[0].sprite.name);
    }

    [Fact]
    public void J23_EffectsHideThemselvesAndPassActivationOn()
    {
        Returning();
        Load(1, 0.5f);
        // Exactly one run-dust effect is active, and it is behind the hero. The jump's single
        // particle effect and the dust have both hidden themselves 1.5 seconds later.
        var dust = gc.runParticleList.Single(p => p.activeSelf);
        Assert.True(dust.transform.position.x < hero.transform.position.x);
        Do("click Jump");
        Run(0.1f);
        var jump = Object.FindObjectsOfType<ParticleLayerSetter>().Single();
        Run(1.5f);
        Assert.False(jump.gameObject.activeSelf);
        Assert.False(dust.activeSelf);

        // In the boss's death effect, the Hidden and Trail children start inactive.
        // SetActiveRecursively turns Trail on, and the whole effect hides itself within 1.6
        // seconds.
        var effect = (GameObject)Object.Instantiate(gc.boss1.GetComponent<Boss12>().dieEffect, hero.transform.position, Quaternion.identity);
        var trail = effect.transform.Find("Trail").gameObject;
        Assert.False(effect.transform.Find("Hidden").gameObject.activeSelf);
        Assert.False(trail.activeSelf);
        NsEffectManager.SetActiveRecursively(effect, true);
        Assert.True(trail.activeSelf);
        Run(1.6f);
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void PooledEnemiesComeBackAndAUsedUpPoolGivesNone()
    {
        Returning();
        Load(1, 0.2f);
        // With every pooled enemy active, ChooseEnemyKind returns null and a stone spawns no
        // monster above y 0. Freeing three enemies makes it return one of those three.
        var pools = gc.enemy2List.Concat(gc.enemy3List).Concat(gc.enemy5List).ToList();
        foreach (var e in pools) Ahead(e, 30);
        Assert.Null(gc.ChooseEnemyKind());
        var stone = Ahead(gc.stoneList[0], 30, 2);
        stone.GetComponent<FlyingStone>().ActiveEnemiesNew(2);
        Assert.DoesNotContain(Object.FindObjectsOfType<Monster>(), e => e.transform.position.y > 0);
        var freed = new[] { pools[0], pools[5], pools[10] };
        foreach (var e in freed) e.SetActive(false);
        Assert.Contains(gc.ChooseEnemyKind(), freed);

        // With every stone in use, generating still moves downCountToCoin from 1 to 2.
        foreach (var s in gc.stoneList) s.SetActive(true);
        gc.genarateAble = true;
        gc.downCountToCoin = 1;
        Find<UnderGround>().GenerateStone(3);
        Assert.Equal(2, gc.downCountToCoin);
    }

    [Fact]
    public void EnemiesStandOnTheGroundsSpotsAndOnTheirStones()
    {
        Returning();
        Load(1, 0.5f);
        var stone = gc.stoneList[0];
        // A stone asked for two enemies puts exactly two monsters on the scene, one exactly on
        // each of its spots.
        Ahead(stone, 20, 2).GetComponent<FlyingStone>().ActiveEnemiesNew(2);
        var spots = stone.GetComponent<FlyingStone>().spots;
        var enemies = Object.FindObjectsOfType<Monster>();
        Assert.Equal(2, enemies.Length);
        Assert.All(spots, s => Assert.Contains(enemies, e => e.transform.position.x == s.position.x && e.transform.position.y == s.position.y));

        // Setting min and max to 1 forces a single enemy at pos1 on the ground, at y -2. Setting
        // both to 2 with enemy2Rate 100 fills pos2 and pos3.
        gc.minEnemies = 1;
        gc.maxEnemies = 1;
        gc.genarateAble = true;
        var ground = Find<UnderGround>();
        ground.GenerateStone(0);
        Assert.Contains(Object.FindObjectsOfType<Monster>(), e => e.transform.position.x == ground.pos1.position.x && e.transform.position.y == -2);

        gc.minEnemies = 2;
        gc.maxEnemies = 2;
        gc.enemy2Rate = 100;
        ground.GenerateStone(0);
        Assert.All(new[] { ground.pos2, ground.pos3 }, p => Assert.Contains(Object.FindObjectsOfType<Monster>(), e => e.transform.position.x == p.position.x));
    }

    [Fact]
    public void EachKillStepsTheBossBarAndAFullBarCallsTheBossOnce()
    {
        Returning();
        Load(1, 1.5f);
        gc.maxEnemies = 0;
        // 15 of the 30 kills fill half the boss bar, once the bar has had 0.6 seconds to catch up.
        for (int i = 0; i < 15; i++) gc.KilledLastGame++;
        Run(0.6f);
        Assert.Equal(0.5f, gc.healthBossBar.fillAmount, 3);
        // The 30th kill calls the boss and resets reachValue to 0. After that only one Boss12
        // exists, and a further kill leaves killsLastScene at 30.
        for (int i = 0; i < 15; i++) gc.KilledLastGame++;
        Assert.True(gc.hasBoss);
        Assert.Equal(0, gc.reachValue);
        gc.UpdateEnemyBar();
        Run(6);
        Assert.Single(Object.FindObjectsOfType<Boss12>());
        gc.KilledLastGame++;
        Assert.Equal(30, gc.killsLastScene);
    }
}
