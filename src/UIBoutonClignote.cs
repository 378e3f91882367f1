using UnityEngine;

/// <summary>
/// While enabled, the button's sprites are shown and hidden in turn every period; once disabled
/// they are shown again.
/// </summary>
public class UIBoutonClignote : MonoBehaviour {
	
	public float period = 0.5f;
	private float chrono;
	
	void Update () {
		chrono += Time.deltaTime;
		if(chrono >= period)
		{
			chrono = 0;
			foreach(UISprite sprite in GetComponentsInChildren<UISprite>())
			{
				sprite.enabled = !sprite.enabled;
			}
		}
	}
	
	void OnDisable () {
		chrono = 0;
		foreach(UISprite sprite in GetComponentsInChildren<UISprite>())
		{
			sprite.enabled = true;
		}
	}
}
