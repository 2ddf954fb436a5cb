using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera up and down for a moment, then puts it back.
/// </summary>
public class VibrateCam : MonoBehaviour {

	public float duration = 0.5f;
	public float amount = 0.1f;
	private bool vibrating;

	public void Vibrate(){
		if(!vibrating)
			StartCoroutine(Shake());
	}

	IEnumerator Shake(){
		vibrating = true;
		float y = transform.position.y;
		float direction = 1;
		for(float t = 0; t < duration; t += Time.deltaTime){
			transform.position = new Vector3(transform.position.x, y + direction * amount, transform.position.z);
			direction = -direction;
			yield return null;
		}
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
		vibrating = false;
	}
}
