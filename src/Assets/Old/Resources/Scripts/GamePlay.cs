/*
 * Runs one level of a vehicle game. At start it reads the chosen car and level from PlayerPrefs,
 * spawns the level props, the player vehicle and a queue of inactive enemies at spawn points
 * picked through TrollyManagement tables, then plays a GET/SET/GO countdown before play begins.
 * During play, enemyDown counts defeated enemies and activates the next queued one until none are
 * left, while collisioneffect, Timeup and levelFailed end the level in other ways. Each ending
 * checks and clears GameStart before it scores and saves progress. Panels are switched through
 * SetActiveItem by index into UI, and lastUi remembers the current panel so Escape, cancel and
 * rewarded-ad flows can restore it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
	/// <summary>
	/// timeDecrease starts the timer at the level's time limit and makes getMoreTime go through a
	/// rewarded video; timeIncrease starts the timer at zero and makes getMoreTime add 30 seconds
	/// for 100 coins.
	/// </summary>
	public enum TimeType
	{
		timeIncrease,
		timeDecrease
	}

	public TimeType timeType = TimeType.timeDecrease;

	/// <summary>
	/// Static and read by other scripts, so it keeps its value across scene reloads; Start resets
	/// it for that reason.
	/// </summary>
	public static bool GameStart;

	/// <summary>
	/// Enemies still to defeat in this level, set in Initializ from the number of enemy slots and
	/// lowered by enemyDown.
	/// </summary>
	public static int ParkingAreaLeft;

	public Sprite[] StartSprite;

	/// <summary>
	/// Panels by index as the code uses them: 0 after LeveComplete below level 20, 2 after level
	/// 20, 1 after levelFailed, 3 for pause, 4 for time up, 6 for the countdown, 10 with the
	/// tutorial, 11 and 12 for the life and time offers, and 5 with 9 during normal play.
	/// </summary>
	public GameObject[] UI;

	public GameObject[] Players;

	public GameObject[] tut;

	public GameObject[] levelProps;

	public Canvas MainCanvas;

	public GameObject arrow;

	public GameObject shadow;

	public GameObject Force;

	public GameObject EnemyContainer;

	public GameObject levelPropsPostion;

	public GameObject healthSlider;

	public GameObject coinAnimation;

	public static GameObject parkingBG;

	[HideInInspector]
	public GameObject PlayerVehicle;

	[HideInInspector]
	public int CarNumber;

	[HideInInspector]
	public int currentlevel;

	[HideInInspector]
	public GameObject lastPostionObject;

	public static int levelDone = 0;

	public static bool trollyAttached = false;

	private bool sceneLoaded;

	/// <summary>
	/// Per-level upper bound on the spawn-point index _RandomNumber may pick, indexed by
	/// currentlevel - 1, so it covers levels 1 to 20.
	/// </summary>
	private int[] playerPostion = new int[20]
	{
		0, 21, 3, 8, 9, 4, 1, 14, 13, 16,
		17, 8, 15, 11, 15, 16, 17, 13, 12, 1
	};

	private Image CollisionSprite;

	private GameObject[] parkingArea;

	private GameObject player;

	private int totalParking;

	private int totalParked;

	private int levelname;

	private int life;

	/// <summary>
	/// Index of the panel last shown; Update, warning_cancel and getMoreLife branch on it.
	/// </summary>
	private int lastUi;

	private int totalCoin;

	private int levelscore;

	private int[] tempObj;

	/// <summary>
	/// Spawn-point indexes already picked by _RandomNumber; loadCar sizes it to the spawn-point
	/// count and sets every slot to 100.
	/// </summary>
	private int[] newvalue;

	private int randomNumber;

	private int parkingAreaAdded;

	private int nextValue;

	private int[] oldValue = new int[0];

	private float currentHealth;

	[HideInInspector]
	public Vector3 newPostion;

	[HideInInspector]
	public Vector3 newRotaion;

	private bool newValue;

	private bool playerPlaced;

	private soundControll soundhandler;

	public GameObject _EnemyPosition;

	public GameObject[] Enemy_;

	[HideInInspector]
	public TrollyManagement trollyData;

	private GameObject carload;

	private Transform closestEnemy;

	private Text fps;

	private Text parking_txt;

	private Text Coin_txt;

	private int healthDecreaseRate;

	public float car1Velocity;

	public float car2Velocity;

	/// <summary>
	/// Set while HealthDown runs, so repeated healthSystem calls start only one check at a time.
	/// </summary>
	private bool healthD;

	public ParticleSystem smoke;

	public ParticleSystem fire;

	private float initialSmokeEmission;

	public AudioClip[] soundList;

	public AudioSource startSoundSource;

	public AudioSource levelStatSoundSource;

	private Text PText;

	private Text Distance_Text;

	private AD Ad;

	private int postionNumber;

	/// <summary>
	/// Resets the static flags because they carry over from the previous scene, then builds two
	/// fresh audio sources from soundList[2] and soundList[0], so soundList needs at least three
	/// clips before Initializ uses them.
	/// </summary>
	private void Start()
	{
		Ad = (AD)GetComponent(typeof(AD));
		GameStart = false;
		Time.timeScale = 1f;
		sceneLoaded = false;
		levelDone = 0;
		levelStatSoundSource = gameObject.AddComponent<AudioSource>();
		levelStatSoundSource.clip = soundList[2];
		levelStatSoundSource.loop = false;
		levelStatSoundSource.Stop();
		startSoundSource = gameObject.AddComponent<AudioSource>();
		startSoundSource.clip = soundList[0];
		startSoundSource.loop = false;
		startSoundSource.Stop();

		StartCoroutine(Initializ());
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		soundhandler = transform.GetComponent<soundControll>();
		soundhandler.sound_();
	}

	private void Update()
	{
		// closestEnemy is only assigned by findClosestEnemy, which Initializ starts after
		// sceneLoaded is set.
		if (GameStart && parkingArea.Length > 0 && sceneLoaded && !(closestEnemy == null))
		{
			arrow.transform.LookAt(closestEnemy);
		}
		if (Input.GetKeyDown(KeyCode.Escape) && sceneLoaded && GameStart)
		{
			// While the life or time offer is open, Escape is ignored so it cannot unpause the
			// frozen time behind those panels.
			if (lastUi == 11 || lastUi == 12)
			{
				return;
			}
			RandomAd.AdLoaded = false;
			// UI[3] is the pause panel, so Escape toggles between Pause and Resume.
			if (!UI[3].activeSelf)
			{
				Pause();
				return;
			}
			Time.timeScale = 1f;
			Resume();
		}
	}

	/// <summary>
	/// Total countdown is about 0.1 + 1.6 + 1.7 + 0.85 + 1 = 5.25 seconds; the car's driving
	/// components are enabled by name after the first 0.1 seconds.
	/// </summary>
	private IEnumerator Initializ()
	{
		// Must come before loadCar and loadGameAssets, which index the TrollyManagement tables.
		trollyData = GetComponent<TrollyManagement>();
		loadCar();
		loadGameAssets();
		tempObj = new int[1] { 6 };
		SetActiveItem(tempObj);
		lastUi = 6;
		arrowDistance(0);
		startSoundSource.Play();
		UI[6].gameObject.transform.GetChild(0).GetComponent<Text>().text = "G E T";
		yield return new WaitForSeconds(0.1f);
		MonoBehaviour carControll = (MonoBehaviour)PlayerVehicle.GetComponent("CarController");
		MonoBehaviour player_controller = (MonoBehaviour)PlayerVehicle.GetComponent("CarAudio");
		MonoBehaviour player_controller1 = (MonoBehaviour)PlayerVehicle.GetComponent("CarUserControl");
		carControll.enabled = true;
		player_controller.enabled = true;
		player_controller1.enabled = true;
		transform.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeLevel");
		transform.GetComponent<AudioSource>().enabled = true;
		yield return new WaitForSeconds(1.6f);
		startSoundSource.Play();
		UI[6].gameObject.transform.GetChild(0).GetComponent<Text>().text = "S E T";
		int uicheck = PlayerPrefs.GetInt("UIcheck");
		// The first path point holds the player, so the enemy count is one less than the array
		// length; a path of 6 points gives 5 enemies.
		totalParking = parkingArea.Length - 1;
		ParkingAreaLeft = totalParking;
		yield return new WaitForSeconds(1.7f);
		startSoundSource.Play();
		UI[6].gameObject.transform.GetChild(0).GetComponent<Text>().text = "G O !";
		yield return new WaitForSeconds(0.85f);
		// Activates the first levelEnemyList[0][currentlevel - 1] enemies at once; enemyDown later
		// activates parkingArea[totalParked] after each defeat.
		for (int a = 0; a < trollyData.levelEnemyList[0][currentlevel - 1]; a++)
		{
			parkingArea[a].SetActive(true);
		}
		yield return new WaitForSeconds(1f);
		startSoundSource.clip = soundList[1];
		startSoundSource.Play();
		GameStart = true;
		updateStatus();
		// hideTutorial raises UIcheck on each dismissal, so the tutorial stops showing after the
		// sixth (values 0 to 5 qualify).
		if (currentlevel == 1 && uicheck <= 5)
		{
			tempObj = new int[3] { 5, 9, 10 };
			SetActiveItem(tempObj);
			tutorial();
			lastUi = 3;
		}
		else
		{
			tempObj = new int[2] { 5, 9 };
			SetActiveItem(tempObj);
			lastUi = 9;
		}
		// Physics on the vehicle resumes only after the countdown; saveScore makes the body
		// kinematic again when the level ends.
		PlayerVehicle.GetComponent<Rigidbody>().isKinematic = false;
		sceneLoaded = true;
		// findClosestEnemy restarts itself every 0.2 seconds for the life of this object.
		StartCoroutine(findClosestEnemy());
		Ad.RequestInterstitial();
	}

	public void updateStatus()
	{
		Coin_txt.text = PlayerPrefs.GetInt("Coin") + "";
		PText.text = "Life : " + life;
		parking_txt.text = "P : " + ParkingAreaLeft;
		Distance_Text.text = "LEVEL : " + currentlevel;
		healthSlider.GetComponent<Slider>().value = life;
	}

	/// <summary>
	/// A Controller preference of 0 shows tut[1]; any other value shows tut[0].
	/// </summary>
	public void tutorial()
	{
		int controller = PlayerPrefs.GetInt("Controller");
		if (currentlevel > 1)
		{
			return;
		}
		if (controller == 0)
		{
			tut[1].SetActive(true);
			tut[0].SetActive(false);
		}
		else
		{
			tut[1].SetActive(false);
			tut[0].SetActive(true);
		}
	}

	public void hideTutorial()
	{
		Debug.Log("hideTut");
		PlayerPrefs.SetInt("UIcheck", PlayerPrefs.GetInt("UIcheck") + 1);
		tempObj = new int[2] { 5, 9 };
		SetActiveItem(tempObj);
		lastUi = 9;
	}

	/// <summary>
	/// Stores the reported velocity for car 1 or for the other car, then starts HealthDown unless
	/// one is already waiting.
	/// </summary>
	public void healthSystem(int carNumber, float velocityM)
	{
		if (carNumber == 1)
		{
			car1Velocity = velocityM;
		}
		else
		{
			car2Velocity = velocityM;
		}
		if (!healthD)
		{
			StartCoroutine(HealthDown());
		}
	}

	/// <summary>
	/// Waits 0.1 seconds so both cars can report their velocity before they are compared, then
	/// clears healthD so the next report can start a new check.
	/// </summary>
	private IEnumerator HealthDown()
	{
		healthD = true;
		yield return new WaitForSeconds(0.1f);
		if (!GameStart)
		{
			yield break;
		}
		if (car2Velocity > 2f && car1Velocity > 2f)
		{
		}
		else if (car1Velocity < car2Velocity)
		{
		}
		else if (car1Velocity > car2Velocity)
		{
		}
		healthD = false;
	}

	/// <summary>
	/// Adds 500 both to the per-level total shown by showScore and to the saved Coin balance.
	/// </summary>
	public void coinCollect()
	{
		totalCoin += 500;
		int a = PlayerPrefs.GetInt("Coin") + 500;
		PlayerPrefs.SetInt("Coin", a);
		updateStatus();
	}

	public void arrowDistance(int i)
	{
		// CarNumber is 1-based, so car 1 reads row 0 of the offset table.
		arrow.transform.localPosition = trollyData.arrowDistance[CarNumber - 1][i];
	}

	public void resetPostion()
	{
		// An x of exactly 0 sends the car back to the level's first path point, the one loadCar
		// placed it on; any other value uses newPostion and newRotaion.
		if (newPostion.x == 0f)
		{
			PlayerVehicle.transform.rotation = _EnemyPosition.transform.GetChild(trollyData.levelPath[trollyData.levelToLoad[currentlevel - 1] - 1][0]).transform.rotation;
			PlayerVehicle.transform.position = _EnemyPosition.transform.GetChild(trollyData.levelPath[trollyData.levelToLoad[currentlevel - 1] - 1][0]).transform.position;
		}
		else
		{
			PlayerVehicle.transform.eulerAngles = newRotaion;
			PlayerVehicle.transform.position = newPostion;
		}
		PlayerVehicle.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// levelname is the chosen car's saved progress plus one; LeveComplete advances that progress
	/// only when the played level equals it.
	/// </summary>
	public void loadCar()
	{
		CarNumber = PlayerPrefs.GetInt("car");
		if (CarNumber == 1)
		{
			levelname = PlayerPrefs.GetInt("Car1Level") + 1;
			Debug.Log(levelname + " levelname");
		}
		else if (CarNumber == 2)
		{
			levelname = PlayerPrefs.GetInt("Car2Level") + 1;
			Debug.Log(levelname + " levelname");
		}
		healthDecreaseRate = PlayerPrefs.GetInt("HealthDecreaseRate");
		currentlevel = PlayerPrefs.GetInt("CurrentLevel");
		// levelToLoad maps the 1-based level to a 1-based layout number, hence both - 1 steps;
		// level 3 with levelToLoad[2] = 5 reads layout row 4.
		Object.Instantiate(levelProps[trollyData.propsPosition[trollyData.levelToLoad[currentlevel - 1] - 1][0]], levelPropsPostion.transform.position, levelPropsPostion.transform.rotation);
		PlayerVehicle = Object.Instantiate(Players[CarNumber - 1], transform.position, transform.rotation) as GameObject;
		// Parenting this object to the vehicle makes it move with the car, so findClosestEnemy
		// measures distances from the car's position.
		transform.parent = PlayerVehicle.transform;
		PlayerPrefs.SetString("carName", PlayerVehicle.name);
		GameStart = true;
		ParkingTrigger.PlayerCar = PlayerVehicle;
		// Scales the enemy health system's decrease rate by the multiplier selected with the
		// HealthDecreaseRate preference.
		PlayerVehicle.GetComponent<CarGameplay>().enemyHealthSystem.healthDicreaseRate = PlayerVehicle.GetComponent<CarGameplay>().enemyHealthSystem.healthDicreaseRate * trollyData.HealthDecreaseRate[0][healthDecreaseRate];
		newvalue = new int[_EnemyPosition.transform.childCount];
		for (int a = 0; a < _EnemyPosition.transform.childCount; a++)
		{
			newvalue[a] = 100;
			_EnemyPosition.transform.GetChild(a).GetComponent<Renderer>().enabled = false;
		}
		parkingArea = new GameObject[trollyData.levelPath[trollyData.levelToLoad[currentlevel - 1] - 1].Length];
		// The first path entry places the player; every later entry spawns an inactive enemy of
		// the level's type, aimed at the player, into the next parkingArea slot, so the last slot
		// stays null.
		for (int b = 0; b < trollyData.levelPath[trollyData.levelToLoad[currentlevel - 1] - 1].Length; b++)
		{
			if (!playerPlaced)
			{
				playerPlaced = true;
				PlayerVehicle.transform.rotation = _EnemyPosition.transform.GetChild(trollyData.levelPath[trollyData.levelToLoad[currentlevel - 1] - 1][b]).transform.rotation;
				PlayerVehicle.transform.position = _EnemyPosition.transform.GetChild(trollyData.levelPath[trollyData.levelToLoad[currentlevel - 1] - 1][b]).transform.position;
				continue;
			}
			GameObject enemy = Object.Instantiate(Enemy_[trollyData.levelEnemyType[currentlevel - 1][b]], _EnemyPosition.transform.GetChild(trollyData.levelPath[trollyData.levelToLoad[currentlevel - 1] - 1][b]).transform.position, _EnemyPosition.transform.GetChild(trollyData.levelPath[trollyData.levelToLoad[currentlevel - 1] - 1][b]).transform.rotation) as GameObject;
			enemy.SetActive(false);
			enemy.GetComponent<FollowAI>().target = PlayerVehicle.transform;
			parkingArea[parkingAreaAdded] = enemy;
			parkingAreaAdded++;
		}
	}

	/// <summary>
	/// Picks a random spawn-point index and accepts it only if it is not already in newvalue and
	/// not above the level's playerPostion cap; otherwise it calls itself again. Accepted values
	/// are stored in order at nextValue.
	/// </summary>
	private void _RandomNumber()
	{
		randomNumber = Random.Range(0, _EnemyPosition.transform.childCount);
		oldValue = new int[newvalue.Length];
		newValue = true;
		for (int a = 0; a < newvalue.Length; a++)
		{
			oldValue[a] = newvalue[a];
			if (randomNumber == newvalue[a] || randomNumber > playerPostion[currentlevel - 1])
			{
				newValue = false;
			}
		}
		if (newValue)
		{
			newvalue[nextValue] = randomNumber;
			nextValue++;
		}
		else
		{
			_RandomNumber();
		}
	}

	public void loadGameAssets()
	{
		timer.currentLevel = currentlevel;
		// Starting time is the layout's base time plus extra time plus 2 seconds for the chosen
		// car; 60 + 10 + 2 gives 72, truncated to a whole second in decrease mode.
		float timeLeft = trollyData.levelTimer[CarNumber - 1, trollyData.levelToLoad[currentlevel - 1] - 1] + trollyData.extraTime[CarNumber - 1, trollyData.levelToLoad[currentlevel - 1] - 1] + 2f;
		if (timeType == TimeType.timeDecrease)
		{
			timer.timeLeft = (int)timeLeft;
		}
		else
		{
			timer.timeLeft = 0f;
		}
		life = 100;
		// These objects are found by name, so the scene must contain FPS, P_txt, parking_txt,
		// coin_txt and Distance_mesh with Text components.
		fps = GameObject.Find("FPS").GetComponent<Text>();
		fps.gameObject.SetActive(true);
		PText = GameObject.Find("P_txt").GetComponent<Text>();
		PText.enabled = false;
		parking_txt = GameObject.Find("parking_txt").GetComponent<Text>();
		Coin_txt = GameObject.Find("coin_txt").GetComponent<Text>();
		Distance_Text = GameObject.Find("Distance_mesh").GetComponent<Text>();
		Distance_Text.resizeTextForBestFit = true;
		Distance_Text.horizontalOverflow = HorizontalWrapMode.Overflow;
		updateStatus();
	}

	public void warning_cancel()
	{
		Time.timeScale = 1f;
		RandomAd.AdLoaded = false;
		// lastUi 9 stands for the normal play layout, which needs panels 5 and 9 together.
		if (lastUi == 9)
		{
			tempObj = new int[2] { 5, 9 };
			SetActiveItem(tempObj);
		}
		else
		{
			tempObj = new int[1] { lastUi };
			SetActiveItem(tempObj);
		}
	}

	public void Quit_app()
	{
		Time.timeScale = 1f;
		Application.LoadLevel("LevelSelection");
	}

	/// <summary>
	/// With 3 left, a defeat leaves 2, sets totalParked to 1 and activates parkingArea[1]; when the
	/// count reaches 0, LeveComplete runs instead.
	/// </summary>
	public void enemyDown()
	{
		if (GameStart)
		{
			ParkingAreaLeft--;
			totalParked++;
			coinCollect();
			Debug.Log(ParkingAreaLeft);
			if (ParkingAreaLeft > 0)
			{
				parkingArea[totalParked].SetActive(true);
			}
			else
			{
				LeveComplete();
			}
		}
	}

	public IEnumerator hideGameControll(bool controlActive = true)
	{
		// With controlActive, panels 5 and 9 are shown; otherwise only panel 5.
		if (controlActive && GameStart)
		{
			tempObj = new int[2] { 5, 9 };
			SetActiveItem(tempObj);
			lastUi = 5;
		}
		else if (GameStart)
		{
			tempObj = new int[1] { 5 };
			SetActiveItem(tempObj);
			lastUi = 5;
		}
		yield return new WaitForSeconds(1f);
	}

	public IEnumerator collisioneffect(int _life)
	{
		if (!GameStart)
		{
			yield break;
		}
		// life is replaced by the caller's value, not reduced here.
		life = _life;
		updateStatus();
		if (life < 20)
		{
		}
		// At zero or below, panel 11 is offered with time frozen if a rewarded video is ready;
		// otherwise the level fails at once.
		if (life <= 0 && GameStart && Advertisement.IsReady("rewardedVideo"))
		{
			tempObj = new int[1] { 11 };
			SetActiveItem(tempObj);
			lastUi = 11;
			Time.timeScale = 0f;
		}
		else if (life <= 0)
		{
			levelFailed();
		}
		yield return new WaitForSeconds(1.5f);
	}

	public void getMoreLife()
	{
		// No revival once the failed panel (lastUi 1) is showing.
		if (!GameStart || lastUi == 1)
		{
			return;
		}
		// In decrease mode the extra health comes through a rewarded video; in increase mode it is
		// granted directly.
		if (timeType == TimeType.timeDecrease)
		{
			LoadVideo();
			return;
		}
		Players[CarNumber - 1].GetComponent<Rigidbody>().drag = 0.05f;
		PlayerVehicle.GetComponent<CarGameplay>().enemyHealthSystem.currentHealth += 50f;
		PlayerVehicle.GetComponent<CarGameplay>().enemyHealthSystem.updateHealthBar2();
		tempObj = new int[2] { 5, 9 };
		SetActiveItem(tempObj);
		lastUi = 5;
		Time.timeScale = 1f;
		updateStatus();
	}

	public void LoadVideo(int i=0)
	{
		ShowRewardedAd();
	}

	/// <summary>
	/// i of 0 adds 50 health; any other value adds 40 seconds. HandleShowResult picks i from
	/// whether time has run out.
	/// </summary>
	private IEnumerator videoWatchComplete(int i = 0)
	{
		Debug.Log("videoWatchComplete " + i);
		if (i == 0)
		{
			Players[CarNumber - 1].GetComponent<Rigidbody>().drag = 0.05f;
			PlayerVehicle.GetComponent<CarGameplay>().enemyHealthSystem.currentHealth += 50f;
			PlayerVehicle.GetComponent<CarGameplay>().enemyHealthSystem.updateHealthBar2();
			tempObj = new int[2] { 5, 9 };
			SetActiveItem(tempObj);
			lastUi = 5;
			Time.timeScale = 1f;
		}
		else
		{
			timer.timeLeft += 40f;
			updateStatus();
			tempObj = new int[2] { 5, 9 };
			SetActiveItem(tempObj);
			lastUi = 5;
			Time.timeScale = 1f;
		}
		yield return new WaitForSeconds(0.5f);
		updateStatus();
	}

	public void cancelMoreLife()
	{
		levelFailed();
	}

	public void getMoreTimePanel()
	{
		// Offers panel 12 with time frozen if a video is ready, otherwise ends the level through
		// Timeup.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			tempObj = new int[1] { 12 };
			SetActiveItem(tempObj);
			lastUi = 12;
			Time.timeScale = 0f;
		}
		else
		{
			Timeup();
		}
	}

	public void getMoreTime()
	{
		if (GameStart)
		{
			Players[CarNumber - 1].GetComponent<Rigidbody>().drag = 0.05f;
			if (timeType == TimeType.timeDecrease && Advertisement.IsReady("rewardedVideo"))
			{
				LoadVideo();
			}
			else if (timeType == TimeType.timeIncrease)
			{
				// Adds 30 seconds and takes 100 from the saved Coin balance.
				timer.timeLeft += 30f;
				int coin = PlayerPrefs.GetInt("Coin");
				PlayerPrefs.SetInt("Coin", coin - 100);
				updateStatus();
				tempObj = new int[2] { 5, 9 };
				SetActiveItem(tempObj);
				lastUi = 5;
				Time.timeScale = 1f;
			}
			else
			{
				Timeup();
			}
		}
	}

	public void cancelMoreTime()
	{
		Timeup();
	}

	/// <summary>
	/// Hides every panel, then shows those whose index appears in obj, so indexes outside UI are
	/// ignored; {5, 9} shows UI[5] and UI[9].
	/// </summary>
	public void SetActiveItem(int[] obj)
	{
		for (int i = 0; i < UI.Length; i++)
		{
			if (UI[i])
			{
				UI[i].SetActive(false);
			}
			for (int j = 0; j < obj.Length; j++)
			{
				if (obj[j] == i)
				{
					UI[i].SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Destroys every element except the one at 0-based index carN.
	/// </summary>
	public void DeleteUnusedItem(GameObject[] obj, int carN)
	{
		int index = 0;
		foreach (GameObject item in obj)
		{
			if (index != carN)
			{
				Object.Destroy(item);
			}
			index++;
		}
	}

	public void Pause()
	{
		Ad.ShowInterstitial();
		RandomAd.AdLoaded = false;
		Debug.Log("Pause");
		Time.timeScale = 0f;
		tempObj = new int[1] { 3 };
		SetActiveItem(tempObj);
		lastUi = 3;
		soundhandler.muteSound();
	}

	public void Resume()
	{
		Time.timeScale = 1f;
		tempObj = new int[2] { 5, 9 };
		SetActiveItem(tempObj);
		lastUi = 9;
		soundhandler.muteSound();
		Ad.RequestInterstitial();
	}

	/// <summary>
	/// Saves the next level number and reloads the current scene, so Start reads it as
	/// CurrentLevel.
	/// </summary>
	public void Next()
	{
		Debug.Log("Next");
		PlayerPrefs.SetInt("CurrentLevel", currentlevel + 1);
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void Retry()
	{
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevelName);
		Debug.Log("Retry");
	}

	/// <summary>
	/// Level and Menu both load MainMenu and differ only in the UINumber value stored first.
	/// </summary>
	public void Level()
	{
		Debug.Log("Level");
		Time.timeScale = 1f;
		PlayerPrefs.SetInt("UINumber", 2);
		Application.LoadLevel("MainMenu");
	}

	public void Menu()
	{
		Debug.Log("Menu");
		Time.timeScale = 1f;
		PlayerPrefs.SetInt("UINumber", 0);
		Application.LoadLevel("MainMenu");
	}

	public void LeveComplete()
	{
		// Returns unless every enemy is down and no other ending has already run.
		if (ParkingAreaLeft != 0 || !GameStart)
		{
			return;
		}
		GameStart = false;
		PlayerVehicle.GetComponent<Rigidbody>().drag = 5f;
		levelStatSoundSource.Play();
		// Progress advances only when the newest unlocked level is finished; with Car1Level 4,
		// finishing level 5 stores 5, while replaying level 3 changes nothing.
		if (levelname == currentlevel && currentlevel < 20)
		{
			if (CarNumber == 1)
			{
				int car1Level = PlayerPrefs.GetInt("Car1Level");
				PlayerPrefs.SetInt("Car1Level", car1Level + 1);
			}
			else if (CarNumber == 2)
			{
				int car2Level = PlayerPrefs.GetInt("Car2Level");
				PlayerPrefs.SetInt("Car2Level", car2Level + 1);
			}
			else
			{
				int levelCompleted = PlayerPrefs.GetInt("LevelCompleted");
				PlayerPrefs.SetInt("LevelCompleted", levelCompleted + 1);
			}
		}
		if (currentlevel == 20)
		{
			tempObj = new int[1] { 2 };
			SetActiveItem(tempObj);
			lastUi = 2;
		}
		else
		{
			tempObj = new int[1] { 0 };
			SetActiveItem(tempObj);
			lastUi = 0;
		}
		saveScore(1);
		Ad.ShowInterstitial();
	}

	/// <summary>
	/// Every 5 seconds moves parkingArea[1] to the next spawn point until all spawn points have
	/// been used.
	/// </summary>
	public IEnumerator checkPostion()
	{
		yield return new WaitForSeconds(5f);
		if (postionNumber < _EnemyPosition.transform.childCount)
		{
			parkingArea[1].transform.position = _EnemyPosition.transform.GetChild(postionNumber).transform.position;
			parkingArea[1].transform.rotation = _EnemyPosition.transform.GetChild(postionNumber).transform.rotation;
			postionNumber++;
			StartCoroutine(checkPostion());
		}
	}

	public void Timeup()
	{
		if (GameStart)
		{
			GameStart = false;
			tempObj = new int[1] { 4 };
			lastUi = 4;
			SetActiveItem(tempObj);
			saveScore(2);
			Ad.ShowInterstitial();
		}
	}

	public void levelFailed()
	{
		if (GameStart)
		{
			GameStart = false;
			levelStatSoundSource.Play();
			tempObj = new int[1] { 1 };
			lastUi = 1;
			SetActiveItem(tempObj);
			saveScore(2);
			Ad.ShowInterstitial();
		}
	}

	/// <summary>
	/// Inactive enemies are measured too, and closestEnemy keeps its last value if every slot is
	/// null.
	/// </summary>
	private IEnumerator findClosestEnemy()
	{
		Transform tMin = null;
		float minDist = float.PositiveInfinity;
		Vector3 currentPos = transform.position;
		foreach (GameObject enemy in parkingArea)
		{
			float dist = 0f;
			if (enemy != null)
			{
				dist = Vector3.Distance(enemy.transform.position, currentPos);
			}
			if (dist < minDist && enemy != null)
			{
				tMin = enemy.transform;
				minDist = dist;
				closestEnemy = tMin;
			}
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(findClosestEnemy());
	}

	public void saveScore(int gameState)
	{
		if (gameState == 1)
		{
			// A win scores 1000 per enemy plus 10 per life point and per whole second left; 4
			// enemies, life 60 and 25 seconds give 4850. A loss counts only enemies, and any other
			// gameState keeps the previous levelscore.
			levelscore = totalParked * 1000 + life * 10 + (int)timer.timeLeft * 10;
		}
		else if (gameState == 2)
		{
			levelscore = totalParked * 1000;
		}
		int totalScore = PlayerPrefs.GetInt("TotalScore") + levelscore;
		Text scoreText = GameObject.Find("score_txt").GetComponent<Text>();
		scoreText.text = "Score : " + levelscore;
		PlayerPrefs.SetInt("TotalScore", totalScore);
		PlayerVehicle.GetComponent<Rigidbody>().drag = 5f;
		PlayerVehicle.GetComponent<Rigidbody>().isKinematic = true;
		StartCoroutine(showScore());
	}

	/// <summary>
	/// Cycles score, time and coins every second and restarts itself, so it runs until the scene
	/// unloads.
	/// </summary>
	public IEnumerator showScore()
	{
		Text score = GameObject.Find("score_txt").GetComponent<Text>();
		score.text = "Score : " + levelscore;
		yield return new WaitForSeconds(1f);
		score.text = "Time : " + (int)timer.timeLeft;
		yield return new WaitForSeconds(1f);
		score.text = "Coin : " + totalCoin;
		yield return new WaitForSeconds(1f);
		StartCoroutine(showScore());
	}

	/// <summary>
	/// Opens a store listing chosen by RandomAd.AdNumber from 0 to 9; any other value opens
	/// nothing.
	/// </summary>
	public void AD1()
	{
		if (RandomAd.AdNumber == 0)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.bussimulatorgame");
		}
		else if (RandomAd.AdNumber == 1)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.archerybowjungle");
		}
		else if (RandomAd.AdNumber == 2)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.armyhelicoptersimulator");
		}
		else if (RandomAd.AdNumber == 3)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.cityflightsimulator");
		}
		else if (RandomAd.AdNumber == 4)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.cityheavyexcavatorcranesim");
		}
		else if (RandomAd.AdNumber == 5)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.cityhelicopterrescuesimulator");
		}
		else if (RandomAd.AdNumber == 6)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.crazyoffroadmountainbiker");
		}
		else if (RandomAd.AdNumber == 7)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.europetrainsimulatordrive");
		}
		else if (RandomAd.AdNumber == 8)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.extremecardrivingsim");
		}
		if (RandomAd.AdNumber == 9)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.wildloinsimulatorgame");
		}
	}

	public void ShowRewardedAd()
	{
		// Does nothing when no video is ready; the result arrives later through HandleShowResult.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			ShowOptions showOptions = new ShowOptions();
			showOptions.resultCallback = HandleShowResult;
			Advertisement.Show("rewardedVideo", showOptions);
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		// Only a finished video grants a reward: time if the timer has run out, health otherwise.
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			if (timer.timeLeft <= 0f)
			{
				StartCoroutine(videoWatchComplete(1));
			}
			else
			{
				StartCoroutine(videoWatchComplete());
			}
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
}
