/*
 * Runs one driving stage. After the start screen is clicked, each frame updates the speed and
 * remaining distance, and about once per second after the first five seconds it updates fuel
 * burned and average consumption. A failure count above zero for more than two seconds ends the
 * stage as failed. Reaching the route end stops the truck, computes average consumption and speed,
 * and grades one to three stars against the threshold fields. It then stores the best grade in the
 * shared rates list, unlocks the next stage and shows the results screen. Button handlers switch
 * screens, pause through the time scale, toggle sound and load scenes.
 */
using UnityEngine;

public class Computations : MonoBehaviour {
	
	public SoundAmnbiance ambiance;
	
	/// <summary>
	/// When false, ShowInGameUI hides the OptiRoll button every time the in-game UI is shown.
	/// </summary>
	public bool isOptiRollAvailable;
	
	public GameObject TutoScreen;
	public GameObject StartScreen;
	public GameObject ResultsScreen;
	public GameObject InGameUI;
	public GameObject MessageEvent;
	public GameObject OptiRoll;
	public GameObject OptionsScreen;
	public GameObject Smileys;
	
	/// <summary>
	/// Its toggled state picks which fuel model ComputeAndCheckFuelConsumption uses; it is read
	/// from OptiRoll in Start.
	/// </summary>
	private UIButtonColor optiRollButton;
	
	public Rigidbody truckRB;
	private Transform truckTR;
	private float velocity;
	public GameObject uiVelocity;
	
	public Transform parcoursEnd;
	/// <summary>
	/// Distance in km along z from the truck to parcoursEnd, rounded to a whole meter before
	/// dividing by 1000.
	/// </summary>
	private float remainingKm;
	public GameObject uiRemainingKm;
	
	private float consumptionMoy;
	public GameObject uiConsumptionMoy;
	
	/// <summary>
	/// Fuel in the same units as truckTankMAX; starts full and only goes down. It is not clamped at
	/// zero.
	/// </summary>
	private float truckTank;
	private float truckTankMAX = 10;
	/// <summary>
	/// Value of totalChrono at the last fuel step, used to space fuel steps about one second apart.
	/// </summary>
	private float lastFuelComputation;
	private float fuelConsumption;
	public GameObject uiFuel;
	
	/// <summary>
	/// Gates all per-frame work: true from the start click until arrival, and false while the
	/// options screen is open.
	/// </summary>
	private bool startChrono = false;
	private float totalChrono = 0;
	private float globalConsumptionMoy;
	private float globalDistanceKm;
	private float globalSpeedMoy;
	
	/// <summary>
	/// Only tested against zero here; any positive value starts the failure countdown in
	/// CheckFailures.
	/// </summary>
	public float nbFailure = 0;
	
	/// <summary>
	/// For three stars, both the time and the consumption must be strictly below their three-star
	/// value; the two-star pair is tested the same way.
	/// </summary>
	public float ThreeStarsTotalChrono;
	public float TwoStarsTotalChrono;
	public float ThreeStarsGlobalConsumptionMoy;
	public float TwoStarsGlobalConsumptionMoy;
	public float ThreeStarsTotalFailure;
	public float TwoStarsTotalFailure;
	
	public GameObject slider;
	private float failChrono;
	
	/// <summary>
	/// Matched against "feu", "stop", "speed" and "crash"; any other value shows no failure icon.
	/// </summary>
	public string sFailedIssue;
	/// <summary>
	/// Keeps the results screen from being built a second time once either the failure path or the
	/// rating path has shown it.
	/// </summary>
	private bool resultShawn = false;
	
	private bool startOptiChrono = false;
	private float optiChrono;
	private int currentRate;
	
	void Start ()
	{
		startChrono = false;
		totalChrono = 0;
		
		truckTankMAX = 10;
		truckTank = truckTankMAX;
		
		nbFailure = 0;
		failChrono = 0;
		
		optiRollButton = OptiRoll.GetComponent<UIButtonColor>();
		truckTR = truckRB.gameObject.transform;
		// Fixed at start and later used as a divisor. Example: end z 2500.4 and truck z 12 give
		// Round(2488.4) = 2488, so 2.488 km.
		globalDistanceKm = (Mathf.Round(parcoursEnd.position.z - truckRB.position.z))/1000;
		
		// Any model other than 1 or 2 leaves both trailer sprites as they are in the scene.
		if(CustomTruck.trailerModel == 1)
		{
			GameObject.Find("remorque_boite").transform.FindChild("remorque_main").FindChild("SpriteRemorqueFrigo").gameObject.active = false;
			GameObject.Find("remorque_boite").transform.FindChild("remorque_main").FindChild("SpriteRemorqueNorm").gameObject.active = true;
		}
		else if(CustomTruck.trailerModel == 2)
		{
			GameObject.Find("remorque_boite").transform.FindChild("remorque_main").FindChild("SpriteRemorqueFrigo").gameObject.active = true;
			GameObject.Find("remorque_boite").transform.FindChild("remorque_main").FindChild("SpriteRemorqueNorm").gameObject.active = false;
		}
		
		Smileys.transform.FindChild("SmileyRouge").gameObject.GetComponent<UISprite>().enabled = false;
		
		Sound.StartPlaying();
	}
	
	void Update ()
	{
		if(startChrono)
		{
			CheckFailures();
			
			totalChrono += Time.deltaTime;
			
			ComputeSpeed();
			ComputeAndCheckRemainingKm();
			
			// Example: after 5 s, a step runs in the first frame where the time exceeds the last
			// step by more than 1 s, so steps come slightly over a second apart. The step still
			// runs in the frame where arrival has just cleared startChrono.
			if(totalChrono > 5 && totalChrono > lastFuelComputation + 1)
			{
				ComputeAndCheckFuelConsumption();
				ComputeConsumptionMoy();
			}
		}
    }
	
	private void CheckFailures()
	{
		if(nbFailure > 0)
		{
			// failChrono and nbFailure are not reset here, so failure time adds up across separate
			// failures. Once it passes 2 s, the log runs every frame, but the screen is shown only
			// once.
			failChrono += Time.deltaTime;
			if(failChrono > 2)
			{
				Debug.Log("Big Fail !!");
				if(!resultShawn)
				{
					ShowResultScreen(true);
				}
			}
		}
	}
	
	private void ComputeSpeed()
	{
		// Forward speed in m/s times 3.6 gives km/h; the int cast truncates, so 13.9 m/s gives
		// 50.04 and then 50. Moving backwards shows "0".
		velocity = (int)(truckRB.velocity.z * 3.6);
		
		if(velocity < 0)
		{
			uiVelocity.GetComponent<UILabel>().text = "0";
		}
		else
		{
			uiVelocity.GetComponent<UILabel>().text = velocity.ToString();
		}
	}
	
	private void ComputeAndCheckFuelConsumption()
	{
		if(!optiRollButton.isToggled)
		{
			// Maps the slider from 0..1 to -1..1 and clamps the lower half to zero. For example,
			// 0.75 gives 0.5, which burns 0.0065 per step, and a full slider burns 0.013.
			float sliderValue = slider.GetComponent<UISlider>().sliderValue * 2f - 1f;
			if(sliderValue < 0)
				sliderValue = 0;
			
			fuelConsumption = sliderValue * 0.013f;
		}
		else
		{
			// Euler x is reported in 0..360, so a nose-up pitch of 1 to 20 degrees appears as
			// 340..359. Angles above 10 up to 340 burn nothing; the rest, including level
			// and less than one degree nose-up, burns 0.00325.
			if(truckTR.rotation.eulerAngles.x < 359 && truckTR.rotation.eulerAngles.x > 340)
			{
				// Nose-up pitch burns the most in this mode.
				fuelConsumption = 0.0091f;
			}
			else if(truckTR.rotation.eulerAngles.x > 10 && truckTR.rotation.eulerAngles.x <= 340)
			{
				fuelConsumption = 0;
			}
			else
			{
				fuelConsumption = 0.00325f;
			}
		}
		
		// Without OptiRoll, this threshold is reached above a slider value of about 0.788, because
		// (0.0075 / 0.013 + 1) / 2 ≈ 0.788. With OptiRoll, it is reached only on the nose-up
		// branch.
		if(fuelConsumption > 0.0075f)
		{
			Smileys.transform.FindChild("SmileyRouge").gameObject.GetComponent<UISprite>().enabled = true;
		}
		else
		{
			Smileys.transform.FindChild("SmileyRouge").gameObject.GetComponent<UISprite>().enabled = false;
		}
		
		truckTank -= fuelConsumption;
		uiFuel.GetComponent<UISlider>().sliderValue = truckTank/truckTankMAX;
		
		lastFuelComputation = totalChrono;
	}
	
	private void ComputeConsumptionMoy()
	{
		// Fuel used per km travelled times 100, rounded. Example: 0.5 used over 2 km gives 25. It
		// shows 0 before any distance is covered.
		if(globalDistanceKm - remainingKm != 0)
		{
		consumptionMoy = Mathf.Round((truckTankMAX - truckTank)/(globalDistanceKm - remainingKm) * 100);
		}
		else
		{
			consumptionMoy = 0;
		}
		uiConsumptionMoy.GetComponent<UILabel>().text = consumptionMoy.ToString();
	}
	
	private void ComputeAndCheckRemainingKm()
	{
		remainingKm = (Mathf.Round(parcoursEnd.position.z - truckRB.position.z))/1000;
		
		// A distance under half a meter rounds to zero, so arrival also triggers just short of the
		// end. Clearing startChrono makes this branch and ComputeRate run once.
		if(remainingKm <= 0)
		{
			startChrono = false;
			
			uiRemainingKm.GetComponent<UILabel>().text = "0";
			
			// Kinematic mode stops the physics from moving the truck any further.
			truckRB.isKinematic = true;
			
			// Example: 1.5 fuel over 2.488 km gives about 60.29. Driving 2.488 km in 180 s gives
			// 2.488 / 0.05 = 49.76 km/h.
			globalConsumptionMoy = (truckTankMAX - truckTank)/globalDistanceKm * 100;
			globalSpeedMoy = globalDistanceKm / (totalChrono/3600);
			
			ComputeRate();
		}
		else
		{
			uiRemainingKm.GetComponent<UILabel>().text = remainingKm.ToString();
		}
	}
	
	private void ComputeRate()
	{
		if(totalChrono < ThreeStarsTotalChrono && globalConsumptionMoy < ThreeStarsGlobalConsumptionMoy)
		{
			currentRate = 3;
			// Stage numbers start at 1, so the current stage is stored at currentEtape - 1. The
			// stored rate only ever goes up, so replaying never lowers the best grade.
			if(rates.ratesList[rates.currentEtape-1].rate < 3)
				rates.ratesList[rates.currentEtape-1].rate = 3;
		}
		else if(totalChrono < TwoStarsTotalChrono && globalConsumptionMoy < TwoStarsGlobalConsumptionMoy)
		{
			currentRate = 2;
			if(rates.ratesList[rates.currentEtape-1].rate < 2)
				rates.ratesList[rates.currentEtape-1].rate = 2;
		}
		else
		{
			currentRate = 1;
			if(rates.ratesList[rates.currentEtape-1].rate < 1)
				rates.ratesList[rates.currentEtape-1].rate = 1;
		}
		
		// Unless this is the last stage, the next stage's entry is activated.
		if(rates.ratesList.Count != rates.currentEtape)
		{
			rates.ratesList[rates.currentEtape].activation = true;
		}
		
		rates.SaveEtapes();
		
		// If the failure screen is already up, the rating is still saved but not shown.
		if(!resultShawn)
		{
			ShowResultScreen(false);
		}
	}
	
	private void ShowResultScreen(bool isFailed)
	{
		resultShawn = true;
		
		truckTR.gameObject.SetActiveRecursively(false);
		
		Sound.StopPlaying();
		
		InGameUI.SetActiveRecursively(false);
		ResultsScreen.SetActiveRecursively(true);
		
		GameObject goodBackground = ResultsScreen.transform.FindChild("Background").gameObject;
		GameObject failedBackground = ResultsScreen.transform.FindChild("BackgroundFail").gameObject;
		GameObject failedIssueBackground = ResultsScreen.transform.FindChild("FailureBackground").gameObject;
		GameObject stars = ResultsScreen.transform.FindChild("Stars").gameObject;
		GameObject results = ResultsScreen.transform.FindChild("Results").gameObject;
		GameObject labelFailed = ResultsScreen.transform.FindChild("LabelFailed").gameObject;
		GameObject crash = ResultsScreen.transform.FindChild("FailureCrash").gameObject;
		GameObject feu = ResultsScreen.transform.FindChild("FailureFeu").gameObject;
		GameObject speed = ResultsScreen.transform.FindChild("FailureSpeed").gameObject;
		GameObject stop = ResultsScreen.transform.FindChild("FailureStop").gameObject;
		
		// All four failure icons are hidden first, so at most one is visible afterwards.
		crash.SetActiveRecursively(false);
		feu.SetActiveRecursively(false);
		speed.SetActiveRecursively(false);
		stop.SetActiveRecursively(false);
		
		if(isFailed)
		{
			goodBackground.SetActiveRecursively(false);
			failedBackground.SetActiveRecursively(true);
			failedIssueBackground.SetActiveRecursively(true);
			
			results.SetActiveRecursively(false);
			stars.SetActiveRecursively(false);
			
			labelFailed.active = true;
			
			switch(sFailedIssue)
			{
			case "feu":
				feu.SetActiveRecursively(true);
				break;
			case "stop":
				stop.SetActiveRecursively(true);
				break;
			case "speed":
				speed.SetActiveRecursively(true);
				break;
			case "crash":
				crash.SetActiveRecursively(true);
				break;
			}
		}
		else
		{
			goodBackground.SetActiveRecursively(true);
			failedBackground.SetActiveRecursively(false);
			failedIssueBackground.SetActiveRecursively(false);
			
			labelFailed.active = false;
		
			// Printed with a point whatever the culture, then cut, not rounded, to two decimals
			// when there are more than three. "60.2893" becomes "60,2893" and then "60,28 L/100",
			// while "60.125" stays as "60,125".
			string strConsuMoy = globalConsumptionMoy.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if(strConsuMoy.Contains(".") && strConsuMoy.Substring(strConsuMoy.LastIndexOf('.')).Length > 4)
			{
				strConsuMoy = strConsuMoy.Remove(strConsuMoy.LastIndexOf('.')+3);
			}
			strConsuMoy = strConsuMoy.Replace('.',',') + " L/100";
			results.transform.FindChild("Consu").FindChild("Text").GetComponent<UILabel>().text = strConsuMoy;
			
			strConsuMoy = ThreeStarsGlobalConsumptionMoy.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if(strConsuMoy.Contains(".") && strConsuMoy.Substring(strConsuMoy.LastIndexOf('.')).Length > 4)
			{
				strConsuMoy = strConsuMoy.Remove(strConsuMoy.LastIndexOf('.')+3);
			}
			strConsuMoy = strConsuMoy.Replace('.',',') + " L/100";
			results.transform.FindChild("Consu").FindChild("Goal").FindChild("Text").GetComponent<UILabel>().text = strConsuMoy;
		
			string strSpeed = globalSpeedMoy.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if(strSpeed.Contains(".") && strSpeed.Substring(strSpeed.LastIndexOf('.')).Length > 4)
			{
				strSpeed = strSpeed.Remove(strSpeed.LastIndexOf('.')+3);
			}
			strSpeed = strSpeed.Replace('.',',') + " km/h";
			results.transform.FindChild("Speed").FindChild("Text").GetComponent<UILabel>().text = strSpeed;
			
			// The goal speed is the route length driven in the three-star time.
			string strSpeedGoal = (globalDistanceKm / (ThreeStarsTotalChrono/3600)).ToString(System.Globalization.CultureInfo.InvariantCulture);
			if(strSpeedGoal.Contains(".") && strSpeedGoal.Substring(strSpeedGoal.LastIndexOf('.')).Length > 4)
			{
				strSpeedGoal = strSpeedGoal.Remove(strSpeedGoal.LastIndexOf('.')+3);
			}
			strSpeedGoal = strSpeedGoal.Replace('.',',') + " km/h";
			results.transform.FindChild("Speed").FindChild("Goal").FindChild("Text").GetComponent<UILabel>().text = strSpeedGoal;
			int minutes = 0;
			float seconds = 0;
			
			string strTime = "";
			
			// Example: 125.5 s gives minutes 2 and seconds 5.5, shown as 2'5"5. The split on '.'
			// reads the text written with a point whatever the culture.
			if(ThreeStarsTotalChrono > 60)
			{
				minutes = Mathf.FloorToInt(ThreeStarsTotalChrono/60);
			}		
			seconds = ThreeStarsTotalChrono - (minutes * 60);
			
			string[] variablesSplit = seconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
			string strSeconds = variablesSplit[0];
			string strCentiemes;
			// A whole number of seconds prints with no point, so "0" stands in for the fraction.
			// The fraction is cut to two digits, and "5.5" keeps the single digit "5".
			if(variablesSplit.Length >= 2)
			{
				strCentiemes = variablesSplit[1];
				if(strCentiemes.Length > 2)
					strCentiemes = strCentiemes.Substring(0,2);
			}
			else
			{
				strCentiemes = "0";
			}
			strTime = minutes.ToString() + "'" + strSeconds + "\"" + strCentiemes;
			results.transform.FindChild("Time").FindChild("Goal").FindChild("Text").GetComponent<UILabel>().text = strTime;
			
			minutes = 0;
			seconds = 0;
			
			strTime = "";
			
			// Only times over 60 s split into minutes, so exactly 60 s shows as 0'60"0.
			if(totalChrono > 60)
			{
				minutes = Mathf.FloorToInt(totalChrono/60);
			}		
			seconds = totalChrono - (minutes * 60);
			
			variablesSplit = seconds.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
			strSeconds = variablesSplit[0];
			
			if(variablesSplit.Length >= 2)
			{
				strCentiemes = variablesSplit[1];
				if(strCentiemes.Length > 2)
					strCentiemes = strCentiemes.Substring(0,2);
			}
			else
			{
				strCentiemes = "0";
			}
			
			strTime = minutes.ToString() + "'" + strSeconds + "\"" + strCentiemes;
			results.transform.FindChild("Time").FindChild("Text").GetComponent<UILabel>().text = strTime;
		
			GameObject star1 = stars.transform.FindChild("Star1").gameObject;
			GameObject star2 = stars.transform.FindChild("Star2").gameObject;
			GameObject star3 = stars.transform.FindChild("Star3").gameObject;
			GameObject star1Empty = stars.transform.FindChild("Star1Empty").gameObject;
			GameObject star2Empty = stars.transform.FindChild("Star2Empty").gameObject;
			GameObject star3Empty = stars.transform.FindChild("Star3Empty").gameObject;
			
			// The rate picks filled or empty sprites for each star; any value outside 1 to 3 shows
			// three empty stars.
			switch(currentRate)
			{
			case 1:
				star1.GetComponent<UISprite>().enabled = true;
				star2.GetComponent<UISprite>().enabled = false;
				star3.GetComponent<UISprite>().enabled = false;
				star1Empty.GetComponent<UISprite>().enabled = false;
				star2Empty.GetComponent<UISprite>().enabled = true;
				star3Empty.GetComponent<UISprite>().enabled = true;
				break;
			case 2:
				star1.GetComponent<UISprite>().enabled = true;
				star2.GetComponent<UISprite>().enabled = true;
				star3.GetComponent<UISprite>().enabled = false;
				star1Empty.GetComponent<UISprite>().enabled = false;
				star2Empty.GetComponent<UISprite>().enabled = false;
				star3Empty.GetComponent<UISprite>().enabled = true;
				break;
			case 3:
				star1.GetComponent<UISprite>().enabled = true;
				star2.GetComponent<UISprite>().enabled = true;
				star3.GetComponent<UISprite>().enabled = true;
				star1Empty.GetComponent<UISprite>().enabled = false;
				star2Empty.GetComponent<UISprite>().enabled = false;
				star3Empty.GetComponent<UISprite>().enabled = false;
				break;
			default:
				star1.GetComponent<UISprite>().enabled = false;
				star2.GetComponent<UISprite>().enabled = false;
				star3.GetComponent<UISprite>().enabled = false;
				star1Empty.GetComponent<UISprite>().enabled = true;
				star2Empty.GetComponent<UISprite>().enabled = true;
				star3Empty.GetComponent<UISprite>().enabled = true;
				break;
			}
		}
	}
	
	void ShowInGameUI()
	{
		StartScreen.SetActiveRecursively(false);
		InGameUI.SetActiveRecursively(true);
		
		// Deactivating recursively and then reactivating only the root leaves MessageEvent active
		// with all its children hidden.
		MessageEvent.SetActiveRecursively(false);
		MessageEvent.active = true;
		
		OptionsScreen.SetActiveRecursively(false);
		
		if(!isOptiRollAvailable)
		{
			OptiRoll.SetActiveRecursively(false);
		}
	}
	
	void ManageTruckSound(bool isOn)
	{
		// Mutes or unmutes every AudioSource in the truck's hierarchy, children included.
		AudioSource[] truckAS = truckRB.gameObject.GetComponentsInChildren<AudioSource>();
		
		if(isOn)
		{
			foreach(AudioSource audioS in truckAS)
			{
				audioS.mute = false;
			}
		}
		else
		{
			foreach(AudioSource audioS in truckAS)
			{			
				audioS.mute = true;
			}
		}
	}
	
	void OnClickStartScreen()
	{
		ShowInGameUI();
		
		startChrono = true;
        // GameObject.Find returns only active objects, so this affects a jam that is already
        // active and turns its children on as well.
        GameObject trafficJam = GameObject.Find("TrafficJam");
        if(trafficJam != null)
        {
            trafficJam.SetActiveRecursively(true);
            Debug.Log("Find Jam");
        }
	}
	
	void OnClickEndScreen()
	{
		// Restores normal time, which the options pause sets to zero, before leaving for the main
		// menu scene.
		Time.timeScale = 1;
		Sound.StopPlaying();
		
		Application.LoadLevel("Menus_Principaux");
	}
	
	void OnClickTryAgain()
	{
		Time.timeScale = 1;
		
		// Reloads the current stage's scene. For example, stage 3 loads "Etape_3".
		string level = "Etape_" + (rates.currentEtape);
		Application.LoadLevel(level);
	}
	
	void OnClickOptions()
	{
		// Pausing stops the stage timer, all sound and, through a time scale of 0, the physics and
		// Time.deltaTime.
		startChrono = false;
		
		Sound.StopPlaying();
		ManageTruckSound(false);
		InGameUI.SetActiveRecursively(false);
		Time.timeScale = 0;
		
		OptionsScreen.SetActiveRecursively(true);
		
		if (Sound.isON)
		{	
			OptionsScreen.transform.FindChild("Sound").FindChild("Background").gameObject.active = true;
			OptionsScreen.transform.FindChild("Sound").FindChild("BackgroundOff").gameObject.active = false;
		}
		else
		{		
			OptionsScreen.transform.FindChild("Sound").FindChild("Background").gameObject.active = false;
			OptionsScreen.transform.FindChild("Sound").FindChild("BackgroundOff").gameObject.active = true;
		}
	}
	
	void OnClickSound()
	{
		// Flips the shared sound flag and updates only the option icon; playback resumes through
		// OnClickContinue.
		Sound.isON = !Sound.isON;
		if (Sound.isON)
		{	
			OptionsScreen.transform.FindChild("Sound").FindChild("Background").gameObject.active = true;
			OptionsScreen.transform.FindChild("Sound").FindChild("BackgroundOff").gameObject.active = false;
		}
		else
		{		
			OptionsScreen.transform.FindChild("Sound").FindChild("Background").gameObject.active = false;
			OptionsScreen.transform.FindChild("Sound").FindChild("BackgroundOff").gameObject.active = true;
		}
	}
	
	void OnClickContinue()
	{
		// Reverses OnClickOptions. ShowInGameUI also hides the options screen again and reapplies
		// the OptiRoll availability.
		startChrono = true;

		Sound.StartPlaying();
		ManageTruckSound(true);
		Time.timeScale = 1;
		OptionsScreen.SetActiveRecursively(false);
		ShowInGameUI();
		// Sends OnHover with false to the OptiRoll button's object.
		optiRollButton.SendMessage("OnHover", false);
	}
	
	void OnClickTutoScreen()
	{
		TutoScreen.SetActiveRecursively(false);
		StartScreen.SetActiveRecursively(true);
	}
}
