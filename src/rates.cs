using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One stage's entry: the best stars earned and whether the stage is unlocked.
/// </summary>
public class Etape {
	public int rate;
	public bool activation;
}

public class rates : MonoBehaviour {
	
	public static List<Etape> ratesList;
	
	/// <summary>
	/// The stage being played, counted from 1.
	/// </summary>
	public static int currentEtape = 1;
	
	void Awake () {
		// Persists across scene loads, so the list read at start is the one the stages rate.
		DontDestroyOnLoad(this.gameObject);
	}

	void Start () 
	{
		LoadEtapes();
	}
	
	public static void SaveEtapes ()
	{
		// Format is rate and activation per stage, each followed by "/", for example "3:1/0:1/0:0/".
		string strSaved = string.Empty;
		
		foreach(Etape etape in ratesList)
		{
			strSaved += etape.rate.ToString() + ":" + (etape.activation ? "1" : "0") + "/";
		}
		
		PlayerPrefs.SetString("Etapes", strSaved);
	}
	
	private static void LoadEtapes ()
	{
		if(!PlayerPrefs.HasKey("Etapes")) {
			ResetData();
		}
		
		string strSaved = PlayerPrefs.GetString("Etapes");
		string[] strSplit = strSaved.Split(new char[]{'/'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		ratesList = new List<Etape>();
		foreach(string strEtape in strSplit)
		{
			string[] strValues = strEtape.Split(':');
			Etape etape = new Etape();
			etape.rate = System.Convert.ToInt32(strValues[0]);
			etape.activation = strValues[1] == "1";
			ratesList.Add(etape);
		}
	}
	
	static void ResetData ()
	{
		// One entry per stage (idRoad1 to idRoad10), only the first unlocked.
		ratesList = new List<Etape>();
		for(int i = 0; i < 10; i++)
		{
			Etape etape = new Etape();
			etape.activation = (i == 0);
			ratesList.Add(etape);
		}
		
		SaveEtapes();
	}
}
