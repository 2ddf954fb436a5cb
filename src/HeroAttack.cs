using UnityEngine;

/// <summary>
/// The hit box of the hero's blade, of the beast's ram and of the wind slashes. A slash with a
/// speed above 0 flies forward and hides once it leaves the view.
/// </summary>
public class HeroAttack : MonoBehaviour {

	public StickHero stickHero;
	public int damage = 10;
	public float speed;
	private bool hitSomething;

	void Update(){
		if(speed > 0)
			transform.position += Vector3.right * speed * Time.deltaTime;
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.CompareTag(Tags.enemyTag)){
			col.GetComponent<Monster>().Hit(Random.Range(1, 4));
			stickHero.multiKill++;
			stickHero.MultiHitCounter(1);
			hitSomething = true;
		}else if(col.CompareTag(Tags.boss12)){
			col.GetComponent<Boss12>().Hit(damage);
			hitSomething = true;
		}else if(col.CompareTag(Tags.boss3)){
			col.GetComponent<Boss3>().Hit(damage);
			hitSomething = true;
		}
	}

	// A swing ends when its object is switched off.
	void OnDisable(){
		stickHero.ShowMultiKillText();
		if(!hitSomething)
			stickHero.MultiHitCounter(0);
		hitSomething = false;
	}

	void OnBecameInvisible(){
		if(speed > 0)
			gameObject.SetActive(false);
	}
}
