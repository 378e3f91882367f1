// The console host: plays the engine's and the player's part for the scripts in src/. It builds
// the levels (Levels.cs), drives the frames of the engine stand-in and reads one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
	readonly HashSet<BoxCollider> occupied = new HashSet<BoxCollider>();

	/// <summary>A new game: no objects, the saved values in that file, the "Loading" level built.</summary>
	public Host(string prefsFile)
	{
		// The file is set before anything reads it, because setting FilePath also drops values
		// already read from another file, and the Loading level's scripts read their saved values
		// when they start.
		PlayerPrefs.FilePath = prefsFile;
		Engine.Reset();
		// This must be set before Load, because the frame that carries out LoadLevel calls
		// buildLevel to create the level's objects.
		Engine.buildLevel = Levels.Build;
		Load("Loading");
	}

	// One frame that ends with the load, one that starts the new level's scripts.
	static void Load(string level)
	{
		Application.LoadLevel(level);
		Engine.Frame();
		Engine.Frame();
	}

	public static void Main(string[] args)
	{
		// The first argument picks the saved-values file; with no arguments, "playerprefs.txt" is
		// used.
		Host host = new Host(args.Length > 0 ? args[0] : "playerprefs.txt");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				host.Execute(line);
			}
			catch (Exception e)
			{
				// A failing command only prints the exception's type and message, and the loop
				// goes on with the next line. A script's own exception reaches here unwrapped,
				// through Engine.Invoke. Changes made before the throw are kept.
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	public void Execute(string line)
	{
		// Empty entries are dropped, so repeated spaces do no harm. A command given too few words
		// throws IndexOutOfRangeException, which Main prints.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without being echoed.
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		Console.WriteLine("> " + line.Trim());
		switch (w[0])
		{
		case "run":
			// The invariant culture makes "1.5" read with a dot, whatever the machine's locale.
			Run(float.Parse(w[1], CultureInfo.InvariantCulture));
			break;
		case "send":
			// With a fourth word, the value goes through Value: "send Truck X 0.3" passes the
			// float 0.3f, and "send Truck X true" passes the bool true.
			if (w.Length > 3)
				Find(w[1]).SendMessage(w[2], Value(w[3]));
			else
				Find(w[1]).SendMessage(w[2]);
			break;
		case "set":
			Set(Find(w[1]).GetComponent(w[2]), w[3], w[4]);
			break;
		case "alert":
			// Parsing is case-sensitive, and an unknown name throws.
			EventMessage message = Enum.Parse<EventMessage>(w[1]);
			if (w.Length > 2)
				EventManager.Target = Find(w[2]).transform;
			// The big display covers stop, traffic, and every message whose enum number lies from
			// AlerteFeuRouge to AlerteFeuOrange.
			if (message == EventMessage.AlerteStop || message == EventMessage.AlerteTraffic || (message >= EventMessage.AlerteFeuRouge && message <= EventMessage.AlerteFeuOrange))
				EventManager.DisplayEventBig(message);
			else
				EventManager.DisplayEvent(message);
			break;
		case "stage":
			// The number is stored before the load, so the new level's scripts see it when they
			// start. "stage 1" builds the Etape_1 layout, and any other number builds the driving
			// layout.
			rates.currentEtape = int.Parse(w[1]);
			Load("Etape_" + w[1]);
			break;
		case "quality":
			// This parse ignores case.
			QualitySettings.currentLevel = Enum.Parse<QualityLevel>(w[1], true);
			break;
		case "show":
			Show(Find(w[1]).transform, "");
			break;
		default:
			Console.WriteLine("commands: run SECONDS | send PATH MESSAGE [VALUE] | set PATH COMPONENT MEMBER VALUE | alert MESSAGE [PATH] | stage N | quality LEVEL | show PATH");
			break;
		}
	}

	public void Run(float seconds)
	{
		// The frame count is seconds divided by step, rounded. "run 1" with step 0.02 gives 50
		// frames. "run 0.01" gives Math.Round(0.5), which is 0, so no frames run.
		for (int i = (int)Math.Round(seconds / Engine.step); i > 0; i--)
		{
			Engine.Frame();
			// Triggers are checked after each frame, once its bodies have moved.
			SendTriggers();
		}
	}

	/// <summary>An object by its path from a root, "UI/InGameUI/Slider", active or not.</summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		// The first name must be a top object. If any step finds nothing, t stays null and the
		// loop stops.
		Transform t = Root(names[0]);
		for (int i = 1; i < names.Length && t != null; i++)
			t = t.FindChild(names[i]);
		if (t == null)
			throw new ArgumentException("no object " + path);
		return t.gameObject;
	}

	/// <summary>The level's top object of that name, or null.</summary>
	public static Transform Root(string name)
	{
		// When several top objects share a name, the earliest created one is returned.
		GameObject root = Engine.Objects.FirstOrDefault(o => o.transform.parent == null && o.name == name);
		return root == null ? null : root.transform;
	}

	// Stands in for the trigger zones: OnTriggerEnter and OnTriggerExit when a body comes in or leaves.
	void SendTriggers()
	{
		// Bodies are gathered once per call, from active objects only.
		Rigidbody[] bodies = Engine.Objects.Where(o => o.active).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToArray();
		// The loop walks a copy, since a trigger message can add or remove objects.
		foreach (GameObject o in Engine.Objects.ToArray())
		{
			BoxCollider box = o.GetComponent<BoxCollider>();
			if (box == null || !box.isTrigger || !o.active)
				continue;
			bool inside = bodies.Any(b => box.Contains(b.position));
			// A box whose state has not changed sends nothing, so a body that stays inside gets a
			// single OnTriggerEnter.
			if (inside == occupied.Contains(box))
				continue;
			if (inside)
				occupied.Add(box);
			else
				occupied.Remove(box);
			o.SendMessage(inside ? "OnTriggerEnter" : "OnTriggerExit");
		}
	}

	/// <summary>
	/// Bool is tried first, then float, then the text itself. So "3" becomes the float 3f, never an
	/// int.
	/// </summary>
	static object Value(string text)
	{
		bool flag;
		float number;
		if (bool.TryParse(text, out flag))
			return flag;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			return number;
		return text;
	}

	static void Set(Component component, string member, string text)
	{
		Type type = component.GetType();
		// Only public members are found here. A field wins over a property of the same name.
		FieldInfo field = type.GetField(member);
		PropertyInfo property = type.GetProperty(member);
		Type valueType = field != null ? field.FieldType : property.PropertyType;
		// Enums are parsed by name. Other types are converted with the invariant culture, so "0.5"
		// becomes 0.5f for a float member.
		object value = valueType.IsEnum ? Enum.Parse(valueType, text) : Convert.ChangeType(text, valueType, CultureInfo.InvariantCulture);
		if (field != null)
			field.SetValue(component, value);
		else
			property.SetValue(component, value);
	}

	static void Show(Transform t, string indent)
	{
		GameObject o = t.gameObject;
		string line = indent + o.name + (o.active ? "" : " (inactive)");
		foreach (Component c in o.GetComponents(typeof(Component)))
			line += Describe(c);
		// A |w| below 0.99999 means the object is rotated. Euler(0, 180, 0) has w near 0 and
		// prints rot=(0.00, 180.00, 0.00).
		if (Math.Abs(t.localRotation.w) < 0.99999f)
			line += " rot=" + t.localRotation.eulerAngles;
		Console.WriteLine(line);
		// Children print depth first, each level indented two more spaces.
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}

	/// <summary>
	/// The first matching type decides. A UILabel always shows its text, even when disabled,
	/// because it is tested before the Behaviour check.
	/// </summary>
	static string Describe(Component c)
	{
		if (c is UILabel)
			return " text=\"" + ((UILabel)c).text + "\"";
		if (c is UISlider)
			return " slider=" + ((UISlider)c).sliderValue.ToString("0.00", CultureInfo.InvariantCulture);
		if (c is UISprite)
			return " sprite=" + (((UISprite)c).enabled ? "on" : "off");
		if (c is Renderer)
			return " renderer=" + (((Renderer)c).enabled ? "on" : "off");
		if (c is Rigidbody)
			return " pos=" + c.transform.position + " vel=" + ((Rigidbody)c).velocity;
		if (c is MeshFilter && ((MeshFilter)c).mesh != null)
			return " mesh=" + ((MeshFilter)c).mesh.vertices.Length + " vertices";
		if (c is AudioSource)
			return " audio=" + (((AudioSource)c).isPlaying ? "playing" : "stopped") + (((AudioSource)c).mute ? ",muted" : "");
		if (c is Behaviour && !((Behaviour)c).enabled)
			return " " + c.GetType().Name + "=off";
		return "";
	}
}
