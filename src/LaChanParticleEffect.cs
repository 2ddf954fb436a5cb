using UnityEngine;

public class LaChanParticleEffect : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		// Runs on every enable, so each reuse hides itself after two seconds.
		Invoke ("EnQueue", 2);
	}
	
	void EnQueue () {
		gameObject.SetActive(false);	
	}
}
