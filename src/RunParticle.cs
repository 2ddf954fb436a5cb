/*
 * Plays the particle effect on each enable and deactivates the object one second later; public
 * EnQueue can deactivate it sooner.
 */
using UnityEngine;

public class RunParticle : MonoBehaviour {
	private ParticleSystem particleSys;
	public GameController gameController;
	// Use this for initialization
	void Awake () {
		particleSys = GetComponent<ParticleSystem>();
	}

	void OnEnable () {
		particleSys.Play();
		Invoke ("EnQueue", 1);
	}
	
	public void EnQueue () {
		gameObject.SetActive(false);	
	}
}
