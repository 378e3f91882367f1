// The host's levels, built in code with the objects and names that the scripts look up: the
// engine's scenes are not part of this code.
using System;
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// The engine calls this at the end of the frame that loads a level, after the old top objects
	/// not kept have been removed. An unknown name prints only "level NAME" and builds nothing.
	/// "Etape_1" has its own layout. Any other "Etape_N" gets the driving layout for stage N, so
	/// "Etape_7" calls Driving(7). A suffix that is not a number throws FormatException.
	/// </summary>
	public static void Build(string level)
	{
		Console.WriteLine("level " + level);
		if (level == "Loading")
			Loading();
		else if (level == "Menus_Principaux")
			Console.WriteLine("the main menu is not part of this code: 'stage N' plays stage N");
		else if (level == "Etape_1")
			Etape1();
		else if (level.StartsWith("Etape_"))
			Driving(int.Parse(level.Substring(6)));
	}

	static void Loading()
	{
		LoadManager manager = Add<LoadManager>("LoadManager");
		manager.seriouscreen = Make("UI/SeriousScreen");
		manager.loadingBar = Make("UI/LoadingBar");
		manager.langBar = Make("UI/LangBar");
		foreach (string language in new[] { "EN", "FR", "DE", "IT", "ES" })
			Make("UI/LangBar/" + language);
		// The language buttons are built under LangBar and hidden with it in one call.
		manager.langBar.SetActiveRecursively(false);
		// Kept across levels.
		Add<Lang>("Lang");
		Add<CustomTruck>("CustomTruck");
		Add<rates>("rates");
		// The AudioSource goes in before Sound on the same "Sound" object. The engine calls Awake
		// as soon as a script is added, and Sound.Awake looks up the AudioSource then; in the
		// other order its music would stay null.
		Add<AudioSource>("Sound");
		Add<Sound>("Sound");
	}

	static void Etape1()
	{
		Etape1Computations stage = Add<Etape1Computations>("Stage");
		stage.startScreen = Make("UI/StartScreen");
		stage.inGameUI = Make("UI/InGameUI");
		// Check returns the named object under InGameUI, after giving it its sprite child.
		stage.deflecteur = Check("Deflecteur", "deflecteur");
		stage.pression = Check("Pression", "pression");
		stage.sangles = Check("Sangles", "sangles");
		stage.lubri = Check("Lubri", "lubri");
		stage.ControlsBtn = Make("UI/InGameUI/ControlsBtn");
		// Each button object is made with a BackgroundRoll child, and the parent is what the stage
		// keeps.
		stage.deflecteurBtn = Make("UI/InGameUI/DeflecteurBtn/BackgroundRoll").transform.parent.gameObject;
		stage.pressionBtn1 = Make("UI/InGameUI/PressionBtn1/BackgroundRoll").transform.parent.gameObject;
		stage.pressionBtn2 = Make("UI/InGameUI/PressionBtn2/BackgroundRoll").transform.parent.gameObject;
		stage.pressionBtn3 = Make("UI/InGameUI/PressionBtn3/BackgroundRoll").transform.parent.gameObject;
		stage.sanglesBtn = Make("UI/InGameUI/SanglesBtn/BackgroundRoll").transform.parent.gameObject;
		stage.lubriBtn = Make("UI/InGameUI/LubriBtn/BackgroundRoll").transform.parent.gameObject;
		stage.Explanation = Make("UI/Explanation");
		foreach (string label in new[] { "Title", "Text" })
		{
			// Both label objects get a UILabel for UIMultilangLabel to fill.
			Add<UILabel>("UI/Explanation/" + label);
			Add<UIMultilangLabel>("UI/Explanation/" + label);
		}
		// This stage's results screen has no extra panels, only stars and result texts.
		stage.resultsScreen = Results("UI/ResultsScreen", new string[0]);
		stage.optionsScreen = Options("UI/OptionsScreen");
		stage.ThreeStarsTotalChrono = 60;
		stage.TwoStarsTotalChrono = 120;
		// These screens and their children start hidden. The Stage object itself stays active.
		foreach (GameObject screen in new[] { stage.inGameUI, stage.Explanation, stage.resultsScreen, stage.optionsScreen })
			screen.SetActiveRecursively(false);
	}

	static GameObject Check(string name, string sprite)
	{
		// Check("Pression", "pression") makes "UI/InGameUI/Pression/Sprite_reglage_pression Int"
		// and returns "UI/InGameUI/Pression".
		return Make("UI/InGameUI/" + name + "/Sprite_reglage_" + sprite + " Int").transform.parent.gameObject;
	}

	static void Driving(int etape)
	{
		Computations stage = Add<Computations>("Stage");
		stage.TutoScreen = Make("UI/TutoScreen");
		stage.StartScreen = Make("UI/StartScreen");
		stage.InGameUI = Make("UI/InGameUI");
		stage.uiVelocity = Add<UILabel>("UI/InGameUI/Velocity").gameObject;
		stage.uiRemainingKm = Add<UILabel>("UI/InGameUI/RemainingKm").gameObject;
		stage.uiConsumptionMoy = Add<UILabel>("UI/InGameUI/ConsumptionMoy").gameObject;
		stage.uiFuel = Add<UISlider>("UI/InGameUI/Fuel").gameObject;
		UISlider throttle = Add<UISlider>("UI/InGameUI/Slider");
		throttle.sliderValue = 0.5f;
		stage.slider = throttle.gameObject;
		UIButtonColor optiRoll = Add<UIButtonColor>("UI/InGameUI/OptiRoll");
		Add<UISprite>("UI/InGameUI/OptiRoll/Background");
		// The blinking script is on the OptiRoll object itself and starts disabled, so its
		// Background sprite stays shown until something enables it.
		Add<UIBoutonClignote>("UI/InGameUI/OptiRoll").enabled = false;
		stage.OptiRoll = optiRoll.gameObject;
		// OptiRoll is available from stage 5 on.
		stage.isOptiRollAvailable = etape >= 5;
		stage.Smileys = Add<UISprite>("UI/InGameUI/Smileys/SmileyRouge").transform.parent.gameObject;
		stage.OptionsScreen = Options("UI/OptionsScreen");
		stage.ResultsScreen = Results("UI/ResultsScreen", new[] { "Background", "BackgroundFail", "FailureBackground", "LabelFailed", "FailureCrash", "FailureFeu", "FailureSpeed", "FailureStop" });
		stage.ThreeStarsTotalChrono = 40;
		stage.TwoStarsTotalChrono = 60;
		stage.ThreeStarsGlobalConsumptionMoy = 10;
		stage.TwoStarsGlobalConsumptionMoy = 25;
		// The route ends at z = 1000.
		stage.parcoursEnd = At("End", 0, 1000).transform;

		// The player's truck, driving along +z from 0 to the end of the route.
		GameObject truck = Make("Truck");
		stage.truckRB = truck.AddComponent<Rigidbody>();
		truck.AddComponent<AudioSource>().Play();
		// The truck's body is on layer 12 and spans 3 units up from the truck's origin.
		Box("Truck/Body", 12, new Vector3(2.5f, 3, 7));
		Transform[] wheels = new Transform[4];
		string[] names = { "FL", "FR", "RL", "RR" };
		for (int i = 0; i < 4; i++)
		{
			// Even i is left (x = -1), and i below 2 is front (z = 2.5). FL ends up at (-1, 0,
			// 2.5) and RR at (1, 0, -2.5).
			wheels[i] = At("Truck/Wheels/" + names[i], i % 2 == 0 ? -1 : 1, i < 2 ? 2.5f : -2.5f).transform;
			Add<MeshFilter>("Truck/Wheels/" + names[i] + "/Tire").mesh = Cube(0.8f);
			Add<MeshRenderer>("Truck/Wheels/" + names[i] + "/Tire");
		}
		Add<UISprite>("Truck/remorque_boite/remorque_main/SpriteRemorqueFrigo");
		Add<UISprite>("Truck/remorque_boite/remorque_main/SpriteRemorqueNorm");
		Car car = truck.AddComponent<Car>();
		car.frontWheels = new Transform[] { wheels[0], wheels[1] };
		car.rearWheels = new Transform[] { wheels[2], wheels[3] };
		// The argument order is x, z, then y, so the sensor sits at (0, 1, 4), ahead of the
		// truck's front.
		car.rayTransform = At("Truck/Sensor", 0, 4, 1).transform;
		car.optirollButton = optiRoll;
		// From here on, a throttle change sends OnSliderChange to the truck.
		throttle.eventReceiver = truck;
		stage.MessageEvent = Alerts("UI/InGameUI/MessageEvent", truck.transform);

		// AI traffic: beside the truck, on the opposite way, and a jam ahead in the truck's lane.
		Transform spawn = At("Spawn", -4, 300).transform, oppositeEnd = At("OppositeEnd", -4, 150).transform, unspawn = At("Unspawn", 4, 1050).transform;
		// These cars drive in the x = 4 lane. CarFollow starts 20 behind CarStopAndGo, and CarLast
		// starts near the unspawn point.
		AI("CarStopAndGo", 4, 250, 100, spawn, oppositeEnd, unspawn).isStopAndGoIA = true;
		AI("CarFollow", 4, 230, 100, spawn, oppositeEnd, unspawn).isFollowing = true;
		AI("CarLast", 4, 1030, 100, spawn, oppositeEnd, unspawn).isFollowing = true;
		Car opposite = AI("CarOpposite", -4, 300, 100, spawn, oppositeEnd, unspawn);
		opposite.isOppositeWay = true;
		// The opposite car is turned half a turn so it faces -z.
		opposite.transform.rotation = Quaternion.Euler(0, 180, 0);
		TrafficJam jam = Add<TrafficJam>("TrafficJam");
		// The jam stands in the truck's lane (x = 0), 7 apart at z 130, 123 and 116, with power
		// 20. Its cars sit under the TrafficJam object, so they hide with it.
		jam.leader = AI("TrafficJam/JamLeader", 0, 130, 20, spawn, oppositeEnd, unspawn);
		jam.leader.isStopAndGoIA = true;
		AI("TrafficJam/Jam1", 0, 123, 20, spawn, oppositeEnd, unspawn).isFollowing = true;
		AI("TrafficJam/Jam2", 0, 116, 20, spawn, oppositeEnd, unspawn).isFollowing = true;
		jam.truck = car;

		// A traffic light and a stop sign in the AI lane.
		At("TrafficLight", 4, 400);
		// The zone sits at the light's origin on layer 0, with no trigger flag set.
		Box("TrafficLight/Before Feu", 0, new Vector3(3, 3, 1));
		LightSwitcher lights = Add<LightSwitcher>("TrafficLight");
		lights.redLight = Make("TrafficLight/Target/feu-tricolore_rouge_perspective");
		lights.orangeLight = Make("TrafficLight/Target/feu-tricolore_orange_perspective");
		lights.greenLight = Make("TrafficLight/Target/feu-tricolore_vert_perspective");
		// Only the red light starts on.
		lights.orangeLight.active = false;
		lights.greenLight.active = false;
		At("StopSign", 4, 600);
		Box("StopSign/Before Stop", 0, new Vector3(3, 3, 1));

		// Scenery: trees hidden while the truck is in the tunnel, houses combined into one mesh.
		At("Tunnel", 0, 500);
		// The tunnel's trigger zone spans 6 up and 20 along z around z = 500. Host.SendTriggers
		// sends its enter and exit messages to this object, where DisableObjects is.
		Box("Tunnel/Zone", 2, new Vector3(4, 6, 20)).isTrigger = true;
		Add<DisableObjects>("Tunnel/Zone").theObject = Make("Tunnel/Trees");
		// Both houses share this one material.
		Material wall = new Material("wall");
		At("Buildings", 15, 300);
		for (int i = 0; i < 2; i++)
		{
			// Houses sit 20 apart along z, inside Buildings at (15, 0, 300).
			GameObject house = At("Buildings/House" + i, 0, 20 * i);
			house.AddComponent<MeshFilter>().mesh = Cube(10);
			house.AddComponent<MeshRenderer>().material = wall;
			// Both trees sit at the Trees object's origin.
			Add<MeshFilter>("Tunnel/Trees/Tree" + i).mesh = Cube(2);
			Add<MeshRenderer>("Tunnel/Trees/Tree" + i);
		}
		// CombineChildren goes in only after its children have meshes and renderers.
		Add<CombineChildren>("Buildings");

		EffectController effects = Add<EffectController>("Camera");
		effects.gameObject.AddComponent<Camera>();
		effects.generate2dReflection = Add<Generate2DReflection>("Camera");
		effects.glowEffect = Add<GlowEffectThreshold_26>("Camera");
		effects.motionBlur = Add<MotionBlurEdge>("Camera");
		effects.colorCorrection = Add<ColorCorrectionEffect>("Camera");

		// The last entry is the TrafficJam object, which hides the jam's cars along with it.
		foreach (GameObject screen in new[] { stage.StartScreen, stage.InGameUI, stage.OptionsScreen, stage.ResultsScreen, jam.leader.transform.parent.gameObject })
			screen.SetActiveRecursively(false);
		// The alerts' manager starts with the level, its alerts hidden; the jam waits for the start.
		stage.MessageEvent.active = true;
		jam.gameObject.active = true;
	}

	static Car AI(string path, float x, float z, float power, Transform spawn, Transform oppositeEnd, Transform unspawn)
	{
		// The car is built at local (x, 0, z).
		GameObject go = At(path, x, z);
		go.AddComponent<Rigidbody>();
		// AI bodies share the truck's layer 12 but are smaller.
		Box(path + "/Body", 12, new Vector3(2, 1.5f, 4));
		Car car = go.AddComponent<Car>();
		car.isIA = true;
		car.maxPower = power;
		// Empty wheel arrays are used rather than null.
		car.frontWheels = new Transform[0];
		car.rearWheels = new Transform[0];
		// The sensor sits at (0, 0.5, 2.5), at the car's front.
		car.rayTransform = At(path + "/Sensor", 0, 2.5f, 0.5f).transform;
		car.spawnPos = spawn;
		car.oppositeWayUnspawnPos = oppositeEnd;
		car.trafficUnspawnPos = unspawn;
		return car;
	}

	static GameObject Alerts(string p, Transform truck)
	{
		foreach (string name in new[] { "AlertesLittle/FondAlertes", "AlertesLittle/AlerteDanger", "AlertesVit/FondAlertesVit", "AlertesVit/AlerteVitesse", "AlertesVit/AlerteVitesseLabel" })
			Add<UIAnchor>(p + "/" + name);
		// This object holds both a UIAnchor and a UILabel.
		Add<UILabel>(p + "/AlertesVit/AlerteVitesseLabel");
		foreach (string name in new[] { "LongFondAlertes", "AlerteFeuRouge", "AlerteFeuVert", "AlerteFeuOrange", "AlerteTraffic", "AlerteStop" })
			Make(p + "/AlertesBig/" + name);
		Add<UISlider>(p + "/AlertesBig/AlerteProgressBar");
		EventProgressBar bar = Add<EventProgressBar>(p + "/AlertesBig");
		bar.Truck = truck;
		// The progress bar and the chronos below start disabled.
		bar.enabled = false;
		foreach (string name in new[] { "CrashFailure", "FeuFailure", "FeuSuccess", "SpeedFailure", "StopFailure", "StopSuccess" })
			Make(p + "/BadGoodPoints/" + name);
		foreach (string name in new[] { "AlertesLittle", "BadGoodPoints", "FailureEvent", "SucessEvent" })
			Add<EventChrono>(p + "/" + name).enabled = false;
		// EventManager is added last, after the whole subtree exists, because the engine calls a
		// script's Awake as soon as it is added.
		return Add<EventManager>(p).gameObject;
	}

	static GameObject Results(string p, string[] panels)
	{
		foreach (string name in panels)
			Make(p + "/" + name);
		foreach (string star in new[] { "Star1", "Star2", "Star3", "Star1Empty", "Star2Empty", "Star3Empty" })
			Add<UISprite>(p + "/Stars/" + star);
		foreach (string result in new[] { "Consu", "Speed", "Time" })
		{
			Add<UILabel>(p + "/Results/" + result + "/Text");
			Add<UILabel>(p + "/Results/" + result + "/Goal/Text");
		}
		// Make returns the existing root here, since the loops above already created it.
		return Make(p);
	}

	static GameObject Options(string p)
	{
		Make(p + "/Sound/Background");
		Make(p + "/Sound/BackgroundOff");
		return Make(p);
	}

	/// <summary>The object at that path, made with the missing ones before it, each at its parent's origin.</summary>
	static GameObject Make(string path)
	{
		// Each name is looked up among the current object's children, or among the top objects for
		// the first name. Calling this again on the same path returns the same object, so repeated
		// Add calls stack components on it. For example, Make("UI/InGameUI/Slider") with only UI
		// existing creates InGameUI and Slider.
		Transform t = null;
		foreach (string name in path.Split('/'))
		{
			Transform next = t != null ? t.FindChild(name) : Host.Root(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.parent = t;
				next.localPosition = Vector3.zero;
			}
			t = next;
		}
		return t.gameObject;
	}

	static T Add<T>(string path) where T : Component
	{
		return Make(path).AddComponent<T>();
	}

	/// <summary>
	/// The argument order is x, z, then an optional y. The object is created if missing, otherwise
	/// moved, and the position is relative to its parent.
	/// </summary>
	static GameObject At(string path, float x, float z, float y = 0)
	{
		GameObject o = Make(path);
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	/// <summary>A box collider standing on its object's origin.</summary>
	static BoxCollider Box(string path, int layer, Vector3 size)
	{
		BoxCollider box = Add<BoxCollider>(path);
		box.gameObject.layer = layer;
		box.size = size;
		// The center is raised by half the height so the box's bottom sits on the origin: size y 3
		// gives center 1.5, spanning 0 to 3.
		box.center = new Vector3(0, size.y / 2, 0);
		return box;
	}

	static Mesh Cube(float size)
	{
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[8];
		for (int i = 0; i < 8; i++)
			vertices[i] = new Vector3((i & 1) == 0 ? -size / 2 : size / 2, (i & 2) == 0 ? -size / 2 : size / 2, (i & 4) == 0 ? -size / 2 : size / 2);
		mesh.vertices = vertices;
		// The 36 indices make 12 triangles, two per face.
		mesh.triangles = new int[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
		return mesh;
	}
}
