/*
 * Hides the renderers under theObject while a collider is inside this trigger and shows them on
 * exit, using a list cached in Start.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour {
	
	public GameObject theObject;
	Renderer[] renders;
	
	// Use this for initialization
	void Start () {
		// Also picks up theObject's own renderer.
		Component[] ps = theObject.transform.GetComponentsInChildren(typeof(Renderer));
      	renders = new Renderer[ps.Length];
        for (int i=0;i<ps.Length;i++) 
		{
            renders[i] = ps[i] as Renderer;
        }
        if (renders == null) renders = new Renderer[0];
	}
	
	void OnTriggerEnter () {
		foreach (Renderer r in renders) {
			r.enabled = false;
		}
	}
	
	void OnTriggerExit () {
		foreach (Renderer r in renders) {
			r.enabled = true;
		}
	}
}
