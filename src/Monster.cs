/*
 * Drives a pooled enemy. Each activation resets its flags and may make it a red variant. Attack
 * and Hit act once per activation, Hit disabling the collider and counting a kill. FireArrow takes
 * an arrow from the controller's pool.
 */
using UnityEngine;

public class Monster : MonoBehaviour {

	private Animator anim;
	public int damage;
	
	private BoxCollider2D box2D;
	private bool hit;
	
	public int enemyKind;			// enemyKind < 4 --> monster anh sang
	public Transform arrowPos;
	private bool attack;
	public GameObject weapon;
	
	private EnemySkills enemySkills;
	
	[HideInInspector]
	public GameController gameController;
	[HideInInspector]
	public HashIDs hash;
	
	private bool isRed;
	
	void Awake(){
		anim = GetComponent<Animator>();
		box2D = GetComponent<BoxCollider2D>();
		// Only kinds below 4 have an EnemySkills weapon; for other kinds enemySkills stays null.
		if(enemyKind < 4)
			enemySkills = weapon.GetComponent<EnemySkills>();
		
		gameController = GameObject.FindGameObjectWithTag(Tags.gcTag).GetComponent<GameController>();
		hash = gameController.GetComponent<HashIDs>();
		
	}
	
	public void Attack(){
		if(attack)
			return;
		if(!isRed)
			anim.SetTrigger(hash.monsterATK);
		else
			anim.SetTrigger(hash.monsterRedATK);
		attack = true;
	}
	
	public void Hit(int hitCase){
		// Later hits do nothing until the next OnEnable. A hitCase outside 1 to 3 still counts the
		// kill but sets no death trigger.
		if(hit)
			return;
		box2D.enabled = false;
		gameController.KilledLastGame ++;
		switch(hitCase){
		case 1:
			anim.SetTrigger(hash.monsterDie1);
			break;
		case 2:
			anim.SetTrigger(hash.monsterDie2);
			break;
		case 3:
			anim.SetTrigger(hash.monsterDie3);
			break;
		}
		hit = true;
		
		SoundManager.soundManger.MakeEnemyHitSound();
	}
	
	void OnEnable(){
		hit = false;
		attack = false;
		isRed = false;
		if(enemySkills)
			enemySkills.damage = damage;
		anim.SetTrigger(hash.monsterIdle);
		if(enemyKind < 4){
			// The roll is 1 to 100, so a redChance of 25 makes 25% of these monsters red. A red
			// monster's weapon damage is overridden with -100.
			int diceRoll = Random.Range(1, 101);
			if(diceRoll <= gameController.redChance){
				isRed = true;
				anim.SetTrigger(hash.monsterRedIdle);
				enemySkills.damage = -100;
			}
		}
		box2D.enabled = true;
	}
	
	public void InsertIntoQueue(){
		gameObject.SetActive(false);
	}
	
	public void FireArrow(){
		// Uses the first inactive arrow. If every arrow is active, none fires, but the sound still
		// plays.
		for(int i = 0; i < gameController.arrowPool.Count; i++){
			if(!gameController.arrowPool[i].activeSelf)
			{
				gameController.arrowPool[i].transform.position = arrowPos.position;
				gameController.arrowPool[i].SetActive(true);
				break;
			}		
		}
		SoundManager.soundManger.MakeEnemyHitSound();
	}
	
	void MakeAttackSound(){
		SoundManager.soundManger.MakeEnemyAttackSound();
	}
	
	void OnBecameInvisible() {
		gameObject.SetActive(false);
	}
}
