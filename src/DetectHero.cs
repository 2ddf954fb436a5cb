/*
 * Any trigger entering this collider starts the parent Monster's attack.
 */
using UnityEngine;

public class DetectHero : MonoBehaviour {
	private Monster monster;
	
	void Awake(){
		monster = GetComponentInParent<Monster>();
	}
	
	void OnTriggerEnter2D(){
		monster.Attack();
	}
}
