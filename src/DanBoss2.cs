/*
 * A pooled bullet that aims well past the hero and travels there. It owns a single boom effect,
 * shown where the bullet hits a trigger.
 */
using UnityEngine;

public class DanBoss2 : MonoBehaviour {

	public float speed;
	
	[HideInInspector]
	public Transform heroTrans;
	
	public GameObject boomEffect;
	
	private GameObject initedEffect;
	
	private Transform trans;
	private Vector3 heroPos;
	
	public GameController gameController;
	
	void Awake () {
		trans = GetComponent<Transform>();
		heroTrans = GameObject.Find("Stick Hero").transform;
	}
	
	void Start(){
		if(boomEffect){
			// Made once per bullet and reused on every hit, instead of spawning a new effect each
			// time.
			initedEffect = Instantiate(boomEffect);
			initedEffect.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		trans.position = Vector3.MoveTowards(trans.position, heroPos, speed * Time.deltaTime);
	}
	
	void OnEnable(){
		heroPos = heroTrans.position + Vector3.right*3 + Vector3.up;
		// The gap is doubled, so the target lies twice as far beyond the aim point. For example, a
		// bullet at (10,3) aiming at (4,1) heads for (-8,-3), with z raised by 4.
		heroPos += new Vector3(heroPos.x - trans.position.x, heroPos.y - trans.position.y, 2)*2;
		LookDest(heroPos);
		
		// On first activation, OnEnable runs before Start, so initedEffect is still null; the
		// check covers that case.
		if(initedEffect){
			initedEffect.SetActive(false);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		initedEffect.transform.position = trans.position;
		initedEffect.SetActive(true);
		gameObject.SetActive(false);
	}
	
	void OnBecameInvisible(){
		gameObject.SetActive(false);
	}
	
	void LookDest(Vector3 dest){
		Vector3 dir = dest - trans.position;
		Quaternion rotation = Quaternion.LookRotation( - dir);
		trans.rotation = rotation;
	}
	
	public void Enqueue(){
		gameObject.SetActive(false);
	}
}
