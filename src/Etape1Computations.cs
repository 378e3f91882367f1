/*
 * Runs a timed inspection stage with four checks, each shown by an indicator sprite that the
 * player clicks. Start arms a chrono that Update accumulates. Each OnClick handler for a check
 * sets its flag, increments Verifs and opens the explanation panel. Closing the panel after the
 * fourth check stops the chrono and calls ComputeRate, which turns the elapsed time into a
 * one-to-three star rate in the shared rates store, unlocks the next stage, saves and fills the
 * results screen. The options screen pauses the chrono and Time.timeScale until Continue rebuilds
 * the in-game UI from the four flags.
 */
using UnityEngine;

public class Etape1Computations : MonoBehaviour {
	public GameObject startScreen;
	public GameObject inGameUI;
	public GameObject resultsScreen;
	public GameObject optionsScreen;

	public GameObject deflecteur,pression,sangles,lubri;
	/// <summary>
	/// The four Ok flags record which checks are done, so ShowInGameUI can restore each indicator
	/// and button after the in-game UI has been reactivated recursively.
	/// </summary>
	private bool deflecteurOk;
	private bool pressionOk;
	private bool sanglesOk;
	private bool lubriOk;

	public GameObject ControlsBtn;
	public GameObject deflecteurBtn;
	public GameObject pressionBtn1,pressionBtn2,pressionBtn3;
	public GameObject sanglesBtn;
	public GameObject lubriBtn;

	public GameObject Explanation;

	/// <summary>
	/// Counts completed checks; OnClickExplanation ends the stage when it reaches nbrVerifs.
	/// </summary>
	private int Verifs;

	/// <summary>
	/// While true, Update adds each frame's delta time to totalChrono. It is cleared while the
	/// options screen is open and once the last check is closed.
	/// </summary>
	private bool startChrono;
	private float totalChrono;

	/// <summary>
	/// Number of checks needed to finish the stage. Start sets it to 4, one for each check handler.
	/// </summary>
	private int nbrVerifs;
	
	/// <summary>
	/// Thresholds in seconds. ComputeRate compares totalChrono against them with strict less-than,
	/// so a time exactly equal to a threshold falls into the lower rate.
	/// </summary>
	public float ThreeStarsTotalChrono;
	public float TwoStarsTotalChrono;

	// Use this for initialization
	void Start () {
		deflecteurOk=false;
		pressionOk=false;
		sanglesOk=false;
		
		Verifs=0;

		nbrVerifs=4;

		totalChrono=0;

		// The chrono starts with the scene, so time spent on the start screen is counted too.
		startChrono=true;
	}
	
	// Update is called once per frame
	void Update () {
		if(startChrono){
			totalChrono+=Time.deltaTime;
		}
	}

	void DisplayExplanation(TextId idTitle, TextId idText){
		// Setting id alone leaves the shown text unchanged, so UpdateLabel is called after each id
		// change to refresh it.
		Explanation.transform.FindChild("Title").GetComponent<UIMultilangLabel>().id = idTitle;
		Explanation.transform.FindChild("Title").GetComponent<UIMultilangLabel>().UpdateLabel();
		Explanation.transform.FindChild("Text").GetComponent<UIMultilangLabel>().id = idText;
		Explanation.transform.FindChild("Text").GetComponent<UIMultilangLabel>().UpdateLabel();
		Explanation.SetActiveRecursively(true);
	}

	void ComputeRate(){
		// Example: with thresholds 60 and 90, a time of 75 s fails the first test and passes the
		// second, giving 2 stars; exactly 60 s also gives 2.
		if(totalChrono<ThreeStarsTotalChrono){
			// currentEtape is used one-based: index currentEtape-1 is this stage's entry and index
			// currentEtape is the next stage's entry.
			rates.ratesList[rates.currentEtape-1].rate = 3;
		} else if(totalChrono<TwoStarsTotalChrono){
			rates.ratesList[rates.currentEtape-1].rate = 2;
		} else {
			rates.ratesList[rates.currentEtape-1].rate = 1;
		}

		// The next stage is unlocked only when its entry in the list is non-null.
		if(rates.ratesList[rates.currentEtape] != null) {
			rates.ratesList[rates.currentEtape].activation=true;
		}
		
		// The rate is written and saved before ShowResultScreen, which reads it back to choose the
		// stars.
		rates.SaveEtapes();
		
		ShowResultScreen();
	}

	void ShowResultScreen(){
		inGameUI.SetActiveRecursively(false);
		resultsScreen.SetActiveRecursively(true);

		GameObject Stars = resultsScreen.transform.FindChild("Stars").gameObject;
		GameObject Results = resultsScreen.transform.FindChild("Results").gameObject;

		// The consumption and speed result lines are hidden; this stage fills only the Time line.
		Results.transform.FindChild("Consu").gameObject.SetActiveRecursively(false);
		Results.transform.FindChild("Speed").gameObject.SetActiveRecursively(false);

		string timeString;
		// Example: totalChrono 75.2537 gives minute 1 and seconds 15.2537, so the label reads
		// 1'15"25.
		int minute = Mathf.FloorToInt(totalChrono/60);
		string second, centiemes;
		float seconds = totalChrono-minute*60;
		// The float is split on '.' to separate whole seconds from the fraction; the text of the
		// float is written with a point whatever the culture.
		string[] secondSplited = seconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
		second = secondSplited[0];
		// A whole number of seconds yields no fraction part, so "0" stands in; otherwise at most
		// two digits are kept, e.g. "15.2537" gives centiemes "25".
		if( secondSplited.Length >=2 ){
			centiemes = secondSplited[1];
			centiemes = centiemes.Substring(0,Mathf.Min(2,centiemes.Length));
		} else {
			centiemes = "0";
		}
				
		timeString = minute.ToString()+"'"+second+"\""+centiemes;
		Results.transform.FindChild("Time").FindChild("Text").GetComponent<UILabel>().text = timeString;

		GameObject Star1 = Stars.transform.FindChild("Star1").gameObject;
		GameObject Star2 = Stars.transform.FindChild("Star2").gameObject;
		GameObject Star3 = Stars.transform.FindChild("Star3").gameObject;

		GameObject Star1Empty = Stars.transform.FindChild("Star1Empty").gameObject;
		GameObject Star2Empty = Stars.transform.FindChild("Star2Empty").gameObject;
		GameObject Star3Empty = Stars.transform.FindChild("Star3Empty").gameObject;

		// Each earned star shows its filled sprite and each missing star its empty sprite. A rate
		// outside 1 to 3 shows all three stars empty.
		switch(rates.ratesList[rates.currentEtape-1].rate){
			case 1:
				Star1.GetComponent<UISprite>().enabled = true;
				Star2.GetComponent<UISprite>().enabled = false;
				Star3.GetComponent<UISprite>().enabled = false;
				
				Star1Empty.GetComponent<UISprite>().enabled = false;
				Star2Empty.GetComponent<UISprite>().enabled = true;
				Star3Empty.GetComponent<UISprite>().enabled = true;
			break;
			case 2:
				Star1.GetComponent<UISprite>().enabled = true;
				Star2.GetComponent<UISprite>().enabled = true;
				Star3.GetComponent<UISprite>().enabled = false;
				
				Star1Empty.GetComponent<UISprite>().enabled = false;
				Star2Empty.GetComponent<UISprite>().enabled = false;
				Star3Empty.GetComponent<UISprite>().enabled = true;
			break;
			case 3:
				Star1.GetComponent<UISprite>().enabled = true;
				Star2.GetComponent<UISprite>().enabled = true;
				Star3.GetComponent<UISprite>().enabled = true;
				
				Star1Empty.GetComponent<UISprite>().enabled = false;
				Star2Empty.GetComponent<UISprite>().enabled = false;
				Star3Empty.GetComponent<UISprite>().enabled = false;
			break;
			default:
				Star1.GetComponent<UISprite>().enabled = false;
				Star2.GetComponent<UISprite>().enabled = false;
				Star3.GetComponent<UISprite>().enabled = false;
				
				Star1Empty.GetComponent<UISprite>().enabled = true;
				Star2Empty.GetComponent<UISprite>().enabled = true;
				Star3Empty.GetComponent<UISprite>().enabled = true;
			break;
		}
	}

	void ShowInGameUI(){
		// SetActiveRecursively(true) turns on every child, including every indicator and every
		// BackgroundRoll, so each check below is reset from its flag. A pending check gets its
		// indicator shown and its button highlight hidden. A done check keeps its highlight and
		// has its indicator hidden.
		inGameUI.SetActiveRecursively(true);
		
		if(!deflecteurOk){
			deflecteurBtn.transform.FindChild("BackgroundRoll").gameObject.active = false;
			deflecteur.transform.FindChild("Sprite_reglage_deflecteur Int").gameObject.active = true;	// Act/Des de l'indication visuelle de réglage
		} else {
			deflecteur.transform.FindChild("Sprite_reglage_deflecteur Int").gameObject.active = false;
		}
		
		if(!pressionOk){
			// The pressure check has three buttons, and all three share one state.
			pressionBtn1.transform.FindChild("BackgroundRoll").gameObject.active = false;
			pressionBtn2.transform.FindChild("BackgroundRoll").gameObject.active = false;
			pressionBtn3.transform.FindChild("BackgroundRoll").gameObject.active = false;
			pression.transform.FindChild("Sprite_reglage_pression Int").gameObject.active = true;
		} else {
			pression.transform.FindChild("Sprite_reglage_pression Int").gameObject.active = false;
		}
		
		if(!sanglesOk){
			sanglesBtn.transform.FindChild("BackgroundRoll").gameObject.active = false;
			sangles.transform.FindChild("Sprite_reglage_sangles Int").gameObject.active = true;	// Act/Des de l'indication visuelle de réglage
		} else {
			sangles.transform.FindChild("Sprite_reglage_sangles Int").gameObject.active = false;
		}
		
		if(!lubriOk){
			lubriBtn.transform.FindChild("BackgroundRoll").gameObject.active = false;
			lubri.transform.FindChild("Sprite_reglage_lubri Int").gameObject.active = true;	// Act/Des de l'indication visuelle de réglage
		} else {
			lubri.transform.FindChild("Sprite_reglage_lubri Int").gameObject.active = false;
		}
	}

	void OnClickStartScreen(){
		startScreen.SetActiveRecursively(false);
		ShowInGameUI();
	}

	void OnClickEndScreen(){
		// Loads the main menu scene by name; the name must match a scene in the build.
		Application.LoadLevel("Menus_Principaux");
	}

	void OnClickTryAgain(){
		// timeScale may still be 0 from the options screen, and Time.timeScale persists across
		// scene loads, so it is restored before reloading.
		Time.timeScale = 1;
		// For example, currentEtape 1 reloads the scene "Etape_1".
		string strLevel = "Etape_" + rates.currentEtape.ToString();
		Application.LoadLevel(strLevel);
	}

	void OnClickDeflecteur(){
		// The indicator's active state gates the click. It is hidden once the check is done, so a
		// second click neither reopens the explanation nor counts twice.
		if(deflecteur.transform.FindChild("Sprite_reglage_deflecteur Int").gameObject.active){
			deflecteurBtn.transform.FindChild("BackgroundRoll").gameObject.active = true;
			deflecteur.transform.FindChild("Sprite_reglage_deflecteur Int").gameObject.active = false;
			DisplayExplanation(TextId.idDeflectorTitle, TextId.idDeflectorText);
			deflecteurOk=true;
			Verifs++;
		}
	}

	void OnClickPression(){
		if(pression.transform.FindChild("Sprite_reglage_pression Int").gameObject.active){
			// All three pressure buttons are highlighted together, matching the shared state
			// ShowInGameUI restores.
			pressionBtn1.transform.FindChild("BackgroundRoll").gameObject.active = true;
			pressionBtn2.transform.FindChild("BackgroundRoll").gameObject.active = true;
			pressionBtn3.transform.FindChild("BackgroundRoll").gameObject.active = true;
			pression.transform.FindChild("Sprite_reglage_pression Int").gameObject.active = false;
			DisplayExplanation(TextId.idPressureTitle, TextId.idPressureText);
			pressionOk=true;
			Verifs++;
		}
	}

	void OnClickSangles(){
		if(sangles.transform.FindChild("Sprite_reglage_sangles Int").gameObject.active){
			sanglesBtn.transform.FindChild("BackgroundRoll").gameObject.active = true;
			sangles.transform.FindChild("Sprite_reglage_sangles Int").gameObject.active = false;
			DisplayExplanation(TextId.idTightnessTitle, TextId.idTightnessText);
			sanglesOk=true;
			Verifs++;
		}
	}

	void OnClickLubri(){
		if(lubri.transform.FindChild("Sprite_reglage_lubri Int").gameObject.active){
			lubriBtn.transform.FindChild("BackgroundRoll").gameObject.active = true;
			lubri.transform.FindChild("Sprite_reglage_lubri Int").gameObject.active = false;
			DisplayExplanation(TextId.idLubriTitle, TextId.idLubriText);
			lubriOk=true;
			Verifs++;
		}
		
	}

	/// <summary>
	/// The stage ends only when the explanation is closed, so the last explanation is still read
	/// before the chrono stops and the results screen shows.
	/// </summary>
	void OnClickExplanation(){
		Explanation.SetActiveRecursively(false);
		
		if(Verifs==nbrVerifs){
			// Stopping the chrono freezes totalChrono at the value that ComputeRate rates and then
			// displays.
			startChrono = false;
			ComputeRate();
		}
	}

	void OnClickOptions(){
		// The chrono flag and timeScale 0 together pause the stage; OnClickContinue undoes both.
		startChrono = false;
		Sound.StopPlaying();
		inGameUI.SetActiveRecursively(false);
		Time.timeScale=0;
		optionsScreen.SetActiveRecursively(true);

		// Exactly one of the two sound backgrounds is active, matching the shared Sound.isON
		// state.
		if(Sound.isON){
			optionsScreen.transform.FindChild("Sound").FindChild("Background").gameObject.active = true;
			optionsScreen.transform.FindChild("Sound").FindChild("BackgroundOff").gameObject.active = false;
		} else{
			optionsScreen.transform.FindChild("Sound").FindChild("Background").gameObject.active = false;
			optionsScreen.transform.FindChild("Sound").FindChild("BackgroundOff").gameObject.active = true;
		}
	}

	void OnClickSound(){
		// Sound.isON is static shared state. It is flipped first, then the backgrounds are
		// refreshed the same way as in OnClickOptions.
		Sound.isON = !Sound.isON;

		if(Sound.isON){
			optionsScreen.transform.FindChild("Sound").FindChild("Background").gameObject.active = true;
			optionsScreen.transform.FindChild("Sound").FindChild("BackgroundOff").gameObject.active = false;
		} else{
			optionsScreen.transform.FindChild("Sound").FindChild("Background").gameObject.active = false;
			optionsScreen.transform.FindChild("Sound").FindChild("BackgroundOff").gameObject.active = true;
		}
	}

	void OnClickContinue(){
		startChrono = true;
		Time.timeScale=1;
		optionsScreen.SetActiveRecursively(false);
		// ShowInGameUI reapplies each indicator from its flag, because reactivating the UI
		// recursively would otherwise show every indicator again.
		ShowInGameUI();
	}
}
