using UnityEngine;
using System.Collections;

/// <summary>
/// Scrolls its renderer's texture sideways; scrollBGScript[0] is the back, [1] the bottom.
/// </summary>
public class ScrollBackground : MonoBehaviour {

	public float speed;
	private Material material;

	void Awake(){
		material = GetComponent<Renderer>().material;
	}

	void Update(){
		Vector2 offset = material.mainTextureOffset;
		offset.x += speed * Time.deltaTime;
		material.mainTextureOffset = offset;
	}

	// Brings the speed to 0 in eight equal steps, 0.2 s apart.
	public IEnumerator SlowDown(){
		float deltaSpeed = speed / 8;
		for(int i = 0; i < 8; i++){
			speed -= deltaSpeed;
			yield return new WaitForSeconds(0.2f);
		}
		speed = 0;
	}
}
