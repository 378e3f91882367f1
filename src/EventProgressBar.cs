/*
 * Drives an alert's progress bar from the truck's distance to a target along z, hides the alert
 * once the bar empties or the truck falls back, and for a three-child target raises a big event
 * for whichever light child is active.
 */
using UnityEngine;


public class EventProgressBar : MonoBehaviour
{
    private GameObject Alertes;
    private GameObject AlerteProgressBar;

    public Transform Truck;
    public Transform Target;
    private float TotalDistance;

    private void OnEnable()
    {
        Alertes = gameObject;
        AlerteProgressBar = Alertes.transform.FindChild("AlerteProgressBar").gameObject;

        TotalDistance = Target.position.z - Truck.position.z;
    }

    private void Update()
    {

        // The 1-unit margin lets the gap grow slightly past its starting value before the alert is
        // hidden.
        if (AlerteProgressBar.GetComponent<UISlider>().sliderValue == 0 || Target.position.z - Truck.position.z > TotalDistance + 1f)
        {
            enabled = false;
            Alertes.SetActiveRecursively(false);
            return;
        }

        if (Target.childCount == 3)
        {
            if (Target.FindChild("feu-tricolore_vert_perspective").gameObject.active)
            {
                EventManager.DisplayEventBig(EventMessage.AlerteFeuVert);
               
            }
            else if (Target.FindChild("feu-tricolore_rouge_perspective").gameObject.active)
            {
                EventManager.DisplayEventBig(EventMessage.AlerteFeuRouge);
            }
            else if (Target.FindChild("feu-tricolore_orange_perspective").gameObject.active)
            {
                EventManager.DisplayEventBig(EventMessage.AlerteFeuOrange);
            }
            
        
        }
        
        // Remaining distance over the starting distance: with 100 at enable and 25 left, the
        // slider reads 0.25, and it reaches 0 when the two z values meet.
        AlerteProgressBar.GetComponent<UISlider>().sliderValue = (Target.position.z - Truck.position.z) / TotalDistance;
    }
}
