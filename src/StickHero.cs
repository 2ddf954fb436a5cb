/*
 * Drives the running hero: a Rigidbody2D that moves at speed along x, jumps once from the ground
 * and once in the air, attacks on a cooldown, and spends mana on three timed skills. Pickups,
 * damage and skill costs all pass through ChangeHealthValue and ChangeManaValue, which clamp the
 * values and tween the UI bars with iTween. The speed field is shared state: skills raise it, and
 * their cooldown coroutine or RefreshAllSkills lowers it by the same amount. Each change is
 * written back into the velocity. Awake reads saved skill levels and builds the effect pools
 * before the delayed Start sets the hero running.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.Storage;

public class StickHero : MonoBehaviour {

	public float speed;
	public float jumpForce;
	private Animator anim;
	[HideInInspector]public bool grounded;
	public Transform groundCheck;
	public LayerMask whatIsGround;
	private Rigidbody2D rigid2D;
	private bool attackAble;
	public GameController gameController;
    
	/// <summary>
	/// True between the ground jump and the air jump. Jump reads it to decide which of the two a
	/// press makes.
	/// </summary>
	private bool jump1 = false;


	private int attackCase;
	private int lastAttack;
	private float baseAttackDelay;
    public Image baseAttackIMG;
    [HideInInspector] public bool tamKhoa;
	//Kết thúc Biến tạm

	//Bat dau DOM tam 
	private RectTransform anchoredHealthRect;
	private RectTransform anchoredManaRect;
	//Ket thuc DOM tam 

	//Bat dau: Transform Hero World
	public GameObject healthBar, manaBar;
	public Text coinText;
	public GameObject btnSkillChemGio,btnSkillBatTu,btnSkillQuaiThu;
	public GameObject manaNotifi1,manaNotifi2,manaNotifi3;
	public GameObject hieuUngAnTien;
	[SerializeField] private GameObject hieuUngHeroDie;
	public GameObject hieuUngLaChan;
	public GameObject hieuUngBatTu;
	public HashIDs hash;
    public MovingCamera movingCamera;
    public BoxCollider2D cameraBox2D;
	//Kết thúc: Transform Hero World

	//Bat dau: Transform Hero Map
	public Transform runParticlePos;
	public GameObject runParticle;
	public Transform jumpParticlePos;
	public GameObject hieuUngNhay;

	private ObscuredFloat skill1Duration;
	private ObscuredFloat skill2Duration;
	private ObscuredFloat skill3Duration;

	/// <summary>
	/// Holds the cooldown coroutine of skill 1 or 3 so RefreshAllSkills can stop it. Skill 2's
	/// coroutine is not kept here.
	/// </summary>
	private IEnumerator corountineCooldown;

	public bool skill1InUse = false;
	[HideInInspector] public bool skill2InUse = false;
	[HideInInspector] public bool skill3InUse = false;
    public BoxCollider2D quaiThuCollider;
    public QuaiThu quaiThuScript;
    public GameObject angel;
	public GameObject transformParticle;
	public Transform kk1Position,kk2Position,kk3Position;
	//Ket thuc: Transform Hero Map

	//Bat dau: Bien und Texture Skill
	[SerializeField] private GameObject[] arrayKiemKhi;
	/// <summary>
	/// Both start at 100, the cap that ChangeHealthValue and ChangeManaValue enforce.
	/// </summary>
	private ObscuredInt health = 100;
	private ObscuredFloat mana = 100;
    public Image skill1, skill2, skill3;

	/// <summary>
	/// False while any skill's cooldown runs, so only one skill is active at a time.
	/// </summary>
	private bool pressSkillAble = true;

	/// <summary>
	/// Each skill costs 33, so full mana of 100 pays for three skills with 1 left over.
	/// </summary>
	private float mana1Cost = 33, mana2Cost = 33, mana3Cost = 33;

	/// <summary>
	/// Indexed by the saved skill level in CheckForUnlockButtonSkill, so levels 0 to 5 map to
	/// entries.
	/// </summary>
	private ObscuredInt[] arrSkill12Duration = {3,4,5,6,8,10};
	//Ket thuc: Bien und Texture Skill

	public Text hitText;
	[HideInInspector] public int multiHit;
	[HideInInspector] private IEnumerator coroutineHit;

	[SerializeField] private Sprite[] spriteMultiKill;
	[SerializeField] private Image imgMultiKill;
	[HideInInspector] public int multiKill;
	private IEnumerator coroutineKill;

	public Animator coinTextClip;

	[SerializeField]	private Image[] imgSkill; //Kỹ năng Unlock
	[SerializeField] private Sprite spriteBlock;





	//tạo list những hiệu ứng Bắt Tử, Tiền, Hiệu ứng Nhất
	[HideInInspector]
	public List<GameObject> laChanParticleList = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> coinParticleList = new List<GameObject>();
    List<GameObject> hieuUngNhayList = new List<GameObject>();

	private void Awake()
	{
		anim = GetComponent<Animator> ();
		rigid2D = GetComponent<Rigidbody2D> ();
		attackAble = true;
		// Each attack-skill level cuts 0.08 s from the 0.8 s cooldown. Level 5 gives 0.8 - 0.4 =
		// 0.4 s.
		baseAttackDelay = 0.8f - 0.08f * ObscuredPrefs.GetInt("LevelASSkill");

        CheckForUnlockButtonSkill();

		anchoredHealthRect = healthBar.GetComponent<RectTransform>();
		anchoredManaRect = manaBar.GetComponent<RectTransform>();

		ChangeRunVolume(ObscuredPrefs.GetBool ("SoundOn"));
		// The pools are built here once, because each Generate method clears its prefab field
		// after copying it.
		GenerateHieuUngNhay();
        GenerateCoinParticleEffect();
        GenerateLaChanEffect();
    }

    IEnumerator Start()
    {
        // Start may be a coroutine in Unity. The run velocity and camera follow begin 0.08 s after
        // the first frame.
        yield return new WaitForSeconds(0.08f);
        rigid2D.velocity = new Vector2(speed, rigid2D.velocity.y);
        movingCamera.enabled = true;
        cameraBox2D.enabled = true;
    }


    private void Update()
	{
		// After game over, input, ground checks and animator updates all stop.
		if (gameController.gameOver)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Jump();
        }

        anim.SetFloat(hash.heroFallDown, rigid2D.velocity.y);

		// Grounded means a circle of radius 0.15 at groundCheck overlaps a collider on the
		// whatIsGround layers.
		grounded = Physics2D.OverlapCircle (groundCheck.position, 0.15f, whatIsGround);

		if (grounded) {
			// The air-jump flag is cleared only when not rising. This keeps it set in the first
			// frames after take-off, while the circle may still touch the ground.
			if (rigid2D.velocity.y <= 0) {
				jump1 = false; 	
			}
		}



		anim.SetBool(hash.heroRun, grounded);
        if (grounded) {
			// If layer 0 is in a state tagged "Bug" while grounded, the run trigger fires to pull
			// the animator back into running.
			if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Bug")) {
				anim.SetTrigger(hash.heroRunTrigger);
			}

		}



	}


	public void Jump()
	{
		// No jumping during skill 1, after game over, or while tamKhoa is set.
		if (skill1InUse || gameController.gameOver || tamKhoa) return;
        if (grounded && !jump1)
        {
            // Zeroing vertical speed first means each jump applies the same force from rest,
            // whether the hero was falling or rising.
            rigid2D.velocity = new Vector2(rigid2D.velocity.x, 0);
            rigid2D.AddForce(new Vector2(0, jumpForce));
            anim.SetTrigger(hash.heroJump);
            SoundManager.soundManger.MakeHeroJumpSound();
            jump1 = true;

        }
        else if (jump1 && !grounded)
        {
            // The air jump needs jump1, which is set by a ground jump or Jump2Able. Clearing jump1
            // here blocks a third jump until the hero lands.
            rigid2D.velocity = new Vector2(rigid2D.velocity.x, 0);
            rigid2D.AddForce(new Vector2(0, jumpForce));
            anim.SetTrigger(hash.heroJump2);
            SoundManager.soundManger.MakeHeroJumpSound();
            jump1 = false;
        }
    }

	/// <summary>
	/// Lets the next Jump in the air act as the second jump even without a ground jump first.
	/// </summary>
	public void Jump2Able()
	{
		jump1 = true;
	}

	//hàm xử lý va chạm
	public void ResetSpeedOnCol(){
		rigid2D.velocity = new Vector2 (speed,rigid2D.velocity.y);
	}


	public void BaseAttack()
	{
		if (attackAble)
        {
            if (!skill1InUse)
            {
				// Rolls 1 to 3 (the int upper bound is exclusive) until the result differs from
				// the last attack, so no animation plays twice in a row. Both fields start at 0,
				// so the first call always rolls.
				while (attackCase == lastAttack)
					attackCase = Random.Range(1, 4);

				switch (attackCase)
				{
                    case 1:
                        anim.SetTrigger(hash.heroATK1);
                        break;
                    case 2:
                        anim.SetTrigger(hash.heroATK2);
                        break;
                    case 3:
                        anim.SetTrigger(hash.heroATK3);
                        break;
				}

				lastAttack = attackCase;
				SoundManager.soundManger.MakeHeroHitSound();
                StartCoroutine(RefreshAttack(baseAttackDelay));
            }
            else
            {
                // During skill 1 the attack goes to quaiThuScript.Huc instead, with the same
                // cooldown.
                quaiThuScript.Huc();
                StartCoroutine(RefreshAttack(baseAttackDelay));
            }
		}
	}

	/// <summary>
	/// Attacks are blocked for timeCD seconds while the icon fills from 0 to 1. If the game ended
	/// meanwhile, attacking stays disabled.
	/// </summary>
	IEnumerator RefreshAttack(float timeCD){
		attackAble = false;

		CoolDownAttack (timeCD);
		yield return new WaitForSeconds (timeCD);
		if (!gameController .gameOver)attackAble = true;

	}

	void CoolDownAttack(float timeCD){
		// iTween calls the method named by onupdate on this object at each tween step, so the
		// string must match ChangeBaseAttackFillAmount.
		Hashtable ht = iTween.Hash ("from", 0, "to", 1f, "time", timeCD, "onupdate", "ChangeBaseAttackFillAmount");
		iTween.ValueTo (gameObject, ht);
	}


	void ChangeBaseAttackFillAmount(float vl){
		baseAttackIMG.fillAmount = vl;
	}

	/// <summary>
	/// Fills all three skill icons together, since a running skill locks all of them.
	/// </summary>
	void CoolDownSkills(float timeCD){
		Hashtable ht = iTween.Hash ("from", 0, "to", 1f, "time", timeCD, "onupdate", "ChangeSkillFillAmount");
		iTween.ValueTo (gameObject, ht);
	}

	void ChangeSkillFillAmount(float vl){
		skill1.fillAmount = vl;
        skill2.fillAmount = vl;
        skill3.fillAmount = vl;
    }

    /// <summary>
    /// Values at or below zero count as damage. The shield from skill 1 or 3 absorbs them entirely,
    /// and tamKhoa or game over also discard them.
    /// </summary>
    public void ChangeHealthValue(int healthValue)
	{
		if (healthValue <= 0)
		{   //Kỹ năng 1 = 3 (Quái thú) và Kỹ năng 3 = 1(Bất Tử)
			if (skill3InUse || skill1InUse)
			{
				TurnOnShield();
				return;
			}
			if (gameController.gameOver || tamKhoa)return;
			HurtBloodEffect();
			SoundManager.soundManger.MakeHeroHurtSound();
		}

		// Health only changes while above zero, so a hero at 0 cannot be healed back.
		if (health > 0) { health += healthValue;}

		if (health <= 0)
		{
			health = 0;

			// Die runs only once. Later hits after game over return here, before the bar tween.
			if (gameController.gameOver) return;
			Die();
		}

		if (health > 100)
		{
			health = 100;
		}
        // The bar slides left 3.25 units per missing point. Health 60 gives -3.25 * 40 = -130, and
        // full health gives 0.
        Hashtable ht = iTween.Hash("from", anchoredHealthRect.anchoredPosition3D.x, "to", -3.25f * (100 - health), "time", 0.5f, "onupdate", "ChangeHealthBarFillAmount");
        iTween.ValueTo(gameObject, ht);
    }

	void HurtBloodEffect(){

        BloodPanel.bloodPanel.RedRed();
		// Uses the first inactive blood effect in the pool. If all are active, none is shown.
		for (int i = 0; i < gameController.mauQuaiList.Count; i++)
		{
			if (!gameController.mauQuaiList[i].activeSelf)
			{
				gameController.mauQuaiList[i].transform.position = transform.position + Vector3.up;
				gameController.mauQuaiList[i].SetActive(true);
				break;
			}
		}

    }

    IEnumerator UpdateHealthBar(int reachValue)
    {
        Hashtable ht = iTween.Hash("from", anchoredHealthRect.anchoredPosition3D.x, "to", -3.25f * (100 - reachValue), "time", 0.5f, "onupdate", "ChangeHealthBarFillAmount");
        iTween.ValueTo(gameObject, ht);

        yield return null;
    }

    void ChangeHealthBarFillAmount(float vl)
    {
        anchoredHealthRect.anchoredPosition3D = new Vector3(vl, 0, 0);
    }

    /// <summary>
    /// Only the upper bound of 100 is enforced here. The button tints and bar then follow the new
    /// value.
    /// </summary>
    public void ChangeManaValue(float manaValue)
	{
		mana += manaValue;

		if (mana > 100)
		{
			mana = 100;
		}
		CheckManaForUsingSkills(mana); //kiem tra mana de sang button
		// The mana bar moves 3 units per missing point. 67 mana gives -3 * 33 = -99.
		Hashtable ht = iTween.Hash("from", anchoredManaRect.anchoredPosition3D.x, "to", -3.0f * (100 - mana), "time", 0.5f, "onupdate", "ChangeManaBarFillAmount");
        iTween.ValueTo(gameObject, ht);

    }

	IEnumerator UpdateManaBar(float reachValue)
    {
        Hashtable ht = iTween.Hash("from", anchoredManaRect.anchoredPosition3D.x, "to", -3.0f * (100 - mana), "time", 0.5f, "onupdate", "ChangeManaBarFillAmount");
        iTween.ValueTo(gameObject, ht);
        yield return null;
    }


    void ChangeManaBarFillAmount(float vl)
    {
        anchoredManaRect.anchoredPosition3D = new Vector3(vl, 0, 0);
    }


    // Nếu mà hết máu thì chết tiến trình nhân vật dừng lại
	private void Die()
	{
		// Attacks are disabled before GameOver so the hero cannot act while slowing down.
		attackAble = false;
		anim.SetTrigger(hash.heroDie);
		SoundManager.soundManger.MakeHeroDieSound();
        StartCoroutine(SlowDown());
        gameController.GameOver();
	}

	private IEnumerator SlowDown()
	{

		hieuUngHeroDie.SetActive(true);
		// Speed drops by an eighth of its start value every 0.2 s. From 8 it falls 1 per step and
		// stops after 8 steps, about 1.6 s, with any overshoot clamped to 0.
		float deltaSpeed = speed / 8;
		while (speed > 0)
		{
            speed -= deltaSpeed;
			if (speed < 0)
			{
				speed = 0;
			}
            rigid2D.velocity = new Vector2(speed, rigid2D.velocity.y);
			yield return new WaitForSeconds (0.2f);
		}
		hieuUngHeroDie.SetActive (false);
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// Pickups are recognised by tag. Each is disabled after collection, except BonusItem,
		// which only plays the effect and sound.
		switch (col.tag)
		{
			case "Coin":
				gameController.TakeACoin(1);
				InitCoinParticleEffect(col.transform);
				col.gameObject.SetActive(false);
				SoundManager.soundManger.MakeTakeCoinSound();
				break;
			case "Health":
				//Hien Hieu Ung va Am Thanh
				InitCoinParticleEffect(col.transform);
				col.gameObject.SetActive(false);
                
				// A health box goes through ChangeHealthValue, so a value at or below zero is
				// treated as damage.
				ChangeHealthValue(col.GetComponent<FlappyBox>().healthValue);
				SoundManager.soundManger.MakeHeroTakeBoxSound();
				break;
			case "Mana":
				//Hien Hieu Ung va Am Thanh
				InitCoinParticleEffect(col.transform);
				ChangeManaValue(col.GetComponent<FlappyBox>().manaValue);
				col.gameObject.SetActive(false);
				SoundManager.soundManger.MakeHeroTakeBoxSound();
				break;
			case "Secret":
				//Hien Hieu Ung va Am Thanh
				int rd = Random.Range(1, 4);
				// A secret box grants health, mana or coins, chosen from 1 to 3 with equal odds.
				switch (rd)
				{
					case 1:
						ChangeHealthValue(col.GetComponent<FlappyBox>().healthValue);
						break;
					case 2:
						ChangeManaValue(col.GetComponent<FlappyBox>().manaValue);
						break;
					case 3:
						gameController.CoinLastGame += col.GetComponent<FlappyBox>().coinValue;
						break;
				}
				InitCoinParticleEffect(col.transform);
				col.gameObject.SetActive(false);
				SoundManager.soundManger.MakeHeroTakeBoxSound();
				break;

			case "BonusItem":
                InitCoinParticleEffect(col.transform);
                SoundManager.soundManger.MakeHeroTakeBoxSound();
                break;
		}

	}

	public void InitRunParticle(){
		// Run dust comes from the pool owned by gameController, and the first idle entry is
		// reused.
		for (int i = 0; i < gameController.runParticleList.Count; i++)
		{
			if (!gameController.runParticleList[i].activeSelf)
			{
				gameController.runParticleList[i].transform.position = runParticlePos.position;
				gameController.runParticleList[i].SetActive(true);
				break;
			}
		}
	}
	public void InitHieuUngNhay(){

		for (int i = 0; i < hieuUngNhayList.Count; i++) {
			if (!hieuUngNhayList [i].activeSelf) {
				hieuUngNhayList [i].transform.position = jumpParticlePos.position;
				hieuUngNhayList [i].SetActive (true);
				break;
			}
		}
	}
	void GenerateHieuUngNhay()
	{
		// Three jump effects are created. When all three are active, InitHieuUngNhay shows none.
		for (int i = 0; i < 3; i++)
		{
			GameObject particle = Instantiate(hieuUngNhay);
			hieuUngNhayList .Add(particle);
		}
		// With the prefab field cleared, a second call would have no prefab to copy.
		hieuUngNhay = null;
	}


	public void PressSkill(int skillNumber)
	{
        // Presses are rejected while any skill runs or after game over.
        if (!pressSkillAble || gameController.gameOver) return;
        switch (skillNumber)
        {
            case 1:
                if (mana >= mana1Cost)
                {
                    skill1InUse = true;
                    // Skill 1 adds 2.5 to run speed and passes the new speed to the background
                    // scroll. Its cooldown later subtracts the same 2.5.
                    speed += 2.5f;
                    gameController.UpdateSpeedBG(speed, 0.7f, 0.8f, false);
                    corountineCooldown = CoolDownSkills(skill1Duration, 1);
                    StartCoroutine(corountineCooldown);
                    ChangeManaValue(-mana1Cost);
                    anim.SetTrigger(hash.heroHoaThu);
                    quaiThuCollider.enabled = false;
                }
                else
                {
                    // Turning the notice off before on restarts it if it is already showing.
                    if (manaNotifi1.activeSelf)
                        manaNotifi1.SetActive(false);
                    manaNotifi1.SetActive(true);
                }
                break;
            case 2:
                if (mana >= mana2Cost)
                {

                    skill2InUse = true;
                    // Skill 2 only sets the flag that ChemGio reads. Its coroutine is not kept in
                    // corountineCooldown.
                    StartCoroutine(CoolDownSkills(skill2Duration, 2));
                    ChangeManaValue(-mana2Cost);
                }
                else
                {
                    if (manaNotifi2.activeSelf)
                        manaNotifi2.SetActive(false);
                    manaNotifi2.SetActive(true);
                }
                break;
            case 3:
                if (mana >= mana3Cost)
                {
                    skill3InUse = true;
                    // Skill 3 shows the angel and the invincibility effect and adds 1 to speed.
                    // While skill3InUse is set, ChangeHealthValue turns damage into a shield.
                    angel.SetActive(true);
                    hieuUngBatTu.SetActive(true);
                    speed += 1;
                    angel.GetComponent<Angel>().Appear();
                    corountineCooldown = CoolDownSkills(skill3Duration,3);
                    StartCoroutine(corountineCooldown);
                    ChangeManaValue(-mana3Cost);
                }
                else
                {
                    if (manaNotifi3.activeSelf)
                        manaNotifi3.SetActive(false);
                    manaNotifi3.SetActive(true);
                }
                break;
        }
		// Applied on every press, so the velocity matches speed after any change.
		rigid2D.velocity = new Vector2(speed,rigid2D.velocity.y);
    }



  
    /// <summary>
    /// Each case places its slash at its own position, kk1Position to kk3Position.
    /// </summary>
    private void ChemGio(int attackCase)
	{
        // Does nothing outside skill 2. attackCase values other than 1 to 3 also do nothing.
        if (!skill2InUse) return;
		switch (attackCase)
		{
			case 1:
				arrayKiemKhi[0].transform.position = kk1Position.position;
				arrayKiemKhi[0].SetActive(true);
				break;
			case 2:
				arrayKiemKhi[1].transform.position = kk2Position.position;
				arrayKiemKhi[1].SetActive(true);
				break;
			case 3:
				arrayKiemKhi[2].transform.position = kk3Position.position;
				arrayKiemKhi[2].SetActive(true);
				break;
		}
	}



	/// <summary>
	/// This overload runs a skill's timer. It locks skill presses, fills the icons, waits timeDelay
	/// seconds, then undoes what PressSkill did for that skill and reapplies the velocity.
	/// </summary>
	private IEnumerator CoolDownSkills(float timeDelay, int skill)
	{
        pressSkillAble = false;
		CoolDownSkills(timeDelay);
		yield return new WaitForSeconds(timeDelay);
        switch (skill)
        {
            case 1:
                skill1InUse = false;
				anim.SetTrigger(hash.heroHoaNguoi);
				speed -= 2.5f;
				// Subtracting the same 2.5 added in PressSkill returns speed to its value before
				// the skill.
				gameController.UpdateSpeedBG(speed, 0.05f, 0.15f,false);
                break;
            case 2:
                skill2InUse = false;
                break;
            case 3:
                speed -= 1;
                hieuUngBatTu.SetActive(false);
                angel.GetComponent<Angel>().Disappear();
                skill3InUse = false;
                break;
        }
        pressSkillAble = true;
        rigid2D.velocity = new Vector2(speed,rigid2D.velocity.y);
    }

    public void MultiHitCounter(int hitPlus)
	{
		// 0 resets the combo. Any other value adds one hit and one coin, whatever its size.
		if (hitPlus == 0)
			multiHit = 0;
        else
        {
            multiHit += 1;
            gameController.TakeACoin(1);
        }
		// The counter shows from the second hit on. Restarting the coroutine gives each new hit a
		// fresh 1.5 s display.
		if (multiHit > 1)
		{
			hitText.gameObject.SetActive(false);
			if (coroutineHit != null)
			{
				StopCoroutine(coroutineHit);
			}
			coroutineHit = ShowMultiHit();
			StartCoroutine(coroutineHit);
        }
	}

	private IEnumerator ShowMultiHit()
	{

		hitText.gameObject.SetActive(true);
		hitText.text = multiHit.ToString() + " Hit!";
		yield return new WaitForSeconds(1.5f);
		hitText.gameObject.SetActive(false);
	}

	public void ShowMultiKillText()
	{
		// Below two kills nothing is shown, and the count is reset.
		if (multiKill < 2)
		{
            multiKill = 0;
			return;
		}

		if (coroutineKill != null)
		{
			StopCoroutine(coroutineKill);
		}
		coroutineKill = ShowMultiKill();
		StartCoroutine(coroutineKill);
	}

	public IEnumerator ShowMultiKill()
    {
        //Khi mà có MultiKill thì hiện ra anim Scle tiền
        coinTextClip.SetTrigger(hash.coinTextScale);
		// Awards one coin per kill in the streak.
		gameController.TakeACoin(multiKill);
		imgMultiKill.gameObject.SetActive(false);
		// Sprites and sounds are indexed from two kills: 2 kills uses index 0 and 4 kills uses
		// index 2.
		imgMultiKill.sprite = spriteMultiKill[multiKill-2];
		imgMultiKill.SetNativeSize();
		SoundManager.soundManger.MakeMultiKillSound(multiKill-2);
        // Reset before the 1.5 s wait, so kills during the display start a new streak.
        multiKill = 0;
		imgMultiKill.gameObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        imgMultiKill.gameObject.SetActive(false);

    }

    //Hien hieu ung Transform
    private void InitTransformParticle()
    {
        SoundManager.soundManger.MakeHeroToTransformSound();
        // Disabling first restarts the effect if it is still active.
        transformParticle.SetActive(false);
        transformParticle.transform.position = transform.position + Vector3.up;
        transformParticle.SetActive(true);
    }

    //Tạo hiệu ứng Lá Chắn
	void GenerateLaChanEffect()
	{
        
        for (int i = 0; i < 4; i++)
		{
			GameObject particle = Instantiate (hieuUngLaChan);
			laChanParticleList.Add (particle);
		}
		hieuUngLaChan = null;
	}

    //Tạo Hiệu Ứng Bắt Tiền
	void GenerateCoinParticleEffect()
	{
		for (int i = 0; i < 10; i++)
		{
			GameObject particle = Instantiate(hieuUngAnTien);
			coinParticleList.Add(particle);
		}
		hieuUngAnTien = null;
	}



    void InitCoinParticleEffect(Transform colObj)
    {
        for (int i = 0; i < coinParticleList.Count; i++)
        {
            if (!coinParticleList[i].activeSelf)
            {
                coinParticleList[i].transform.position = colObj.position;
                coinParticleList[i].SetActive(true);
                break;
            }
        }
    }



    private void TurnOnShield()
    {
        for (int i = 0; i < laChanParticleList.Count; i++)
        {
            if (!laChanParticleList[i].activeSelf)
            {
                // The shield appears 2 units ahead and 1 up. The sound plays even if all four
                // pooled shields are busy.
                laChanParticleList[i].transform.position = transform.position + new Vector3(2f, 1f, 0);
                laChanParticleList[i].SetActive(true);
                break;
            }
        }
        SoundManager.soundManger.MakeHeroBatTuSound();
    }



    //BẮt DẦU: Kiểm tra chết và hồi sinh để Refresh Skill của hero
    public void RefreshAllSkills()
    {
		// Resets the icons and ends skill 1 or 3 as if its timer had run out, undoing its speed
		// bonus and unlocking skill presses.
		skill1.fillAmount = 0;
		skill2.fillAmount = 0;
		skill3.fillAmount = 0;
        if (skill1InUse)
        {
            // Stops whichever coroutine corountineCooldown last held, which was started for skill
            // 1 or 3.
            StopCoroutine(corountineCooldown);
            pressSkillAble = true;
            skill1InUse = false;
            anim.SetTrigger(hash.heroHoaNguoi);
            speed -= 2.5f;
			gameController.UpdateSpeedBG(speed, 0.05f, 0.15f,false);

        }
        if (skill3InUse)
        {
            StopCoroutine(corountineCooldown);
            pressSkillAble = true;
            speed -= 1;
            hieuUngBatTu.SetActive(false);
            angel.GetComponent<Angel>().Disappear();
            skill3InUse = false;
        }
    }
    //KẾT THÚC: Kiểm tra chết và hồi sinh để Refresh Skill của hero

    private void CheckManaForUsingSkills(float currentMana)
    {
        // A button is white when current mana covers its cost and gray otherwise. mana1Cost
        // belongs to the QuaiThu button.
        if (currentMana >= mana1Cost) { btnSkillQuaiThu.GetComponent<Image>().color = Color.white; }
        else { btnSkillQuaiThu.GetComponent<Image>().color = Color.gray; }

        if (currentMana >= mana2Cost) { btnSkillChemGio.GetComponent<Image>().color = Color.white; }
        else { btnSkillChemGio.GetComponent<Image>().color = Color.gray; }

        if (currentMana >= mana3Cost) { btnSkillBatTu.GetComponent<Image>().color = Color.white; }
        else { btnSkillBatTu.GetComponent<Image>().color = Color.gray; }
    }

	private void CheckForUnlockButtonSkill(){
		int levelSkill1 = ObscuredPrefs.GetInt("LevelSkillQuaiThu");
		// A negative saved level marks the skill as locked: its icon becomes spriteBlock and its
		// button is hidden.
		if (levelSkill1 >= 0) {
			// Duration is 3 plus the table entry. Level 0 gives 3 + 3 = 6 s, and level 5 gives 3 +
			// 10 = 13 s.
			skill1Duration = 3 + arrSkill12Duration[levelSkill1];
		} else {
			imgSkill [0].sprite = spriteBlock;
			btnSkillQuaiThu.SetActive (false);
		}

		int levelSkill2 = ObscuredPrefs.GetInt("LevelSkillChemGio");
		if (levelSkill2 >= 0) {
			skill2Duration = 3 + arrSkill12Duration[levelSkill2];

		} else {
			imgSkill [1].sprite = spriteBlock;
			btnSkillChemGio.SetActive (false);
		}

		int levelSkill3 = ObscuredPrefs.GetInt("LevelSkillBatTu");
		if (levelSkill3 >= 0) {
			// Skill 3 gains one second per level, so level 2 gives 7 s.
			skill3Duration = 5 + levelSkill3;
		} else {
			imgSkill [2].sprite = spriteBlock;
			btnSkillBatTu.SetActive (false);
		}

	}

	/// <summary>
	/// Only the AudioSource volume changes: 1 when sound is on, 0 when off.
	/// </summary>
	public void ChangeRunVolume(bool soundOn)
	{
		if (soundOn)
		{
			GetComponent<AudioSource>().volume = 1;
		}
		else
		{
			GetComponent<AudioSource>().volume = 0;
		}
	}



}
