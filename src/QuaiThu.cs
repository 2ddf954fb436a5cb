using UnityEngine;

/// <summary>
/// The beast form's hit box: each Huc switches its collider on for a moment.
/// </summary>
public class QuaiThu : MonoBehaviour {

	public float hucTime = 0.3f;
	private BoxCollider2D box2D;

	void Awake(){
		box2D = GetComponent<BoxCollider2D>();
	}

	public void Huc(){
		box2D.enabled = true;
		Invoke("EndHuc", hucTime);
	}

	void EndHuc(){
		box2D.enabled = false;
	}
}
