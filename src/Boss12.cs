/*
 * Runs a boss as a state machine that Update steps each frame; its targets are measured from the
 * main camera, to which the boss is parented. The boss slides in from the right (APPEAR) and
 * drifts between random spots (IDLE). From IDLE, a BossIdle coroutine picks either a sweep at the
 * hero's height (APSAT, then ATTACK1, then LUIVE back to IDLE) or an ATTACK2 animation trigger.
 * Health comes from a saved value or from the boss number, drops in Hit, and is shown on the
 * controller's boss bar as health / 100. At zero health the state machine stops and a timed death
 * sequence drops reward items and updates saved counters.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Boss12 : MonoBehaviour
{
    public GameObject dieEffect;
    public float health;
    [HideInInspector] public StickHero stickHero;
    public float flySpeed;
    protected Vector3 dest;
    protected Transform heroTrans;
    protected Transform bossTrans;
    protected Transform cameraTrans;
    private BossState bossState;
    public float appearSpeed;
    public float idleSpeed;
    public float apsatSpeed;
    public float gobackSpeed;
    /// <summary>
    /// The hero's height is captured once per sweep, so the boss keeps that line even after the
    /// hero moves.
    /// </summary>
    private float destHeroY;
    private Animator anim;
    public int bossNumber;
    /// <summary>
    /// This is the offset from the camera that the boss drifts to while idle: x from 1.5 to 4.2, y
    /// from -1 to 1, z 4. A new offset is picked on arrival.
    /// </summary>
    private Vector3 idlePos;
    [HideInInspector] public GameController gameController;
    [HideInInspector] public HashIDs hash;
    public GameObject bonusItem;
    private bool getHeroPos;
    /// <summary>
    /// Keeps the ATTACK1 trigger from firing more than once until LUIVE finishes and clears this
    /// flag.
    /// </summary>
    private bool bossAttack1;
    /// <summary>
    /// Makes IDLE start BossIdle only once per stay; the states that leave IDLE clear it so the
    /// next stay starts a new one.
    /// </summary>
    private bool isIdle;
    private bool isAttack;
    public int minRateAttack2;
    public int maxRateAttack2;
    public Transform fireBallPos;

    /// <summary>
    /// While this is true Hit ignores damage; only BeHitAble clears it.
    /// </summary>
    private bool beHit;
    private BoxCollider2D box2D;

    private void Awake()
    {
        bossTrans = transform;
        cameraTrans = Camera.main.transform;
        anim = GetComponent<Animator>();
        // As a child of the camera, the boss is carried along when the camera moves.
        transform.parent = Camera.main.transform;
        box2D = GetComponent<BoxCollider2D>();
    }

    private void Start()
    {
        // A nonzero saved value is multiplied by 100, the inverse of the health / 100 sent to the
        // boss bar. Otherwise health grows by 30 per boss number, so boss 3 gets 160.
        if (ObscuredPrefs.GetFloat("LastHealthBoss") != 0)
        {
            health = ObscuredPrefs.GetFloat("LastHealthBoss") * 100;
        }
        else
        {
            health = 100 + (bossNumber-1) * 30;
        }
        // The saved value is cleared so that it applies to one Start only.
        ObscuredPrefs.SetFloat("LastHealthBoss", 0);
        // stickHero must be assigned before Start runs.
        heroTrans = stickHero.gameObject.transform;
        // The boss starts 10 units right of the camera, and APPEAR then slides it left.
        bossTrans.position = cameraTrans.position + Vector3.right * 10 + Vector3.forward * 4;
        bossState = BossState.APPEAR;
    }

    private void Update()
    {
        switch (bossState)
        {
            case BossState.APPEAR:
                bossTrans.position = Vector3.MoveTowards(bossTrans.position, new Vector3(cameraTrans.position.x, cameraTrans.position.y, 2), appearSpeed * Time.deltaTime);
                // APPEAR ends once the boss is within 4 units to the right of the camera, before
                // it reaches the camera centre it was heading for.
                if (bossTrans.position.x < cameraTrans.position.x + 4)
                {
                    anim.SetTrigger(hash.bossAppear);
                    idlePos = new Vector3(Random.Range(1.5f, 4.2f), Random.Range(-1f, 1f), 4);
                    SoundManager.soundManger.MakeBossLaughSound(bossNumber);
                    bossState = BossState.IDLE;
                }
                break;
            case BossState.IDLE:
                bossTrans.position = Vector3.MoveTowards(bossTrans.position, cameraTrans.position + idlePos, idleSpeed * Time.deltaTime);
                // On arriving within 0.1 units of the spot, the boss picks a new one.
                if ((bossTrans.position - cameraTrans.position - idlePos).magnitude < 0.1f)
                {
                    idlePos = new Vector3(Random.Range(1.5f, 4.2f), Random.Range(-1f, 1f), 4);
                }
                if (!isIdle)
                {
                    // Resetting isAttack here lets the next ATTACK1 start its coroutine.
                    isAttack = false;
                    isIdle = true;
                    StartCoroutine(BossIdle());
                }
                break;
            case BossState.APSAT:
                isIdle = false;
                // In the first leg, while the boss is more than 1.5 units right of the camera, it
                // heads for 1.5 units left of the camera at one unit above the hero's current
                // height, following the hero up and down.
                if (bossTrans.position.x > cameraTrans.position.x + 1.5f)
                {
                    bossTrans.position = Vector3.MoveTowards(bossTrans.position,
                        new Vector3(cameraTrans.position.x - 1.5f, heroTrans.position.y + 1, 2), apsatSpeed * Time.deltaTime);
                }
                else
                {
                    // In the second leg the hero's height is taken only once, so the rest of the
                    // sweep keeps that line.
                    if (!getHeroPos)
                    {
                        destHeroY = heroTrans.position.y;
                        getHeroPos = true;
                    }
                    bossTrans.position = Vector3.MoveTowards(bossTrans.position,
                        new Vector3(cameraTrans.position.x - 1.5f, destHeroY, 2), apsatSpeed * Time.deltaTime);
                    // ATTACK1 starts once the boss reaches 1.5 units left of the camera.
                    if (bossTrans.position.x <= cameraTrans.position.x - 1.5f)
                    {
                        bossState = BossState.ATTACK1;
                    }
                }
                break;
            case BossState.ATTACK1:
                if (!isAttack)
                {
                    // isAttack keeps ATTACK1 to one coroutine per stay; the next IDLE entry resets
                    // it.
                    StartCoroutine(BossAttack1());
                    isAttack = true;
                }
                break;
            case BossState.ATTACK2:
                isIdle = false;
                // ATTACK2 lasts a single frame: it fires the animation and returns to IDLE, with
                // isIdle cleared so that a new BossIdle starts.
                anim.SetTrigger(hash.bossATK2);
                bossState = BossState.IDLE;
                break;
            case BossState.LUIVE:
                bossTrans.position = Vector3.MoveTowards(bossTrans.position, new Vector3(cameraTrans.position.x + 4, cameraTrans.position.y, 2),
                    gobackSpeed * Time.deltaTime);
                // LUIVE ends within 0.1 of its target x, and then clears bossAttack1 so the next
                // sweep triggers its animation again.
                if (bossTrans.position.x > cameraTrans.position.x + 3.9f)
                {
                    isIdle = false;

                    bossState = BossState.IDLE;
                    bossAttack1 = false;
                }
                break;
        }
    }

    private IEnumerator BossIdle()
    {
        // The int Random.Range excludes its max. With min 1 and max 4, for example, the value is
        // 1, 2 or 3, and only 1 leads to the sweep.
        int rateAttack2 = Random.Range(minRateAttack2, maxRateAttack2);
        if (rateAttack2 == 1)
        {
            // The sweep starts only after 3 s of idling, and the game-over check after the wait
            // cancels it if the game ended in the meantime.
            yield return new WaitForSeconds(3);
            if (gameController.gameOver)
                yield break;
            bossState = BossState.APSAT;
        }
        else
        {
            if (gameController.gameOver)
                yield break;
            // ATTACK2 is chosen only while the collider is on; otherwise the choice is drawn again
            // by a new BossIdle.
            if (box2D.enabled)
            {
                bossState = BossState.ATTACK2;
            }
            else
            {
                StartCoroutine(BossIdle());
            }
        }
    }

    private IEnumerator BossAttack1()
    {
        getHeroPos = false;
        if (!bossAttack1)
        {
            anim.SetTrigger(hash.bossATK1);
            bossAttack1 = true;
        }
        // z is pinned to 2 for the attack, and after 2 s the boss retreats through LUIVE.
        bossTrans.position = new Vector3(bossTrans.position.x, bossTrans.position.y, 2);
        yield return new WaitForSeconds(2);
        bossState = BossState.LUIVE;
    }

    private void BossAttack2()
    {
        // Only boss numbers 1 and 2 have projectile pools here. The first inactive object in the
        // matching pool is placed at fireBallPos and activated; if all of them are active, nothing
        // fires.
        switch (bossNumber)
        {
            case 1:
                for (int i = 0; i < gameController.danBoss1List.Count; i++)
                {
                    if (!gameController.danBoss1List[i].activeSelf)
                    {
                        gameController.danBoss1List[i].transform.position = fireBallPos.position;
                        gameController.danBoss1List[i].SetActive(true);
                        break;
                    }
                }
                break;
            case 2:
                for (int i = 0; i < gameController.danBoss2List.Count; i++)
                {
                    if (!gameController.danBoss2List[i].activeSelf)
                    {
                        gameController.danBoss2List[i].transform.position = fireBallPos.position;
                        gameController.danBoss2List[i].SetActive(true);
                        break;
                    }
                }
                break;
        }
    }

    public void Hit(int damage)
    {
        // Damage is ignored after a hit until BeHitAble resets beHit.
        if (beHit)
            return;
        health -= damage;
        if (health > 0)
        {
            anim.SetTrigger(hash.bossHit);
        }
        else
        {
            // Health is clamped at zero, so health 20 and damage 30 gives 0, not -10.
            health = 0;
            BossDie();
        }
        beHit = true;
        // The bar receives health / 100, so 70 health gives 0.7.
        StartCoroutine(gameController.ModifyBossBar(health / 100));
    }

    private void BeHitAble()
    {
        beHit = false;
    }

    private void EnableBox2D()
    {
        // Turning the collider back on also lets BossIdle choose ATTACK2 again, and genarateAble
        // lets UnderGround.GenerateStone place content.
        box2D.enabled = true;
        gameController.genarateAble = true;
    }

    private void BossDie()
    {
        // The saved health is cleared so that a later Start begins from the boss number.
        ObscuredPrefs.SetFloat("LastHealthBoss", 0);
        GetComponent<BoxCollider2D>().enabled = false;
        anim.SetTrigger(hash.bossDie1);
        SoundManager.soundManger.MakeBossDieSound(bossNumber);
        gameController.SetActiveGround(false);
        StartCoroutine(InitDieEffect());
        // Calls ThuNhoTrigger on the switchSceneEffect instance 4 s from now.
        SwitchSceneEffect.switchSceneEffect.Invoke("ThuNhoTrigger", 4);
        // Disabling the component stops Update and with it the state machine, but coroutines
        // already started, including InitDieEffect, keep running.
        this.enabled = false;
    }

    IEnumerator InitDieEffect()
    {
        yield return new WaitForSeconds(2);
        // Unparented so that the body stays where it is instead of following the camera.
        transform.parent = null;
        Instantiate(dieEffect, transform.position + Vector3.up, Quaternion.identity);
        anim.SetTrigger(hash.bossDie2);
        // The reward value scales with the boss number, so boss 2 gives 200.
        SinhVatPhamThuong(100 * bossNumber);
        gameController.bossBar.SetTrigger(hash.enemyBarDisappear);
        // Adds one to the per-boss counter key, for example KillBoss2In1Game for boss 2.
        ObscuredPrefs.SetInt("KillBoss" + bossNumber + "In1Game", ObscuredPrefs.GetInt("KillBoss" + bossNumber + "In1Game") + 1);
    }

    private void DestroyWhenDie()
    {
        // Resets the controller's boss-related state before the boss object is removed.
        gameController.killsLastScene = 0;
        stickHero.tamKhoa = true;
        gameController.hasBoss = false;
        gameController.reachValue = 0;
        Destroy(gameObject);
    }

    private void MakeAttackSound()
    {
        SoundManager.soundManger.MakeBossHitSound(bossNumber);
    }

    private void SinhVatPhamThuong(int bonusValue)
    {
        for (int i = 0; i < 3; i++)
        {
            // The items are laid out at offsets (-1,-0.5), (0,0.5) and (1,1.5), and item i gets
            // kind i.
            GameObject itemGO = Instantiate(bonusItem, bossTrans.position + new Vector3(i - 1f, i - .5f, 0),
                Quaternion.identity) as GameObject;
            BonusBossItem itemScript = itemGO.GetComponent<BonusBossItem>();
            itemScript.stickHero = stickHero;
            itemScript.gameController = gameController;
            itemScript.SetKindItem(i, bonusValue);
        }
    }

    private IEnumerator SlowMotionEffect()
    {
        // WaitForSeconds uses scaled time, so at a 0.2 scale the 0.4 s wait lasts about 2 real
        // seconds before normal speed returns.
        Time.timeScale = 0.2f;
        yield return new WaitForSeconds(0.4f);
        Time.timeScale = 1;
    }
}
