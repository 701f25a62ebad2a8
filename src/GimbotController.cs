/*
 * Runs one gameplay round in which device tilt steers rings under weak gravity and two wind
 * sources blow them. Start either adopts rings already tagged "Ring" in the scene or pools and
 * then spawns totalRings of them one by one in Update. Every ring lands in allRings, which the
 * freeze, reset, wind and scoring code all walk. After a two-second delay Update drives a
 * countdown in time-limit mode or a count-up clock in free mode, while FixedUpdate tilts
 * Physics.gravity from the accelerometer. The round fails when the countdown reaches zero and
 * succeeds when the score equals allRings.Length. Either way the end menu then opens.
 */
using UnityEngine;
using PathologicalGames;

public class GimbotController : MonoBehaviour {

	public static GimbotController core;

	public UILabel gameMenuTitleLabel;
	public GameObject gameMenuContainer;
	public BelviriaTweenScaleCurve gameMenuTweenScale;
	public GameObject pauseButton;
	public GameObject resumeButton;

	public GameObject timeLimitContainer;
	public GameObject freeContainer;
	public UILabel scoreLabel;
	public UILabel waktuLabel;
	public UILabel freeWaktuLabel;

	/// <summary>
	/// Sized either to the number of rings found in the scene or to totalRings. Slots stay null
	/// until their ring is spawned, which is why every loop over it checks for null.
	/// </summary>
	Ring[] allRings;
	public WindSource[] windSources;

	public int totalScore;
	public int totalRings;
	public bool IsSpawningRings = true;
	/// <summary>
	/// Seconds between two spawns. At 0.2 with totalRings 10, the last ring appears about two
	/// seconds after Start.
	/// </summary>
	public float spawnRatio =0.2f;
	private float spawnElapsed;
	private int curSpawnedRingIndex;

	public Transform gameContainer;
	public Transform ringContainer;
	public Transform ringSource;

	public bool gamePaused;
	public bool gameEnded;

	
	private SpawnPool gamePool;

	int gameMode;

	/// <summary>
	/// Base gravity magnitude. RestartParameters points it straight down, and FixedUpdate scales it
	/// by the accelerometer.
	/// </summary>
	const float gravity = -0.42f;
	[Range(-1, 1)]
	public float accelerationX;
	[Range(-1, 1)]
	public float accelerationY;
	[Range(-1, 1)]
	public float accelerationZ;

	void Awake() {
		core = this;
		GameData.buttonEnabled = true;
	}
	
	void PoolRings() {
		PrefabPool ringPool = new PrefabPool(GameResources.core.ringGO.transform);
		ringPool.preloadAmount = totalRings;
		gamePool.CreatePrefabPool(ringPool);
	}
	
	// Use this for initialization
	void Start () {
		gamePool = PoolManager.Pools["Game"];

		gameEnded = false;

		// Rings placed in the scene by hand take priority. Pooling and spawning happen only when
		// none are tagged.
		GameObject[] ringGOs = GameObject.FindGameObjectsWithTag("Ring");
			
		int ringGOlength = ringGOs.Length;
		if(ringGOlength>0) {
			allRings = new Ring[ringGOlength];
			for (int i=0;i<ringGOlength;i++) {
				allRings[i] = ringGOs[i].GetComponent<Ring>();
			}
			// Pre-placed rings need no spawning, so the spawn step in Update stays off.
			IsSpawningRings = false;
		} else {
			PoolRings();
			SpawnRings();
		}

		InitGameMode();

		SceneManager.core.FadeOut();

		// Needs allRings to exist, which both branches above guarantee.
		RestartParameters();

		BelviriaServiceAds.core.CacheIntersitial();

		GameData.buttonEnabled = true;
	}
	
	public void RestartParameters() {
		// Physics.gravity is global and persists across scene loads, so it is reset to plain
		// downward gravity here and before leaving the scene.
		Physics.gravity = new Vector3(0,gravity,0);

		int length = allRings.Length;
		if(length>0) {
			for (int i=0;i<length;i++) {
				if(allRings[i]!=null)
					allRings[i].ResetParameters();
			}
		} 
	}
	
	void InitGameMode() {
		gameMode = GameData.gameMode;
		if(gameMode == GameData.GAMEMODE_FREE) {
			NGUITools.SetActive(freeContainer,true);
			NGUITools.SetActive(timeLimitContainer,false);
			// Both modes start the clock after startTimeDelay. Free mode needs no setup because
			// UpdateFreeTimer counts up from timeElapsed.
			Invoke("StartTimer",startTimeDelay);
		} else {
			NGUITools.SetActive(freeContainer,false);
			NGUITools.SetActive(timeLimitContainer,true);
			timeElapsed = 0;
			gameTimer = GameData.gameTimer;
			// With the default gameTimer of 60, the label starts at "60" and curTick counts down
			// from 60.
			curTick = (int)gameTimer;
			waktuLabel.text = gameTimer.ToString();
			Invoke("StartTimer",startTimeDelay);
		}
	}
	

	private float startTimeDelay = 2f;
	void StartTimer() {
			timeElapsed = 0;
			timeTicking = true;
	}
	
	/// <summary>
	/// Only prepares the array and the index. Update then spawns one ring every spawnRatio seconds.
	/// </summary>
	void SpawnRings() {
		allRings = new Ring[totalRings];
			curSpawnedRingIndex = 0;
			IsSpawningRings = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Read before the pause check, so the tilt values stay current while paused.
		accelerationX =	Input.acceleration.x;
		accelerationY =  Input.acceleration.y;
		accelerationZ =  Input.acceleration.z;

		if(gamePaused) 
			return;
		if(gameEnded) 
			return;
		
		if(gameMode == GameData.GAMEMODE_FREE) {
			if(timeTicking)
				UpdateFreeTimer();
		} else {
			if(timeTicking)
				UpdateTimer();
		}


		// After each spawn spawnElapsed is reset to 0, so this condition holds until
		// curSpawnedRingIndex reaches totalRings and spawning stops.
		if(IsSpawningRings && spawnElapsed<spawnRatio) {
			spawnElapsed += Time.deltaTime;
			if(spawnElapsed>=spawnRatio) {
				// SpawnRing writes into allRings at curSpawnedRingIndex, so the index is advanced
				// only after the call.
				SpawnRing();
				spawnElapsed = 0;
				curSpawnedRingIndex ++;
				if(curSpawnedRingIndex==totalRings) {
					IsSpawningRings = false;
				}
			}
		}
		
	}

	void OnApplicationPause(bool pauseStatus) {
		// Runs when the app returns from the background. It opens the pause menu so play does not
		// resume unattended, then clears the button lock.
		if(!pauseStatus) {
			OnBackButtonPressed();
			GameData.buttonEnabled = true;
		}
	}

	void ShowMenuContainer() {
		NGUITools.SetActive(gameMenuContainer , true);
		gameMenuTweenScale.Play(0.2f,Vector3.zero,Vector3.one,0,true);
		GameResources.core.PlayClick();
	}
	
	public void OnBackButtonPressed() {
		// After the round ends, back only re-shows the end menu if it is flagged open. It never
		// pauses or changes the title.
		if(gameEnded) {
			if(isMenuOpening) {
				ShowMenuContainer();
			}
			return;
		}


		// The pause title is set only on the first open, so repeated back presses leave it
		// unchanged.
		if(!isMenuOpening)
			gameMenuTitleLabel.text = "ISTIRAHAT";
		FreezeRings();
		isMenuOpening = true;

		gamePaused = true;
		ShowMenuContainer();
		NGUITools.SetActive(pauseButton , false);
		NGUITools.SetActive(resumeButton , true);
	}

	public void OnResumeButtonPressed() {
		if(gameEnded) {
			return;
		}

		UnFreezeRings();
		isMenuOpening = false;

		gamePaused = false;
		NGUITools.SetActive(gameMenuContainer , false);
		GameResources.core.PlayClickBack();
		NGUITools.SetActive(pauseButton , true);
		NGUITools.SetActive(resumeButton , false);

	}
	
	public void OnReplyButtonPressed() {
		GameResources.core.PlayClick();
		if(!GameData.buttonEnabled)
			return;
		GameData.buttonEnabled = false;
		// gameEnded stops Update and the wind buttons during the scene transition.
		gameEnded = true;


		// Restores global gravity before the next scene, since Physics.gravity outlives this one.
		core.RestartParameters();
		BelviriaServiceAds.core.ShowIntersitial();
		SceneManager.core.LoadScene("GamePlay");

		BelviriaAnalytics.core.Log("Event_ReplyGame","-");

	}
	
	public void OnShareButtonPressed() {
		GameResources.core.PlayClick();
		if(!GameData.buttonEnabled)
			return;
		// Hides the menu before sharing so that it is not in the captured screen. The button lock
		// is not taken here.
		NGUITools.SetActive(gameMenuContainer , false);

		BelviriaAnalytics.core.Log("Event_ShareGameScreenshot","-");

		BelviriaSocialNetwork.core.ShareScreehshot();

	}
	
	public void OnExitButtonPressed() {
		GameResources.core.PlayClick();
		if(!GameData.buttonEnabled)
			return;
		GameData.buttonEnabled = false;
		gameEnded = true;

		core.RestartParameters();
		BelviriaServiceAds.core.ShowIntersitial();
		SceneManager.core.LoadScene("MainMenu");
	}
		
	
	bool timeTicking;
	float timeElapsed;
	float gameTimer;
	int curTick;
	void UpdateTimer() {
		// A tick happens when timeElapsed reaches one second. It then resets, so time left over
		// past one second is dropped on every tick.
		if(timeElapsed<1) {
			timeElapsed += Time.deltaTime;
			if(timeElapsed>=1) {
				timeElapsed = 0;
				curTick -- ;
				waktuLabel.text = AddTimeZero(curTick);
			}
			// GameEnded sets gameEnded, and Update returns early from then on, so this runs once
			// at zero.
			if(curTick==0) {
				GameEnded(false);
			}
		}
	}
	void UpdateFreeTimer() {
		timeElapsed += Time.deltaTime;
		// Counts up without limit. For example, 125.4 s gives 2 minutes and 5 seconds and shows
		// "02:05". Minutes wrap back to 0 after 59.
		int seconds = (int)(timeElapsed % 60);
		int minutes = (int)(timeElapsed / 60) % 60;
		freeWaktuLabel.text = AddTimeZero(minutes)+":"+AddTimeZero(seconds);
	}
	
	string AddTimeZero(int val) {
		string timer = val.ToString();
		// Pads one-digit values, so 7 becomes "07" while 12 stays "12".
		if(val<10) { 
			timer = "0"+val;
		}
		return timer;
	}
	
	bool isMenuOpening;
	
	void FixedUpdate() {
		Vector3 grav = Physics.gravity;
		// Only x and y follow the tilt, and z keeps the value from RestartParameters. A tilt of
		// 0.5 on x gives gravity.x of 0.21.
		grav.x = accelerationX * Mathf.Abs(gravity);
		grav.y = accelerationY * Mathf.Abs(gravity);
		Physics.gravity = grav;
	}

	Ring SpawnRing() {
		GameObject g = gamePool.Spawn(GameResources.core.ringGO.transform,ringSource.position,Quaternion.identity).gameObject;
		Ring ring = g.GetComponent<Ring>();
		// Parenting under ringContainer keeps the spawned rings grouped in the hierarchy.
		ring.transform.parent = ringContainer;
		allRings[curSpawnedRingIndex] = ring;
		return ring;
	}
	
	public void WindShoot(WindSource windSource,float windPower, bool randomImpact=true) {
		int length = allRings.Length;
		if(length>0) {
			for (int i=0;i<length;i++) {
				Ring ring = allRings[i];
				if(ring!=null) 
					ring.WindShoot(windSource,windPower,randomImpact);
			}
		} 
	}
	
	void GameEnded(bool success) {
		FreezeRings();

		isMenuOpening = true;
		gameEnded = true;

		gamePaused = true;
		if(!success) {
			GameResources.core.PlayTimesUp();
			gameMenuTitleLabel.text = "WAKTU HABIS";
		}
		else {
			GameResources.core.PlayFanfare();
			gameMenuTitleLabel.text = "BERHASIL";
		}
		ShowMenuContainer();
	}
	
	
	
	public void AddScore() {
		if(gameEnded) 
			return;
		totalScore ++ ;
		GameResources.core.PlayScore();
		scoreLabel.text = totalScore.ToString();

		// Success requires every slot in allRings to have scored, counting each scoring call once.
		// DecreaseScore moves the total back down.
		if(totalScore == allRings.Length ) {
			BelviriaAnalytics.core.Log("Event_AllRingsEntered","-");
			GameEnded(true);
		}

	}
	
	public void DecreaseScore() {
		totalScore -- ;
		scoreLabel.text = totalScore.ToString();
	}

	void FreezeRings() {
		int length = allRings.Length;
		for (int i=0;i<length;i++) {
			if(allRings[i]!=null)
				allRings[i].Freeze();
		}
	}

	void UnFreezeRings() {
		int length = allRings.Length;
		for (int i=0;i<length;i++) {
			if(allRings[i]!=null)
				allRings[i].UnFreeze();
		}
	}
	
	/// <summary>
	/// The wind buttons work only during live play, never while paused, in a menu or after the end.
	/// </summary>
	bool IsGameButtonEnabled() {
		return !gamePaused && !isMenuOpening && !gameEnded;
	}

	public void OnLeftButtonPressed() {
		if(!IsGameButtonEnabled())
			return;
		GameResources.core.PlaySwoosh();
		// The left button fires the first wind source and the right button fires the second.
		windSources[0].Shoot();
	}
	
	public void OnRightButtonPressed() {
		if(!IsGameButtonEnabled())
			return;
		GameResources.core.PlaySwoosh();
		windSources[1].Shoot();
	}

}
