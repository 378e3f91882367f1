/*
 * Shows driving alerts and point messages on a HUD. Start looks up the HUD's child objects by name
 * and keeps them in static fields, so other code can call the static DisplayEvent and
 * DisplayEventBig without an instance, but only after Start has run. DisplayEvent handles success
 * and failure flashes and point messages, which EventChrono hides after two seconds, plus the
 * small danger alert and the speed-limit alert. DisplayEventBig handles the large traffic-light,
 * stop and traffic alerts, each with a progress bar driven by EventProgressBar. The small and
 * speed alerts are positioned from which other groups are visible, both when shown and every frame
 * while visible.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {
	/// <summary>
	/// These fields are static so the static display methods can reach them. They stay null until
	/// Start runs, so an earlier call fails with a NullReferenceException.
	/// </summary>
	private static GameObject AlertesLittle = null;
	private static GameObject AlertesBig=null;
	private static GameObject AlertesVit=null;
	private static GameObject FondAlertes=null;
	private static GameObject FondAlertesVit = null;
	private static GameObject LongFondAlertes = null;
	private static GameObject AlerteDanger=null;
	private static GameObject AlerteFeuRouge=null;
	private static GameObject AlerteFeuVert=null;
	private static GameObject AlerteFeuOrange=null;
	private static GameObject AlerteStop=null;
	private static GameObject AlerteTraffic=null;
	private static GameObject AlerteVitesse=null;
	private static GameObject AlerteVitesseLabel=null;
	private static GameObject AlerteProgressBar=null;
	private static GameObject BadGoodPoints=null;
	private static GameObject CrashFailure=null;
	private static GameObject FeuFailure=null;
	private static GameObject FeuSuccess=null;
	private static GameObject SpeedFailure=null;
	private static GameObject StopFailure=null;
	private static GameObject StopSuccess=null;
	private static GameObject FailureEvent=null;
	private static GameObject SucessEvent=null;
	/// <summary>
	/// Set when a light alert rebuilds an already visible big group, and cleared by the stop and
	/// traffic alerts. While it is set, a further light alert only swaps the light icon and leaves
	/// the progress bar running.
	/// </summary>
	private static bool alertBigFeu;

	/// <summary>
	/// Whatever Target holds when a big alert is rebuilt is handed to that group's
	/// EventProgressBar.
	/// </summary>
	public static Transform Target;

	// Use this for initialization
	void Start () {
		// These paths must match the HUD hierarchy. FindChild returns null for a missing child, so
		// the .gameObject access on that line throws.
		AlertesLittle = transform.FindChild("AlertesLittle").gameObject;
		AlertesBig = transform.FindChild("AlertesBig").gameObject;
		AlertesVit= transform.FindChild("AlertesVit").gameObject;
		FondAlertes = AlertesLittle.transform.FindChild("FondAlertes").gameObject;
		FondAlertesVit = AlertesVit.transform.FindChild("FondAlertesVit").gameObject;
		LongFondAlertes = AlertesBig.transform.FindChild("LongFondAlertes").gameObject;
		AlerteDanger = AlertesLittle.transform.FindChild("AlerteDanger").gameObject;
		AlerteFeuRouge = AlertesBig.transform.FindChild("AlerteFeuRouge").gameObject;
		AlerteFeuVert = AlertesBig.transform.FindChild("AlerteFeuVert").gameObject;
		AlerteFeuOrange = AlertesBig.transform.FindChild("AlerteFeuOrange").gameObject;
		AlerteTraffic = AlertesBig.transform.FindChild("AlerteTraffic").gameObject;
		AlerteStop = AlertesBig.transform.FindChild("AlerteStop").gameObject;
		AlerteVitesse = AlertesVit.transform.FindChild("AlerteVitesse").gameObject;
		AlerteVitesseLabel = AlertesVit.transform.FindChild("AlerteVitesseLabel").gameObject;
		AlerteProgressBar = AlertesBig.transform.FindChild("AlerteProgressBar").gameObject;
		BadGoodPoints = transform.FindChild("BadGoodPoints").gameObject;
		CrashFailure = BadGoodPoints.transform.FindChild("CrashFailure").gameObject;
		FeuFailure = BadGoodPoints.transform.FindChild("FeuFailure").gameObject;
		FeuSuccess = BadGoodPoints.transform.FindChild("FeuSuccess").gameObject;
		SpeedFailure = BadGoodPoints.transform.FindChild("SpeedFailure").gameObject;
		StopFailure = BadGoodPoints.transform.FindChild("StopFailure").gameObject;
		StopSuccess = BadGoodPoints.transform.FindChild("StopSuccess").gameObject;
		FailureEvent = transform.FindChild("FailureEvent").gameObject;
		SucessEvent = transform.FindChild("SucessEvent").gameObject;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// The offsets are rechecked each frame so a visible alert moves when the big group appears
		// or disappears.
		if(AlertesVit.active==true)
		{
			AjustAlertVitY(AlerteVitesse, AlerteVitesseLabel);
		}
		if(AlertesLittle.active==true)
		{
			AjustLittleAlertY(AlerteDanger);
		}
	}

	public static void DisplayEvent(EventMessage em){

		switch(em)
		{
		case EventMessage.Failure :
			FailureEvent.SetActiveRecursively (true);
			// EventChrono disables itself when it hides its object, so it is enabled again here.
			// Enabling it runs OnEnable, which zeroes its two-second timer.
			FailureEvent.GetComponent<EventChrono>().enabled = true;
			break;
		
		case EventMessage.Success :
			SucessEvent.SetActiveRecursively (true);
			SucessEvent.GetComponent<EventChrono>().enabled = true;
			break;
		// Reactivating the group restarts its EventChrono's two-second display.
		case EventMessage.CrashFailure :
			// Turning the whole group off first clears any previous message. The parent alone is
			// then turned back on, so only the one message activated below is shown.
			BadGoodPoints.SetActiveRecursively(false);
			BadGoodPoints.active=true;
			BadGoodPoints.GetComponent<EventChrono>().enabled = true;
			CrashFailure.SetActiveRecursively (true);
			break;

		case EventMessage.FeuFailure :
			BadGoodPoints.SetActiveRecursively(false);
			BadGoodPoints.active=true;
			BadGoodPoints.GetComponent<EventChrono>().enabled = true;
			FeuFailure.SetActiveRecursively (true);
			break;

		case EventMessage.FeuSuccess :
			BadGoodPoints.SetActiveRecursively(false);
			BadGoodPoints.active=true;
			BadGoodPoints.GetComponent<EventChrono>().enabled = true;
			FeuSuccess.SetActiveRecursively (true);
			break;

		case EventMessage.SpeedFailure :
			BadGoodPoints.SetActiveRecursively(false);
			BadGoodPoints.active=true;
			BadGoodPoints.GetComponent<EventChrono>().enabled = true;
			SpeedFailure.SetActiveRecursively (true);
			break;

		case EventMessage.StopFailure :
			BadGoodPoints.SetActiveRecursively(false);
			BadGoodPoints.active=true;
			BadGoodPoints.GetComponent<EventChrono>().enabled = true;
			StopFailure.SetActiveRecursively (true);
			break;

		case EventMessage.StopSuccess :
			BadGoodPoints.SetActiveRecursively(false);
			BadGoodPoints.active=true;
			BadGoodPoints.GetComponent<EventChrono>().enabled = true;
			StopSuccess.SetActiveRecursively (true);
			break;

		case EventMessage.AlerteDanger :
			// A danger alert that is already showing is left alone, so its timer is not restarted.
			if(AlerteDanger.active==false){
				AlertesLittle.SetActiveRecursively(false);
				// The offsets are set before the group is shown, so the alert is already in place
				// on its first visible frame.
				AjustLittleAlertY(AlerteDanger);
				AlertesLittle.active=true;
				FondAlertes.active=true;
				AlerteDanger.active=true;
				AlertesLittle.GetComponent<EventChrono>().enabled=true;
				break;
			}
				break;
		case EventMessage.AlerteVitesse30 :
			// No timer is enabled for this group here. Each call rebuilds the group and writes the
			// limit into the label, replacing what was shown. For example, AlerteVitesse50 sets
			// "50".
			AlertesVit.SetActiveRecursively(false);
			AjustAlertVitY(AlerteVitesse,AlerteVitesseLabel);
			AlertesVit.active=true;
			FondAlertesVit.active=true;
			AlerteVitesse.active=true;
			AlerteVitesseLabel.GetComponent<UILabel>().text = "30";
			AlerteVitesseLabel.active=true;
			break;
		case EventMessage.AlerteVitesse50 :
			AlertesVit.SetActiveRecursively(false);
			AjustAlertVitY(AlerteVitesse,AlerteVitesseLabel);
			AlertesVit.active=true;
			FondAlertesVit.active=true;
			AlerteVitesse.active=true;
			AlerteVitesseLabel.GetComponent<UILabel>().text = "50";
			AlerteVitesseLabel.active=true;
			break;
		case EventMessage.AlerteVitesse70 :
			AlertesVit.SetActiveRecursively(false);
			AjustAlertVitY(AlerteVitesse,AlerteVitesseLabel);
			AlertesVit.active=true;
			FondAlertesVit.active=true;
			AlerteVitesse.active=true;
			AlerteVitesseLabel.GetComponent<UILabel>().text = "70";
			AlerteVitesseLabel.active=true;
			break;
		case EventMessage.AlerteVitesse90 :
			AlertesVit.SetActiveRecursively(false);
			AjustAlertVitY(AlerteVitesse,AlerteVitesseLabel);
			AlertesVit.active=true;
			FondAlertesVit.active=true;
			AlerteVitesse.active=true;
			AlerteVitesseLabel.GetComponent<UILabel>().text = "90";
			AlerteVitesseLabel.active=true;
			break;

		}
	}

	public static void DisplayEventBig(EventMessage em){
		switch(em)
		{
		case EventMessage.AlerteFeuRouge :
			// Three paths. If the big group is visible and alertBigFeu is clear, the group is
			// rebuilt with a fresh bar and the flag is set. If the flag is already set, only the
			// light icon is swapped. If the group is hidden, it is rebuilt and the flag is left as
			// it was.
			if(AlertesBig.active==true){
				if(alertBigFeu==false){
					Debug.Log("feu");
					alertBigFeu=true;
					AlertesBig.GetComponent<EventProgressBar>().Target = Target;
					AlertesBig.SetActiveRecursively(false);
					AlertesBig.active=true;
					LongFondAlertes.active=true;
					AlerteFeuRouge.active=true;
					AlerteProgressBar.SetActiveRecursively(true);
					// The slider starts full at 1, and enabling EventProgressBar hands it the bar
					// from this point on.
					AlerteProgressBar.GetComponent<UISlider>().sliderValue=1;
					AlertesBig.GetComponent<EventProgressBar>().enabled = true;
				}else{
					// The bar keeps its current value; the other two light icons are hidden so
					// only red shows.
					AlerteFeuOrange.active=false;
					AlerteFeuVert.active=false;
					AlerteFeuRouge.active=true;
				}
			}else{
				AlertesBig.GetComponent<EventProgressBar>().Target = Target;
				AlertesBig.SetActiveRecursively(false);
				AlertesBig.active=true;
				LongFondAlertes.active=true;
				AlerteFeuRouge.active=true;
				AlerteProgressBar.SetActiveRecursively(true);
				AlerteProgressBar.GetComponent<UISlider>().sliderValue=1;
				AlertesBig.GetComponent<EventProgressBar>().enabled = true;
			}
			break;

		case EventMessage.AlerteFeuVert :
			if(AlertesBig.active==true){
				if(alertBigFeu==false){
					alertBigFeu=true;
					AlertesBig.GetComponent<EventProgressBar>().Target = Target;
					AlertesBig.SetActiveRecursively(false);
					AlertesBig.active=true;
					LongFondAlertes.active=true;
					AlerteFeuVert.active=true;
					AlerteProgressBar.SetActiveRecursively(true);
					AlerteProgressBar.GetComponent<UISlider>().sliderValue=1;
					AlertesBig.GetComponent<EventProgressBar>().enabled = true;
				}else{
					// The bar keeps its current value; only green stays visible.
					AlerteFeuOrange.active=false;
					AlerteFeuRouge.active=false;
					AlerteFeuVert.active=true;
				}
			}else{
				AlertesBig.GetComponent<EventProgressBar>().Target = Target;
				AlertesBig.SetActiveRecursively(false);
				AlertesBig.active=true;
				LongFondAlertes.active=true;
				AlerteFeuVert.active=true;
				AlerteProgressBar.SetActiveRecursively(true);
				AlerteProgressBar.GetComponent<UISlider>().sliderValue=1;
				AlertesBig.GetComponent<EventProgressBar>().enabled = true;
			}
			break;

		case EventMessage.AlerteFeuOrange :
			if(AlertesBig.active==true){
				if(alertBigFeu==false){
					Debug.Log("feu");
					alertBigFeu=true;
					AlertesBig.GetComponent<EventProgressBar>().Target = Target;
					AlertesBig.SetActiveRecursively(false);
					AlertesBig.active=true;
					LongFondAlertes.active=true;
					AlerteFeuOrange.active=true;
					AlerteProgressBar.SetActiveRecursively(true);
					AlerteProgressBar.GetComponent<UISlider>().sliderValue=1;
					AlertesBig.GetComponent<EventProgressBar>().enabled = true;
				}else{
					// The bar keeps its current value; only orange stays visible.
					AlerteFeuRouge.active=false;
					AlerteFeuVert.active=false;
					AlerteFeuOrange.active=true;
				}
			}else{
				AlertesBig.GetComponent<EventProgressBar>().Target = Target;
				AlertesBig.SetActiveRecursively(false);
				AlertesBig.active=true;
				LongFondAlertes.active=true;
				AlerteFeuOrange.active=true;
				AlerteProgressBar.SetActiveRecursively(true);
				AlerteProgressBar.GetComponent<UISlider>().sliderValue=1;
				AlertesBig.GetComponent<EventProgressBar>().enabled = true;
			}
			break;

		case EventMessage.AlerteStop :
			// A stop alert shows when the big group is hidden, or replaces a visible traffic
			// alert. It never replaces a light alert or another stop alert. It clears alertBigFeu,
			// so the next light alert over it rebuilds the group.
			if(AlertesBig.active==false || AlerteTraffic.active==true)
			{
				Debug.Log("stop");
				alertBigFeu=false;
				AlertesBig.GetComponent<EventProgressBar>().Target = Target;
				AlertesBig.SetActiveRecursively(false);
				AlertesBig.active=true;
				LongFondAlertes.active=true;
				AlerteStop.active=true;
				AlerteProgressBar.SetActiveRecursively(true);
				AlerteProgressBar.GetComponent<UISlider>().sliderValue=1;
				AlertesBig.GetComponent<EventProgressBar>().enabled = true;
			}
			break;

		case EventMessage.AlerteTraffic :
			// A traffic alert shows only when no big alert is visible, so it never interrupts one.
			if(AlertesBig.active==false)
			{
				alertBigFeu=false;
				AlertesBig.GetComponent<EventProgressBar>().Target = Target;
				AlertesBig.SetActiveRecursively(false);
				AlertesBig.active=true;
				LongFondAlertes.active=true;
				AlerteTraffic.active=true;
				AlerteProgressBar.SetActiveRecursively(true);
				AlerteProgressBar.GetComponent<UISlider>().sliderValue=1;
				AlertesBig.GetComponent<EventProgressBar>().enabled = true;
			}
			break;
			
		}
	}


	/// <summary>
	/// The vertical offset is 0.18 when the big group is visible and 0.31 otherwise. When the speed
	/// alert is visible, both items shift a further 0.08 to the left. Example: with both groups
	/// visible, the background sits at (-0.08, 0.18) and the icon at (-0.16, 0.18).
	/// </summary>
	private static void AjustLittleAlertY(GameObject Alerte){
		if(AlertesBig.active==true && AlertesVit.active==false){
			FondAlertes.GetComponent<UIAnchor>().relativeOffset.y=0.18F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.y=0.18F;
			FondAlertes.GetComponent<UIAnchor>().relativeOffset.x=0F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.x=-0.08F;
		}
		else if(AlertesBig.active==false && AlertesVit.active==false)
		{
			FondAlertes.GetComponent<UIAnchor>().relativeOffset.y=0.31F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.y=0.31F;
			FondAlertes.GetComponent<UIAnchor>().relativeOffset.x=0F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.x=-0.08F;
		}
		else if(AlertesBig.active==true && AlertesVit.active==true)
		{
			FondAlertes.GetComponent<UIAnchor>().relativeOffset.y=0.18F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.y=0.18F;
			FondAlertes.GetComponent<UIAnchor>().relativeOffset.x=-0.08F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.x=-0.16F;
		}
		else if(AlertesBig.active==false && AlertesVit.active==true)
		{
			FondAlertes.GetComponent<UIAnchor>().relativeOffset.y=0.31F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.y=0.31F;
			FondAlertes.GetComponent<UIAnchor>().relativeOffset.x=-0.08F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.x=-0.16F;
		}
	}

	/// <summary>
	/// Only the vertical offset changes: 0.18 when the big group is visible, 0.31 otherwise. The
	/// same value is applied to the background, icon and label so they stay aligned.
	/// </summary>
	private static void AjustAlertVitY(GameObject Alerte, GameObject AlerteLabel){
		if(AlertesBig.active==true){
			FondAlertesVit.GetComponent<UIAnchor>().relativeOffset.y=0.18F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.y=0.18F;
			AlerteLabel.GetComponent<UIAnchor>().relativeOffset.y=0.18F;
		}
		else
		{
			FondAlertesVit.GetComponent<UIAnchor>().relativeOffset.y=0.31F;
			Alerte.GetComponent<UIAnchor>().relativeOffset.y=0.31F;
			AlerteLabel.GetComponent<UIAnchor>().relativeOffset.y=0.31F;
		}
	}

}
