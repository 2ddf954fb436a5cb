/*
 * A pooled group of coins. Every 10 seconds it checks whether the pack is more than 8 units left
 * of the camera. Once it is, ReFreshPack reactivates every coin and hides the pack for reuse.
 */
using UnityEngine;
using System.Collections;

public class PackCoin : MonoBehaviour {

	public GameObject[] coinInPack;
	
	[HideInInspector]
	public bool inUse;
	
	[HideInInspector]
	public GameController gameController;
	
	private Transform trans;
	private Transform cameraTrans;
	
	void Awake(){
		trans = transform;
		cameraTrans = Camera.main.transform;
	}
	
	void OnEnable(){
		// Unity stops coroutines when the object is deactivated, so each activation restarts the
		// check.
		StartCoroutine(CheckForOutOfScreen());
	}
	
	IEnumerator CheckForOutOfScreen(){
		while(true){
			yield return new WaitForSeconds(10);
			if(trans.position.x < cameraTrans.position.x - 8){
				 ReFreshPack();
				 break;
			}
		}
	}
	
	public void ReFreshPack(){
		for(int i = 0; i < coinInPack.Length; i ++){
			coinInPack[i].SetActive(true);
		}
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides the pack without reactivating its coins, unlike ReFreshPack.
	/// </summary>
	public void Enqueue(){
		gameObject.SetActive(false);
	}
	
}
