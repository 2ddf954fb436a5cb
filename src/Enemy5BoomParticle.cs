/*
 * Plays the attached particle effect each time the object is enabled, then deactivates the object
 * one second later.
 */
using UnityEngine;

public class Enemy5BoomParticle : MonoBehaviour {
	private ParticleSystem particleSys;

	// Use this for initialization
	void Awake () {
		particleSys = GetComponent<ParticleSystem>();
	}

	void Start () {
		gameObject.SetActive(false);
	}

	void OnEnable(){
		particleSys.Play();
		Invoke ("EnQueue", 1);
	}
	
	void EnQueue () {
		gameObject.SetActive(false);	
	}
}
