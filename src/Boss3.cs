/*
 * Runs a boss that rides with the camera and steps through states in Update. It flies in, drifts
 * between random idle points, and then either enters ATTACK1 or dives down for ATTACK2 before
 * pulling back. The isIdle and attack flags and the BossIdle coroutine make each attack start once
 * per cycle. The parameterless methods clear those flags and move the state on. Hit feeds the boss
 * bar and, at zero health, starts a death sequence that ends by spawning three bonus items.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Boss3 : MonoBehaviour {

	public GameObject dieEffect;
	public float health;
	
	[HideInInspector]
	public StickHero stickHero;
	
	public float flySpeed;			// toc do bay
	protected Vector3 idlePos;		// vi tri dung im
	
	protected Transform heroTrans;	// transform player
	protected Transform bossTrans;	// transform boss
	protected Transform cameraTrans;	// can giua de clampx, y lai
	
	private BossState bossState;	// trang thai boss
	
	public float appearSpeed;		// toc do boss xuat hien
	public float idleSpeed;			// toc do idle
	public float apsatSpeed;		// toc do boss tan cong bat mai
	public float gobackSpeed;		// toc do boss rut ve
	
	private Animator anim;			// animator
	[HideInInspector]
	public GameController gameController;		// controller
	[HideInInspector]
	public HashIDs hash;					// de dat bien
	// thoi gian giua cac don tan cong
	public int minAttack1;
	public int maxAttack1;
	private BoxCollider2D box2D;	// box2D
	
	// phan thuong
	public GameObject bonusItem;
	private VibrateCam vibrateCam;
	
	private bool getHeroPos;		// bien co cho boss tan cong
	private bool bossAttack1;		// bien co boss tan cong 1
	private bool bossAttack2;		// bien co boss tan cong 2
	private bool isIdle;			// bien co de boss idle

	private BomBoss3 bomBoss3Script;
	
	public GameObject bomDropPos;
	
	private bool beHit;
	
	void Awake () {
		bossTrans = transform;
		cameraTrans = Camera.main.transform;
		vibrateCam = cameraTrans.GetComponent<VibrateCam>();
		anim = GetComponent<Animator>();
		box2D = GetComponent<BoxCollider2D>();
	}
	
	// Use this for initialization
	void Start () {
		// A nonzero stored health is multiplied by 100, the same factor Hit divides by for the
		// bar, so 0.6 gives 60. The key is then cleared, so a later boss starts from 150 unless
		// something stores a new value.
		if(ObscuredPrefs.GetFloat("LastHealthBoss") != 0){
			health = ObscuredPrefs.GetFloat("LastHealthBoss") * 100;
		}else{
			health = 150;
		}
		ObscuredPrefs.SetFloat("LastHealthBoss", 0);
		// Parenting to the camera makes the boss scroll with the view. It starts 10 units to the
		// camera's right.
		transform.parent = Camera.main.transform;
		heroTrans = stickHero.gameObject.transform;
		bossTrans.position = cameraTrans.position + Vector3.right*10 + Vector3.forward*4;
		bossState = BossState.APPEAR;
	}
	
	// Update is called once per frame
	void Update () {
		switch(bossState)
		{
		case BossState.APPEAR:
			bossTrans.position = Vector3.MoveTowards(bossTrans.position, 
				new Vector3(cameraTrans.position.x, cameraTrans.position.y, 2),
				appearSpeed*Time.deltaTime);
			// The appearance ends once the boss is less than 4 units right of the camera. Idle
			// points are random offsets from the camera, with x from 1.5 to 4.2 and y from -1 to
			// 1.
			if(bossTrans.position.x < cameraTrans.position.x + 4)
			{
				anim.SetTrigger(hash.bossAppear);
				SoundManager.soundManger.MakeBossLaughSound(3);
				bossState = BossState.IDLE;
				idlePos = new Vector3(Random.Range(1.5f, 4.2f), Random.Range(-1f, 1f),4);
			}
			break;
		case BossState.IDLE:
			bossTrans.position = Vector3.MoveTowards(bossTrans.position, 
				cameraTrans.position + idlePos, idleSpeed*Time.deltaTime);
			if((bossTrans.position - cameraTrans.position - idlePos).magnitude < 0.1f)
				idlePos = new Vector3(Random.Range(1.5f, 4.2f), Random.Range(-1f, 1f),4);
			// isIdle allows one BossIdle per idle spell. Clearing bossAttack1 lets ATTACK1 fire
			// its trigger again later.
			if(!isIdle){
				bossAttack1 = false;
				isIdle = true;
				StartCoroutine(BossIdle());
			}
			break;
		case BossState.APSAT:
			if(!getHeroPos){
				isIdle = false;
				getHeroPos = true;
			}
			// Drops straight down toward y -0.3, keeping x. The check against -0.29 switches to
			// ATTACK2 just short of the target.
			bossTrans.position = Vector3.MoveTowards(bossTrans.position,
		 		new Vector3(bossTrans.position.x, -0.3f, 2f), apsatSpeed*Time.deltaTime);
			if(bossTrans.position.y < -0.29f)
				bossState = BossState.ATTACK2;
			break;
		case BossState.ATTACK1:
			if(!bossAttack1){
				bossAttack1 = true;
				if(!gameController.gameOver)
					anim.SetTrigger(hash.bossATK1);
			}
			break;
		case BossState.ATTACK2:
			isIdle = false;
			if(!bossAttack2){
				getHeroPos = false;
				bossAttack2 = true;
				anim.SetTrigger(hash.bossATK2);
			}
			break;
		case BossState.LUIVE:
			bossTrans.position = Vector3.MoveTowards(bossTrans.position, 
				new Vector3(cameraTrans.position.x + 4, cameraTrans.position.y, 2f), gobackSpeed*Time.deltaTime);
			// Climbs back to 4 units right of the camera. Clearing isIdle lets IDLE start a fresh
			// BossIdle.
			if(bossTrans.position.y > cameraTrans.position.y - 0.1f){
				isIdle = false;
				bossState = BossState.IDLE;
			}
			break;
		}
	}

	IEnumerator BossIdle(){
		if(gameController.gameOver)
			yield break;
		// The int overload of Random.Range excludes the maximum. With 1 and 3, rd is 1 or 2: a 1
		// waits 3 seconds and then dives, while a 2 goes to ATTACK1.
		int rd = Random.Range(minAttack1, maxAttack1);
		switch(rd){
		case 1:
			yield return new WaitForSeconds(3f);
			if(gameController.gameOver)
				yield break;
			bossState = BossState.APSAT;
			break;
		default:
			if(gameController.gameOver)
				yield break;
			// ATTACK1 is only chosen while the collider is enabled; otherwise BossIdle rolls again
			// at once.
			if(box2D.enabled)
				bossState = BossState.ATTACK1;
			else
				StartCoroutine(BossIdle());
			break;
		}
	}
	
	/// <summary>
	/// Releases the bomb that GenerateBoom prepared and forgets it, so it is not dropped twice.
	/// </summary>
	void BossAttack1(){
		// GenerateBoom may have found no free bomb; then nothing is dropped.
		if(bomBoss3Script)
			bomBoss3Script.Drop();
		bomBoss3Script = null;
	}
	
	/// <summary>
	/// Uses the first inactive bomb in the controller's pool. If every bomb is active,
	/// bomBoss3Script stays null, and the state still returns to IDLE.
	/// </summary>
	void GenerateBoom(){
		isIdle = false;
		for(int i = 0; i < gameController.danBoss3List.Count; i++){
			if(!gameController.danBoss3List[i].activeSelf){
				GameObject bomb = gameController.danBoss3List[i];
				bomb.SetActive(true);
				bomBoss3Script = bomb.GetComponent<BomBoss3>();
				bomBoss3Script.boss3Trans = transform;
				bomBoss3Script.Generating(bomDropPos);
				break;
			}
		}
		bossState = BossState.IDLE;
	}
	
	void StartShooting(){
	}
	
	/// <summary>
	/// Ending the second attack clears its flag, so the next ATTACK2 triggers again, and sends the
	/// boss back up via LUIVE.
	/// </summary>
	void StopShooting(){
		bossAttack2 = false;
		bossState = BossState.LUIVE;
	}
	
	public void Hit(int damage){
		// beHit ignores further hits until BeHitAble clears it. For example, with health 60,
		// damage 40 leaves 20 and the bar gets 0.2. Damage 80 clamps health to 0 and starts the
		// death sequence.
		if(beHit)
			return;
		health -= damage;
		if(health > 0)
			anim.SetTrigger(hash.bossHit);
		else{
			health = 0;
			BossDie();
		}
		beHit = true;
		StartCoroutine(gameController.ModifyBossBar(health/100));
	}
	
	void BeHitAble(){
		beHit = false;
	}
	
	/// <summary>
	/// BossIdle picks ATTACK1 only while this collider is on.
	/// </summary>
	void EnableCollider(){
		GetComponent<BoxCollider2D>().enabled = true;
		gameController.genarateAble = true;
	}
	
	void BossDie(){
		ObscuredPrefs.SetFloat("LastHealthBoss", 0);
		GetComponent<BoxCollider2D>().enabled = false;
		anim.SetTrigger(hash.bossDie1);
		SoundManager.soundManger.MakeBossDieSound(3);
		gameController.SetActiveGround(false);
		StartCoroutine(InitDieEffect());
		if(!ObscuredPrefs.GetBool("StoryMode")){
			SwitchSceneEffect.switchSceneEffect.Invoke("ThuNhoTrigger", 4);
		}
		
		// Disabling the component stops Update. Coroutines keep running because the object stays
		// active, so InitDieEffect still completes.
		this.enabled = false;
	}
	
	IEnumerator InitDieEffect(){
		yield return new WaitForSeconds(2);
		Instantiate(dieEffect, transform.position + Vector3.up, Quaternion.identity);
		anim.SetTrigger(hash.bossDie2);
		gameController.bossBar.SetTrigger(hash.enemyBarDisappear);
		// Adds one to a stored tally of this boss's kills, then spawns items carrying a coin bonus
		// of 300.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("KillBoss3In1Game", ObscuredPrefs.GetInt("KillBoss3In1Game") + 1);
		SinhVatPhamThuong(300);
	}
	
	void DestroyWhenDie(){
		// Resets the controller's boss fields before destroying the boss. In story mode, PhaDao
		// runs first.
		gameController.killsLastScene = 0;
		stickHero.tamKhoa = true;
		gameController.hasBoss = false;
		gameController.reachValue = 0f;
		if(ObscuredPrefs.GetBool("StoryMode")){
			gameController.PhaDao();
		}
		Destroy(gameObject);
	}
	
	// function for animation
	void RaiseEvilHands()
	{
		vibrateCam.Vibrate();
	}
	
	void SinhVatPhamThuong(int bonusValue){
		// Item i gets kind i, placed at offsets (-1,-0.5), (0,0.5) and (1,1.5) from the boss. The
		// references are set before SetKindItem.
		for(int i = 0; i < 3; i++){
			GameObject item = Instantiate(bonusItem, bossTrans.position + new Vector3(i - 1, i - 0.5f, 0), Quaternion.identity) as GameObject;
			BonusBossItem bbs = item.GetComponent<BonusBossItem>();
			bbs.stickHero = this.stickHero;
			bbs.gameController = this.gameController;
			bbs.SetKindItem(i, bonusValue);
		}
	}
}
