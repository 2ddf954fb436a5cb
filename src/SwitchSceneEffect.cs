using UnityEngine;
using System.Collections;

/// <summary>
/// Closes the view after a boss dies: the run goes on in the next scene, or, at the story's end,
/// the end popup shows.
/// </summary>
public class SwitchSceneEffect : MonoBehaviour {

	public static SwitchSceneEffect switchSceneEffect;
	public GameController gameController;
	public float closeTime = 1f;
	private Animator anim;
	private int thuNho = Animator.StringToHash("ThuNho");

	void Awake(){
		switchSceneEffect = this;
		anim = GetComponent<Animator>();
	}

	// Invoked after boss 1 or 2 dies, and boss 3 outside story mode.
	void ThuNhoTrigger(){
		anim.SetTrigger(thuNho);
		StartCoroutine(NextScene());
	}

	IEnumerator NextScene(){
		yield return new WaitForSeconds(closeTime);
		gameController.lastScene = (gameController.lastScene + 1) % 3;
		gameController.SetStartScene(gameController.lastScene);
		gameController.SetActiveGround(true);
		gameController.stickHero.tamKhoa = false;
	}

	// Invoked after PhaDao.
	void CloseScene(){
		anim.SetTrigger(thuNho);
		StartCoroutine(ShowEndGame());
	}

	IEnumerator ShowEndGame(){
		yield return new WaitForSeconds(closeTime);
		gameController.ShowGOEndGame();
	}
}
