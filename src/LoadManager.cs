using UnityEngine;

/// <summary>
/// Shows the first screen for 2 seconds, then the loading bar for 2 seconds, then the language bar;
/// the main menu loads once a language is set.
/// </summary>
public class LoadManager : MonoBehaviour 
{
	public GameObject loadingBar;
	public GameObject langBar;
	public GameObject seriouscreen;

	bool isChronoStarted;
	float chrono;
	
	// Use this for initialization
	void Start () {
	
		isChronoStarted = true;
		chrono = 0;
	}

	// Update is called once per frame
	void Update () {

		if(isChronoStarted)
		{
			chrono += Time.deltaTime;
			if(chrono >= 2)
			{
				// The first 2 seconds hide the first screen and restart the count for the loading
				// bar.
				if(seriouscreen.active == true)
				{
					seriouscreen.active = false;
					chrono = 0 ;
				}
				else
				{
					loadingBar.SetActiveRecursively(false);
					langBar.SetActiveRecursively(true);
					isChronoStarted = false;
					chrono = 0;
				}
			}
		}

		// OO stands for no language chosen. This check runs every frame, even while the timer is
		// still counting.
		if(Lang.GetCurrentLang()!=LangId.OO)
		{
			langBar.SetActiveRecursively(false);
			Application.LoadLevel ("Menus_Principaux");
		}
	}
}
