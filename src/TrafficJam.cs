using UnityEngine;

public class TrafficJam : MonoBehaviour {

	public Car leader;
	public Car truck;

	private float timer;
	private float duration = 20f;

	// Update is called once per frame
	void Update () {
	
		if(truck.isInDanger){
			timer  += Time.deltaTime;
			// Timer accumulates only while the truck is in danger and pauses otherwise; after 20
			// seconds the leader releases the queue.
			if(timer > duration){

				//leader isn't the leader anymore
				leader.isStopAndGoIA = false;
				leader.isFollowing = true;
				// Reset so a later danger period waits the full duration again.
				timer = 0f;
			}
		}

	}
}
