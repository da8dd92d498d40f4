// The host's part, since Unity can't run here: builds the GamePlay scene's objects in code (what the
// Unity editor's scene would hold) and runs the engine stand-in's loop on commands read from standard
// input, one a line, printing after each what a player would see.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Seconds in each simulated frame: "wait 0.12" runs frames while 0.12, 0.07 and 0.02 seconds
	/// are left, so 3 frames, 0.15 s in all.
	/// </summary>
	private const float step = 0.05f;

	/// <summary>
	/// Order matters: Load gives UI[6] the countdown label, UI[9] the HUD labels and slider, UI[10]
	/// the tutorials and UI[3] the ad, so moving a name changes which panel gets them.
	/// </summary>
	private static readonly string[] panels = { "LevelComplete", "LevelFailed", "GameComplete", "Pause", "TimeUp", "Controls", "Countdown", "Unused7", "Unused8", "HUD", "Tutorial", "MoreLife", "MoreTime" };

	/// <summary>
	/// Set by Load and cleared by Command, which then runs one frame so the new scene's Start and
	/// Update have run before the screen is printed.
	/// </summary>
	private static bool loaded;

	// GamePlay's timeType in the scene: `timeIncrease` on the command line.
	public static GamePlay.TimeType timeType = GamePlay.TimeType.timeDecrease;

	public static void Main(string[] args)
	{
		// Any argument equal to "timeIncrease" switches the mode; all other arguments are ignored.
		if (args.Contains("timeIncrease"))
		{
			timeType = GamePlay.TimeType.timeIncrease;
		}
		// Application.LoadLevel calls this, so both "play" and GamePlay's own scene changes build
		// their scene through Load.
		EngineLoop.sceneLoader = Load;
		// One command per line until end of input.
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			Command(line);
		}
	}

	public static void Load(string scene)
	{
		// LoadLevel has already destroyed the old objects, so any other scene name leaves nothing
		// in the scene.
		if (scene != "GamePlay")
		{
			Console.WriteLine(scene + " is not part of this project: the scene is empty.");
			return;
		}
		loaded = true;
		GameObject game = new GameObject("GamePlay");
		game.AddComponent<AudioSource>();
		GamePlay gamePlay = game.AddComponent<GamePlay>();
		game.AddComponent<AD>();
		game.AddComponent<soundControll>();
		game.AddComponent<TrollyManagement>();
		game.AddComponent<timer>();
		// Read from the static field at each load, so a change to timeType affects only later
		// loads.
		gamePlay.timeType = timeType;
		gamePlay.arrow = Child(game, "Arrow");
		GameObject canvas = new GameObject("Canvas");
		// One child per name, in order, so UI[i] is named panels[i].
		gamePlay.UI = panels.Select(name => Child(canvas, name)).ToArray();
		Label(gamePlay.UI[6], "Countdown_txt", "");
		foreach (string name in new[] { "FPS", "P_txt", "parking_txt", "coin_txt", "Distance_mesh" })
		{
			Label(gamePlay.UI[9], name, "");
		}
		gamePlay.healthSlider = Child(gamePlay.UI[9], "healthSlider");
		gamePlay.healthSlider.AddComponent<Slider>();
		gamePlay.tut = new[] { Label(gamePlay.UI[10], "KeyboardTutorial", "Drive with the arrow keys"), Label(gamePlay.UI[10], "TouchTutorial", "Drive with the pedals and the wheel") };
		// A score label under LevelComplete, LevelFailed, GameComplete and TimeUp.
		foreach (int panel in new[] { 0, 1, 2, 4 })
		{
			Label(gamePlay.UI[panel], "score_txt", "");
		}
		gamePlay.UI[3].AddComponent<RandomAd>();
		GameObject prefabs = new GameObject("Prefabs");
		// Frame skips objects that are not active in the hierarchy, so the cars and enemies under
		// this inactive parent never get Start or Update.
		prefabs.SetActive(false);
		gamePlay.Players = new[] { Car(prefabs, "Car1"), Car(prefabs, "Car2") };
		gamePlay.Enemy_ = new[] { Enemy(prefabs, "EnemyCar"), Enemy(prefabs, "EnemyTruck") };
		gamePlay.levelProps = new[] { Child(prefabs, "Props1"), Child(prefabs, "Props2") };
		gamePlay._EnemyPosition = new GameObject("_EnemyPosition");
		// 22 spawn points on a grid six columns wide and 20 apart: point 7 sits at (20, 0, 20),
		// point 21 at (60, 0, 60).
		for (int i = 0; i < 22; i++)
		{
			GameObject point = Child(gamePlay._EnemyPosition, "Point" + i);
			point.transform.position = new Vector3(i % 6 * 20f, 0f, i / 6 * 20f);
			point.AddComponent<Renderer>();
		}
		gamePlay.levelPropsPostion = new GameObject("levelPropsPostion");
		gamePlay.soundList = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	private static GameObject Label(GameObject parent, string name, string text)
	{
		GameObject label = Child(parent, name);
		label.AddComponent<Text>().text = text;
		return label;
	}

	private static GameObject Car(GameObject parent, string name)
	{
		GameObject car = Child(parent, name);
		car.AddComponent<Rigidbody>().isKinematic = true;
		car.AddComponent<Collider>();
		car.AddComponent<CarGameplay>().enemyHealthSystem = car.AddComponent<EnemyHealthSystem>();
		// Disabled, so the frame loop skips these until something enables them.
		car.AddComponent<CarController>().enabled = false;
		car.AddComponent<CarAudio>().enabled = false;
		car.AddComponent<CarUserControl>().enabled = false;
		return car;
	}

	private static GameObject Enemy(GameObject parent, string name)
	{
		GameObject enemy = Child(parent, name);
		enemy.AddComponent<FollowAI>();
		enemy.AddComponent<ParkingTrigger>();
		return enemy;
	}

	// The shown enemy closest to the car, or null.
	public static FollowAI ClosestEnemy()
	{
		GameObject car = ParkingTrigger.PlayerCar;
		// Returns null when there is no player car or no FollowAI in the scene.
		return car ? Object.FindObjectsOfType<FollowAI>().OrderBy(e => Vector3.Distance(e.transform.position, car.transform.position)).FirstOrDefault() : null;
	}

	public static void Command(string line)
	{
		// Empty entries are dropped, so extra spaces don't matter, and a blank line gets verb ""
		// and the usage text.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "";
		// Looked up before the command runs; PrintScreen looks again, as "play" replaces the
		// scene.
		GamePlay gamePlay = Object.FindObjectsOfType<GamePlay>().FirstOrDefault();
		FollowAI enemy = ClosestEnemy();
		try
		{
			if (verb == "play" && words.Length == 3)
			{
				// For "play one 1" int.Parse throws before any pref is set; the FormatException is
				// printed below.
				PlayerPrefs.SetInt("car", int.Parse(words[1]));
				PlayerPrefs.SetInt("CurrentLevel", int.Parse(words[2]));
				Application.LoadLevel("GamePlay");
			}
			else if (verb == "pref" && words.Length == 3)
			{
				// Whole numbers are stored as ints, others as floats; GetFloat returns 0 for a key
				// stored as an int.
				if (int.TryParse(words[2], out int value))
				{
					PlayerPrefs.SetInt(words[1], value);
				}
				else
				{
					PlayerPrefs.SetFloat(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
				}
			}
			else if (verb == "wait" && words.Length == 2)
			{
				for (float t = float.Parse(words[1], CultureInfo.InvariantCulture); t > 0.001f; t -= step)
				{
					EngineLoop.Frame(step);
				}
			}
			else if (verb == "key" && words.Length == 2 && words[1] == "Escape")
			{
				EngineLoop.Frame(step, KeyCode.Escape);
			}
			else if ((verb == "click" && words.Length >= 2 && !gamePlay) || ((verb == "hit" || verb == "reach") && !enemy))
			{
				Console.WriteLine(verb == "click" ? "No level is loaded." : "No enemy is shown.");
			}
			else if (verb == "click" && words.Length >= 2)
			{
				Click(gamePlay, words);
			}
			else if (verb == "hit" && words.Length == 1)
			{
				// The player car gets OnCollisionEnter with a collision against the nearest enemy.
				ParkingTrigger.PlayerCar.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
			}
			else if (verb == "reach" && words.Length == 1)
			{
				// The nearest enemy gets OnTriggerEnter with the car's collider.
				enemy.gameObject.SendMessage("OnTriggerEnter", ParkingTrigger.PlayerCar.GetComponent<Collider>());
			}
			else
			{
				Console.WriteLine("Usage: play CAR LEVEL | pref NAME VALUE | wait SECONDS | key Escape | click METHOD [ARGUMENTS] | hit | reach");
				// Returning skips the extra frame and the screen printout.
				return;
			}
		}
		catch (TargetInvocationException e)
		{
			// Reflection wraps what GamePlay's method throws; only the inner exception is printed.
			Debug.LogException(e.InnerException);
		}
		catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is ArgumentException)
		{
			// Bad arguments, such as an unparsable number or an unknown field in Click, print
			// their message and the command ends there.
			Console.WriteLine(e.Message);
		}
		if (loaded)
		{
			loaded = false;
			EngineLoop.Frame(step);
		}
		PrintScreen();
	}

	// What a UI button does: calls GamePlay's public method, with the given arguments or its defaults;
	// an argument for a GameObject[] names one of GamePlay's arrays.
	private static void Click(GamePlay gamePlay, string[] words)
	{
		// Only public instance methods declared on GamePlay itself, so inherited members can't be
		// clicked.
		MethodInfo method = typeof(GamePlay).GetMethod(words[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
		if (method == null)
		{
			Console.WriteLine("GamePlay has no method " + words[1] + ".");
			return;
		}
		// A missing word gives the parameter's default, or null; a GameObject[] word names a
		// GamePlay field ("DeleteUnusedItem UI 9" passes gamePlay.UI and 9); other words are
		// converted, so "false" becomes a bool and "12.5" a float.
		object[] arguments = method.GetParameters().Select((p, i) => i + 2 >= words.Length ? (p.HasDefaultValue ? p.DefaultValue : null) : p.ParameterType == typeof(GameObject[]) ? (typeof(GamePlay).GetField(words[i + 2]) ?? throw new ArgumentException("GamePlay has no field " + words[i + 2] + ".")).GetValue(gamePlay) : Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		// A method that returns IEnumerator is a coroutine: it runs on GamePlay's frames instead
		// of inline.
		if (method.Invoke(gamePlay, arguments) is IEnumerator routine)
		{
			gamePlay.StartCoroutine(routine);
		}
	}

	private static void PrintScreen()
	{
		// Nothing is printed when no GamePlay exists, as after loading another scene.
		GamePlay gamePlay = Object.FindObjectsOfType<GamePlay>().FirstOrDefault();
		if (!gamePlay)
		{
			return;
		}
		// Active panels in UI order; destroyed ones are skipped.
		Console.WriteLine("[" + string.Join(", ", gamePlay.UI.Where(p => p && p.activeSelf).Select(p => p.name)) + "]");
		// Only the Text's enabled flag is checked, so labels under hidden panels print too.
		foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
		{
			Console.WriteLine("  " + text.name + ": " + text.text);
		}
		FollowAI enemy = ClosestEnemy();
		Transform arrow = gamePlay.arrow.transform;
		// "(stopped)" marks a timeScale of 0, during which Frame adds no time.
		Console.WriteLine($"  health bar {gamePlay.healthSlider.GetComponent<Slider>().value}, time left {timer.timeLeft:0.0} s{(Time.timeScale == 0f ? " (stopped)" : "")}{(AudioListener.pause ? ", sound off" : "")}, arrow {arrow.eulerAngles.y:0}° at {arrow.localPosition}" + (enemy ? $", enemy {Vector3.Distance(enemy.transform.position, ParkingTrigger.PlayerCar.transform.position):0.0} m away" : ""));
	}
}
