/*
 * Builds each scene's objects in code and fills the game scripts' public fields with them, so the
 * scripts find the references they expect. Open hands Build to the engine as its scene builder,
 * loads a scene index and runs a zero-length first frame. Build maps the loaded index to one of
 * four builders and returns that scene's name. Obj, Objs and Add create the objects, named so that
 * actions and tests can find them. Each object's active flag sets what is visible when the scene
 * starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the scene files' part: builds each scene from the game's classes and wires their public
/// fields. Placeholders (panels, locks, lights, skies, clips) are blank objects named after the
/// field they fill.
/// </summary>
public static class Scenes
{
	/// <summary>Registers the builder with the engine, loads scene n and runs its first frame.</summary>
	public static void Open(int n)
	{
		// The builder is registered before the load so that this first load already builds through
		// Build.
		Engine.SceneBuilder = Build;
		Application.LoadLevel(n);
		// A zero-length step runs the new scene's first frame before any action is read.
		Engine.Step(0);
	}

	public static string Build(int n)
	{
		switch (n)
		{
			case 0: MainMenu(); return "MainMenu";
			case 1: Garage(); return "Garage";
			case 2: LevelSelection(); return "LevelSelection";
			// Every index above 2 is a level, named by its offset: scene 3 is Level1 and scene 15
			// is Level13.
			default: Level(); return "Level" + (n - 2);
		}
	}

	static GameObject Obj(string name, bool active = true)
	{
		var go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each name gets its index appended: Objs("Lock", 14) makes Lock0 to Lock13, which is how
	/// tests and GameObject.Find reach single entries.
	/// </summary>
	static GameObject[] Objs(string name, int count, bool active = true) =>
		Enumerable.Range(0, count).Select(i => Obj(name + i, active)).ToArray();

	/// <summary>
	/// The object is always created active; only objects made directly with Obj can start hidden.
	/// </summary>
	static T Add<T>(string name) where T : Component => Obj(name).AddComponent<T>();

	static void MainMenu()
	{
		var menu = Add<InterstitialAd>("MainMenu");
		menu.GameAd = Objs("GameAd", 2, false);
		menu.soundOn = Obj("soundOn");
		menu.soundOff = Obj("soundOff", false);
		menu.LoadingImage = Obj("LoadingImage", false);
		menu.controls = Objs("controls", 3);
		menu.Coins = Add<Text>("Coins");
		Add<Purchaser>("Purchaser");
		Add<AdmobAdListener>("AdmobAdListener");
		Add<GoogleAnalytics>("GoogleAnalytics");
	}

	static void Garage()
	{
		var garage = Add<VehicleSelection>("VehicleSelection");
		garage.Vehicle = Objs("Vehicle", 11, false);
		// Only Vehicle0 starts shown. VehiclePrice below uses the same indices, so Vehicle0 costs
		// 0 and Vehicle10 costs 10000.
		garage.Vehicle[0].SetActive(true);
		garage.VehiclePrice = new[] { 0, 200, 500, 1000, 1500, 2000, 3000, 4000, 5000, 7500, 10000 };
		garage.BuyBtn = Add<Button>("BuyBtn");
		garage.SelectBtn = Add<Button>("SelectBtn");
		garage.NotEnoughMoney = Obj("NotEnoughMoney", false);
		garage.PricePanel = Obj("PricePanel", false);
		garage.loadingImage = Obj("loadingImage", false);
		garage.MenuPanel = Obj("MenuPanel");
		garage.MoneyTxt = Add<Text>("MoneyTxt");
		garage.VehiclePriceText = Add<Text>("VehiclePriceText");
		garage.BuySound = new AudioClip("BuySound");
		garage.audio = Add<AudioSource>("audio");
		garage.Cylinder = Obj("Cylinder");
		garage.BuyChapter = Objs("BuyChapter", 1, false);
		garage.BuyMode = Objs("BuyMode", 2, false);
		garage.ChapterSelectionPanel = Obj("ChapterSelectionPanel");
		garage.ModeSelectionPanel = Obj("ModeSelectionPanel", false);
		// One chapter lock and two mode locks, matching the single BuyChapter panel and the two
		// BuyMode panels.
		garage.ChapterLocks = Objs("ChapterLocks", 1);
		garage.ModeLocks = Objs("ModeLocks", 2);
		garage.SelectSuvVehicle = Obj("SelectSuvVehicle", false);
		garage.VehicleInAppPanel = Obj("VehicleInAppPanel", false);
		garage.VehicleInAppPrice = Add<Text>("VehicleInAppPrice");
		Add<Purchaser>("Purchaser");
		Add<GoogleAnalytics>("GoogleAnalytics");
	}

	static void LevelSelection()
	{
		var grid = Add<LevelSelection>("LevelSelection");
		// Thirteen level buttons but fourteen locks; all levels start hidden and all locks start
		// shown.
		grid.Levels = Objs("Level", 13, false);
		grid.Locks = Objs("Lock", 14);
		grid.LoadingScreen = Obj("LoadingScreen", false);
		Add<GoogleAnalytics>("GoogleAnalytics");
	}

	static void Level()
	{
		var ui = Add<UiFun>("UiFun");
		ui.LoadingImage = Obj("LoadingImage", false);
		ui.DirectionalLights = Objs("DirectionalLight", 3);
		ui.skies = Enumerable.Range(0, 3).Select(i => new Material("sky" + i)).ToArray();
		ui.rend = new[] { "Road", "Buildings" }.Select(name => Add<Renderer>(name)).ToArray();
		// Each renderer gets one material named after itself, so a shader change can be checked
		// material by material.
		foreach (var r in ui.rend) r.materials = new[] { new Material(r.name) };
		ui.ThunderEffect = Add<AudioSource>("ThunderEffect");
		ui.ThunderEffect.clip = new AudioClip("Thunder");
		ui.Terrains = Objs("Terrain", 2);
		ui.RainyChapter = Obj("RainyChapter", false);
		ui.PausePanel = Obj("PausePanel", false);
		ui.Packages = Obj("Packages", false);

		// Vehicle carries the car, its collider, the finish script and the crash script together,
		// so a trigger sent to it reaches each of them.
		var vehicle = Obj("Vehicle");
		var car = vehicle.AddComponent<jCar>();
		vehicle.AddComponent<Collider>();
		var finish = vehicle.AddComponent<finishScript>();
		finish.LevelCompleted = Obj("LevelCompleted", false);
		finish.RateUsPanel = Obj("RateUsPanel", false);
		var over = vehicle.AddComponent<gameOver>();
		over.GameOerPanel = Obj("GameOerPanel", false);
		over.VehiclesLights = Obj("VehiclesLights", false);
		over.Rain = Obj("Rain", false);

		// The finish is recognised by its tag, while the obstacle named engel is left untagged.
		var goal = Add<Collider>("Finish");
		goal.gameObject.tag = "Finish";
		goal.transform.position = new Vector3(0, 0, 500);
		Add<Collider>("engel").transform.position = new Vector3(5, 0, 100);

		var location = Obj("PackageLocation").transform;
		// Six boxes tagged box, spaced 0.3 apart along x from 0 to 1.5, matching NumObjsPlaced.
		for (int i = 0; i < 6; i++)
		{
			var box = Add<Collider>("box" + i);
			box.gameObject.tag = "box";
			box.transform.position = new Vector3(0.3f * i, 0, 0);
		}
		var checker = Add<BoxChecker>("BoxChecker");
		checker.location = location;
		checker.NumObjsPlaced = 6;

		var gas = Add<GasScript>("GasScript");
		gas.gasPedal = Add<GUITexture>("GasPedal");
		// The pedal covers x 500 to 600 and y 20 to 120 in screen pixels.
		gas.gasPedal.pixelInset = new Rect(500, 20, 100, 100);
		gas.car = car;

		// The 3-second particle duration is what effect tests measure their waits against.
		Obj("Effect").AddComponent<CFX_AutoDestructShuriken>().GetComponent<ParticleSystem>().duration = 3;
		Add<GoogleAnalytics>("GoogleAnalytics");
	}
}
