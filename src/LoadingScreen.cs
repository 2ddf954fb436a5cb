/*
 * Drives the menu's story panel and play button; pressing play shows a loading panel and moves a
 * progress bar while a scene loads asynchronously.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {

    public GameObject loadingPanel;
	[SerializeField] private RectTransform rectTranProgressBar;

	private int loadProgress;

	public GameObject panelStory;

	void Start(){
		loadingPanel.SetActive(false);
	}

	public void ShowStory(){
		
		GetComponent<AudioSource>().Stop();
		SoundManager.soundManger.MakeClickButtonSound();
		GetComponent<MainMenu>().finger.SetActive(false);
		panelStory.SetActive(true);
		// The story panel's audio source is enabled only when the stored "MusicOn" flag is true.
		panelStory.GetComponent<AudioSource>().enabled = ObscuredPrefs.GetBool("MusicOn");
    }

    public void PlayGame()
    {
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Button", "Click", "Play Button Menu");

		SoundManager.soundManger.MakeClickButtonSound();

		StartCoroutine(DisplayLoadingScreen());
	}

	IEnumerator DisplayLoadingScreen()
    {
		loadingPanel.SetActive(true);

		Vector3 anchoredPos = rectTranProgressBar.anchoredPosition3D;
		rectTranProgressBar.anchoredPosition3D = new Vector3(-520f, anchoredPos.y, anchoredPos.z);

		AsyncOperation async = null;

		// Scene 1 is loaded when the stored "LevelSkillBatTu" value is zero or more, otherwise
		// scene 2.
		if(ObscuredPrefs.GetInt("LevelSkillBatTu") > -1){
			async = Application.LoadLevelAsync(1);
		} else {
			async = Application.LoadLevelAsync(2);
		}

		while(!async.isDone)
        {
			loadProgress = (int)(async.progress * 100);

			// The bar slides 5.2 units per percent from -520, so progress 0.5 gives 50 and x =
			// -260, while 100 percent reaches x = 0.
			rectTranProgressBar.anchoredPosition3D = new Vector3(-520f + 5.2f*loadProgress, anchoredPos.y, anchoredPos.z);

			// Any overshoot past zero snaps the whole position to the zero vector, also resetting
			// y and z.
			if (rectTranProgressBar.anchoredPosition3D.x > 0) {
				rectTranProgressBar.anchoredPosition3D = Vector3.zero;
			}

			yield return new WaitForSeconds(0.05f);
		}
    }
}
