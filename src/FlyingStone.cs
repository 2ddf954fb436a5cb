using UnityEngine;

/// <summary>
/// A pooled stone platform over the ground; enemies may stand on its spots.
/// </summary>
public class FlyingStone : MonoBehaviour {

	[HideInInspector]
	public GameController gameController;
	[HideInInspector]
	public Transform heroTrans;
	public Transform[] spots;
	public SpriteRenderer spriteRenderer;

	public void SwitchSceneSprite(int scene){
		spriteRenderer.sprite = Resources.Load<Sprite>("Stone " + (scene + 1));
	}

	/// <summary>
	/// Puts up to one enemy on each spot, chosen by the same rates as the ground's; a used-up pool
	/// gives no enemy for that spot.
	/// </summary>
	public void ActiveEnemiesNew(int enemiesCount){
		for(int i = 0; i < enemiesCount && i < spots.Length; i++){
			GameObject enemy = gameController.ChooseEnemyKind();
			if(enemy == null)
				continue;
			enemy.transform.position = spots[i].position;
			enemy.SetActive(true);
		}
	}

	void OnBecameInvisible(){
		gameObject.SetActive(false);
	}
}
