using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host on a saved state of its own and plays the player's part.</summary>
public static class Play
{
	public static Host Start(string prefsFile = null)
	{
		Sound.isON = true;
		return new Host(prefsFile ?? Path.GetTempFileName());
	}

	/// <summary>Through the start-up and the English button to stage n, its start screen passed.</summary>
	public static Host Stage(int n, string prefsFile = null)
	{
		Host host = Start(prefsFile);
		Do(host, "run 4.1", "send Lang OnClickEN", "run 0.1", "stage " + n);
		Do(host, n == 1 ? "send Stage OnClickStartScreen" : "send Stage OnClickTutoScreen");
		if (n > 1)
			Do(host, "send Stage OnClickStartScreen");
		return host;
	}

	public static void Do(Host host, params string[] commands)
	{
		foreach (string command in commands)
			host.Execute(command);
	}

	public static GameObject O(string path) { return Host.Find(path); }
	public static bool Active(string path) { return Host.Find(path).active; }
	public static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }
	public static bool Sprite(string path) { return Host.Find(path).GetComponent<UISprite>().enabled; }
	public static float Slider(string path) { return Host.Find(path).GetComponent<UISlider>().sliderValue; }
	public static Rigidbody Body(string path) { return Host.Find(path).GetComponent<Rigidbody>(); }
	public static Car Car(string path) { return Host.Find(path).GetComponent<Car>(); }
}
