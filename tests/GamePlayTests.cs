/*
 * Plays the example's commands through Program.Command and reads the scene they leave: active
 * panels, label text, health slider, timer and prefs. The constructor resets the prefs, ad
 * readiness, time mode and scene loader, and the assembly attribute stops the tests from running
 * at the same time, as they share this static state. Play loads a car and level and waits out the
 * countdown; Run looks up GamePlay again after each batch, since a load replaces it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the example's scene and commands, as a player would.
public class GamePlayTests
{
	/// <summary>
	/// Null until a level is loaded.
	/// </summary>
	private GamePlay game;

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before each one;
	/// Time.timeScale and Time.time are not reset.
	/// </summary>
	public GamePlayTests()
	{
		PlayerPrefs.DeleteAll();
		Advertisement.ready = true;
		Program.timeType = GamePlay.TimeType.timeDecrease;
		EngineLoop.sceneLoader = Program.Load;
	}

	/// <summary>
	/// Active panels in UI order, e.g. "Controls,HUD,Tutorial".
	/// </summary>
	private string Panels => string.Join(",", game.UI.Where(p => p && p.activeSelf).Select(p => p.name));

	private float Health => game.healthSlider.GetComponent<Slider>().value;

	private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

	private static string[] Hits(int count) => Enumerable.Repeat("hit", count).ToArray();

	// Loads the level with the car, waits through the countdown, then runs the commands.
	private void Play(int car, int level, params string[] commands)
	{
		// "wait 5.5" runs about 110 frames of 0.05 s.
		Run($"play {car} {level}", "wait 5.5");
		Run(commands);
	}

	private void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Command(command);
		}
		// play, Next and Retry replace the scene, so the reference is fetched again.
		game = Object.FindObjectsOfType<GamePlay>().FirstOrDefault();
	}

	private string Output(string command)
	{
		// Redirects the console to catch what the command prints, then puts it back.
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		Run(command);
		System.Console.SetOut(console);
		return output.ToString();
	}

	[Fact]
	public void PlayStartsTheLevel()
	{
		// "play one 1" fails to parse and only prints an error, so the second command is the one
		// that loads.
		Run("play one 1", "play 1 1");
		Assert.Equal("G E T", Text("Countdown_txt"));
		Assert.InRange(timer.timeLeft, 71f, 72f);
		Run("wait 5.5");
		Assert.Equal("Controls,HUD,Tutorial", Panels);
		// Level 1 uses path 1, {0, 3, 7, 12}: the car starts at point 0 and three parking spots
		// follow.
		Assert.Equal("P : 3", Text("parking_txt"));
		Assert.Equal("LEVEL : 1", Text("Distance_mesh"));
		Assert.Equal(100, Health);
		Assert.Equal(game._EnemyPosition.transform.GetChild(0).position, game.PlayerVehicle.transform.position);
		// levelEnemyList shows one enemy at a time.
		Assert.Single(Object.FindObjectsOfType<FollowAI>());
	}

	[Fact]
	public void ReachingEveryEnemyCompletesTheLevel()
	{
		Play(1, 1, "reach");
		Assert.Equal("500", Text("coin_txt"));
		Assert.Equal("P : 2", Text("parking_txt"));
		Assert.Single(Object.FindObjectsOfType<FollowAI>());
		// Two more reaches finish the three spots of path 1.
		Run("reach", "reach");
		Assert.Equal("LevelComplete", Panels);
		Assert.Equal(1, PlayerPrefs.GetInt("Car1Level"));
		Assert.Equal("Score : " + PlayerPrefs.GetInt("TotalScore"), Text("score_txt"));
		// After each 1.1 s the score panel's label changes, from Score to Time and then to Coin.
		Run("wait 1.1");
		Assert.StartsWith("Time : ", Text("score_txt"));
		Run("wait 1.1");
		Assert.Equal("Coin : 1500", Text("score_txt"));
	}

	[Fact]
	public void HitsTakeHealthDownToTheMoreLifePanel()
	{
		Play(1, 2, "hit");
		// A hit at the default rate takes 10 health, so ten hits bring up MoreLife.
		Assert.Equal(90, Health);
		Run(Hits(9));
		Assert.Equal("MoreLife", Panels);
	}

	[Fact]
	public void MoreLifeAfterAVideoOrLevelFailed()
	{
		Play(1, 2, Hits(10));
		Run("click getMoreLife");
		Assert.Equal(50, Health);
		Assert.Equal("Controls,HUD", Panels);
		Run(Hits(5));
		Run("click cancelMoreLife");
		Assert.Equal("LevelFailed", Panels);
		Assert.Equal("Score : 0", Text("score_txt"));
	}

	[Fact]
	public void TimeRunsOutToMoreTimeThenTimeUp()
	{
		// 85 s runs past level 2's timer.
		Play(1, 2, "wait 85");
		Assert.Equal("MoreTime", Panels);
		Run("click getMoreTime");
		Assert.Equal(40f, timer.timeLeft);
		Assert.Equal("Controls,HUD", Panels);
		// 41 s uses up the 40 s that getMoreTime gave.
		Run("wait 41", "click cancelMoreTime");
		Assert.Equal("TimeUp", Panels);
		Assert.Equal("Score : 0", Text("score_txt"));
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		Play(1, 2);
		// Pausing shows a video ad, which only shows in the printed output.
		Assert.Contains("Ad shown: video", Output("key Escape"));
		Assert.Equal("Pause", Panels);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Run("key Escape");
		Assert.Equal("Controls,HUD", Panels);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void TutorialShowsAndHides()
	{
		Play(1, 1);
		Assert.True(game.tut[1].activeSelf && !game.tut[0].activeSelf);
		Run("click hideTutorial");
		Assert.Equal("Controls,HUD", Panels);
		Assert.Equal(1, PlayerPrefs.GetInt("UIcheck"));
	}

	[Fact]
	public void NavigationButtons()
	{
		// warning_cancel keeps the Pause panel but sets time running again.
		Play(1, 1, "click Pause", "click warning_cancel");
		Assert.Equal("Pause", Panels);
		Assert.Equal(1f, Time.timeScale);
		GamePlay first = game;
		Run("click Next");
		// Next reloads the scene, so GamePlay is a new instance.
		Assert.NotSame(first, game);
		Assert.Equal(2, game.currentlevel);
		Run("click Retry");
		Assert.Equal(2, game.currentlevel);
		Run("click Level");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("UINumber"));
		Run("play 1 1", "click Menu");
		Assert.Equal(0, PlayerPrefs.GetInt("UINumber"));
		Run("play 1 1", "click Quit_app");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void ArrowPointsAtTheClosestEnemy()
	{
		Play(1, 1);
		Assert.Equal(new Vector3(0f, 3f, 0f), game.arrow.transform.localPosition);
		Assert.Equal(45f, game.arrow.transform.eulerAngles.y, 1);
		Play(2, 1);
		// arrowDistance puts the arrow 3 above car 1 and 4 above car 2.
		Assert.Equal(4f, game.arrow.transform.localPosition.y);
	}

	[Fact]
	public void PauseAdPicksAGameThatAD1Opens()
	{
		Play(1, 2, "key Escape");
		Assert.True(RandomAd.AdLoaded);
		// Two parts after the split means the store prefix was printed exactly once.
		Assert.Equal(2, Output("click AD1").Split("Open URL: https://play.google.com/store/apps/details?id=com.dordelix.").Length);
	}

	[Fact]
	public void ResetPutsTheCarBackStopped()
	{
		Play(1, 1);
		Transform car = game.PlayerVehicle.transform;
		car.position = new Vector3(5f, 0f, 5f);
		game.PlayerVehicle.GetComponent<Rigidbody>().velocity = new Vector3(1f, 0f, 0f);
		Run("click resetPostion");
		Assert.Equal(game._EnemyPosition.transform.GetChild(0).position, car.position);
		Assert.Equal(default(Vector3), game.PlayerVehicle.GetComponent<Rigidbody>().velocity);
		// Once newPostion is set, a reset moves the car there instead of to point 0.
		game.newPostion = new Vector3(7f, 0f, 9f);
		Run("click resetPostion");
		Assert.Equal(game.newPostion, car.position);
	}

	[Fact]
	public void HideGameControllHidesTheHud()
	{
		Play(1, 2, "click hideGameControll false");
		Assert.Equal("Controls", Panels);
		Run("click hideGameControll");
		Assert.Equal("Controls,HUD", Panels);
	}

	[Fact]
	public void CheckPostionMovesTheSecondEnemy()
	{
		Play(1, 1, "click checkPostion", "wait 5.1", "reach");
		Assert.Equal(game._EnemyPosition.transform.GetChild(0).position, Program.ClosestEnemy().transform.position);
	}

	[Fact]
	public void DeleteUnusedItemKeepsOne()
	{
		// "Nope" is not a GamePlay field, so the first click only prints an error.
		Play(1, 2, "click DeleteUnusedItem Nope 9", "click DeleteUnusedItem UI 9");
		Assert.Equal("HUD", Panels);
		Assert.Single(game.UI, p => p);
	}

	[Fact]
	public void HealthSystemRecordsBothSpeeds()
	{
		// Click converts "12.5" and "3" to the method's parameter types.
		Play(1, 2, "click healthSystem 1 12.5", "click healthSystem 2 3");
		Assert.Equal(12.5f, game.car1Velocity);
		Assert.Equal(3f, game.car2Velocity);
	}

	[Fact]
	public void EnemiesChaseTheCar()
	{
		Play(1, 2);
		FollowAI enemy = Program.ClosestEnemy();
		float before = Vector3.Distance(enemy.transform.position, game.PlayerVehicle.transform.position);
		Run("wait 1");
		// The enemy closes about 4 m in one second, within 0.1 m.
		Assert.Equal(before - 4f, Vector3.Distance(enemy.transform.position, game.PlayerVehicle.transform.position), 1);
	}

	[Fact]
	public void WithoutARewardedAdLifeAndTimeEndTheLevel()
	{
		// With no rewarded ad ready, MoreLife and MoreTime are skipped.
		Advertisement.ready = false;
		Play(1, 2, Hits(10));
		Assert.Equal("LevelFailed", Panels);
		Play(1, 2, "wait 85");
		Assert.Equal("TimeUp", Panels);
	}

	[Fact]
	public void EscapeIsIgnoredOverMoreLifeAndMoreTime()
	{
		Play(1, 2, Hits(10));
		Run("key Escape");
		Assert.Equal("MoreLife", Panels);
		Play(1, 2, "wait 85", "key Escape");
		Assert.Equal("MoreTime", Panels);
	}

	[Fact]
	public void TutorialFollowsControllerAndStopsAfterFivePlays()
	{
		// Controller 1 shows tut[0], the keyboard tutorial.
		PlayerPrefs.SetInt("Controller", 1);
		Play(1, 1);
		Assert.True(game.tut[0].activeSelf && !game.tut[1].activeSelf);
		// With UIcheck at 6 the Tutorial panel stays hidden.
		PlayerPrefs.SetInt("UIcheck", 6);
		Play(1, 1);
		Assert.Equal("Controls,HUD", Panels);
	}

	[Fact]
	public void OnlyTheNewestLevelUnlocksTheNext()
	{
		// Car 1 has already reached level 3, so clearing level 1 unlocks nothing.
		PlayerPrefs.SetInt("Car1Level", 3);
		Play(1, 1, "reach", "reach", "reach");
		Assert.Equal(3, PlayerPrefs.GetInt("Car1Level"));
		Play(2, 1, "reach", "reach", "reach");
		Assert.Equal(1, PlayerPrefs.GetInt("Car2Level"));
	}

	[Fact]
	public void LevelTwentyEndsTheGame()
	{
		PlayerPrefs.SetInt("Car1Level", 19);
		// Level 20 uses path 5, {15, 1, 6, 11, 20}, so four spots.
		Play(1, 20, "reach", "reach", "reach", "reach");
		Assert.Equal("GameComplete", Panels);
		Assert.Equal(19, PlayerPrefs.GetInt("Car1Level"));
	}

	[Fact]
	public void TimeIncreaseModeBuysTimeAndLifeWithoutVideos()
	{
		Program.timeType = GamePlay.TimeType.timeIncrease;
		PlayerPrefs.SetInt("Coin", 500);
		Play(1, 2);
		float time = timer.timeLeft;
		// In this mode the timer starts counting up after the countdown, so it shows 5 to 6 s
		// after "wait 5.5".
		Assert.InRange(time, 5f, 6f);
		Run("click getMoreTime");
		Assert.Equal(time + 30f, timer.timeLeft);
		// 30 s more costs 100 coins.
		Assert.Equal(400, PlayerPrefs.GetInt("Coin"));
		Run(Hits(10));
		Assert.DoesNotContain("rewardedVideo", Output("click getMoreLife"));
		Assert.Equal(50, Health);
	}

	[Fact]
	public void DifficultyScalesAHit()
	{
		PlayerPrefs.SetInt("HealthDecreaseRate", 2);
		Play(1, 2, "hit");
		// HealthDecreaseRate 2 picks the rate 2, so a hit takes 20 instead of 10.
		Assert.Equal(80, Health);
	}
}
