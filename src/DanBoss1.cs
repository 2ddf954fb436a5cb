/*
 * A pooled bullet that, on each activation, aims past the hero and then moves at a constant speed
 * until it touches any trigger or leaves view.
 */
using UnityEngine;

public class DanBoss1 : MonoBehaviour {

	public float speed;
	
	[HideInInspector]
	public Transform heroTrans;
	
	private Transform trans;
	private Vector3 heroPos;
	
	[HideInInspector]
	public GameController gameController;
	
	void Awake () {
		trans = transform;
		heroTrans = GameObject.Find("Stick Hero").transform;
	}
	
	// Update is called once per frame
	void Update () {
		trans.position = Vector3.MoveTowards(trans.position, heroPos, speed*Time.deltaTime);
	}
	
	void OnBecameInvisible(){
		gameObject.SetActive(false);
	}
	
	void OnEnable(){
		// The aim point is the hero plus (2,1). Adding the bullet-to-point gap again pushes the
		// target as far beyond it. For example, a bullet at (10,3) aiming at (4,1) heads for
		// (-2,-1), with z raised by 2.
		heroPos = heroTrans.position + Vector3.right*2 + Vector3.up;
		heroPos += new Vector3(heroPos.x - trans.position.x, heroPos.y - trans.position.y, 2);
		Vector3 dir = trans.position - heroPos;
		Quaternion rotation = Quaternion.LookRotation(dir);
		trans.rotation = rotation;
		// Keeps only a z rotation, taken from the look rotation's x angle, so the 2D sprite points
		// along its path.
		trans.eulerAngles = new Vector3(0,0, - trans.eulerAngles.x);
	}
	
	void OnTriggerEnter2D(Collider2D col){
		gameObject.SetActive(false);
	}
	
	public void Enqueue(){
		gameObject.SetActive(false);
	}
}
