/*
 * Assembles the run scene in code. Make first creates the camera and the GameController with its
 * HashIDs, storing that HashIDs in a static field that Hero, Hud, Enemy and the boss builders
 * read, so they must run after it. It then builds the hero and its attacks, the HUD and popups on
 * one canvas, the background layers and two ground tiles, and last the inactive objects the
 * controller spawns from. Wiring runs both ways: HUD widgets are stored on the hero and the
 * controller, and the popup reads their audio sources, so Hero has to run before Hud.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

// Scene 1, the run: camera, controller, hero, ground, HUD, popups, and the prefabs that the
// controller's pools and the bosses are made from, with the events their clips run.
public static class GameScene
{
    /// <summary>
    /// GROUND is the layer of ground tiles and stones and the source of the hero's ground mask;
    /// HERO_ATTACK is the layer of every object Attack makes.
    /// </summary>
    const int GROUND = 8, HERO_ATTACK = 12;
    /// <summary>
    /// Assigned once in Make before any builder that reads its state hashes; until then it holds
    /// null.
    /// </summary>
    static HashIDs hash;

    public static void Make()
    {
        // Orthographic size 3.6 gives a view 7.2 units tall; the trigger box below is 12.8 by 7.2,
        // that height at a 16:9 width.
        var camera = MainCamera(3.6f).gameObject;
        camera.transform.position = new Vector3(4, 1, -10);
        // MovingCamera starts disabled, and its offsetX of 4 equals the camera's starting x of 4.
        var moving = Add<MovingCamera>(camera, m => { m.enabled = false; m.offsetX = 4; });
        var cameraBox = Box(camera, 12.8f, 7.2f, true);
        // The box starts disabled and is handed to the hero as cameraBox2D.
        cameraBox.enabled = false;

        var gcObject = Obj("GameController");
        gcObject.tag = "GameController";
        var gc = Add<GameController>(gcObject);
        // One statement stores the HashIDs on the controller and in the static field, before Hero
        // and Hud read it.
        hash = gc.hash = Add<HashIDs>(gcObject);
        // Sounds adds the AudioSource that the popup later takes as audioGameplay.
        Sounds(gcObject);

        // The hero is built from the camera's MovingCamera and box, so the camera is given the
        // hero only afterwards.
        var hero = Hero(gc, moving, cameraBox, camera.transform);
        var canvas = Obj("Canvas").transform;
        // The canvas Animator made here is handed to the controller later as canvasAC.
        Clips(canvas.gameObject);
        Hud(canvas, gc, hero);

        moving.hero = hero.transform;
        moving.gameController = gc;
        moving.vibrateCam = Add<VibrateCam>(camera);
        var mid = new SpriteRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            // Two midground pieces, each 20 wide, sit under the camera at x 0 and 20, spanning 40
            // units; each gets offsetX 20 and the hero's speed of 5, which Hero has already set.
            var piece = Obj("Midground " + (i + 1), camera.transform, i * 20, 0.5f);
            mid[i] = Sprite(piece, 20, 4);
            Add<Midground>(piece, m => { m.speed = -1; m.offsetX = 20; m.heroSpeed = hero.speed; });
        }
        moving.mid1SpriteRenderer = mid[0];
        moving.mid2SpriteRenderer = mid[1];
        var scroll = new ScrollBackground[2];
        var renderers = new Renderer[2];
        string[] layers = { "Back", "Bottom" };
        float[] speeds = { 0.05f, 0.15f };
        for (int i = 0; i < 2; i++)
        {
            // Back sits at the camera's centre and Bottom 3 units below it; Bottom's scroll speed
            // of 0.15 is three times Back's 0.05.
            var layer = Obj(layers[i], camera.transform, 0, i == 0 ? 0 : -3);
            renderers[i] = Add<Renderer>(layer, r => r.size = new Vector2(12.8f, 7.2f));
            // Reading i in the lambda is fine here because Add runs it at once, before the loop
            // moves on.
            scroll[i] = Add<ScrollBackground>(layer, s => s.speed = speeds[i]);
        }
        // rendererBack and rendererBot go in through Fields, which also reaches non-public fields.
        Fields(moving, new { rendererBack = renderers[0], rendererBot = renderers[1] });
        moving.underGround = new UnderGround[2];
        // Two 12.8-wide ground tiles at x 0 and 12.8 lie edge to edge, each as wide as the camera
        // box.
        for (int i = 0; i < 2; i++) moving.underGround[i] = Ground("Ground " + (i + 1), i * 12.8f, gc);

        gc.stickHero = hero;
        gc.maxEnemies = 3;
        gc.redChance = 10;
        gc.healthChance = 10;
        gc.manaChance = 10;
        gc.secretBoxChance = 5;
        gc.mauQuaiPrefab = Effect("EnemyBlood", typeof(EnemyBloodParticle), true);
        gc.runParticlePrefab = Effect("RunParticle", typeof(RunParticle), true);
        gc.stonePrefab = Stone();
        // Enemy damage is passed as a negative number; kind 4 gets 0 because its arrows carry
        // their own -10.
        gc.enemy1Prefab = Enemy(1, -10);
        gc.enemy2Prefab = Enemy(2, -15);
        gc.enemy3Prefab = Enemy(3, -20);
        gc.enemy4Prefab = Enemy(4, 0);
        gc.enemy5Prefab = Enemy(5, -25);
        gc.arrowPrefab = MakeArrow();
        // Fireball2 carries -20 against Fireball1's -15 and also gets a Boom child; both fly at
        // speed 7.
        gc.danBoss1 = Fireball("Fireball1", typeof(DanBoss1), -15);
        gc.danBoss2 = Fireball("Fireball2", typeof(DanBoss2), -20);
        gc.danBoss3 = Bomb();
        gc.arrayPackCoin = new[] { CoinPack(1, 5), CoinPack(2, 6), CoinPack(3, 8) };
        // One bonus item and one death effect are made here and shared by all three bosses.
        var bonusItem = BonusItem();
        var dieEffect = DieEffect();
        gc.boss1 = MakeBoss12(1, bonusItem, dieEffect);
        gc.boss2 = MakeBoss12(2, bonusItem, dieEffect);
        gc.boss3 = MakeBoss3(bonusItem, dieEffect);
        // boxItems are three inactive root-level boxes aimed at the camera: HealthBox has
        // healthValue 30, ManaBox manaValue 34, and SecretBox 20 health, 20 mana and 50 coins.
        Fields(gc, new
        {
            scrollBGScript = scroll,
            boxItems = new[]
            {
                FlappyBoxItem("HealthBox", "Health", camera.transform, b => b.healthValue = 30),
                FlappyBoxItem("ManaBox", "Mana", camera.transform, b => b.manaValue = 34),
                FlappyBoxItem("SecretBox", "Secret", camera.transform, b => { b.healthValue = 20; b.manaValue = 20; b.coinValue = 50; }),
            },
        });
    }

    /// <summary>
    /// Builds the hero at (0, -2). The ground tiles are centred at -3 and 2 tall, so their tops are
    /// at -2, and the hero's 1.6-tall box is offset up by 0.8, putting its bottom edge at -2, on
    /// the ground. Attack objects, the angel and the animator events are attached before the hero
    /// is returned.
    /// </summary>
    static StickHero Hero(GameController gc, MovingCamera moving, BoxCollider2D cameraBox, Transform camera)
    {
        var go = Obj("Stick Hero", null, 0, -2);
        go.tag = "Player";
        Add<Rigidbody2D>(go);
        Box(go, 0.8f, 1.6f, false, 0, 0.8f);
        Sprite(go, 0.8f, 1.6f);
        Add<AudioSource>(go);
        var hero = go.AddComponent<StickHero>();
        hero.speed = 5;
        hero.jumpForce = 450;
        // 1 << 8 is 256, a mask with only the GROUND layer's bit set.
        hero.whatIsGround = 1 << GROUND;
        hero.gameController = gc;
        hero.hash = hash;
        hero.movingCamera = moving;
        hero.cameraBox2D = cameraBox;
        // GroundCheck sits at the hero's origin, the bottom edge of its box.
        hero.groundCheck = Obj("GroundCheck", go.transform).transform;
        hero.runParticlePos = Obj("RunParticlePos", go.transform, -0.5f, 0).transform;
        hero.jumpParticlePos = Obj("JumpParticlePos", go.transform).transform;
        // Three points 1.5 ahead of the hero, at heights 0.8, 1.8 and 2.8, one unit apart.
        hero.kk1Position = Obj("KK1", go.transform, 1.5f, 0.8f).transform;
        hero.kk2Position = Obj("KK2", go.transform, 1.5f, 1.8f).transform;
        hero.kk3Position = Obj("KK3", go.transform, 1.5f, 2.8f).transform;
        hero.hieuUngBatTu = Obj("Immortal", go.transform, 0, 0, false);
        hero.transformParticle = Obj("TransformParticle", go.transform, 0, 0, false);
        hero.hieuUngAnTien = Effect("CoinEffect", typeof(CoinParticleEffect), false);
        hero.hieuUngLaChan = Effect("ShieldEffect", typeof(LaChanParticleEffect), false);
        hero.hieuUngNhay = Effect("JumpEffect", typeof(ParticleLayerSetter), true);
        hero.hieuUngNhay.GetComponent<ParticleLayerSetter>().disable = true;

        // The blade is a child of the hero with damage 10 and speed 0, inactive until the attack
        // clips turn it on; its 2-by-2 trigger is offset by (1, 1), ahead of and above the hero's
        // origin.
        var blade = Attack("Blade", go.transform, hero, 10, 0);
        blade.SetActive(false);
        Box(blade, 2, 2, true, 1, 1);
        // QuaiThu stays active, but its collider starts disabled; its own AudioSource is later
        // handed to the popup as audioQuaiThu.
        var beast = Attack("QuaiThu", go.transform, hero, 20, 0);
        Box(beast, 2.5f, 1.8f, true, 1.2f, 0.9f).enabled = false;
        Add<AudioSource>(beast);
        hero.quaiThuScript = Add<QuaiThu>(beast);
        hero.quaiThuCollider = beast.GetComponent<BoxCollider2D>();
        var slashes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three wind slashes with damage 15 and speed 12, made without a parent so the hero's
            // transform does not carry them; kinematic bodies are not moved by gravity or forces.
            slashes[i] = Attack("WindSlash " + (i + 1), null, hero, 15, 12);
            slashes[i].SetActive(false);
            Add<Rigidbody2D>(slashes[i], r => r.isKinematic = true);
            Box(slashes[i], 1, 2.4f, true);
            Sprite(slashes[i], 1, 2.4f);
        }

        // The angel is a separate, inactive root object that is given the hero's and the camera's
        // transforms.
        hero.angel = Obj("Angel", null, 0, 0, false);
        Add<Animator>(hero.angel);
        Sprite(hero.angel, 1, 1.5f);
        Add<Angel>(hero.angel, a =>
        {
            a.hash = hash; a.heroTrans = go.transform; a.cameraTrans = camera;
            a.appearSpeed = 8; a.idleSpeed = 1; a.disappearSpeed = 8;
        });

        // Both actions look up the child named "Blade" on whatever object the event runs on.
        Action<GameObject> bladeOn = g => Child(g, "Blade").SetActive(true), bladeOff = g => Child(g, "Blade").SetActive(false);
        var clips = Clips(go);
        int[] attacks = { hash.heroATK1, hash.heroATK2, hash.heroATK3 };
        for (int i = 0; i < 3; i++)
        {
            // A fresh copy per pass is needed: the lambdas capture variables, and the for loop
            // shares one i, so capturing i would send 3 for every attack, where slash gives 1, 2
            // and 3.
            int slash = i + 1;
            // For attack n the blade turns on at 0.1, ChemGio gets n at 0.15, and the blade turns
            // off at 0.35.
            clips.On(attacks[i], 0.1f, bladeOn).On(attacks[i], 0.15f, g => g.SendMessage("ChemGio", slash)).On(attacks[i], 0.35f, bladeOff);
        }
        // The other states' clips leave the blade off, as the engine's default values do.
        foreach (var state in new[] { hash.heroJump, hash.heroJump2, hash.heroHoaThu, hash.heroHoaNguoi }) clips.On(state, 0, bladeOff);
        // Both jump states start the jump effect and both transform states send
        // InitTransformParticle; the run state calls InitRunParticle through While at 0.3.
        clips.On(hash.heroJump, 0, g => hero.InitHieuUngNhay()).On(hash.heroJump2, 0, g => hero.InitHieuUngNhay())
            .On(hash.heroHoaThu, 0, g => g.SendMessage("InitTransformParticle"))
            .On(hash.heroHoaNguoi, 0, g => g.SendMessage("InitTransformParticle"))
            .While(hash.heroRun, 0.3f, g => hero.InitRunParticle());
        // arrayKiemKhi is the same array of three slashes made above, and the death effect starts
        // inactive.
        Fields(hero, new { hieuUngHeroDie = Obj("HeroDie", go.transform, 0, 0, false), arrayKiemKhi = slashes });
        return hero;
    }

    /// <summary>
    /// Parent may be null, as for the wind slashes; each result is tagged HeroAttack, sits on the
    /// HERO_ATTACK layer, and its HeroAttack points back at the hero.
    /// </summary>
    static GameObject Attack(string name, Transform parent, StickHero hero, int damage, float speed)
    {
        var go = Obj(name, parent);
        go.tag = "HeroAttack";
        go.layer = HERO_ATTACK;
        Add<HeroAttack>(go, a => { a.stickHero = hero; a.damage = damage; a.speed = speed; });
        return go;
    }

    /// <summary>
    /// Builds the HUD and the pause, save-me and game-over popups on the canvas, storing widgets on
    /// both the hero and the controller. It reads the QuaiThu AudioSource and the controller's
    /// AudioSource, so Hero and Sounds must have run first.
    /// </summary>
    static void Hud(Transform canvas, GameController gc, StickHero hero)
    {
        gc.timeRevengeText = Label("Time", canvas);
        gc.coinText = Label("Coins", canvas);
        // The coin label gets its own Animator, and the hero keeps both that Animator and the
        // Text.
        Clips(gc.coinText.gameObject);
        hero.coinTextClip = gc.coinText.GetComponent<Animator>();
        hero.coinText = gc.coinText;
        hero.healthBar = UI("HealthBar", canvas);
        hero.manaBar = UI("ManaBar", canvas);
        Button("Jump", canvas, hero.Jump);
        Button("Attack", canvas, hero.BaseAttack);
        hero.baseAttackIMG = Img("AttackCooldown", canvas);
        var buttons = new GameObject[3];
        var cooldowns = new Image[3];
        var icons = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            // A per-pass copy, so each skill button passes its own 1, 2 or 3 rather than the
            // shared loop variable's last value.
            int skill = i + 1;
            buttons[i] = Button("Skill" + skill, canvas, () => hero.PressSkill(skill)).gameObject;
            cooldowns[i] = Img("Skill" + skill + "Cooldown", canvas);
            icons[i] = Img("Skill" + skill + "Icon", canvas);
        }
        hero.btnSkillQuaiThu = buttons[0];
        hero.btnSkillChemGio = buttons[1];
        hero.btnSkillBatTu = buttons[2];
        hero.skill1 = cooldowns[0];
        hero.skill2 = cooldowns[1];
        hero.skill3 = cooldowns[2];
        // The three mana notices start inactive.
        hero.manaNotifi1 = Label("ManaNotice1", canvas, "Not enough mana", false).gameObject;
        hero.manaNotifi2 = Label("ManaNotice2", canvas, "Not enough mana", false).gameObject;
        hero.manaNotifi3 = Label("ManaNotice3", canvas, "Not enough mana", false).gameObject;
        hero.hitText = Label("HitText", canvas, "", false);
        var multiKill = new Sprite[5];
        // Index i holds the sprite for i + 2 kills, so the five sprites run from "2 kills" to "6
        // kills".
        for (int i = 0; i < 5; i++) multiKill[i] = new Sprite { name = (i + 2) + " kills" };
        Fields(hero, new
        {
            spriteMultiKill = multiKill, imgMultiKill = Img("MultiKill", canvas, false), imgSkill = icons,
            spriteBlock = new Sprite { name = "Locked" },
        });
        Add<BloodPanel>(Img("BloodPanel", canvas).gameObject);

        var bossBar = UI("BossBar", canvas);
        gc.healthBossBar = Img("BossHealth", bossBar.transform);
        // The bar's clips show it and hide it.
        Clips(bossBar).On(hash.enemyBarAppear, 0, g => gc.healthBossBar.enabled = true)
            .On(hash.enemyBarDisappear, 0.5f, g => gc.healthBossBar.enabled = false);
        // Clips put the Animator on the boss bar, and the controller takes it here.
        gc.bossBar = bossBar.GetComponent<Animator>();
        // The boss bar starts empty.
        gc.healthBossBar.fillAmount = 0;
        var switchScene = UI("SwitchScene", canvas);
        Clips(switchScene);
        Add<SwitchSceneEffect>(switchScene, s => s.gameController = gc);
        // The loading panel starts hidden; its loading bar is added later through Fields.
        gc.loadingPanel = UI("LoadingPanel", canvas, false);
        Label("LoadingText", gc.loadingPanel.transform, "Loading...");

        // canvasPopUp starts inactive and holds the pause panel.
        gc.canvasPopUp = UI("CanvasPopUp", canvas, false);
        var pausePanel = UI("PausePanel", gc.canvasPopUp.transform, false);
        // popUp is declared first because the toggle action handed to Make refers to it; that
        // action runs only on a click, after the next line has assigned it.
        PopUp popUp = null;
        // isMenu false makes the panels' way out Back instead of Close, and the Music, Sound and
        // PlayMode toggles go into the pause panel instead of the settings panel.
        var made = PopUps.Make(canvas, false, name => popUp.SwitchButtonMode(name), pausePanel.transform);
        popUp = made.Item1;
        Button("Resume", pausePanel.transform, popUp.ResumeGame);
        Button("Quit", pausePanel.transform, gc.QuitGame);
        Button("MainMenu", pausePanel.transform, popUp.MainMenu);
        popUp.pausePanel = pausePanel;
        popUp.pauseBtn = Button("Pause", canvas, popUp.PauseGame).gameObject;
        popUp.gameController = gc;
        popUp.hash = hash;

        // The save-me and game-over panels hang under the popup itself, start hidden, and are set
        // on popUp before PopUps.Clips, whose save-me events use saveMePanel.
        popUp.saveMePanel = UI("SaveMePanel", popUp.transform, false);
        gc.saveCostText = Label("SaveCost", popUp.saveMePanel.transform);
        Button("SaveMe", popUp.saveMePanel.transform, gc.SaveMe);
        Button("NoSaveMe", popUp.saveMePanel.transform, popUp.NoSaveMe);
        popUp.gameoverPanel = UI("GameOverPanel", popUp.transform, false);
        var over = popUp.gameoverPanel.transform;
        popUp.killedText = Label("Killed", over);
        popUp.coinEarnedText = Label("CoinEarned", over);
        popUp.runText = Label("RunTime", over);
        popUp.totalCoinGOText = Label("TotalCoins", over);
        Button("Replay", over, popUp.ReplayGame);
        Button("MainMenu", over, popUp.MainMenu);
        Button("Shop", over, popUp.ToMoreCoin);
        var powerUps = Button("PowerUps", over, popUp.ShowPowerUpsPanel);
        // Joining the panel list makes the close event hide these two along with the shop,
        // power-ups and settings panels.
        made.Item2.Add(popUp.saveMePanel);
        made.Item2.Add(popUp.gameoverPanel);
        PopUps.Clips(popUp, made.Item2);

        Fields(popUp, new
        {
            stickHero = hero, audioHero = hero.GetComponent<AudioSource>(), audioGameplay = gc.GetComponent<AudioSource>(),
            audioQuaiThu = hero.quaiThuScript.GetComponent<AudioSource>(), btnPowerUpsInGO = powerUps.transform,
        });
        // The LoadingBar cast holds because UI always creates a RectTransform; avaBoss has one
        // sprite for each of the three bosses.
        Fields(gc, new
        {
            popopScript = popUp, rectTranProgressBar = (RectTransform)UI("LoadingBar", gc.loadingPanel.transform).transform,
            saveMeNotifi = Label("SaveMeNotice", popUp.saveMePanel.transform, "Not enough coins", false).gameObject,
            avatarBoss = Img("BossAvatar", bossBar.transform),
            avaBoss = new[] { new Sprite { name = "Boss 1" }, new Sprite { name = "Boss 2" }, new Sprite { name = "Boss 3" } },
            canvasAC = canvas.GetComponent<Animator>(),
        });
    }

    /// <summary>
    /// A 12.8-by-2 tile on the GROUND layer centred at y -3, spanning -4 to -2; Pos1 to Pos3 sit on
    /// its top edge at x 0, -3 and 3, and Top is a 0.4-tall strip centred on that edge.
    /// </summary>
    static UnderGround Ground(string name, float x, GameController gc)
    {
        var go = Obj(name, null, x, -3);
        go.layer = GROUND;
        Sprite(go, 12.8f, 2);
        Box(go, 12.8f, 2, false);
        return Add<UnderGround>(go, u =>
        {
            u.gameController = gc;
            u.pos1 = Obj("Pos1", go.transform, 0, 1).transform;
            u.pos2 = Obj("Pos2", go.transform, -3, 1).transform;
            u.pos3 = Obj("Pos3", go.transform, 3, 1).transform;
            u.topRenderer = Sprite(Obj("Top", go.transform, 0, 1), 12.8f, 0.4f);
        });
    }

    /// <summary>
    /// Makes an inactive, root-level trigger box with the given tag and speed 1; values runs after
    /// speed is set and can override it, and the camera transform goes in through Fields.
    /// </summary>
    static GameObject FlappyBoxItem(string name, string tag, Transform camera, Action<FlappyBox> values)
    {
        var go = Obj(name, null, 0, 0, false);
        go.tag = tag;
        Box(go, 0.8f, 0.8f, true);
        Sprite(go, 0.8f, 0.8f);
        var box = Add<FlappyBox>(go, b => b.speed = 1);
        values(box);
        Fields(box, new { cameraTrans = camera });
        return go;
    }

    /// <summary>
    /// Inactive unless the caller asks otherwise, as BonusItem, DieEffect and the boss bodies do;
    /// every result passes through PlayerLoop.MakePrefab.
    /// </summary>
    static GameObject Prefab(string name, bool active = false)
    {
        var go = Obj(name, null, 0, 0, active);
        PlayerLoop.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// script must be a Component type for AddComponent; with particles on, a ParticleSystem and a
    /// Renderer are added before it.
    /// </summary>
    static GameObject Effect(string name, Type script, bool particles)
    {
        var go = Prefab(name);
        if (particles)
        {
            Add<ParticleSystem>(go);
            Add<Renderer>(go);
        }
        go.AddComponent(script);
        return go;
    }

    /// <summary>
    /// A 3-by-0.6 solid platform on the GROUND layer, so the hero's ground mask includes it; its
    /// top edge is at 0.3, where both spots sit, 0.7 either side of the centre.
    /// </summary>
    static GameObject Stone()
    {
        var go = Prefab("Stone");
        go.layer = GROUND;
        var stone = Add<FlyingStone>(go);
        stone.spriteRenderer = Sprite(go, 3, 0.6f);
        Box(go, 3, 0.6f, false);
        stone.spots = new[] { Obj("Spot1", go.transform, -0.7f, 0.3f).transform, Obj("Spot2", go.transform, 0.7f, 0.3f).transform };
        return go;
    }

    // Kinds 1 to 3 and 5 strike with a weapon; kind 4 is the archer.
    static GameObject Enemy(int kind, int damage)
    {
        // Each enemy has a 1-by-2 trigger offset up by 1, spanning from its origin to 2 above it.
        var go = Prefab("Enemy " + kind);
        go.tag = "Enemies";
        Box(go, 1, 2, true, 0, 1);
        Sprite(go, 1, 2);
        var clips = Clips(go);
        var monster = Add<Monster>(go, m => { m.enemyKind = kind; m.damage = damage; });
        // The detect zone lies on the negative x side: the archer's 6-wide box centred at -6 spans
        // -9 to -3, and the others' 2-wide box at -2.5 spans -3.5 to -1.5.
        var detect = Obj("Detect", go.transform, kind == 4 ? -6 : -2.5f, 1);
        Box(detect, kind == 4 ? 6 : 2, 3, true);
        Add<DetectHero>(detect);
        // The normal and red attack states get the same events.
        int[] attacks = { hash.monsterATK, hash.monsterRedATK };
        if (kind == 4)
        {
            monster.arrowPos = Obj("ArrowPos", go.transform, -0.5f, 1.2f).transform;
            // The archer has no weapon; both attack states send FireArrow at 0.3.
            foreach (var attack in attacks) clips.On(attack, 0.3f, g => g.SendMessage("FireArrow"));
        }
        else
        {
            // The weapon is an inactive child at -0.8 whose EnemySkills carries the monster's
            // damage; both attack states turn it on with an attack sound at 0.2 and off at 0.5.
            monster.weapon = Obj("Weapon", go.transform, -0.8f, 1, false);
            Box(monster.weapon, 1.2f, 1.2f, true);
            Add<EnemySkills>(monster.weapon, e => e.damage = damage);
            foreach (var attack in attacks)
                clips.On(attack, 0.2f, g => Child(g, "Weapon").SetActive(true)).On(attack, 0.2f, g => g.SendMessage("MakeAttackSound"))
                    .On(attack, 0.5f, g => Child(g, "Weapon").SetActive(false));
        }
        // Kind 5 keeps the melee weapon and also gets a Boom particle child, turned on at 0.2 in
        // both attack states.
        if (kind == 5)
        {
            var boom = Obj("Boom", go.transform);
            Add<ParticleSystem>(boom);
            Add<Enemy5BoomParticle>(boom);
            foreach (var attack in attacks) clips.On(attack, 0.2f, g => Child(g, "Boom").SetActive(true));
        }
        foreach (var die in new[] { hash.monsterDie1, hash.monsterDie2, hash.monsterDie3 })
        {
            // Only enemies with a weapon turn it off at the start of a death state; every death
            // state sends InsertIntoQueue at 0.6.
            if (monster.weapon) clips.On(die, 0, g => Child(g, "Weapon").SetActive(false));
            clips.On(die, 0.6f, g => g.SendMessage("InsertIntoQueue"));
        }
        return go;
    }

    /// <summary>
    /// Gravity scale 0 keeps the arrow from falling; it moves at speed 8 and carries -10 damage.
    /// </summary>
    static GameObject MakeArrow()
    {
        var go = Prefab("Arrow");
        Add<Rigidbody2D>(go, r => r.gravityScale = 0);
        Box(go, 0.8f, 0.2f, true);
        Sprite(go, 0.8f, 0.2f);
        Add<Arrow>(go, a => a.speed = 8);
        Add<EnemySkills>(go, e => e.damage = -10);
        return go;
    }

    /// <summary>
    /// script must be DanBoss1 or DanBoss2: only DanBoss2 gets the Boom child, and any other type
    /// fails the cast to DanBoss1.
    /// </summary>
    static GameObject Fireball(string name, Type script, int damage)
    {
        var go = Prefab(name);
        Add<CircleCollider2D>(go, c => { c.radius = 0.3f; c.isTrigger = true; });
        Sprite(go, 0.6f, 0.6f);
        Add<EnemySkills>(go, e => e.damage = damage);
        var ball = go.AddComponent(script);
        if (ball is DanBoss2 danBoss2)
        {
            danBoss2.speed = 7;
            danBoss2.boomEffect = Boom(go);
        }
        else ((DanBoss1)ball).speed = 7;
        return go;
    }

    /// <summary>
    /// The particle child used by Fireball2 and the bomb, with its layer setter's disable flag on.
    /// </summary>
    static GameObject Boom(GameObject parent)
    {
        var boom = Obj("Boom", parent.transform);
        Add<ParticleSystem>(boom);
        Add<Renderer>(boom);
        Add<ParticleLayerSetter>(boom, p => p.disable = true);
        return boom;
    }

    /// <summary>
    /// The bomb falls with gravity scale 5, speed 3 and damage -30; its solid collider starts
    /// disabled, and the inactive Fire child's 0.5 trigger is handed over as child through Fields.
    /// </summary>
    static GameObject Bomb()
    {
        var go = Prefab("Bomb");
        Add<Rigidbody2D>(go, r => r.gravityScale = 5);
        Add<CircleCollider2D>(go, c => c.radius = 0.4f).enabled = false;
        Clips(go);
        Sprite(go, 0.8f, 0.8f);
        var fire = Obj("Fire", go.transform, 0, 0, false);
        Add<CircleCollider2D>(fire, c => { c.radius = 0.5f; c.isTrigger = true; });
        Add<BomBoss3>(go, b => { b.speed = 3; b.damage = -30; b.boomEffect = Boom(go); });
        Fields(go.GetComponent<BomBoss3>(), new { child = fire });
        return go;
    }

    /// <summary>
    /// Coins are spaced 0.6 apart along x; only pack 2 follows a sine wave, its six coins at y 0,
    /// 0.84, 0.91, 0.14, -0.76 and -0.96.
    /// </summary>
    static GameObject CoinPack(int number, int coins)
    {
        var go = Prefab("CoinPack " + number);
        var pack = Add<PackCoin>(go);
        pack.coinInPack = new GameObject[coins];
        for (int i = 0; i < coins; i++)
        {
            var coin = pack.coinInPack[i] = Obj("Coin", go.transform, i * 0.6f, number == 2 ? (float)Math.Sin(i) : 0);
            coin.tag = "Coin";
            Box(coin, 0.5f, 0.5f, true);
            Sprite(coin, 0.5f, 0.5f);
        }
        return go;
    }

    /// <summary>
    /// The item starts active, with a body and a solid 0.6 box, plus a larger 0.8 trigger child
    /// carrying the same BonusItem tag; its three sprites are named Health, Mana and Coins.
    /// </summary>
    static GameObject BonusItem()
    {
        var go = Prefab("BonusItem", true);
        go.tag = "BonusItem";
        Add<Rigidbody2D>(go);
        Box(go, 0.6f, 0.6f, false);
        Sprite(go, 0.6f, 0.6f);
        Add<BonusBossItem>(go, b => b.sprite = new[] { new Sprite { name = "Health" }, new Sprite { name = "Mana" }, new Sprite { name = "Coins" } });
        var pickUp = Obj("PickUp", go.transform);
        pickUp.tag = "BonusItem";
        Box(pickUp, 0.8f, 0.8f, true);
        return go;
    }

    // The boss's death effect: its trail is linked to it, and a hidden part stays hidden.
    static GameObject DieEffect()
    {
        // Made active, with its particle layer setter's disable flag on.
        var go = Prefab("BossDieEffect", true);
        Add<ParticleSystem>(go);
        Add<Renderer>(go);
        Add<ParticleLayerSetter>(go, p => p.disable = true);
        var trail = Obj("Trail", go.transform, 0, 0, false);
        Add<EffectScriptSample>(trail);
        NcDetachObject.Create(go, trail);
        Add<NcDontActive>(Obj("Hidden", go.transform));
        return go;
    }

    /// <summary>
    /// The outer box starts disabled, and the appear clip's EnableBox2D or EnableCollider message
    /// comes at 0.5; the Body child's 1.6 box is always on, with boss damage -20. Height 2 at
    /// offset 0 spans y -1 to 1, while Boss3's 3.5 at 0.75 spans -1 to 2.5.
    /// </summary>
    static GameObject BossBody(string name, string tag, int bossNumber, float height = 2, float offsetY = 0)
    {
        var go = Prefab(name, true);
        go.tag = tag;
        Box(go, 2, height, true, 0, offsetY).enabled = false;
        Sprite(go, 2, 2);
        var body = Obj("Body", go.transform);
        Box(body, 1.6f, 1.6f, true);
        Add<EnemySkills>(body, e => { e.isBoss = true; e.bossNumber = bossNumber; e.damage = -20; });
        return go;
    }

    static GameObject MakeBoss12(int number, GameObject bonusItem, GameObject dieEffect)
    {
        // Bosses 1 and 2 both get the tag "Boss2".
        var go = BossBody("Boss" + number, "Boss2", number);
        // minRateAttack2 and maxRateAttack2 bound a range of 1 to 4, and FireBallPos sits 1 unit
        // toward negative x.
        Add<Boss12>(go, b =>
        {
            b.bossNumber = number; b.bonusItem = bonusItem; b.dieEffect = dieEffect;
            b.appearSpeed = 6; b.idleSpeed = 2; b.apsatSpeed = 8; b.gobackSpeed = 5;
            b.minRateAttack2 = 1; b.maxRateAttack2 = 4;
            b.fireBallPos = Obj("FireBallPos", go.transform, -1, 0).transform;
        });
        // Attack 1 plays its sound at 0.1; attack 2 sends BossAttack2 and the attack sound at 0.3;
        // the hit state sends BeHitAble at 0.5 with an extra argument of 1, and the second death
        // state sends DestroyWhenDie at 1.
        Clips(go).On(hash.bossAppear, 0.5f, g => g.SendMessage("EnableBox2D"))
            .On(hash.bossATK1, 0.1f, g => g.SendMessage("MakeAttackSound"))
            .On(hash.bossATK2, 0.3f, g => g.SendMessage("BossAttack2")).On(hash.bossATK2, 0.3f, g => g.SendMessage("MakeAttackSound"))
            .On(hash.bossHit, 0.5f, g => g.SendMessage("BeHitAble"), 1)
            .On(hash.bossDie2, 1, g => g.SendMessage("DestroyWhenDie"));
        return go;
    }

    static GameObject MakeBoss3(GameObject bonusItem, GameObject dieEffect)
    {
        // Its art reaches 2 units above it, where a bomb sent back flies to.
        var go = BossBody("Boss3", "Boss3", 3, 3.5f, 0.75f);
        // bomDropPos is a GameObject, unlike Boss12's fireBallPos Transform, placed 1.6 below the
        // boss.
        Add<Boss3>(go, b =>
        {
            b.bonusItem = bonusItem; b.dieEffect = dieEffect;
            b.appearSpeed = 6; b.idleSpeed = 2; b.apsatSpeed = 6; b.gobackSpeed = 5;
            b.minAttack1 = 1; b.maxAttack1 = 4;
            b.bomDropPos = Obj("BomDropPos", go.transform, 0, -1.6f);
        });
        // Attack 1 sends GenerateBoom at 0.2 and BossAttack1 at 0.8; attack 2 sends StartShooting
        // at 0.1, RaiseEvilHands at 0.5 and StopShooting at 1.5; the hit and death events match
        // Boss12's.
        Clips(go).On(hash.bossAppear, 0.5f, g => g.SendMessage("EnableCollider"))
            .On(hash.bossATK1, 0.2f, g => g.SendMessage("GenerateBoom")).On(hash.bossATK1, 0.8f, g => g.SendMessage("BossAttack1"))
            .On(hash.bossATK2, 0.1f, g => g.SendMessage("StartShooting")).On(hash.bossATK2, 0.5f, g => g.SendMessage("RaiseEvilHands"))
            .On(hash.bossATK2, 1.5f, g => g.SendMessage("StopShooting"))
            .On(hash.bossHit, 0.5f, g => g.SendMessage("BeHitAble"), 1)
            .On(hash.bossDie2, 1, g => g.SendMessage("DestroyWhenDie"));
        return go;
    }
}
