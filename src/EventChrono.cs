using UnityEngine;

/// <summary>
/// Hides its own object two seconds after being enabled; the clock runs on scaled time, so it
/// stands still while timeScale is 0.
/// </summary>
public class EventChrono : MonoBehaviour {

	private bool chronoStart;
	private float chrono;

	// Use this for initialization
	void OnEnable () {
		chrono=0;
		chronoStart=true;
	}
	
	// Update is called once per frame
	void Update () {
		// Reset so the object counts two seconds again the next time it is shown.
		if(chrono >=2){
			chrono=0;
			chronoStart=false;
			this.enabled=false;
			this.gameObject.SetActiveRecursively(false);
		} else {
			chrono+=Time.deltaTime;
		}
	}
}
