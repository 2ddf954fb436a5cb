/*
 * Drives a popup canvas that moves between the save-me, game-over, shop, power-ups and settings
 * panels, plus pause and resume during play. Button handlers write a panel name into content and
 * fire an Animator trigger; ShowNextContent then reads content to pick the next panel's trigger,
 * and CheckClose hides the popup when content is "Close". Coin totals and the music, sound and
 * mode settings live in ObscuredPrefs, so every display and toggle here reads from and writes to
 * those keys. Number count-ups use iTween.ValueTo, which calls a named method on this GameObject
 * with each new value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class PopUp : MonoBehaviour {

    public bool isMenu;
    public GameObject gameoverPanel;
    public GameObject pausePanel;
    public GameObject pauseBtn;
	public GameController gameController;
    [SerializeField] private StickHero stickHero;
    [SerializeField] private AudioSource audioQuaiThu, audioHero, audioGameplay;
    /// <summary>
    /// ShowNextContent and CheckClose compare against the exact strings written here: "SaveMe",
    /// "Gameover", "MoreCoin", "PowerUps", "Setting" and "Close".
    /// </summary>
    [HideInInspector]
	/// <summary>
	/// Save me, gameover, shop, settings, pause, pause panel
	/// </summary>
	public string content;
    public Queue<int> upgradeCostQueue = new Queue<int>(4);
    public GameObject saveMePanel;

	private Animator anim;
	public Text totalCoinText;
	public Text totalCoinTextInShop;
	public Text totalCoinGOText;
	public Text killedText, coinEarnedText; 

	public Text runText;

	//settings panel
	[SerializeField] private RectTransform rectTranSound, rectTranMusic, rectTranMode;

	public HashIDs hash;
	/// <summary>
	/// Animator trigger IDs, filled once in Awake so that SetTrigger takes an int instead of
	/// hashing a string on every call.
	/// </summary>
	public int toShop, toSaveMe, toGameOver, toPowerUps, toSettings, openPopUps, closePopUps, closeSaveMe;
    [SerializeField]
	private Transform btnPowerUpsInGO, btnPowerUpsInCashShop;
    [SerializeField]
	private GameObject chamThan;
	//Power Up
    [SerializeField]
	private PowerUpsItem[] powerUpsItemScript;

	/// <summary>
	/// Caches the Animator and the trigger hashes. Every method that calls anim.SetTrigger depends
	/// on this having run first.
	/// </summary>
	private void Awake(){
        InAppPurcharse.init();
		anim = GetComponent<Animator>();
		toShop = Animator.StringToHash ("ToShop");
		toSaveMe = Animator.StringToHash ("ToSaveMe");
		toGameOver = Animator.StringToHash ("ToGameOver");
		toPowerUps = Animator.StringToHash ("ToPowerUps");
		toSettings = Animator.StringToHash ("ToSettings");
		openPopUps = Animator.StringToHash ("OpenPopUp");
		closePopUps = Animator.StringToHash ("ClosePopUp");
		closeSaveMe = Animator.StringToHash ("CloseSaveMe");
	}

	public void ShowGameOverPanel(){
		
		pauseBtn.SetActive (false);
		if (gameoverPanel) {
			gameoverPanel.SetActive (true);
		}
	}

	/// <summary>
	/// Sends a "Button/Click/Pause" analytics event, then freezes the game and shows the pause
	/// panel over the popup canvas.
	/// </summary>
	public void PauseGame(){ 
        string lable = "Button";
        string action = "Click";
        string label = "Pause";
        AndroidGoogleAnalytics.Instance.SendEvent (
            lable,      // Event category (required)
            action,     // Event action (required)
            label      // Event label
        );
        SoundManager.soundManger.MakeClickButtonSound ();
		gameController.canvasPopUp.SetActive(true);
		// A timeScale of 0 stops scaled time, including any WaitForSeconds in coroutines, until
		// ResumeGame sets it back to 1.
		Time.timeScale = 0;
		// Moves the music and sound toggles in the pause panel to match the stored prefs before
		// the panel appears.
		UpdateButtonPos ();
		pauseBtn.SetActive (false);
		pausePanel.SetActive (true);
		if (audioHero.isPlaying) {
			audioHero.Pause ();
		}
		if (audioQuaiThu.isPlaying) {
			audioQuaiThu.Pause ();
		}

		// The gameplay track is muted by volume rather than paused, and ResumeGame restores it by
		// setting the volume to 1.
		audioGameplay.volume = 0;
	}

	/// <summary>
	/// Undoes PauseGame in reverse order: restores the buttons and panel, hides the canvas,
	/// restarts time and brings back the audio.
	/// </summary>
	public void ResumeGame(){
        string lable = "Button";
        string action = "Click";
        string label = "Resume Game";
        AndroidGoogleAnalytics.Instance.SendEvent (
            lable,      // Event category (required)
            action,     // Event action (required)
            label      // Event label
        );
        SoundManager.soundManger.MakeClickButtonSound ();
		if (pauseBtn) {
			pauseBtn.SetActive (true);
		}

		if (pausePanel) {
			pausePanel.SetActive (false);
		}
		gameController.canvasPopUp.SetActive(false);
		Time.timeScale = 1;
		// y cho nhac choi lai, truoef do pause cho nhac off.
		audioHero.UnPause ();
		audioQuaiThu.UnPause ();
		audioGameplay.volume = 1;
	}

	/// <summary>
	/// Hides the upgrade marker and removes the banner before handing control to GameController, so
	/// neither carries over into the new round.
	/// </summary>
	public void ReplayGame(){
		SoundManager.soundManger.MakeClickButtonSound ();
		chamThan.SetActive (false);
		gameController.DestroyBanner ();
		gameController.Replay ();
	}

	public void MainMenu(){
		SoundManager.soundManger.MakeClickButtonSound ();
		gameController.DestroyBanner ();
		chamThan.SetActive (false);
		gameController.MainMenu ();
	}

	/// <summary>
	/// Picks the next panel from content. Any value with no case, such as "Close", fires no
	/// trigger. The "Gameover" case also requests ads, the banner and the rate popup before it
	/// fires its trigger.
	/// </summary>
	public void ShowNextContent(){
		switch(this.content){
		case "SaveMe":
			anim.SetTrigger (toSaveMe);
            break;
		case "Gameover":
                gameController.ShowAds();
                gameController.ShowBanner();
                anim.SetTrigger (toGameOver);
                gameController.ShowRatePopUp();
                break;
		case "MoreCoin":
			anim.SetTrigger (toShop);
            break;
		case "PowerUps":
                UpdateShowedInfo();
                anim.SetTrigger (toPowerUps);
                break;
		case "Setting":
			anim.SetTrigger (toSettings);
                break;
		}
	}

	public void OpenPopUp(){

		anim.SetTrigger (openPopUps);
	}

	/// <summary>
	/// Sets content to "PowerUps" and fires the close trigger, so the following ShowNextContent
	/// refreshes the coin text and opens the power-ups panel.
	/// </summary>
	public void ShowPowerUpsPanel(){
        string lable = "Button";
        string action = "Click";
        string label = "PowerUp";
        AndroidGoogleAnalytics.Instance.SendEvent (
            lable,      // Event category (required)
            action,     // Event action (required)
            label      // Event label
        );
        SoundManager.soundManger.MakeClickButtonSound ();
        //Empty -> just for change the value of content.
        content = "PowerUps";
        anim.SetTrigger(closePopUps);
        chamThan.SetActive (false);
	}

	/// <summary>
	/// Sets the popup to go to game over and resets the stored boss health and save time to 0.
	/// </summary>
	private void ToGameover(){
		content = "Gameover";
        ObscuredPrefs.SetFloat ("LastHealthBoss", 0);
        ObscuredPrefs.SetInt ("SaveTime", 0);
	}

	/// <summary>
	/// Refreshes the coin texts and the upgrade marker before the close animation, so the shop
	/// opens with current values.
	/// </summary>
	public void ToMoreCoin(){
		SoundManager.soundManger.MakeClickButtonSound ();
		content = "MoreCoin";
		UpdateShowedInfo ();
        CheckForUpgradeSkill();
		anim.SetTrigger (closePopUps);
	}

	/// <summary>
	/// Reads "TotalCoin" and writes it to both the popup and shop coin labels.
	/// </summary>
	public void UpdateShowedInfo(){
		totalCoinText.text = ObscuredPrefs.GetInt ("TotalCoin").ToString ();
		totalCoinTextInShop.text = ObscuredPrefs.GetInt ("TotalCoin").ToString ();
	}

	public void BackToGOPanel(){
		content = "Gameover";
		anim.SetTrigger (closePopUps);
	}
	/// <summary>
	/// remove ads
	/// 3000 coin
	/// 7000 coin
	/// 15000 coin
	/// 25000 coin
	/// 45000 coin
	/// </summary>
	public void PurcharseItem (string itemName){
		// Plays the click sound, logs an analytics event and starts the store purchase that
		// matches itemName. An itemName with no case only plays the sound and re-runs the upgrade
		// check. Coins are not added here; Update starts the count-up once
		// InAppPurcharse.purcharsedCoin is set.
		SoundManager.soundManger.MakeClickButtonSound ();
		switch (itemName) {
		case "Ads":
            string lable = "Button";
            string action = "Click";
            string label = "Remove Ads";
            AndroidGoogleAnalytics.Instance.SendEvent (
                lable,      // Event category (required)
                action,     // Event action (required)
                label      // Event label
            );
            // If the "RemoveAds" pref is already true, a native message is shown and no purchase
            // is started.
            if (ObscuredPrefs.GetBool ("RemoveAds")) {
				AndroidMessage.Create ("Purcharse Response", "You have purchased");
			} else {
                // The banner belongs to GameController, so it is only destroyed inside a game
                // scene where a controller is assigned.
                if (!isMenu && gameController != null) {
                    gameController.DestroyBanner();
                }

				InAppPurcharse.purchase("com.pelvetro.stick.stickman.stickmanrevenge.removeads");
			}
			break;
		case "3000":
                lable = "Button";
                action = "Click";
                label = "Buy 3000 Coin";
                AndroidGoogleAnalytics.Instance.SendEvent (
                    lable,      // Event category (required)
                    action,     // Event action (required)
                    label      // Event label
                );
				InAppPurcharse.purchase ("com.pelvetro.stick.stickman.stickmanrevenge.3000coins");
			break;
		case "7000":
            lable = "Button";
            action = "Click";
            label = "Buy 7000 Coin";
            AndroidGoogleAnalytics.Instance.SendEvent (
                lable,      // Event category (required)
                action,     // Event action (required)
                label      // Event label
            );
				InAppPurcharse.purchase ("com.pelvetro.stick.stickman.stickmanrevenge.7000coins");
			break;
		case "15000":
            lable = "Button";
            action = "Click";
            label = "Buy 15000 Coin";
            AndroidGoogleAnalytics.Instance.SendEvent (
                lable,      // Event category (required)
                action,     // Event action (required)
                label      // Event label
            );
				InAppPurcharse.purchase ("com.pelvetro.stick.stickman.stickmanrevenge.15000coins");
			break;
		case "25000":
            lable = "Button";
            action = "Click";
            label = "Buy 25000 Coin";
            AndroidGoogleAnalytics.Instance.SendEvent (
                lable,      // Event category (required)
                action,     // Event action (required)
                label      // Event label
            );
				InAppPurcharse.purchase ("com.pelvetro.stick.stickman.stickmanrevenge.25000coin");
			break;
		case "45000":
            lable = "Button";
            action = "Click";
            label = "Buy 45000 Coin";
            AndroidGoogleAnalytics.Instance.SendEvent (
                lable,      // Event category (required)
                action,     // Event action (required)
                label      // Event label
            );
				InAppPurcharse.purchase ("com.pelvetro.stick.stickman.stickmanrevenge.45000coins");
				break;
		}

        // Runs right after the purchase request, so it only reflects coins already stored at this
        // point.
        CheckForUpgradeSkill();
	}

	/// <summary>
	/// Animates the shop coin label from startValue to startValue + giaTriCong over 0.5 s. For
	/// example, 1200 and 3000 count up from 1200 to 4200.
	/// </summary>
	public IEnumerator NhaySoTien(int startValue, int giaTriCong){
        Hashtable ht = iTween.Hash("from", startValue, "to", startValue + giaTriCong,  "time", 0.5f, "onupdate", "ChangeTotalCoinTextInShop");
        iTween.ValueTo(gameObject, ht);

        // Sets both labels to the stored total at once; the tween's updates then overwrite the
        // shop label with the rising value until it reaches the end.
        UpdateShowedInfo ();
		yield return null;
	}

	/// <summary>
	/// Called by name by iTween's "onupdate", once per tween step, with the current value.
	/// </summary>
	private void ChangeTotalCoinTextInShop(int vl){
		totalCoinTextInShop.text = vl.ToString ();
	}



	/// <summary>
	/// Checks the purchase flag every frame. The flag is cleared in the same frame, so each
	/// purchase starts only one count-up, from coinBeforeBuyInApp to the current "TotalCoin".
	/// </summary>
	private void Update(){
		if (InAppPurcharse.purcharsedCoin) {
			Debug.Log ("brefore= "+InAppPurcharse.coinBeforeBuyInApp+";plus = "+(ObscuredPrefs.GetInt ("TotalCoin") -InAppPurcharse.coinBeforeBuyInApp).ToString ());
			StartCoroutine (NhaySoTien (InAppPurcharse.coinBeforeBuyInApp, ObscuredPrefs.GetInt ("TotalCoin") -InAppPurcharse.coinBeforeBuyInApp));
			InAppPurcharse.purcharsedCoin = false;
            
		}
	}

	/// <summary>
	/// Logs the click and activates the popup with content set to "MoreCoin". The activation runs
	/// OnEnable, which refreshes the coin text and the upgrade marker.
	/// </summary>
	public void Shop(){
        string lable = "Button";
        string action = "Click";
        string label = "Shop";
        AndroidGoogleAnalytics.Instance.SendEvent (
            lable,      // Event category (required)
            action,     // Event action (required)
            label      // Event label
        );
        SoundManager.soundManger.MakeClickButtonSound ();
		content = "MoreCoin";
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Marks the popup for closing and plays the close animation; CheckClose then turns the object
	/// off because content is "Close".
	/// </summary>
	public void ClosePanel(){
		SoundManager.soundManger.MakeClickButtonSound ();
		content = "Close";
		anim.SetTrigger (closePopUps);
	}

	/// <summary>
	/// Only deactivates on "Close". For any other content the object stays active, so the next
	/// panel can open.
	/// </summary>
	private void CheckClose(){
		if (content == "Close") {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Syncs the toggle positions with the prefs, then opens the popup on the settings panel.
	/// </summary>
	public void Setting(){
        string lable = "Button";
        string action = "Click";
        string label = "Setting";
        AndroidGoogleAnalytics.Instance.SendEvent (
            lable,      // Event category (required)
            action,     // Event action (required)
            label      // Event label
        );
        SoundManager.soundManger.MakeClickButtonSound ();
		//kiem tra status cua Music va sound.
		UpdateButtonPos ();
		content = "Setting";
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Fills the game-over results. Coins and kills count up from 0, the run time is formatted as
	/// mm:ss, and the total coin text is set right away without animation.
	/// </summary>
	private void ShowResult(){
        StartCoroutine (NhaySoTien (gameController.CoinLastGame));
        StartCoroutine (NhaySoKill (gameController.KilledLastGame));
		HienThiTheoClock (gameController.TimeRevenge);
        totalCoinGOText.text = ObscuredPrefs.GetInt ("TotalCoin").ToString ();
	}

	/// <summary>
	/// Shows 0, waits 0.3 s of scaled time, then counts the earned coins up from 0 over 0.5 s
	/// through ChangeCoinEarnedTextValue.
	/// </summary>
	private IEnumerator NhaySoTien(int soCoin){
		coinEarnedText.text = "0";
        yield return new WaitForSeconds(0.3f);
        Hashtable ht = iTween.Hash("from", 0, "to", soCoin, "time", 0.5f, "onupdate", "ChangeCoinEarnedTextValue");
        iTween.ValueTo(gameObject, ht);

    }

    private void ChangeCoinEarnedTextValue(int vl){
        coinEarnedText.text = vl.ToString();
    }

    /// <summary>
    /// Same pattern as the earned-coin count-up, applied to the kill label through
    /// ChangeKillTextValue.
    /// </summary>
    private IEnumerator NhaySoKill(int soKill){
        killedText.text = "0";
        yield return new WaitForSeconds(0.3f);
        Hashtable ht = iTween.Hash("from", 0, "to", soKill, "time", 0.5f, "onupdate", "ChangeKillTextValue");
        iTween.ValueTo(gameObject, ht);

    }

    private void ChangeKillTextValue(int vl){
        killedText.text = vl.ToString();
    }

    /// <summary>
    /// Runs each time the popup GameObject is activated, for example by Shop or Setting, so the
    /// coin text and the upgrade marker are current.
    /// </summary>
    void OnEnable(){
		UpdateShowedInfo ();
        CheckForUpgradeSkill();
	}

    //part cua saveme
    public void NoSaveMe(){
        string lable = "Button";
        string action = "Click";
        string label = "No save me";
        AndroidGoogleAnalytics.Instance.SendEvent (
            lable,      // Event category (required)
            action,     // Event action (required)
            label      // Event label
        );
		content = "Gameover";
        ObscuredPrefs.SetFloat ("LastHealthBoss", 0);
		anim.SetTrigger (closeSaveMe);
	}

	/// <summary>
	/// Formats seconds as a zero-padded mm:ss. For example, 45 gives "00:45", 125 gives soPhut 2
	/// and soGiay 5, so "02:05", and 605 gives "10:05". From 100 minutes up the minutes take three
	/// digits.
	/// </summary>
	private void HienThiTheoClock(int seconds){
		int soPhut = seconds / 60;
		int soGiay = seconds - soPhut * 60;
		if (soPhut < 1) {
			if (soGiay < 10) {
				runText.text = "00:0" + soGiay.ToString ();
			} else {
				runText.text = "00:" + soGiay.ToString ();
			}
		} else {
			if (soPhut < 10) {
				if (soGiay < 10) {
					runText.text = "0" + soPhut.ToString () + ":0" + soGiay.ToString ();
				} else {
					runText.text = "0" + soPhut.ToString () + ":" + soGiay.ToString ();
				}
			} else {
				if (soGiay < 10) {
					runText.text = soPhut.ToString () + ":0" + soGiay.ToString ();
				} else {
					runText.text = soPhut.ToString () + ":" + soGiay.ToString ();
				}
			}
		}
	}

	/// <summary>
	/// Flips the stored "MusicOn" or "SoundOn" bool, applies it to the audio, then mirrors the
	/// matching toggle. Any other button string skips the switch, so only the toggle position
	/// changes.
	/// </summary>
	public void SwitchButtonMode(string button){
		switch (button) {
		case "Music":
			if (ObscuredPrefs.GetBool ("MusicOn")) {
                    //Off
                ObscuredPrefs.SetBool("MusicOn", false);
                // Exceptions from the audio calls are swallowed, so the pref and the toggle still
                // flip if the call throws.
                try {
                    SoundManager.soundManger.MakeGameplayMusic(false);
                }
                catch {}
			} else {
                    //On
                ObscuredPrefs.SetBool("MusicOn", true);
                try {
                    SoundManager.soundManger.MakeGameplayMusic(true);
                }
                catch {}
			}
			break;
		case "Sound":
			if (ObscuredPrefs.GetBool ("SoundOn")) {
                ObscuredPrefs.SetBool("SoundOn", false);
                try {
                    SoundManager.soundManger.soundON = false;
                    stickHero.ChangeRunVolume (false);
                }
                catch { }
			} else {
                ObscuredPrefs.SetBool("SoundOn", true);
                try {
                    SoundManager.soundManger.soundON = true;
                    stickHero.ChangeRunVolume (true);
                }
                catch { }
			}
			break;
		}
		// Runs after the pref change for every button value, so the visual toggle follows each
		// press.
		SwitchButtonPos (button);
	}

	/// <summary>
	/// Mirrors the toggle's x position across zero and resets y and z to 0, for example from x 40
	/// to x -40. A positive x means on and a negative x means off.
	/// </summary>
	private void SwitchButtonPos(string button){
		switch (button) {
		case "Music":
			float a = rectTranMusic.anchoredPosition3D.x;
			rectTranMusic.anchoredPosition3D = new Vector3 (-a, 0, 0);
                
			break;
		case "Sound":
			a = rectTranSound.anchoredPosition3D.x;
			rectTranSound.anchoredPosition3D = new Vector3 (-a, 0, 0);
			break;
		case "PlayMode":
			a = rectTranMode.anchoredPosition3D.x;
			rectTranMode.anchoredPosition3D = new Vector3 (-a, 0, 0);
			break;
		}
	}

	/// <summary>
	/// Flips each toggle only when its side disagrees with its pref. A toggle at exactly x 0 is
	/// never moved.
	/// </summary>
	private void UpdateButtonPos(){
		if (ObscuredPrefs.GetBool ("MusicOn")) {
			if (rectTranMusic.anchoredPosition3D.x < 0) {
				SwitchButtonPos ("Music");
			}
		} else {
			if (rectTranMusic.anchoredPosition3D.x > 0) {
				SwitchButtonPos ("Music");
			}
		}
		if (ObscuredPrefs.GetBool ("SoundOn")) {
			if (rectTranSound.anchoredPosition3D.x < 0) {
				SwitchButtonPos ("Sound");
			}
		} else {
			if (rectTranSound.anchoredPosition3D.x > 0) {
				SwitchButtonPos ("Sound");
			}
		}
        //xay ra trong trg hop choi bang default
        try {
            if (ObscuredPrefs.GetBool ("StoryMode")) {
                if (rectTranMode.anchoredPosition3D.x < 0) {
                    // Goes through SwitchButtonMode, which has no "PlayMode" case, so this call
                    // only flips the mode toggle through SwitchButtonPos.
                    SwitchButtonMode ("PlayMode");
                }
            } else {
                if (rectTranMode.anchoredPosition3D.x > 0) {
                    SwitchButtonPos ("PlayMode");
                }
            }
        }
        catch {
            
        }
				
		
	}

	/// <summary>
	/// Places the marker next to the game-over power-ups button if any item reports it can be
	/// upgraded. Setting the parent keeps the world position, so the position is set afterwards
	/// with a fixed world offset.
	/// </summary>
	public void CheckForHaveItemCanUpgraded(){
        //kiem tra xem item nao ma co the nang cap ko.
        foreach (PowerUpsItem pui in powerUpsItemScript) {
            if (pui.CheckForUpgradeSkill ()) {
                chamThan.transform.parent = btnPowerUpsInGO;
                chamThan.transform.position = btnPowerUpsInGO.position + new Vector3 (0.5f, 0.2f, 0);
                chamThan.SetActive (true);
            }
        }
    }

    /// <summary>
    /// Does the same check as CheckForHaveItemCanUpgraded but attaches the marker to the cash-shop
    /// power-ups button. It only ever shows the marker; ReplayGame, MainMenu and ShowPowerUpsPanel
    /// hide it.
    /// </summary>
    public void CheckForUpgradeSkill(){
        foreach (PowerUpsItem pui in powerUpsItemScript) {
            if (pui.CheckForUpgradeSkill ()) {
                chamThan.transform.parent = btnPowerUpsInCashShop;
                chamThan.transform.position = btnPowerUpsInCashShop.position + new Vector3 (0.5f, 0.2f, 0);
                chamThan.SetActive (true);
            }
        }
    }
}
