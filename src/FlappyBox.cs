/*
 * A pooled box that appears just right of the camera and drifts toward a random point until the
 * player touches it or it leaves view.
 */
using UnityEngine;

public class FlappyBox : MonoBehaviour {
	public int kindBox;
	public int healthValue;
	public int manaValue;
	public int coinValue;
	
	[HideInInspector]
	public Transform trans;
	
	[SerializeField] private Transform cameraTrans;

	private Vector3 dest;
	public float speed;
	
	void Awake(){
		trans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		trans.position = Vector3.MoveTowards(trans.position,dest, speed*Time.deltaTime);
	}
	
	void OnEnable(){
		// Spawns 8 to 10 units right of the camera and -1 to 2 units above it, at z 2.
		trans.position = new Vector3(cameraTrans.position.x + Random.Range(8f,10f),
		cameraTrans.position.y + Random.Range(-1f,2f) ,2);
		// The destination is up to 10 units left or right and 0.5 to 1 unit higher.
		dest = trans.position + Vector3.right * Random.Range(-10f,10f) + Vector3.up*Random.Range(0.5f , 1f);
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.CompareTag(Tags.playerTag)){
			gameObject.SetActive(false);
		}
	}
	
	void OnBecameInvisible () {
		gameObject.SetActive(false);
	}
}
