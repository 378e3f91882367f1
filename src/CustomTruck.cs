/*
 * Holds the chosen trailer model in a static field for stage scenes to read, and keeps its object
 * across scene loads. It saves the model to PlayerPrefs under "Truck" as the number followed by
 * '/', and a missing key saves model 1.
 */
using UnityEngine;

public class CustomTruck : MonoBehaviour {
	
	public static int trailerModel;
	
	
	
	
	void Awake () {
		DontDestroyOnLoad(this.gameObject);
	}


	void Start () 
	{
		LoadTruck();
	}
	
	void Update () 
	{
	
	}
	
	
	public static void SaveTruck ()
	{		
		
		PlayerPrefs.SetString("Truck", string.Empty);
		
		string strSaved = string.Empty;
		
		strSaved += trailerModel.ToString() + "/";
		
		PlayerPrefs.SetString("Truck", strSaved);
	}
	
	private static void LoadTruck ()
	{
		if(!PlayerPrefs.HasKey("Truck")) {
            ResetData();
        }
		
		
		string strSaved = PlayerPrefs.GetString("Truck");
		// "2/" splits to {"2"}. Any other number of parts leaves trailerModel unchanged.
		string[] strSplit = strSaved.Split(new char[]{'/'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		
		if(strSplit.Length == 1)
		{
			trailerModel = System.Convert.ToInt32(strSplit[0]);
		}
	}
	
	static void ResetData ()
	{
		trailerModel = 1;
		
		SaveTruck();
	}
}
