/*
 * Cycles three light objects on one timer: green turns orange after over 10 seconds, orange turns
 * red after over 2, red turns green after over 10, and each switch restarts the timer.
 */
using UnityEngine;

public class LightSwitcher : MonoBehaviour
{
	float timer ;

	public GameObject redLight ;
	public GameObject orangeLight ;
	public GameObject greenLight ;
	
	void Update ()
	{
		timer+=Time.deltaTime;	
		if(timer>2 && orangeLight.active == true)
		{
			redLight.active =true;	
			orangeLight.active =false;
			timer=0;
		}
		if(timer>10)
		{
			if(greenLight.active == true)
			{
				orangeLight.active =true;
				greenLight.active =false;
			}
			else if(redLight.active == true)
			{
				greenLight.active =true;
				redLight.active =false;
			}
			timer=0;
		}
	}
	
}
