/*
 * Plays the particle effect on each enable and hides the object after 0.8 seconds; public EnQueue
 * can hide it sooner.
 */
using UnityEngine;

public class EnemyBloodParticle : MonoBehaviour {
	private ParticleSystem particleSys;
	public GameController gameController;
	// Use this for initialization
	void Awake () {
		particleSys = GetComponent<ParticleSystem>();
	}

	void OnEnable () {
		particleSys.Play();
		Invoke ("EnQueue", 0.8f);
	}
	
	public void EnQueue () {
		gameObject.SetActive(false);	
	}
}
