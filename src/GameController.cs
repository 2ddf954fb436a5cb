/*
 * Runs one gameplay scene: it builds object pools in Awake, restores or resets run state from
 * ObscuredPrefs in Start, then counts time, picks pooled enemies and drop boxes, and fills a
 * kill-progress bar until a boss is spawned. Each kill goes through the KilledLastGame setter,
 * which advances killsLastScene and reachValue and calls UpdateEnemyBar, and that starts CallBoss
 * once the bar is full. On death, GameOver saves totals and prices a revive. SaveMe stores the run
 * under "Last*" keys and sets "SaveMe" so the reloaded scene's SetUpStartData resumes it. Ads,
 * banner and rate prompts are gated by the "RemoveAds" and "Rated" prefs.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameController : MonoBehaviour {

	
	/// <summary>
	/// Start loads an interstitial only when the play counter is a multiple of this, so with 3 it
	/// loads on plays 3, 6, 9 and so on.
	/// </summary>
	const int TURN_PLAY_SHOW_ADS = 3;
    const string INTERSTITIAL_ID = "ca-app-pub-0000000000000000/0000000000";
    const  string BANNER_ID = "ca-app-pub-0000000000000000/1111111111";
    const string RATE_URL = "market://details?id=com.pelvetro.stick.Stickman.StickmanRevenge";

    public StickHero stickHero;

	public HashIDs hash;

	public GameObject xoayEffect;

    [SerializeField]
    PopUp popopScript;

    public Text timeRevengeText;
    public Text coinText;
    public Text saveCostText;
	
	/// <summary>
	/// Kills counted toward the current scene's boss, clamped to killToBoss; SaveMe persists it so
	/// a revived run resumes the bar from the same point.
	/// </summary>
	[HideInInspector]
	public int killsLastScene;

	#region //khai bao cac doi tuong
	public GameObject mauQuaiPrefab;

	public GameObject stonePrefab;

	public GameObject runParticlePrefab;

	public GameObject kk1Prefab;

	public GameObject kk2Prefab;

	public GameObject kk3Prefab;

	public GameObject enemy1Prefab;

	public GameObject enemy2Prefab;

	public GameObject enemy3Prefab;

	public GameObject enemy4Prefab;

	public GameObject enemy5Prefab;

	public GameObject arrowPrefab;

	public GameObject danBoss1;

	public GameObject danBoss2;

	public GameObject danBoss3;

	public GameObject healthBoxPrefab;

	public GameObject manaBoxPrefabs;

	public GameObject secretBoxPrefab;

	#endregion
	#region // Cac prefab pack coin
	public GameObject[] arrayPackCoin;
	#endregion


	/// <summary>
	/// Pools filled once in Awake by the Generate methods; ChooseEnemyKind scans the enemy pools
	/// for an inactive instance instead of instantiating.
	/// </summary>
	[HideInInspector]
	public List<GameObject> packList = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> stoneList = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> enemy1List = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> enemy2List = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> enemy3List = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> enemy4List = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> enemy5List = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> runParticleList = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> mauQuaiList = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> arrowPool = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> danBoss1List = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> danBoss2List = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> danBoss3List = new List<GameObject>();

	/// <summary>
	/// SetSpeedBG walks this queue and only touches entries that are active in the hierarchy, each
	/// expected to carry a Midground or BackGround component.
	/// </summary>
	public Queue<GameObject> bgQueue = new Queue<GameObject> ();


	#region // Cac bien quan ly dich

	[HideInInspector]
	public	bool hasRedEnemy = true;

	/// <summary>
	/// ObscuredInt fields convert implicitly to and from int, so the arithmetic and comparisons
	/// below use them as plain ints.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt minEnemies;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt maxEnemies;

	/// <summary>
	/// Cumulative percentages tested by ChooseEnemyKind; SetStartScene sets them so each scene's
	/// five values add up to 100.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt enemy1Rate;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt enemy2Rate;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt enemy3Rate;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt enemy4Rate;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt enemy5Rate;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt redChance;

	[HideInInspector]
	public int downCountToCoin = 2;


	#endregion

	#region // Cac bien chua chanh item rot ra ngau nhien
	/// <summary>
	/// Percent bands tested in order by GenerateSomeBox against a roll of 0 to 100.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt healthChance;

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt manaChance;

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt secretBoxChance;

	#endregion

	[HideInInspector]
	public int lastScene;
	MovingCamera movingCamera;
		
	/// <summary>
	/// Set true by TimeCounter after a 1.5 s delay and false while a boss is being called or the
	/// game is stopped.
	/// </summary>
	[HideInInspector]
	public bool genarateAble;

	/// <summary>
	/// Kills needed to fill the bar; also the divisor for unitBar, so it must be non-zero before
	/// the first kill is counted.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt killToBoss;
		
	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt totalCoin;
	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt coinLastGame;

	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt totalKilled;
	float unitBar;
	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt killedLastGame;

	/// <summary>
	/// Fraction of the kill bar earned so far, from 0 to 1; UpdateEnemyBar resets it to 0 when it
	/// reaches 1.
	/// </summary>
	[HideInInspector]
	public float reachValue;
	/// <summary>
	/// Guards CallBoss so only one boss is requested, and stops kills from advancing the bar while
	/// a boss is up.
	/// </summary>
	[HideInInspector]
	public bool hasBoss;

	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt timeRevenge;

	/// <summary>
	/// Coin price of one revive, set in GameOver and charged by SaveMe.
	/// </summary>
	int saveCost;
	[HideInInspector]
	public bool gameOver;

	public GameObject canvasPopUp;//pop up của nhân vật

	[SerializeField]
	ScrollBackground[] scrollBGScript;

	public GameObject loadingPanel;

	[SerializeField]
	RectTransform rectTranProgressBar;
	int loadProgress;

	[SerializeField] 
	GameObject saveMeNotifi;

	#region //
	[SerializeField]
	Image avatarBoss;

	public GameObject boss1;
	public GameObject boss2;
	public GameObject boss3;

	public Image healthBossBar;
	public Animator bossBar;
	[SerializeField]
	Sprite[] avaBoss;

	/// <summary>
	/// Holds the running bar coroutine so UpdateEnemyBar can stop it before starting a new one.
	/// </summary>
	IEnumerator coroutineBossBar;
	#endregion

	[SerializeField] 
	GameObject[] boxItems;
	[SerializeField]
	Animator canvasAC;

	/// <summary>
	/// Makes ShowGOEndGame run its popup only once.
	/// </summary>
	bool finishGame;

	bool IsInterstisialsAdReady;
	GoogleMobileAdBanner banner;

	/// <summary>
	/// Counts every scene load in "turnPlay" and builds all pools before any Start runs, so other
	/// scripts can take pooled objects from their own Start.
	/// </summary>
	void Awake()
	{
		// set value time play game
		if (!ObscuredPrefs.HasKey ("turnPlay")) {
			ObscuredPrefs.SetInt ("turnPlay", 0);
		}
		ObscuredPrefs.SetInt ("turnPlay", ObscuredPrefs.GetInt ("turnPlay")+1);
		
		movingCamera = Camera.main.GetComponent<MovingCamera>(); // Lay script movingCamera

		GeneratePackCoin();
		GenerateArrow();
		GenerateStone();
		GenerateRunParticle();
		GenerateBlood();
		GenerateDanBoss1();
		GenerateDanBoss2();
		GenerateDanBoss3();
		GenerateEnemy1();
		GenerateEnemy2();
		GenerateEnemy3();
		GenerateEnemy4();
		GenerateEnemy5();
	}

	/// <summary>
	/// Order matters: SetUpStartData must restore lastScene and killsLastScene before SetStartScene
	/// uses them to pick rates and decide whether a boss comes at once.
	/// </summary>
	void Start () {
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView ("Gameplay");
		InitAds ();
		SetUpStartData();
		SetStartScene(lastScene);
		StartCoroutine(TimeCounter());
		ObscuredPrefs.SetInt ("TimePlay", ObscuredPrefs.GetInt ("TimePlay") + 1);
		if (ObscuredPrefs.GetInt ("turnPlay") % TURN_PLAY_SHOW_ADS == 0) {
			LoadAds ();
		}
		LoadAdsBanner ();
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			canvasPopUp.SetActive (true);
			popopScript.PauseGame ();
		}
	}


	/// <summary>
	/// These properties expose the ObscuredInt fields as plain ints; setting TotalCoin or
	/// CoinLastGame does not refresh coinText, only TakeACoin does.
	/// </summary>
	public int TotalCoin
	{
		get{return this.totalCoin;}
		set{totalCoin = value;}
	}
		
	public int CoinLastGame
	{
		get{return this.coinLastGame;}
		set{this.coinLastGame = value;}
	}

	public int TotalKilled
	{
		get{return this.totalKilled;}
		set{this.totalKilled = value;}
	}

	public int KilledLastGame
	{
		get{ return this.killedLastGame;}
		// Each kill adds one unitBar to reachValue, so with killToBoss 30 every kill adds about
		// 0.033 and the 30th brings the bar to about 1.
		set
		{
			this.killedLastGame = value;
			if (!hasBoss) 
			{
				killsLastScene++; 
				if (killsLastScene > killToBoss) 
				{
					killsLastScene = killToBoss;
				}
				unitBar = 1 / (float)killToBoss;
				reachValue +=  unitBar; 
				UpdateEnemyBar(); // Mỗi khi giết đc 1 con quái là thanh lại dài thêm 1 đoạn.
			}
		}
	}


	/// <summary>
	/// When the bar is not yet full it restarts the tween toward reachValue and calls the boss once
	/// reachValue hits 1; when the bar is already full and no boss exists it calls the boss
	/// directly.
	/// </summary>
	public void UpdateEnemyBar()
	{
		if (healthBossBar.fillAmount < 1) 
		{
			if(coroutineBossBar != null)
			{
				StopCoroutine (coroutineBossBar);
			}
			coroutineBossBar = ModifyBossBar (reachValue);
			StartCoroutine (coroutineBossBar);
			if (reachValue >= 1) {
				reachValue = 0;
				StartCoroutine (CallBoss (false));
			}
		
		} 
		else if(!hasBoss)
		{
			StartCoroutine (CallBoss (false));
		}
	}

	// Update cai thanh mau cua enemy khi Reborn
	IEnumerator UpdateEnemyBarOnReborn(int killToBoss, int killsLastScene)
	{
		yield return new WaitForSeconds (1);
		reachValue = (float)killsLastScene/killToBoss;
		StartCoroutine (ModifyBossBar(reachValue));

	}

	// Dem thoi gian choi game
	public int TimeRevenge
	{
		get{ return this.timeRevenge;}
		set{timeRevenge = value;}
	}
		
	//Khi Hero die
	public void GameOver()
	{
		gameOver = true;
		SetActiveGround (false); // dừng các animation lại
		UpdateSpeedBG (0, 0, 0,true); 
		SavingPlayerPref();
		// The endless best time keeps the longest run outside story mode.
		if (!ObscuredPrefs.GetBool ("StoryMode") && timeRevenge > ObscuredPrefs.GetInt ("BestTimeRevenge")) {
			ObscuredPrefs.SetInt ("BestTimeRevenge", timeRevenge);
		}

		SaveDataLastGame();
		int saveTime = ObscuredPrefs.GetInt ("SaveTime");
		if (saveTime < 3) {
			saveCost = saveTime * saveTime * 250 + 250 * saveTime + 500;
		} else {
			saveCost = 4000;
		}
        saveCostText.text = saveCost.ToString();
        // The popup opens 3 s later so the backgrounds' slow-down can play out first.
        Invoke("EnablePopUp", 3f);

	}

    void EnablePopUp()
    {
        canvasPopUp.SetActive(true);
        popopScript.gameObject.SetActive(true);
        popopScript.content = "SaveMe";
    }

	//Cap nhat toc do nên backGround
	public void UpdateSpeedBG(float currentHeroSpeed, float bgSpeed, float botSpeed,bool go)
	{
		if (go) 
		{
			foreach (ScrollBackground item in scrollBGScript)
			{
				StartCoroutine(item.SlowDown());
			}
			foreach (GameObject item in bgQueue) 
			{
				if (item.activeInHierarchy) 
				{
					StartCoroutine (item.GetComponent<Midground> ().SlowDownBG ());
				}
			}
		} 
		else 
		{
			foreach (GameObject item in bgQueue) 
			{
				if (item.activeInHierarchy) 
				{
					// GetComponent returns null when the item has no Midground, so the call throws
					// and the catch falls back to its BackGround component.
					try 
					{
						item.GetComponent<Midground> ().UpdateSpeed(currentHeroSpeed);
					} 
					catch 
					{
						item.GetComponent<BackGround> ().UpdateSpeed (currentHeroSpeed);		
					}

				}
			}
			scrollBGScript [0].speed = bgSpeed;
			scrollBGScript [1].speed = botSpeed;
		}
	}


	// Tai cac boss
	public void SetStartScene(int scene)
	{
		switch (scene)
		{
			case 0:
				minEnemies = 0;
				killToBoss = 30;
				SetEnemyRate (0, 30, 40, 0, 30);
				break;
			case 1:
				minEnemies = 1;
				killToBoss = 40;
				SetEnemyRate (20, 20, 40, 10, 10);
				break;
			case 2:
				minEnemies = 2;
				killToBoss = 50;
				SetEnemyRate (20, 30, 20, 20, 10);
				break;
		}
		movingCamera.ChangeScene (scene);//Chuyen background tuong ung khi vao tro choi
		if (ObscuredPrefs.GetBool ("StoryMode") == true)
		{
			if (ObscuredPrefs.GetInt ("KillBoss3In1Game") <= 0) 
			{
				if (killsLastScene >= killToBoss) {
					// Passing true skips the 2 s wait and the bar's disappear trigger, since a
					// restored run has no kill bar showing.
					StartCoroutine (CallBoss (true));//Request Boss
				} else {
					StartCoroutine (UpdateEnemyBarOnReborn (killToBoss, killsLastScene)); 
				}
			} 
			else // neu da giet dc 3 con boss => hien thi tao vang, tat boss hien tai
			{
				PhaDao ();
				stickHero.tamKhoa = true;
			}
		}
		else
		{
			if (killsLastScene >= killToBoss) 
			{
				StartCoroutine (CallBoss (true));//Request Boss
			} 
			else 
			{
				StartCoroutine (UpdateEnemyBarOnReborn (killToBoss, killsLastScene)); 
			}
		
		}

	}




	//Cap nhat so ty le xh cac enemies o tung scene
	void SetEnemyRate(int enemy1Rate, int enemy2Rate, int enemy3Rate, int enemy4Rate, int enemy5Rate)
	{
		this.enemy1Rate = enemy1Rate;
		this.enemy2Rate = enemy2Rate;
		this.enemy3Rate = enemy3Rate;
		this.enemy4Rate = enemy4Rate;
		this.enemy5Rate = enemy5Rate;
	}

	public void SwitchScene (int scene)
	{
		movingCamera.ChangeScene (scene);
	}

	/// <summary>
	/// timeScale goes back to 1 because WaitForSeconds in DisplayLoadingScreen uses scaled time and
	/// would never finish while the game is paused.
	/// </summary>
	public void MainMenu()
	{
		Time.timeScale = 1;
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent ("Button", "Click", "Back button");
		StartCoroutine(DisplayLoadingScreen(0));
	}

	public void QuitGame()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Adds this run's per-boss kill counts into the lifetime totals before reloading gameplay;
	/// SetUpStartData then zeroes the per-run counts because "SaveMe" is false.
	/// </summary>
	public void Replay()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent ("Button", "Click", "Replay button");
		Time.timeScale = 1;
		ObscuredPrefs.SetInt ("TotalKillBoss1", ObscuredPrefs.GetInt ("TotalKillBoss1") + ObscuredPrefs.GetInt ("KillBoss1In1Game"));
		ObscuredPrefs.SetInt ("TotalKillBoss2", ObscuredPrefs.GetInt ("TotalKillBoss2") + ObscuredPrefs.GetInt ("KillBoss2In1Game"));
		ObscuredPrefs.SetInt ("TotalKillBoss3", ObscuredPrefs.GetInt ("TotalKillBoss3") + ObscuredPrefs.GetInt ("KillBoss3In1Game"));
		StartCoroutine(DisplayLoadingScreen(1));
	}
		
	/// <summary>
	/// Moves the progress bar from x -520 toward 0 by 5.2 units per percent, so progress 0.5 gives
	/// 50 and x -260; the clamp keeps it from passing 0.
	/// </summary>
	IEnumerator DisplayLoadingScreen(int scene)
	{
		loadingPanel.SetActive (true);
		Vector3 anchoredPos = rectTranProgressBar.anchoredPosition3D;
		rectTranProgressBar.anchoredPosition3D = new Vector3 (-520, anchoredPos.y, anchoredPos.z);
		AsyncOperation async = Application.LoadLevelAsync (scene);
		while (!async.isDone) 
		{
			loadProgress = (int)(async.progress * 100);
			rectTranProgressBar.anchoredPosition3D = new Vector3 (-520 + 5.2f * loadProgress, 0, 0);
			if (rectTranProgressBar.anchoredPosition3D.x > 0) {
				rectTranProgressBar.anchoredPosition3D = new Vector3 (0, 0, 0);
			}
			yield return new WaitForSeconds (0.05f);
		}
	}

	/// <summary>
	/// Without enough stored coins it only shows the notice and changes nothing. Otherwise it
	/// charges the coins, saves the run and boss health, raises "SaveTime" so the next revive costs
	/// more, and reloads gameplay with "SaveMe" set.
	/// </summary>
	public void SaveMe()
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent ("Button", "Click", "Yes save me");
		if (ObscuredPrefs.GetInt ("TotalCoin") >= saveCost) {
			ObscuredPrefs.SetInt ("TotalCoin", ObscuredPrefs.GetInt ("TotalCoin") - saveCost);
		} else {
			saveMeNotifi.SetActive (true);
			return;
		}
		ObscuredPrefs.SetInt ("KillsLastScene", killsLastScene);
		SaveDataLastGame();
		ObscuredPrefs.SetBool ("SaveMe", true);
		ObscuredPrefs.SetInt ("SaveTime", ObscuredPrefs.GetInt ("SaveTime") +1);
		if (hasBoss)
		{
			// The boss bar's fill is the boss's remaining health, which CallBoss restores after
			// the reload; 0 tells CallBoss to start the boss at full health.
			ObscuredPrefs.SetFloat ("LastHealthBoss", healthBossBar.fillAmount);
		}
		else
		{
			ObscuredPrefs.SetFloat ("LastHealthBoss", 0);
		}
		StartCoroutine(DisplayLoadingScreen(1));
	}

	/// <summary>
	/// Each tick adds one to timeRevenge though ticks are 0.9 s of scaled time apart, so the count
	/// stops while timeScale is 0 and ends when gameOver is set.
	/// </summary>
	IEnumerator TimeCounter()
	{
		yield return new WaitForSeconds (1.5f);
		genarateAble = true;

		while (!gameOver) 
		{
			timeRevenge++;
			HienThiTheoClock ();
			yield return new WaitForSeconds (0.9f);
		}

	}

	/// <summary>
	/// Splits timeRevenge into minutes and seconds and pads each to two digits below 10, so 75
	/// shows "01:15" and 605 shows "10:05".
	/// </summary>
	void HienThiTheoClock()
	{      
		int phut = timeRevenge / 60;
		int giay = timeRevenge - phut * 60;
		if (phut < 1) 
		{
			if (giay < 10) {
				timeRevengeText.text = "00:0" + giay.ToString (); //00:00'
			} 
			else 
			{
				timeRevengeText.text = "00:" + giay.ToString ();
			}
			
		}
		else if (phut < 10) 
		{
			if (giay < 10) {
				timeRevengeText.text = "0" + phut.ToString () + ":0" + giay.ToString (); // 01:00
			}
			else 
			{
				timeRevengeText.text = "0" + phut.ToString () + ":" + giay.ToString ();
			}
			
		}
		else 
		{
			if (giay < 10) {
				timeRevengeText.text = phut.ToString () + ":0" + giay.ToString ();
			} 
			else 
			{
				timeRevengeText.text = phut.ToString () + ":" + giay.ToString ();
			}
				
		}
	}

    //	Nhat dc tien
    public void TakeACoin(int value)
    {
        // The display adds totalCoin back so it shows the player's full balance, not just this
        // run's coins.
        this.coinLastGame = this.coinLastGame + value;
        coinText.text = (coinLastGame + totalCoin).ToString();
    }

    //UpDate thông tin gi choi

    private void SetUpStartData()
	{
		// A fresh run zeroes the run counters and the per-run boss kills; a revived run reads them
		// back from the "Last*" keys and clears the flag so only one scene load consumes it.
		if (ObscuredPrefs.GetBool ("SaveMe") == false)  //Neu ko phai SaveMe thi bien thgian choi = 0
		{
			timeRevenge = 0;
			killedLastGame = 0;
			coinLastGame = 0;
			lastScene = 0;
			ObscuredPrefs.SetInt ("SaveTime", 0); // save time reset
			ObscuredPrefs.SetInt ("KillBoss1In1Game", 0);
			ObscuredPrefs.SetInt ("KillBoss2In1Game", 0);
			ObscuredPrefs.SetInt ("KillBoss3In1Game", 0);
			ObscuredPrefs.SetInt ("KillsLastScene", 0);
			killsLastScene = 0;
		} 
		else 
		{
			timeRevenge = ObscuredPrefs.GetInt ("LastTimeRevenge");
			coinLastGame = ObscuredPrefs.GetInt ("LastCoin");
			killedLastGame = ObscuredPrefs.GetInt ("LastKilled");

			ObscuredPrefs.SetBool ("SaveMe", false);
			lastScene = ObscuredPrefs.GetInt ("LastScene");
			killsLastScene = ObscuredPrefs.GetInt ("KillsLastScene");

		}

		// A revived start's restored coins and kills are already in the saved totals, so they are
		// left out of the starting totals that SavingPlayerPref adds them to.
		totalCoin = ObscuredPrefs.GetInt ("TotalCoin") - coinLastGame;
		totalKilled = ObscuredPrefs.GetInt ("TotalKilled") - killedLastGame;
		coinText.text = (coinLastGame + totalCoin).ToString ();
		HienThiTheoClock ();
	}


	// Luu du lieu choi game truoc
	public void SavingPlayerPref()
	{
		// Adds this run's coins and kills to the starting totals. The persisted totals are replaced,
		// not incremented, so calling this twice in one run does not double-count.
		ObscuredPrefs.SetInt ("TotalCoin", totalCoin + coinLastGame);

		ObscuredPrefs.SetInt ("TotalKilled", totalKilled + killedLastGame);
	}

	// Luu du lieu choi game truoc
	void SaveDataLastGame()
	{
		ObscuredPrefs.SetInt ("LastKilled", killedLastGame);

		ObscuredPrefs.SetInt ("LastTimeRevenge", timeRevenge);

		ObscuredPrefs.SetInt ("LastCoin", coinLastGame);

		SaveTheLastScene ();
	}
	/// <summary>
	/// In story mode the stored scene moves one ahead when this scene's boss was killed in this
	/// run, so lastScene 1 with "KillBoss2In1Game" above 0 stores 2; outside story mode the scene
	/// never changes.
	/// </summary>
	void SaveTheLastScene()
	{
		if (ObscuredPrefs.GetBool ("StoryMode")) 
		{
			switch (lastScene) 
			{
			case 0:
				if (ObscuredPrefs.GetInt ("KillBoss1In1Game") > 0) 
				{
					ObscuredPrefs.SetInt ("LastScene", lastScene + 1);
				} 
				else 
				{
					
					ObscuredPrefs.SetInt ("LastScene", lastScene);
				}
				break;
			case 1:
				if (ObscuredPrefs.GetInt ("KillBoss2In1Game") > 0) 
				{
					ObscuredPrefs.SetInt ("LastScene", lastScene + 1);
				} 
				else 
				{
					ObscuredPrefs.SetInt ("LastScene", lastScene);
				}
				break;
			case 2:
				if (ObscuredPrefs.GetInt ("KillBoss3In1Game") > 0) 
				{
					ObscuredPrefs.SetInt ("LastScene", lastScene + 1);
				} 
				else 
				{
					ObscuredPrefs.SetInt ("LastScene", lastScene);
				}
				break;
			}
			
		} 
		else 
		{
			ObscuredPrefs.SetInt ("LastScene", lastScene);
		}


	}

	// Thiết lập boss khi vào game
	public void SetActiveGround(bool isEnabled)
	{
		if (isEnabled) 
		{
			this.bossBar.gameObject.SetActive (isEnabled);
			ShowAvatarBoss (lastScene + 1, true);
			if (killsLastScene < killToBoss) 
			{
				bossBar.SetTrigger (hash.enemyBarAppear);
			}
		}
		genarateAble = isEnabled;
	}
		
	// Hien Avatar boss
	void ShowAvatarBoss(int bossNumber, bool toBoss)
	{
		avatarBoss.sprite =  avaBoss [bossNumber - 1];

		if (toBoss == true) 
		{
			healthBossBar.color = Color.blue;
		} 
		else 
		{
			healthBossBar.color = Color.red;
		}
	}

	/// <summary>
	/// Marks the boss as present and stops generation, then after the delays resets the bar to 0 in
	/// red, spawns the boss for lastScene with references to this controller, the hero and HashIDs,
	/// and tweens the bar to full or to the saved health. It gives up if the hero dies during the
	/// delay, leaving hasBoss set.
	/// </summary>
	IEnumerator CallBoss(bool OnReborn)
	{
		if(hasBoss)
			yield break;
		
		hasBoss = true;
		genarateAble = false;

		if (!OnReborn) 
		{
			yield return new WaitForSeconds (2);
			this.bossBar.SetTrigger (hash.enemyBarDisappear);
		} 

		yield return new WaitForSeconds (2);
		if(this.gameOver)
			yield break;
		
		healthBossBar.fillAmount = 0;
		ShowAvatarBoss (lastScene+1, false);
		this.bossBar.SetTrigger (hash.enemyBarAppear);


		yield return new WaitForSeconds (1);

		Boss12 boss12Script = null;
		Boss3 boss3Script = null;
		switch (lastScene)
		{
		case 0:
			GameObject boss1Obj = Instantiate (boss1) as GameObject;
			boss12Script = boss1Obj.GetComponent<Boss12> ();
			boss12Script.gameController = this;
			boss12Script.hash = gameObject.GetComponent<HashIDs>();
			boss12Script.stickHero = stickHero;
		
			break;
		case 1:
			GameObject boss2Obj = Instantiate (boss2) as GameObject;
			boss12Script = boss2Obj.GetComponent<Boss12> ();
			boss12Script.gameController = this;
			boss12Script.hash = gameObject.GetComponent<HashIDs>();
			boss12Script.stickHero = stickHero;
			break;
		case 2:
			GameObject boss3Obj = Instantiate (boss3) as GameObject;
			boss3Script = boss3Obj.GetComponent<Boss3> ();
			boss3Script.gameController = this;
			boss3Script.hash = gameObject.GetComponent<HashIDs>();
			boss3Script.stickHero = stickHero;
			break;

		default:
			break;
		}
		if(ObscuredPrefs.GetFloat ("LastHealthBoss") == 0)
		{
			StartCoroutine (ModifyBossBar (1));
		}
		else
		{
			StartCoroutine (ModifyBossBar (ObscuredPrefs.GetFloat ("LastHealthBoss")));
		}
		
	}

	/// <summary>
	/// iTween calls ChangeBossBarFillAmount by name on this object for 0.5 s, easing from the
	/// current fill to value; the coroutine itself ends after one frame.
	/// </summary>
	public IEnumerator ModifyBossBar(float value)
	{
		System.Collections.Hashtable ht = iTween.Hash("from", healthBossBar.fillAmount, "to", value,  "time", 0.5f, "onupdate", "ChangeBossBarFillAmount");
		iTween.ValueTo(gameObject, ht);
		yield return null;
	}
	void ChangeBossBarFillAmount(float vl)
	{
		healthBossBar.fillAmount = vl;
	}

	// Tao mau quai ngau nhien tren nen dat
	#region // Get all obj
	void GenerateBlood()
	{
		for (int i = 0; i < 8; i++) {
			GameObject mauQuai = Instantiate (mauQuaiPrefab) as GameObject;
			mauQuaiList.Add (mauQuai);
		}

		mauQuaiPrefab = null;

	}

	void GeneratePackCoin()
	{
		for (int i = 0; i < arrayPackCoin.Length; i++) 
		{
			GameObject pack = Instantiate (arrayPackCoin [i]) as GameObject;
			packList.Add (pack);
			pack.GetComponent<PackCoin> ().gameController = this;
		}

		arrayPackCoin = null;
	}

	public void GenerateStone()
	{
		for (int i = 0; i < 6; i++)
		{
			GameObject stone = Instantiate (stonePrefab) as GameObject;
			stoneList.Add (stone);
			FlyingStone flyingStone= stone.GetComponent<FlyingStone> ();
			flyingStone.gameController = this;
			// Each stone gets the transform of the hero's gameController reference as its
			// heroTrans.
			flyingStone.heroTrans = stickHero.gameController.transform;
		}

		stonePrefab = null;
	}

	// Tạp đối tượng hạt bụi
	void GenerateRunParticle()
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject runParticle = Instantiate (runParticlePrefab) as GameObject;
			runParticleList.Add (runParticle);
		}

		runParticlePrefab = null;
	}

	void GenerateEnemy1()
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject enemy = Instantiate (enemy1Prefab) as GameObject;
			enemy1List.Add (enemy);
		}

		enemy1Prefab = null;
	}
	void GenerateEnemy2()
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject enemy = Instantiate (enemy2Prefab) as GameObject;
			enemy2List.Add (enemy);
		}

		enemy2Prefab = null;
	}
	void GenerateEnemy3()
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject enemy = Instantiate (enemy3Prefab) as GameObject;
			enemy3List.Add (enemy);
		}

		enemy3Prefab = null;
	}
	void GenerateEnemy4()
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject enemy = Instantiate (enemy4Prefab) as GameObject;
			enemy4List.Add (enemy);
		}

		enemy4Prefab = null;
	}
	void GenerateEnemy5()
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject enemy = Instantiate (enemy5Prefab) as GameObject;
			enemy5List.Add (enemy);
		}

		enemy5Prefab = null;
	}

	void GenerateArrow()
	{
		for (int i = 0; i < 4; i++) 
		{
			GameObject arrow = Instantiate (arrowPrefab) as GameObject;
			arrowPool.Add (arrow);
			Arrow arrowScript = arrow.GetComponent<Arrow> ();
			arrowScript.gameController = this;
		}

		arrowPrefab = null;
	}

	void GenerateDanBoss1()
	{
		for (int i = 0; i < 2; i++) 
		{
			GameObject bullet = Instantiate (danBoss1) as GameObject;
			danBoss1List.Add (bullet);
		}

		danBoss1 = null;
	}

	void GenerateDanBoss2()
	{
		for (int i = 0; i < 2; i++) 
		{
			GameObject bullet = Instantiate (danBoss2) as GameObject;
			danBoss2List.Add (bullet);
		}

		danBoss2 = null;
	}

	void GenerateDanBoss3()
	{
		for (int i = 0; i < 2; i++) {
			GameObject bullet = Instantiate (danBoss3) as GameObject;
			BomBoss3 bomboss = bullet.GetComponent<BomBoss3> ();
			bomboss.gameController = this;
			bomboss.stickHero = stickHero;
			danBoss3List.Add (bullet);
		}

		danBoss3 = null;
	}
	#endregion

    /// <summary>
    /// Rolls 1 to 100 against the cumulative rates; with scene 1's 20, 20, 40, 10, 10 a roll of 45
    /// falls past 40 and at most 80, so a third-kind enemy is chosen. It returns the first inactive
    /// instance of that kind, or null if all of them are active or the roll exceeds the rates' sum.
    /// </summary>
    public GameObject ChooseEnemyKind()
    {
        GameObject enemy = null;
        int rate = Random.Range(1, 101);
        if (rate <= enemy1Rate)
        {
            for (int i = 0; i < enemy1List.Count; i++)
            {
                if (!enemy1List[i].activeSelf)
                {
                    enemy = enemy1List[i];
                    break;
                }
            }
        }
        else if (rate <= enemy1Rate + enemy2Rate)
        {
            for (int i = 0; i < enemy2List.Count; i++)
            {
                if (!enemy2List[i].activeSelf)
                {
                    enemy = enemy2List[i];
                    break;
                }
            }
        }
        else if (rate <= enemy1Rate + enemy2Rate + enemy3Rate)
        {
            for (int i = 0; i < enemy3List.Count; i++)
            {
                if (!enemy3List[i].activeSelf)
                {
                    enemy = enemy3List[i];
                    break;
                }
            }
        }
        else if (rate <= enemy1Rate + enemy2Rate + enemy3Rate + enemy4Rate)
        {
            for (int i = 0; i < enemy4List.Count; i++)
            {
                if (!enemy4List[i].activeSelf)
                {
                    enemy = enemy4List[i];
                    break;
                }
            }
        }
        else if (rate <= enemy1Rate + enemy2Rate + enemy3Rate + enemy4Rate + enemy5Rate)
        {
            for (int i = 0; i < enemy5List.Count; i++)
            {
                if (!enemy5List[i].activeSelf)
                {
                    enemy = enemy5List[i];
                    break;
                }
            }
        }

        return enemy;
    }

	//Random item roi ra
	public void GenerateSomeBox()
	{
		// The roll is 0 to 100 inclusive; with health 10, mana 10 and secret 5, rolls 0 to 10 give
		// health, 11 to 20 mana, 21 to 25 secret and the rest nothing. A box that is already
		// active is left as it is, so each kind is on screen at most once.
		int randomValue = Random.Range (0, 101);
		//health
		if (randomValue <= healthChance) 
		{
			if (!boxItems[0].activeSelf) 
			{
				boxItems[0].SetActive (true);
			}
		} 
		else if(randomValue > healthChance && randomValue <= healthChance + manaChance)
			//mana
		{
			if (!boxItems[1].activeSelf) 
			{
				boxItems[1].SetActive (true);
			}
		}
		else if(randomValue > healthChance +manaChance && randomValue <= healthChance + manaChance+ secretBoxChance)
			//secret
		{
			if (!boxItems[2].activeSelf) 
			{
				boxItems[2].SetActive (true);
			}
		}
		else 
		{
			return;
		}
	}
	//Chiến thắng thông báo chuyển màn
	public void PhaDao()
	{
		StartCoroutine (HieuUngPhaDao ());
		ObscuredPrefs.SetBool ("FinishStoryMode", true);
		if (timeRevenge < ObscuredPrefs.GetInt ("BestTimeStoryMode")) {
			ObscuredPrefs.SetInt ("BestTimeStoryMode", timeRevenge);
		}

	}
		
	/// <summary>
	/// After 2 s it locks the hero, stops the backgrounds, clears the canvas, freezes the camera,
	/// saves the run and closes the scene 2 s later.
	/// </summary>
	public IEnumerator HieuUngPhaDao()
	{
		yield return new WaitForSeconds (2);	
		stickHero.tamKhoa = true;
		stickHero.RefreshAllSkills ();

		UpdateSpeedBG (0, 0, 0,false);
		canvasAC.SetTrigger ("ClearCanvas");
		Camera.main.GetComponent<MovingCamera>().enabled = false;
		SavingPlayerPref ();
		SaveDataLastGame();
		SwitchSceneEffect.switchSceneEffect.Invoke ("CloseScene", 2f);
	
	}

	public void ShowGOEndGame()
	{   
		if (finishGame) 
		{
			return;
		}

		finishGame = true;
        popopScript.gameObject.SetActive(true);
		popopScript.content = "Gameover";
		popopScript.GetComponent<Animator> ().SetTrigger ("FinishGame");

	}

	/// <summary>
	/// Losing focus pauses the game through the popup unless the hero is already dead.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus) {          //Các thao tác khi ra vào game
		
		if (!focusStatus && !gameOver) {
			popopScript.PauseGame ();
		}
	}
	#region // Ads
	/// <summary>
	/// Only hooks the ad controller when ads are not removed, so the ready flag can only become
	/// true in that case.
	/// </summary>
	public void InitAds()
	{
		if (!ObscuredPrefs.GetBool ("RemoveAds")) 
		{
			SA_Singleton<AndroidAdMobController>.Instance.Init(BANNER_ID);
			SA_Singleton<AndroidAdMobController>.Instance.SetInterstisialsUnitID(INTERSTITIAL_ID);
			SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialLoaded += OnInterstisialsLoaded;
			SA_Singleton<AndroidAdMobController>.Instance.OnInterstitialOpened += OnInterstisialsOpen;

		}
	}

	public void OnInterstisialsLoaded()
	{
		IsInterstisialsAdReady = true;
	}

	public void OnInterstisialsOpen()
	{
		IsInterstisialsAdReady = false;
	}


	public void LoadAds()
	{
		if (!ObscuredPrefs.GetBool ("RemoveAds")) 
		{
			SA_Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd ();
		}
	}

	public void ShowAds()
	{
		if (!ObscuredPrefs.GetBool ("RemoveAds") && IsInterstisialsAdReady) {
			
			SA_Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd ();
		} 
	}

	public void LoadAdsBanner()
	{
		if (!ObscuredPrefs.GetBool ("RemoveAds")) 
		{
			banner =  SA_Singleton<AndroidAdMobController>.Instance.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
			banner.OnLoadedAction += HandleAdLoaded;
			Debug.Log ("Load Banner");
		}

	}

	/// <summary>
	/// A loaded banner is hidden at once, so it only appears when ShowBanner is called.
	/// </summary>
	public void HandleAdLoaded(GoogleMobileAdBanner bn)
	{
		if (!ObscuredPrefs.GetBool ("RemoveAds")) {
			banner.Hide ();
			Debug.Log ("Banner Loaded");
		}
	}

	public void ShowBanner()
	{
		if (!ObscuredPrefs.GetBool ("RemoveAds") && banner != null && banner.IsLoaded) 
		{
			
			banner.Show (); 
		}
	}

	public void HideBanner()
	{
		if (!ObscuredPrefs.GetBool ("RemoveAds") && banner != null && banner.IsLoaded) 
		{
				
			banner.Hide ();
		}
	
	}

	public void DestroyBanner()
	{
		if (!ObscuredPrefs.GetBool ("RemoveAds") && banner != null) 
		{
			banner.Hide ();
			SA_Singleton<AndroidAdMobController>.Instance.DestroyBanner (banner.id);
			banner = null;
		}
	}

	#endregion
	#region // rate App
	/// <summary>
	/// "TimePlay" grows by one each gameplay start, so the prompt comes on every tenth play until
	/// "Rated" is set.
	/// </summary>
	public void ShowRatePopUp()
	{
		if (ObscuredPrefs.GetInt ("TimePlay") % 10 == 0 && !ObscuredPrefs.GetBool("Rated")) {
			AndroidRateUsPopUp pop = AndroidRateUsPopUp.Create ( "Like this game?", "Please rate to support future updates!", RATE_URL);
			pop.ActionComplete += onRatePopUpClose;
		
		}
	}

	/// <summary>
	/// Rating and declining both set "Rated", which stops the prompt for good; choosing remind
	/// leaves it so it comes back ten plays later.
	/// </summary>
	void onRatePopUpClose (AndroidDialogResult result) 
	{
		switch (result) 
		{ 
		case AndroidDialogResult.RATED:
			ObscuredPrefs.SetBool ("Rated", true);
			break;
		case AndroidDialogResult.REMIND:
			break;
		case AndroidDialogResult.DECLINED:
			ObscuredPrefs.SetBool ("Rated", true);
			break;
		}

	}
	#endregion
}
