// The example plays Unity's part for the gameplay scene: it builds the scene in code, runs frames, and turns
// typed commands into the UI's button clicks and the physics engine's trigger and collision messages.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// int.Parse throws a FormatException on a non-numeric LEVEL or BUS, so that happens before any
// scene exists.
if (args.Length < 2)
{
	Console.WriteLine("usage: dotnet run --project example -- LEVEL BUS [free]   (LEVEL 0..9, BUS 0 passenger or 1 cargo)");
	return 1;
}
// Only the exact lowercase word "free" as the third argument turns free mode on; any other word
// means normal mode.
Scene.Start(int.Parse(args[0]), int.Parse(args[1]), args.Length > 2 && args[2] == "free");
Console.WriteLine(Scene.Status());
// Reading stops at end of input, where ReadLine returns null, or once a command has asked for
// MainMenu and set ended. Each line is trimmed before Do sees it.
for (string line; !Scene.ended && (line = Console.ReadLine()) != null; )
	Console.WriteLine(Scene.Do(line.Trim()));
return 0;

public static class Scene
{
	/// <summary>
	/// Do sends a command to the gameplay object by SendMessage only when the whole trimmed line
	/// equals one of these names exactly, case included.
	/// </summary>
	public static readonly string[] Buttons = "PausedClick ResumedClick RestartClick NextClick HomeClick RacePressed RaceUnPressed TgleGear ControllSwitch CameraSwitch TuKhichMeriPhoto OutOfFuel".Split(' ');
	/// <summary>
	/// These are TruckGamePlay field names. Build fills each one by reflection with a new object of
	/// the same name, and Status lists those whose activeSelf is true, in this order.
	/// </summary>
	public static readonly string[] Panels = "GameCompleteController GameOverController PausedController OutOfFuelController TimesUpController help loading BlackOut HelpTextController targetController timerControler pakingController flash PhotoTarget Arrow Steering ArrowIcon SteeringIcon".Split(' ');
	public static TruckGamePlay game;
	public static Destination destination;
	public static GameObject water, terrain;
	public static TargetTimer[] timers;
	/// <summary>
	/// Do sets this when MainMenu is requested; the input loop and the tests read it.
	/// </summary>
	public static bool ended;

	// What the main menu sets before it loads the gameplay scene.
	public static void Start ( int level, int bus, bool free )
	{
		// These are written before Build, whose closing Engine.Run is the first frame, where the
		// new components get Awake and Start.
		PlayerPrefs.SetInt("SelectedTask", level);
		PlayerPrefs.SetInt("SelectedBus", bus);
		PlayerPrefs.SetInt("FreeMode", free ? 1 : 0);
		// Frame multiplies every delta by timeScale, and pausing leaves it at 0.0001, as the menu
		// test shows. Without this reset a new scene would barely advance.
		Time.timeScale = 1;
		Build();
	}

	// The gameplay scene as the editor wires it, then its first frame.
	public static void Build ( )
	{
		// NewScene destroys every object of the previous scene and clears pending invokes and
		// levelToLoad, so Build can run again for Restart and Next.
		Engine.NewScene();
		ended = false;
		game = Make("GamePlay").AddComponent<TruckGamePlay>();
		foreach (string panel in Panels)
			typeof(TruckGamePlay).GetField(panel).SetValue(game, Make(panel));
		// New objects start active, so every panel is on until the game turns it off; BlackOut is
		// turned off here.
		game.BlackOut.SetActive(false);
		foreach (string text in new[] { "ObjectiveText", "MainObjectiveText", "TargetText", "EarnedCoinText" })
			typeof(TruckGamePlay).GetField(text).SetValue(game, Make(text).AddComponent<Text>());
		// StarsShown counts these three children by index 0 to 2.
		game.gameCompleteStars = Make("Stars", game.GameCompleteController);
		for (int i = 0; i < 3; i++)
			Make("Star" + i, game.gameCompleteStars);
		// The assignments inside the array also set the game's two target fields. timers[0]
		// belongs to ObjectTarget and timers[1] to CheckPointTarget.
		timers = new[] { game.ObjectTarget = Make("ObjectTarget"), game.CheckPointTarget = Make("CheckPointTarget") }
			.Select(target => Make("Timer", target).AddComponent<TargetTimer>()).ToArray();
		foreach (TargetTimer timer in timers)
		{
			timer.tGamePlay = game;
			// The Text sits on the timer's own object, so hiding a target also drops its text from
			// Status.
			timer.TimerText = timer.gameObject.AddComponent<Text>();
		}
		game.GameSounds = Make("Sounds").AddComponent<SoundController>();
		game.GameSounds.ButtonAudioSource = Make("ButtonSound", game.GameSounds.gameObject).AddComponent<AudioSource>();
		game.GameSounds.photoAudioSource = Make("PhotoSound", game.GameSounds.gameObject).AddComponent<AudioSource>();
		Make("AdInitializer").AddComponent<AdInitializer>();

		game.TLevels = new GameObject[10];
		game.Levels = new LevelInfoRickShaw[10];
		game.FreePositions = new GameObject[10];
		// Worked example for level i: start at (20i, 0, 10), turned 40i degrees, LTime 30 + 5i.
		// The task type follows i % 4 (1 objects, 2 photo, 3 checkpoint). selectedAssetsIndex is i
		// % 3 - 1, so level 1 gets 0 and level 2 gets 1; the tests expect 2 and 4 cargo items for
		// these.
		for (int i = 0; i < 10; i++)
		{
			game.TLevels[i] = Make("Level" + i);
			GameObject start = Make("Start" + i, game.TLevels[i]);
			start.transform.position = new Vector3(20 * i, 0, 10);
			start.transform.rotation = Quaternion.Euler(0, 40 * i, 0);
			game.Levels[i] = new LevelInfoRickShaw { RickShawPosition = start, LevelHelpText = "Level " + (i + 1) + ": drive to the stop and park", ObjectiveText = "Park at the stop", LTime = 30 + 5 * i,
				isObjectCollection = i % 4 == 1, isPhotoCaptured = i % 4 == 2, isCheckpoint = i % 4 == 3, selectedAssetsIndex = i % 3 - 1 };
			game.FreePositions[i] = Make("FreePosition" + i);
			game.FreePositions[i].transform.position = new Vector3(-50, 0, 20 * i);
		}
		game.SelectedLevelInfo = new LevelInfoRickShaw();

		game.assetsIcon = new[] { Make("CargoIcon0"), Make("CargoIcon1") };
		game.RickShaws = new[] { Make("PassengerRickShaw"), Make("CargoRickShaw") };
		foreach (GameObject rickshaw in game.RickShaws)
		{
			rickshaw.tag = "Player";
			rickshaw.AddComponent<Collider>();
			// Cargo must stay the rickshaw's first child because NextCargo reads GetChild(0). It
			// holds CargoGroup0 with 2 items and CargoGroup1 with 4 (k < 2 + 2g), both inactive.
			GameObject cargo = Make("Cargo", rickshaw);
			for (int g = 0; g < 2; g++)
			{
				GameObject group = Make("CargoGroup" + g, cargo);
				group.SetActive(false);
				for (int k = 0; k < 2 + 2 * g; k++)
					Make("Item" + k, group).AddComponent<AssetCollistionHandler>().tGamePlay = game;
			}
			Make("Passenger0", rickshaw);
			Make("Passenger1", rickshaw);
			RickShawController controller = rickshaw.AddComponent<RickShawController>();
			controller.DriveWheels = new WheelCollider[2];
			for (int w = 0; w < 2; w++)
			{
				controller.DriveWheels[w] = Make("WheelCollider" + w, rickshaw).AddComponent<WheelCollider>();
				// Each visible wheel is linked to its WheelCollider's object, and the driving test
				// checks that the wheel turns.
				Make("Wheel" + w, rickshaw).AddComponent<WheelColliderSync>().TyreWheelColliderGameObject = controller.DriveWheels[w].gameObject;
			}
		}

		destination = Make("Destination").AddComponent<Destination>();
		Make("StopMarker", destination.gameObject);
		destination.gController = game;
		destination.stopImageObj = Make("StopImage");
		destination.parkingStop = Make("ParkingStop");
		destination.DestinationCamera = Make("DestinationCamera");
		// One object serves as both the destination's MainCamera and the game's cameraSelection,
		// and it carries the SmoothFollow that the camera test reads.
		destination.MainCamera = game.cameraSelection = Make("MainCamera");
		game.cameraSelection.AddComponent<SmoothFollow>();
		destination.HelpMenu = Make("HelpMenu");
		destination.HelpMenu.AddComponent<Animation>();
		water = Make("Water");
		water.AddComponent<waterCollision>().tGamePlay = game;
		terrain = Make("Ground");
		terrain.tag = "terrain";
		// One 0.02 s frame runs Awake, Start, Update and LateUpdate of everything just built.
		Engine.Run(0.02f);
	}

	private static GameObject Make ( string name, GameObject parent = null )
	{
		GameObject made = new GameObject(name);
		// This uses Object's bool conversion, so a null or destroyed parent leaves the object at
		// the root.
		if (parent)
			made.transform.parent = parent.transform;
		return made;
	}

	/// <summary>
	/// Stars hangs under GameCompleteController, so all three stars read as hidden, giving 0, while
	/// that panel is off.
	/// </summary>
	public static int StarsShown => Enumerable.Range(0, 3).Count(i => game.gameCompleteStars.transform.GetChild(i).gameObject.activeInHierarchy);

	public static GameObject Panel ( string name ) => (GameObject)typeof(TruckGamePlay).GetField(name).GetValue(game);

	// The first cargo item still on the rickshaw.
	public static AssetCollistionHandler NextCargo ( )
	{
		// This walks the active groups under the first child in order. The FirstOrDefault
		// predicate uses the bool conversion, so a missing or destroyed handler is skipped. When
		// none is left the result is null.
		Transform cargo = game.SelectedRickShaw.transform.GetChild(0);
		return Enumerable.Range(0, cargo.GetChildCount()).Select(cargo.GetChild).Where(g => g.gameObject.activeInHierarchy)
			.SelectMany(g => Enumerable.Range(0, g.GetChildCount()).Select(k => g.GetChild(k).gameObject.GetComponent<AssetCollistionHandler>()))
			.FirstOrDefault(item => item);
	}

	public static string Do ( string command )
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Collider player = game.SelectedRickShaw.GetComponent<Collider>();
		// An exact button name is tried first. "wait N" parses with the invariant culture, so
		// "0.2" reads the same everywhere. Unknown commands, and drop with no cargo left, return
		// at once without Status and without a load check.
		if (Buttons.Contains(command))
			game.gameObject.SendMessage(command);
		else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			Engine.Run(seconds);
		else if (command == "park" || command == "leave")
			destination.gameObject.SendMessage(command == "park" ? "OnTriggerEnter" : "OnTriggerExit", player);
		else if (command == "water")
			water.SendMessage("OnTriggerEnter", player);
		else if (command == "drop" && NextCargo() is AssetCollistionHandler item && item)
			item.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = terrain });
		else
			return command == "drop" ? "no cargo on the rickshaw" : "unknown command: " + command;

		// LoadLevel only records a name. MainMenu ends the example, and any other name rebuilds
		// the scene. Build sets no PlayerPrefs, so the level shown is whatever was stored before
		// the load was asked for.
		if (Engine.levelToLoad == "MainMenu")
		{
			ended = true;
			return "MainMenu is loaded: the main menu is another scene, not in this repository; the example ends";
		}
		if (Engine.levelToLoad != null)
			Build();
		return Status();
	}

	public static string Status ( )
	{
		// Example: " parking" is appended when parkingStop is active, and the timer part
		// concatenates only timers whose object is active in the hierarchy.
		WheelCollider wheel = game.SelectedRickShaw.GetComponent<RickShawController>().DriveWheels[0];
		return "objective \"" + game.ObjectiveText.text + "\" | cargo " + game.TargetText.text + " | coins " + game.EarnedCoinText.text
			+ " | on: " + string.Join(" ", Panels.Where(p => Panel(p).activeSelf)) + (destination.parkingStop.activeSelf ? " parking" : "")
			+ " | stars " + StarsShown + " | timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture)
			+ " | wheels torque " + wheel.motorTorque + " rpm " + wheel.rpm + " | camera " + game.cameraSelection.transform.position
			+ " | timer " + string.Concat(timers.Where(t => t.gameObject.activeInHierarchy).Select(t => t.TimerText.text));
	}
}
