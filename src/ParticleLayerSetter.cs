/*
 * Puts the particle renderer on the "Particle" sorting layer and, when disable is set, hides the
 * object 1.5 seconds after each enable.
 */
using UnityEngine;

public class ParticleLayerSetter : MonoBehaviour {
	public bool disable;
	void Start(){
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Particle";
	}
	void OnEnable(){
		if(disable){
			Invoke ("DisActiveParticle", 1.5f);
		}
	}
	
	void DisActiveParticle(){
		gameObject.SetActive(false);
	}
}
