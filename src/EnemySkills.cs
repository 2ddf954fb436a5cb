/*
 * Applies damage to the hero once per activation. Boss weapons re-arm after one second and laugh.
 * A parry by a hero attack disarms the weapon and plays the parent's miss animation.
 */
using UnityEngine;

public class EnemySkills : MonoBehaviour {

	private StickHero stickHero;
	public int damage;
	
	private bool hit;
	public bool isBoss;
	public int bossNumber;
	
	void Awake(){
		stickHero = GameObject.Find("Stick Hero").GetComponent<StickHero>();
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(hit)
			return;
		if(col.CompareTag(Tags.playerTag)){
			stickHero.ChangeHealthValue(damage);
			hit = true;
			if(isBoss){
				// Clearing hit after one second lets a boss weapon strike again during the same
				// activation.
				Invoke("EnableHit", 1);
				SoundManager.soundManger.MakeBossLaughSound(bossNumber);
			}
		}else if(col.tag == Tags.heroAttack){
			hit = true;
			Animator animator = GetComponentInParent<Animator>();
			if(animator)
				animator.SetTrigger(HashIDs.monsterAtkMiss);
		}
	}
	
	void OnEnable(){
		hit = false;
	}
	
	void EnableHit(){
		hit = false;
	}
}
