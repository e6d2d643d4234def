/*
 * Drives the example's Scene through typed commands and checks each gameplay rule from outside:
 * level setup, cargo loss, parking, stars and coins, water, menus, controls, sounds, driving,
 * camera and timers. Scene, PlayerPrefs, Engine time and the console are static and shared, so
 * parallel runs are switched off and each test starts its own scene. Run captures everything
 * printed while commands execute, including Debug.Log lines from ads, animations and audio, so
 * assertions can search that output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job through the example's scene and commands, as a player would type them.
public class GamePlayTests
{
	private static string Run ( params string[] commands )
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			foreach (string command in commands)
				output.WriteLine(Scene.Do(command));
		}
		finally
		{
			// The console is restored in finally even if a command throws, so later tests print
			// normally.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	private static bool On ( string panel ) => Scene.Panel(panel).activeSelf;

	[Fact]
	public void LevelStartKeepsTheChosenLevelAndRickShawAndShowsTheHelpAfterTenSeconds ( )
	{
		// PlayerPrefs outlive scenes, and pressing CameraSwitch in another test hides the help for
		// good, so the flag is reset first.
		PlayerPrefs.SetInt("firsttimeHelp", 0);
		Scene.Start(2, 1, false);
		TruckGamePlay game = Scene.game;
		// Only level 2's object is still alive; the bool conversion is false for the destroyed
		// ones.
		Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(i == 2, (bool)game.TLevels[i]));
		Assert.Equal(game.Levels[2].LevelHelpText, game.ObjectiveText.text);
		Assert.Equal(game.Levels[2].ObjectiveText, game.MainObjectiveText.text);
		Assert.Equal("CargoRickShaw", game.SelectedRickShaw.name);
		Assert.Equal(game.Levels[2].RickShawPosition.transform.position, game.SelectedRickShaw.transform.position);
		Assert.Null(GameObject.Find("PassengerRickShaw"));
		Assert.Equal("4 / 4", game.TargetText.text);
		// Waits run in 0.02 s frames: 9.9 s is 495 frames and 0.2 s adds 10 more, bracketing the
		// ten-second mark.
		Run("wait 9.9");
		Assert.False(On("help"));
		Run("wait 0.2");
		Assert.True(On("help"));
	}

	[Fact]
	public void FreeRidePlacesTheRickShawAtAFreePosition ( )
	{
		Scene.Start(4, 0, true);
		Assert.Contains(Scene.game.FreePositions, p => p.transform.position.Equals(Scene.game.SelectedRickShaw.transform.position));
	}

	[Fact]
	public void EachFallenCargoItemCountsOnceAndLosingAllIsGameOver ( )
	{
		Scene.Start(1, 1, false);
		AssetCollistionHandler item = Scene.NextCargo();
		// Hitting the rickshaw itself loses nothing, so the count stays 2 / 2.
		item.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Scene.game.SelectedRickShaw });
		Assert.Equal("2 / 2", Scene.game.TargetText.text);
		Run("drop");
		// The same fallen item touching ground again must not count twice, so the count stays at 1
		// / 2.
		item.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Scene.terrain });
		Assert.Equal("1 / 2", Scene.game.TargetText.text);
		Assert.False(On("GameOverController"));
		string output = Run("drop");
		Assert.Equal("0 / 2", Scene.game.TargetText.text);
		Assert.True(On("GameOverController"));
		Assert.Contains("Ad: game fail screen", output);
	}

	[Fact]
	public void ParkingFourSecondsCompletesTheLevelAndLeavingStopsTheCount ( )
	{
		Scene.Start(3, 0, false);
		// Three seconds of parking, then leaving and waiting 5 s, must not complete the level; a
		// fresh 4.1 s stay then does.
		Run("park", "wait 3", "leave", "wait 5");
		Assert.False(Scene.destination.DestinationCamera.activeSelf);
		string output = Run("park", "wait 4.1");
		Assert.True(Scene.destination.DestinationCamera.activeSelf);
		Assert.StartsWith("Congratulations", Scene.game.ObjectiveText.text);
		Assert.Contains("HelpMenu plays DialogAnimShow", output);
		Assert.False(On("GameCompleteController"));
		output = Run("wait 3");
		Assert.True(On("GameCompleteController"));
		Assert.Equal(3, Scene.StarsShown);
		Assert.Contains("Ad: game complete screen", output);
	}

	[Fact]
	public void StarsCoinsAndUnlockFollowTheRickShawTheCargoKeptAndTheLevel ( )
	{
		PlayerPrefs.SetInt("Star5", 0);
		PlayerPrefs.SetInt("lockFrom", 5);
		int coins = PlayerPrefs.GetInt("BusTotalCoins");
		// Each tuple is (bus, drops, stars, earned). On level 5 the cargo bus starts with 4 items:
		// 0 drops give 3 stars and 200 coins, 2 give 2 and 150, 3 give 1 and 100. The passenger
		// bus has no cargo, so each drop just answers with a message.
		foreach ((int bus, int drops, int stars, int earned) in new[] { (1, 0, 3, 200), (1, 2, 2, 150), (1, 3, 1, 100), (0, 3, 3, 300) })
		{
			Scene.Start(5, bus, false);
			Run(Enumerable.Repeat("drop", drops).Append("park").Append("wait 7").ToArray());
			Assert.Equal(stars, Scene.StarsShown);
			Assert.Equal(earned.ToString(), Scene.game.EarnedCoinText.text);
			// Coins add up across runs, so the total is read at the start, since other tests may
			// already have added to it.
			Assert.Equal(coins += earned, PlayerPrefs.GetInt("BusTotalCoins"));
			// Star5 keeps 3 even after a 2-star or 1-star finish, and lockFrom moves from 5 to 6
			// only once.
			Assert.Equal(3, PlayerPrefs.GetInt("Star5"));
			Assert.Equal(6, PlayerPrefs.GetInt("lockFrom"));
		}
		// On the last level the unlock does not move past 9.
		PlayerPrefs.SetInt("lockFrom", 9);
		Scene.Start(9, 0, false);
		Run("park", "wait 7");
		Assert.True(On("GameCompleteController"));
		Assert.Equal(9, PlayerPrefs.GetInt("lockFrom"));
	}

	[Fact]
	public void FallingInTheWaterIsGameOverOneSecondLater ( )
	{
		Scene.Start(0, 0, false);
		Run("water", "wait 0.9");
		Assert.False(On("GameOverController"));
		Run("wait 0.2");
		Assert.True(On("GameOverController"));
	}

	[Fact]
	public void MenusPauseResumeRestartGoToTheNextLevelAndHome ( )
	{
		Scene.Start(8, 0, false);
		Run("PausedClick");
		Assert.True(On("PausedController"));
		Assert.Equal(0.0001f, Time.timeScale);
		Run("ResumedClick");
		Assert.False(On("PausedController"));
		Assert.Equal(1f, Time.timeScale);
		TruckGamePlay before = Scene.game;
		Run("RestartClick");
		Assert.NotSame(before, Scene.game);
		Assert.Equal(8, Scene.game.LevelNo);
		Run("NextClick");
		Assert.Equal(9, Scene.game.LevelNo);
		// NextClick on level 9 stays on level 9.
		Run("NextClick");
		Assert.Equal(9, Scene.game.LevelNo);
		string output = Run("HomeClick");
		Assert.True(Scene.ended);
		Assert.Contains("Ad: back to main menu screen", output);
	}

	[Fact]
	public void ControllSwitchSwapsTheControlsAndCameraSwitchHidesTheHelpForGood ( )
	{
		PlayerPrefs.SetInt("firsttimeHelp", 0);
		Scene.Start(0, 0, false);
		Run("ControllSwitch");
		Assert.True(On("Steering") && !On("Arrow"));
		Run("ControllSwitch");
		Assert.True(On("Arrow") && !On("Steering"));
		// The help appears after about ten seconds; CameraSwitch then hides it, and a fresh Start
		// keeps it hidden.
		Run("wait 10.1", "CameraSwitch");
		Assert.False(On("help"));
		Scene.Start(0, 0, false);
		Run("wait 10.1");
		Assert.False(On("help"));
	}

	[Fact]
	public void PhotoButtonPlaysThePhotoSound ( )
	{
		Scene.Start(2, 0, false);
		Assert.Contains("AudioSource PhotoSound plays", Run("TuKhichMeriPhoto"));
	}

	[Fact]
	public void OutOfFuelShowsItsPanelAndTheFailAdAndStopsTime ( )
	{
		Scene.Start(0, 0, false);
		string output = Run("OutOfFuel");
		Assert.True(On("OutOfFuelController"));
		Assert.Contains("Ad: game fail screen", output);
		Assert.True(Time.timeScale < 0.001f);
	}

	[Fact]
	public void RaceDrivesTheWheelsForwardOrInReverseAfterTheGearToggleAndReleaseStopsThem ( )
	{
		Scene.Start(0, 1, false);
		WheelCollider wheel = Scene.game.SelectedRickShaw.GetComponent<RickShawController>().DriveWheels[0];
		Transform mesh = GameObject.Find("Wheel0").transform;
		Quaternion before = mesh.rotation;
		Run("RacePressed", "wait 0.1");
		Assert.True(wheel.motorTorque > 0);
		// After 0.1 s of race the visible wheel mesh has turned.
		Assert.NotEqual(before, mesh.rotation);
		Run("TgleGear");
		Assert.True(wheel.motorTorque < 0);
		Run("RaceUnPressed");
		Assert.Equal(0f, wheel.motorTorque);
		// The reverse gear survives a release, so pressing race again drives backward.
		Run("RacePressed");
		Assert.True(wheel.motorTorque < 0);
	}

	[Fact]
	public void CameraFollowsBehindTheRickShawAtItsHeightAndLooksAtIt ( )
	{
		Scene.Start(2, 0, false);
		Run("wait 5");
		SmoothFollow follow = Scene.game.cameraSelection.GetComponent<SmoothFollow>();
		Transform camera = follow.transform, rickshaw = Scene.game.SelectedRickShaw.transform;
		// The expected camera spot is distance behind along the rickshaw's forward, raised by
		// height.
		Vector3 behind = rickshaw.position - rickshaw.rotation * Vector3.forward * follow.distance + Vector3.up * follow.height;
		Vector3 toRickShaw = rickshaw.position - camera.position;
		Assert.True(Length(behind - camera.position) < 0.01f);
		// The camera's forward, scaled to the distance, must match the vector to the rickshaw
		// within 0.01, so the camera looks at it.
		Assert.True(Length(camera.rotation * Vector3.forward * Length(toRickShaw) - toRickShaw) < 0.01f);
	}

	private static float Length ( Vector3 v ) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);

	[Fact]
	public void ObjectCollectionTimeCountsDownAndRunsOutIntoTimesUpOnce ( )
	{
		Scene.Start(1, 0, false);
		Run("wait 12.5");
		// Level 1's LTime is 30 + 5 = 35 s. The text truncates to whole seconds, so "24" means
		// between 24 and 25 seconds are left.
		Assert.Equal("24", Scene.timers[0].TimerText.text);
		Run("wait 24");
		Assert.False(On("TimesUpController"));
		string output = Run("wait 1");
		Assert.True(On("TimesUpController"));
		// Exactly one fail ad line shows that TimesUp ran only once after the timer hit zero.
		Assert.Single(output.Split('\n'), line => line.StartsWith("Ad: game fail screen"));
	}
}
