// The start: it plays Unity's part and no more. It lays out, in code, the objects each scene holds that
// the game's scripts look up, wires the buttons as the scenes' OnClick would, registers the clips'
// animation events, runs frames and reads typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Replaced each time Common runs, so MainMenu, HospitalSelect and Level must call Common
	/// before they parent anything under it.
	/// </summary>
	static GameObject canvas;
	/// <summary>
	/// The Canvas's MenuManager. The click lambdas read this static field when they run, not when
	/// they are made, so they reach the manager of the scene built last.
	/// </summary>
	static MenuManager menuManager;

	/// <summary>
	/// Fills the build list and opens the main menu (build index 2).
	/// </summary>
	public static void Start()
	{
		// Cleared first, so a second call, as each GameTest makes, does not make the list grow.
		Application.buildList.Clear();
		// A scene's build index is its place here: 0 LoadingScene, 1 MiniGameSelect, 2 MainMenu, 3
		// HospitalSelect, 4 Level. Each name is paired with the method below that builds that
		// scene's objects.
		Application.buildList.AddRange(new (string, Action)[] { ("LoadingScene", LoadingScene), ("MiniGameSelect", MiniGameSelect), ("MainMenu", MainMenu), ("HospitalSelect", HospitalSelect), ("Level", Level) });
		// One frame follows the load request, the same pair of steps GameTest.Load uses.
		Application.LoadLevel(2);
		Engine.Frame();
	}

	/// <summary>
	/// One typed command: wait S, tap, key K, click NAME or show NAME.
	/// </summary>
	public static void Do(string command)
	{
		// Only the first space splits, so "click Some Name" keeps "Some Name" as the argument. An
		// empty line leaves words[0] as "" and falls to the usage message.
		string[] words = command.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "wait":
			// One frame stands for 0.02 seconds. So "wait 1.2" runs 60 frames and "wait 0.02" runs
			// one, while "wait 0.005" rounds to 0 and runs none. The invariant culture makes "1.2"
			// parse the same on any machine. A missing or non-numeric argument makes double.Parse
			// throw.
			for (int frames = (int)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) / 0.02); frames > 0; frames--)
				Engine.Frame();
			break;
		case "tap":
			// The press is set just before one frame runs, so the scripts' updates in that frame
			// can see it.
			Input.mouseButton0Down = true;
			Engine.Frame();
			break;
		case "key":
			Input.keyDown = argument;
			Engine.Frame();
			break;
		case "click":
			// As the UI would: only an enabled button of an active object reacts.
			Button button = GameObject.Find(argument)?.GetComponent<Button>();
			// A missing object and an object without a Button give the same message. A disabled
			// button is skipped without any output.
			if (button == null)
				Console.WriteLine("no active button " + argument);
			else if (button.enabled)
				button.onClick.Invoke();
			break;
		case "show":
			Show(argument);
			break;
		default:
			// Any other first word, the empty one included, lands here.
			Console.WriteLine("commands: wait S, tap, key K, click NAME, show NAME");
			break;
		}
	}

	/// <summary>
	/// Prints one line for the object itself, then one indented line per component with its public
	/// fields and properties. An inactive object counts as not found.
	/// </summary>
	static void Show(string name)
	{
		GameObject shown = GameObject.Find(name);
		if (shown == null)
		{
			Console.WriteLine("no active object " + name);
			return;
		}
		// The explicit cast throws if the object's transform is not a RectTransform.
		RectTransform rect = (RectTransform)shown.transform;
		Console.WriteLine($"{shown.name}: active, position {rect.localPosition}, anchored {rect.anchoredPosition}, z {rect.localRotation.eulerAngles.z}, children [{string.Join(", ", rect.Cast<Transform>().Select(Format))}]");
		// Transform is left out because its position, rotation and children are already on the
		// first line.
		foreach (Component component in shown.GetComponents<Component>().Where(c => !(c is Transform)))
		{
			// Only members declared on Component itself are dropped; members from its subclasses
			// still print. Null values and the button listener lists are also dropped.
			var values = component.GetType().GetFields().Select(f => (f.Name, f.DeclaringType, value: f.GetValue(component)))
				.Concat(component.GetType().GetProperties().Select(p => (p.Name, p.DeclaringType, value: p.GetValue(component))))
				.Where(v => v.DeclaringType != typeof(Component) && v.value != null && !(v.value is Button.ButtonClickedEvent));
			Console.WriteLine($"  {component.GetType().Name}: {string.Join(", ", values.Select(v => v.Name + " " + Format(v.value)))}");
		}
	}

	/// <summary>
	/// A component is shown through its GameObject, so a list of Transforms prints their objects'
	/// names.
	/// </summary>
	static string Format(object value)
	{
		if (value is Component component)
			value = component.gameObject;
		if (value is GameObject g)
			return g.name + (g.activeSelf ? "" : " (inactive)");
		// Arrays implement IList too, so arrays of objects print as bracketed name lists. Nested
		// lists are formatted the same way, one level at a time.
		if (value is IList list)
			return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
		// Uses the invariant culture so floats print with a dot whatever the machine's locale.
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A null parent leaves the new object at the scene's root.
	/// </summary>
	static GameObject Go(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent.transform);
		return g;
	}

	/// <summary>
	/// Makes a new object named name under parent and returns only its new component of type T.
	/// </summary>
	static T Add<T>(string name, GameObject parent) where T : Component, new()
	{
		return Go(name, parent).AddComponent<T>();
	}

	static GameObject Button(string name, GameObject parent, Action click)
	{
		GameObject g = Go(name, parent);
		g.AddComponent<Button>().onClick.AddListener(click);
		return g;
	}

	/// <summary>
	/// A button whose click calls a script on the same object.
	/// </summary>
	static T Button<T>(string name, GameObject parent, Action<T> click) where T : Component, new()
	{
		GameObject g = null;
		g = Button(name, parent, () => click(g.GetComponent<T>()));
		// Returns the script, not the object; callers who need the object use its gameObject.
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Starts inactive. MenuManager's ShowMenu and ShowPopUpMenu activate it and set the IsOpen of
	/// the Menu added here.
	/// </summary>
	static GameObject MenuObject(string name, GameObject parent)
	{
		GameObject g = Go(name, parent);
		g.AddComponent<Animator>();
		g.AddComponent<Menu>();
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// What scenes 2, 3 and 4 share: the loading overlay, the Canvas, the sounds, the banner and the shop.
	/// </summary>
	static void Common()
	{
		Add<Animator>("LoadingAppear", Go("Loading", null));
		// A new Canvas and MenuManager are made for every scene that calls Common.
		canvas = Go("Canvas", null);
		menuManager = canvas.AddComponent<MenuManager>();
		SoundManager sounds = Add<SoundManager>("SoundManager", null);
		// The four sources are children of the SoundManager object. Their names are the ones the
		// tests look for after "[sound]" in the log.
		sounds.craneSound = Add<AudioSource>("CraneSound", sounds.gameObject);
		sounds.bacteriaKillSound = Add<AudioSource>("BacteriaKillSound", sounds.gameObject);
		sounds.successParticleSound = Add<AudioSource>("SuccessParticleSound", sounds.gameObject);
		sounds.inappBoughtSound = Add<AudioSource>("InappBoughtSound", sounds.gameObject);
		Add<ZenvirixBanner>("ZenvirixBanner", null);

		ShopManager shop = Add<ShopManager>("ShopManager", canvas);
		shop.shopPopUpPanel = MenuObject("ShopPopUpPanel", canvas);
		// Opens the shop as a popup, which also sets MenuManager.popupOpened.
		Button("ShopButton", canvas, () => menuManager.ShowPopUpMenu(shop.shopPopUpPanel));
		// The two arrays are parallel by index; for example, item 2, "Hospital23", buys
		// "inapp.buyhospital3". The object names built from these items are the ones ShopTests
		// finds.
		string[] items = { "RemoveAds", "Hospital2", "Hospital23", "AllInapps" };
		string[] ids = { "inapp.removeads", "inapp.buyhospital2", "inapp.buyhospital3", "inapp.buyhospital4" };
		Text[] prices = new Text[4];
		Image[] frames = new Image[4];
		GameObject[] covers = new GameObject[4];
		GameObject[] popups = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// The copy gives each closure its own id. A for loop has one i for all passes, so a
			// lambda capturing i would see 4 at click time.
			string id = ids[i];
			GameObject buy = Button("Buy" + items[i], shop.shopPopUpPanel, () => shop.BuyInapp(id));
			prices[i] = Add<Text>(items[i] + "Price", buy);
			// Each buy button starts with its bought frame disabled, its price cover inactive and
			// its popup inactive.
			frames[i] = Add<Image>(items[i] + "BoughtFrame", buy);
			frames[i].enabled = false;
			covers[i] = Go(items[i] + "PriceCover", buy);
			covers[i].SetActive(false);
			popups[i] = MenuObject(items[i] + "BoughtPopup", canvas);
		}
		// Index 0 goes to the remove-ads fields, 1 to hospital 2, 2 to hospitals 2 and 3, and 3 to
		// all in-apps.
		shop.removeAdsPriceHolder = prices[0]; shop.hospital2PriceHolder = prices[1]; shop.hospital2and3PriceHolder = prices[2]; shop.allInappsPriceHolder = prices[3];
		shop.removeAdsBoughtFrame = frames[0]; shop.hospital2BoughtFrame = frames[1]; shop.hospital2and3BoughtFrame = frames[2]; shop.allInappsBoughtFrame = frames[3];
		shop.removeAdsBoughtPriceCover = covers[0]; shop.hospital2BoughtPriceCover = covers[1]; shop.hospital2and3BoughtPriceCover = covers[2]; shop.allInappsBoughtPriceCover = covers[3];
		shop.removeAdsBoughtPopup = popups[0]; shop.hospital2BoughtPopup = popups[1]; shop.hospital23BoughtPopup = popups[2]; shop.allInappsBoughtPopup = popups[3];
	}

	static void LoadingScene()
	{
		Add<LoadingScript>("LoadingScript", null);
	}

	static void MiniGameSelect()
	{
		// This scene has no Common and no Canvas, so the button sits at the root.
		Button<PlayMiniGame>("PlayLevelButton", null, play => play.ActivateMiniGame("Level"));
	}

	static void MainMenu()
	{
		Common();
		Button<NavigationButtons>("PlayButton", canvas, navigation => navigation.GoToCharacterSelectScene());
		Button<PlayMiniGame>("MiniGamesButton", canvas, play => play.ActivateMiniGame("MiniGameSelect"));
		// A plain object with no button; ShopTests reads its anchored position after ads are
		// removed.
		Go("ButtonMoreGames", canvas);
	}

	static void HospitalSelect()
	{
		Common();
		HospitalSelectManager manager = Add<HospitalSelectManager>("HospitalSelectManager", canvas);
		manager.hospitalsHolder = Go("Hospitals", canvas);
		for (int i = 1; i <= 4; i++)
		{
			// Child 0 enters the hospital and holds its lock at child 1; child 1 marks it locked;
			// child 2 is its second button.
			GameObject world = Go("World" + i, manager.hospitalsHolder);
			GameObject enter = Button<NavigationButtons>("EnterWorld" + i, world, navigation => navigation.GoToLevelScene()).gameObject;
			Go("Picture" + i, enter);
			// For i = 1 both Lock1 and Locked1 start inactive, so only the first hospital starts
			// unlocked.
			Go("Lock" + i, enter).SetActive(i > 1);
			Go("Locked" + i, world).SetActive(i > 1);
			// The info button gets no listener, so clicking it does nothing.
			Add<Button>("World" + i + "Info", world);
		}
		Button<NavigationButtons>("BackButton", canvas, navigation => navigation.GoToMainScene());
		Go("StarsNumberHolder", canvas);
	}

	static void Level()
	{
		// First, so that the shop's Awake finds it.
		LevelManager level = Add<LevelManager>("LevelManager", null);
		Common();
		// Set after Common, because Common is what creates this MenuManager.
		level.menuManager = menuManager;
		level.doctorMenu = MenuObject("DoctorMenu", canvas);
		level.successParticle = Add<ParticleSystem>("SuccessParticle", canvas).gameObject;
		level.transitionAnimationHolder = Add<Animator>("Transition", canvas).gameObject;
		level.settingsButton = Go("SettingsButton", canvas);
		// Finds the ShopButton that Common just made under the active Canvas.
		level.shopButton = GameObject.Find("ShopButton");
		// PlayPatientButton1, DoctorButton and PatientButton all open the same doctor menu. The
		// field keeps the Button component so it can be disabled later.
		level.playPatientButton1 = Button<NavigationButtons>("PlayPatientButton1", canvas, navigation => navigation.OpenDoctorPanel(level.doctorMenu)).GetComponent<Button>();
		Button<NavigationButtons>("RestartButton", canvas, navigation => navigation.RestartLevel());
		Button<NavigationButtons>("BackButton", canvas, navigation => navigation.GoToCharacterSelectScene());
		Button<NavigationButtons>("DoctorButton", canvas, navigation => navigation.OpenDoctorPanel(level.doctorMenu));
		Button<NavigationButtons>("MiniGamesButton", canvas, navigation => navigation.GoBackToMiniGameSelect());

		// Bunny has one mission and Kitten two.
		level.deceasedCharacters = new GameObject[] { PatientPrefab("Bunny", 1), PatientPrefab("Kitten", 2) };
		level.patientesMenuPatientsHolder = Go("PatientsHolder", canvas);
		// PatientButton becomes the parent of both seated patients, so it has two children.
		GameObject room = Button<NavigationButtons>("PatientButton", level.patientesMenuPatientsHolder, navigation => navigation.OpenDoctorPanel(level.doctorMenu)).gameObject;
		// The first prefab becomes "Patient" at x = -17; the second becomes "NextPatient" at x =
		// 853, off to the side.
		level.patient = Seat(level.deceasedCharacters[0], room, "Patient", -17);
		level.nextPatient = Seat(level.deceasedCharacters[1], room, "NextPatient", 853);

		// The crane game: its pivot stands 400 above the candies' origin, so all five are within 30
		// degrees.
		GameObject cranePanel = MenuObject("CranePanel", canvas);
		CraneGameManager game = Add<CraneGameManager>("CraneGame", cranePanel);
		// With these values the tests see the claw move 2 degrees per frame, reach ±30 degrees,
		// and fill the bar in steps of 0.2 over five catches.
		game.maxPoints = 5;
		game.maxCraneAngle = 30;
		game.craneRotationSpeed = 2;
		game.progressBarFillSpeed = 0.02f;
		game.progressBar = Add<Image>("ProgressBar", cranePanel);
		CraneControlls crane = Add<CraneControlls>("Crane", game.gameObject);
		crane.transform.localPosition = new Vector3(0, 400, 0);
		crane.menuManager = menuManager;
		game.craneObject = crane.gameObject;
		Animator claw = Add<Animator>("Claw", crane.gameObject);
		// Each entry is a clip name, a time in seconds and the method to call. At 0.3 s the claw's
		// Reach, the ClawReach method below, looks for a candy.
		claw.events.AddRange(new[] { ("CraneGrabCandy", 0.3f, "Reach"), ("CraneGrabCandy", 0.6f, "PlayKilledAnimation"), ("CraneGrabCandy", 0.8f, "IfNotCachedThanContinue"), ("CraneGrabCandy", 1.1f, "AlowCraneToGrabAndContinueMoving") });
		claw.gameObject.AddComponent<CraneGameAnimationEvents>();
		claw.gameObject.AddComponent<ClawReach>();
		crane.craneColliderHolder = Go("CraneColliderHolder", claw.gameObject);
		// The object that Reach sends OnTriggerEnter2D to.
		game.craneCollider = Add<CraneCandyDetection>("CraneCollider", crane.craneColliderHolder).gameObject;
		// One candy template, tagged and unloaded like the patient prefabs. It is the only entry
		// in candys, yet the tests find five free candies under CraneGame once the game starts.
		GameObject candy = Go("Candy", null);
		candy.tag = "Candy";
		candy.AddComponent<Animator>();
		candy.AddComponent<Collider2D>();
		Go("CandySprite", candy);
		Engine.Unload(candy);
		game.candys = new[] { candy };
		// The panel is shown before StartGame runs. Showing it closes the doctor menu, which was
		// the current menu.
		Button("CraneGameButton", level.doctorMenu, () => { menuManager.ShowMenu(cranePanel); game.StartGame(); });

		DialogSavePictureManager dialog = Add<DialogSavePictureManager>("DialogSavePictureManager", canvas);
		// Starts true, so DialogClose is what turns it false.
		dialog.dialogState = true;
		Button<DialogBackPressResult>("DialogYes", dialog.gameObject, result => result.SetResult(true));
		Button<DialogBackPressResult>("DialogNo", dialog.gameObject, result => result.SetResult(false));
		Button<DialogBackPressResult>("DialogClose", dialog.gameObject, result => result.SetState(false));
	}

	/// <summary>
	/// A patient prefab, laid out untreated: its missions shown, the high-five hand hidden.
	/// </summary>
	static GameObject PatientPrefab(string name, int missions)
	{
		GameObject prefab = Go(name, null);
		prefab.AddComponent<Animator>();
		prefab.AddComponent<SwapPatientsControl>();
		Patient patient = prefab.AddComponent<Patient>();
		patient.mouth = Add<Animator>("Mouth", prefab).gameObject;
		patient.highfiveHand = Go("HighFiveHand", prefab);
		Add<Button>("HighFiveButton", Go("Palm", patient.highfiveHand));
		// Hidden only after its palm and button are built under it.
		patient.highfiveHand.SetActive(false);
		patient.characterMissionItems = new List<GameObject>();
		// For example, missions = 2 gives Mission1 and Mission2, both active.
		for (int i = 1; i <= missions; i++)
			patient.characterMissionItems.Add(Go("Mission" + i, prefab));
		Engine.Unload(prefab);
		return prefab;
	}

	static GameObject Seat(GameObject prefab, GameObject room, string name, float x)
	{
		// A copy placed at the origin with the prefab's rotation, then moved under the room at y =
		// -66. The new name is how GameObject.Find reaches it.
		GameObject patient = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, prefab.transform.rotation);
		patient.transform.SetParent(room.transform);
		patient.transform.localPosition = new Vector3(x, -66, 0);
		patient.name = name;
		return patient;
	}
}

/// <summary>
/// Unity's 2D physics for the claw: the CraneGrabCandy clip's Reach event touches each free candy whose
/// bearing from the crane's pivot is within a few degrees of the claw's angle.
/// </summary>
public class ClawReach : MonoBehaviour {

	/// <summary>
	/// Maps eulerAngles.z from 0..360 to -180..180; for example, 350 gives -10 and 30 stays 30.
	/// </summary>
	public static float Angle(Transform crane)
	{
		float z = crane.localRotation.eulerAngles.z;
		return z > 180 ? z - 360 : z;
	}

	/// <summary>
	/// The degrees between straight down from the pivot and the candy, positive to the right. With
	/// the pivot at (0, 400), a candy at (0, 0) gives 0 and a candy at (400, 0) gives 45.
	/// </summary>
	public static float Bearing(Transform crane, Transform candy)
	{
		Vector3 d = candy.localPosition - crane.localPosition;
		return (float)(Math.Atan2(d.x, -d.y) * 180 / Math.PI);
	}

	/// <summary>
	/// The claw's parent is the crane, and the crane's parent holds the candies. So only candies
	/// still direct children there are looked at.
	/// </summary>
	void Reach()
	{
		Transform crane = transform.parent;
		foreach (Transform candy in crane.parent)
		{
			// Within 3 degrees, and strictly less. More than one candy can pass, and each is sent
			// to the collider in turn.
			if (candy.tag == "Candy" && Math.Abs(Bearing(crane, candy) - Angle(crane)) < 3)
				CraneGameManager.gameManager.craneCollider.SendMessage("OnTriggerEnter2D", candy.GetComponent<Collider2D>());
		}
	}
}
