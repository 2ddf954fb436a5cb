/*
 * A pickup dropped by a boss. SetKindItem chooses its sprite and its coin amount from an index.
 * When the player touches it, it restores health or mana or grants coins, then destroys itself.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D), typeof(SpriteRenderer))]
public class BonusBossItem : MonoBehaviour {
	public int itemID;
	public Sprite[] sprite;
	
	private SpriteRenderer spriteRenderer;
	[HideInInspector]
	public StickHero stickHero;
	[HideInInspector]
	public GameController gameController;
	
	private int coinBonus;
	
	void Awake(){
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	/// <summary>
	/// itemID indexes the sprite array, so it must lie within it. coinBonus is only used by kind 2.
	/// </summary>
	public void SetKindItem(int itemID, int coinBonus){
		this.itemID = itemID;
		spriteRenderer.sprite = sprite[itemID];
		this.coinBonus = coinBonus;
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.CompareTag(Tags.playerTag)){
			// The kinds are 0 for health, 1 for mana and 2 for coins. Any other itemID gives
			// nothing but is still destroyed.
			switch(itemID){
			case 0:
				stickHero.ChangeHealthValue(100);
				break;
			case 1:
				stickHero.ChangeManaValue(100);
				break;
			case 2:
				gameController.TakeACoin(coinBonus);
				break;
			}
			Destroy(gameObject);
		}
	}
}
