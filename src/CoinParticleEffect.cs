/*
 * Hides the effect 1.5 seconds after each activation, so it can be reused.
 */
using UnityEngine;

public class CoinParticleEffect : MonoBehaviour {

	void OnEnable () {
		Invoke("EnQueue", 1.5f);
	}
	
	void EnQueue(){
		gameObject.SetActive(false);
	}
}
