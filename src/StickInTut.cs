using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The tutorial's hero: runs while the background scrolls past, meets the angel that grants the
/// immortality skill, and once the angel has flown off the game scene loads.
/// </summary>
public class StickInTut : MonoBehaviour {

	public AngelInTut angel;
	public HashIDs hash;
	public float angelDelay = 2f;
	public float hoverTime = 3f;
	public float flyOffTime = 1.5f;
	private Animator anim;

	void Awake(){
		anim = GetComponent<Animator>();
	}

	IEnumerator Start(){
		anim.SetBool(hash.heroRun, true);
		yield return new WaitForSeconds(angelDelay);
		angel.gameObject.SetActive(true);
		while(angel.angelState != AngelInTutState.IDLE)
			yield return null;
		if(ObscuredPrefs.GetInt("LevelSkillBatTu") == -1)
			ObscuredPrefs.SetInt("LevelSkillBatTu", 0);
		yield return new WaitForSeconds(hoverTime);
		angel.Disappear();
		yield return new WaitForSeconds(flyOffTime);
		Application.LoadLevelAsync(1);
	}
}
