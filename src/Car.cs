using UnityEngine;

public class Car : MonoBehaviour {	
	// wheel geometry variables
	float wheelRadius = 0.4f;
	public float suspensionRange = 0.1f;
	public float suspensionDamper = 50f;
	public float suspensionSpringFront = 18500f;
	public float suspensionSpringRear = 9000f;
	
	// car stats variables
	public float topSpeed = 160f;	// in (kmph) 
	public float maxPower = 300f;
	public float maxBrakeForce = 300f;
 
	// public components
	public Transform centerOfMass;	// the center of mass of the car. adjust to make the car more stable or unstable
 
	/* wheel setup: 
	*	add a group of wheel meshes under your car's hierarchy
	*	assign the appropriate meshes to these variables
	*/
	public Transform[] frontWheels;	// contains the 2 front wheel meshes
	public Transform[] rearWheels;	// contains the 2 rear wheel meshes
	
	// private variables
	Wheel[] wheels;		// our wheel colliders
	/// <summary>
	/// Counter for the wheel loop.
	/// </summary>
	float wheelCount;	// the colliders array iterator
	WheelFrictionCurve wfc;	// editable Friction Curve used for the sideways friction of the cars
	
	// private components
	Wheel wheel;		// wheel colliders support class
	
	//raycast --> capteurs pour l'IA
	public Transform rayTransform;
	
	//pour l'spawn et le respawn des ia
	public Transform spawnPos;
	public Transform oppositeWayUnspawnPos;
	public Transform trafficUnspawnPos;
	
	// public var
	public bool isIA;
	//variables pour les IA de Freeway
	public bool isStopAndGoIA;
	public bool isFollowing;
	public bool isOppositeWay;
	
	//chrono des IA
	private float chronoIA=0;
	private bool isChronoIAOn=false;
	//arret ou non de l'IA
	private bool stopIA = false;
	
	public bool isInDanger=false;
	
	//uibuttoncolor pour le bouton optiroll
	public UIButtonColor optirollButton;
	
	
	private float throttleBySlider = 0f;
	public float throttle=0f;
	private Vector3 optirollVelocity;
	
	public Vector3 relativeVelocity;
	
	
	//timer qui permet de rester à l'arret le temps que les voitures passent
	private float stopTimer=0f;
	private bool isAtStop=false;
	private bool firstTimeStop=false;
	
	//temps de respawn
	private float iaRespawn=0;
	
	//pour la vie des IA en dehors du champs de vision
	Vector3 screenPos;
	
	//bloc pour le clignotement de l'option
	UIBoutonClignote clignoteOptiRoll;
	
	LayerMask carLayer;
	LayerMask defaultLayer;
	bool isNewOptiroll=true;
	
	bool sliderPressState=false;
	bool optiRollBlock=false;
	
	/// <summary>
	/// Starts high so the first detected obstacle always passes the colDist &lt; oldColDist + 3
	/// test.
	/// </summary>
	float oldColDist = 1000;
		
	void Start () {
		// instantiate our wheels
		wheels = new Wheel[frontWheels.Length + rearWheels.Length];
		
		if(isIA){
			//calque du joueur (plan vertical)
			carLayer = 1<<12;
			
			//calque par defaut (plan horizontal)
			defaultLayer = 1<<0;
			
			if(isStopAndGoIA){
				// Stop-and-go cars start timing toward their first toggle immediately.
				isChronoIAOn=true;
			}
			
		}
		else{
			//bloc pour le clignotement de l'option
			clignoteOptiRoll = optirollButton.GetComponent<UIBoutonClignote>();	
		}

		// setup our wheel colliders
		SetupWheelColliders();
		
		// setup our car's center of mass to make it more stable
		SetupCenterOfMass();
	}
			
	void Update(){
		
		// Local-space velocity: z is forward speed in m/s and is multiplied by 3.6 wherever km/h
		// is needed.
		relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);
		
		// Récupére et traite l'input à chaque frame (controles, collisions, etc.)J
		GetInput();
		
		// Met les roues à la bonne hauteur en fonction de la suspension et les fait tourner en fonction de la vitesse
		if(!isIA){
			UpdateWheelGraphics();
			
			// World z speed of 22 m/s is about 79 km/h. Above it the cruise button blinks until
			// cruise is switched on. At exactly 22, neither test changes the blink state.
			if(rigidbody.velocity.z>22 && !clignoteOptiRoll.enabled && !optirollButton.isToggled){
				clignoteOptiRoll.enabled = true;
			}
			
			if(rigidbody.velocity.z<22 || optirollButton.isToggled){
				clignoteOptiRoll.enabled = false;
			}
			
			// While cruise is off, the next activation captures a fresh target speed.
			if(!optirollButton.isToggled){
				isNewOptiroll = true;
			}
		}
		else{
			////gestion du debordement sur le cote
			if(screenPos.x-50f<=Camera.main.pixelWidth){
					UpdateWheelGraphics();
			}
		}
		
		// Counts only while held at a stop sign; ObstacleIsDetected reads and resets it.
		if(isAtStop){
			stopTimer += Time.deltaTime;
		}
	}
	
	void FixedUpdate(){
		// ajoute un mouvement sur la voiture en fonction des controles joueurs.
		ApplyThrottle();
	}
	
	void OnSliderChange(float sliderValue) {
		// Maps slider 0..1 to throttle -1..1, e.g. 0.5 gives 0 and 0.75 gives 0.5.
		throttleBySlider = sliderValue * 2 - 1;
			
		//si le slider prend la main--> desactivé l'optirol
		if(optirollButton.isToggled && !optiRollBlock){
			optirollButton.isToggled=false;
			isNewOptiroll = true;
			optirollButton.SendMessage("OnPress",false);
		}
		
	}
	
	//au click l'optiroll prend le pas sur le slider même s'il est appuyé --> jusqu'au relachement
	void OnOptirollClick(){
		// The block lasts until OnSliderRelease.
		if(sliderPressState){optiRollBlock=true;}
		Debug.Log("optiRollBlock "+optiRollBlock);
	}
	
	void OnSliderPress(){
		sliderPressState = true;
		Debug.Log("sliderPressState "+sliderPressState);
	}
	
	void OnSliderRelease(){
		sliderPressState = false;
		Debug.Log("sliderPressState "+sliderPressState);
		optiRollBlock=false;
		Debug.Log("optiRollBlock "+optiRollBlock);
	}
	
	// Private Functions
	
	// -------------------------------------------------------------------------
	/* 	Dans le script original; la methode s'appelait: SetupWheels
	*  	Cette methode initialise les colliders et les supports graphiques (Wheel)
	*  	pour chacunes des 4 roues.
	*/// ------------------------------------------------------------------------
    void SetupWheelColliders()
    {
		// set up our friction curve, width (stiffness) = 1 looks good
		SetupWheelFrictionCurve();
		
		// One index runs through both loops, so rear wheels follow the front ones in the wheels
		// array.
		int i = 0;				// use a var and increment separately to avoid compile time error

		// wheel joints		
		foreach(Transform wheel in frontWheels) // for each wheel object in array instantiate a wheel and configure it
		{
			wheels[i] = SetupWheel(wheel, true);
			i++;
		}
		
		foreach(Transform wheel in rearWheels) // for each wheel object in array instantiate a wheel and configure it
		{
			wheels[i] = SetupWheel(wheel, false);
			i++;
		}
	}
	
    void SetupWheelFrictionCurve()
    {
		// setup our wheel friction
		wfc = new WheelFrictionCurve();
		
		// set rigidity of sideways friction of wheels
		wfc.extremumSlip = 1f;	// point along the friction curve that is considered the border between slip and stick (I think)
		wfc.extremumValue = 50f;	// forward speed of the tire when at the extremumSlip
		wfc.asymptoteSlip = 2f;	// point along the friction curve when the tire is considered to be sliding
		wfc.asymptoteValue = 25f;	// forward speed of the tire when at the asymptoteSlip
		wfc.stiffness = 1f;		// Multiplier for the extremumValue and assymptoteValue values. Adjust to tune friction
	}
	
	// dans le script original: SetupWheel
	Wheel SetupWheel(Transform wheelTransform, bool isFrontWheel)
	{
		// create a wheel collider
		GameObject wheelCollider = new GameObject(wheelTransform.name + " Collider");
		wheelCollider.transform.position = wheelTransform.position;
		// we want it to be a child of the car so it moves alongside it
		wheelCollider.transform.parent = wheelTransform.parent.transform.parent;
		wheelCollider.transform.rotation = wheelTransform.rotation;
		
		
		// attach a WheelCollider script and configure it
		WheelCollider wheelColliderComponent = wheelCollider.AddComponent(typeof(WheelCollider)) as WheelCollider;
		wheelColliderComponent.suspensionDistance = suspensionRange;	// set suspension length
		
		// make a new JointSpring var, set our desired values, then apply them
		JointSpring jointSpring = wheelColliderComponent.suspensionSpring;
		
		if(isFrontWheel) // front wheel
		{
			jointSpring.spring = suspensionSpringFront;	// adjusts the linearity of the suspension. Higher == stiffer
		}
		else // rear wheel
		{
			jointSpring.spring = suspensionSpringRear;	// adjusts the linearity of the suspension. Higher == stiffer
		}
		
		jointSpring.damper = suspensionDamper;		// linearity related to shock damping. Higher == bouncier
		wheelColliderComponent.suspensionSpring = jointSpring;
		
		wheel = new Wheel();
		wheel.collider = wheelColliderComponent;
		wheelColliderComponent.sidewaysFriction = wfc;
		
		// Wheels
		wheel.wheelGraphic = wheelTransform;
		// Index 0 is the wheel transform itself, so [1] is its first descendant and must have a
		// renderer.
		wheel.tireGraphic = wheelTransform.GetComponentsInChildren<Transform>()[1];
		
		// Radius is half the tire bounds height, e.g. 0.8 gives 0.4. The field is shared, so the
		// last wheel set up defines it for all graphics.
		wheelRadius = wheel.tireGraphic.renderer.bounds.size.y / 2;
		wheel.collider.radius = wheelRadius;

		return wheel;
	}
	
	void SetupCenterOfMass()
	{
		// Assign the center of mass
		if(centerOfMass != null)
		{
			// Uses localPosition, so the marker must be a direct child of the car.
			rigidbody.centerOfMass = centerOfMass.localPosition;
		}
	}
	
	void GetInput()
	{
		//si le vehicule est à l'arret
		if(relativeVelocity.z<0.5f && throttle<=0){
			rigidbody.isKinematic = true;
		}
		
		//si le gaz est enfoncé alors kinematic=false --> dynamic
		if(rigidbody.isKinematic && throttle>0){
			rigidbody.isKinematic = false;
		}
 		/*******player behavior*********/
		if(!isIA){	
			// set throttle if pedal is pressed
			
			if(!optirollButton.isToggled){
				throttle=throttleBySlider;
			}
			else{
				// The cruise target is captured once, when cruise turns on.
				if(isNewOptiroll){
					optirollVelocity = relativeVelocity;
					isNewOptiroll=false;
				}
			}
			
			if(optirollButton.isToggled){
				
				// Below the target gives full throttle. More than 8 km/h over (8 × 0.2777778 ≈
				// 2.22 m/s) brakes. In between it coasts. Exactly at the target keeps the previous
				// throttle.
				if(relativeVelocity.z<optirollVelocity.z){
					throttle=1;
				}
				else if(relativeVelocity.z > optirollVelocity.z + 8*0.2777778f){
					throttle=-1;	
				}
				else if(relativeVelocity.z>optirollVelocity.z){
					throttle=0;
				}
			}
						
			RaycastHit rayHit;
			// Looks 75 m ahead; the hit collider must have a parent. isInDanger clears only when
			// nothing is hit.
			if (Physics.Raycast(rayTransform.position, rayTransform.TransformDirection(Vector3.forward), out rayHit, 75)) {
				if((rayHit.collider.transform.parent.gameObject).GetComponent<Car>() != null){
					EventManager.Target = rayHit.transform;
					EventManager.DisplayEventBig(EventMessage.AlerteTraffic);
					isInDanger=true;
				}
			}
			else{
				isInDanger=false;
			}
		}
		else{
			//--------------StopandGoAI---------------//
			if(isStopAndGoIA){
				StopAndGoBehavior();
				
				if(!stopIA){
					// Truncated km/h: while driving, the timer restarts at 30 km/h or less. While
					// stopping, it restarts only at 1 km/h or less.
					if(Mathf.FloorToInt(relativeVelocity.z*3.6f)<=30){
						isChronoIAOn=true;
					}
					throttle=1f;
				}
				else{
					if(Mathf.FloorToInt(relativeVelocity.z*3.6f)<=1){
						isChronoIAOn=true;
					}
					throttle=-1f;	
				}
			}
			else if(isFollowing){
				FollowingBehavior();
				
				if(!stopIA){
					throttle=1f;
				}
				else{
					throttle=-1f;	
				}
			}
			else if(isOppositeWay){
				OppositeWayBehavior();
			}
		}
		
		// topSpeed is in km/h, so 160 caps at about 44.4 m/s. This applies to player and AI alike.
		if(relativeVelocity.z*3.6f>topSpeed){
			throttle=-1;
		}
	}
	
	// place les roues selon la suspension et les fait tourner selon la vitesse
	void UpdateWheelGraphics()
	{
		wheelCount = -1;
		
		foreach(Wheel currentWheel in wheels)
		{
			wheelCount++;
			WheelCollider wheelCollider = currentWheel.collider;
			WheelHit groundHit = new WheelHit();
			
			if(wheelCollider.GetGroundHit(out groundHit))
			{
				// Places the wheel mesh at the ground contact height plus the radius along the
				// collider's up axis.
				currentWheel.wheelGraphic.localPosition = wheelCollider.transform.up * (wheelRadius + wheelCollider.transform.InverseTransformPoint(groundHit.point).y);
				currentWheel.wheelVelo = rigidbody.GetPointVelocity(groundHit.point);
				currentWheel.groundSpeed = currentWheel.wheelGraphic.InverseTransformDirection(currentWheel.wheelVelo);
			}
			
			if(!rigidbody.isKinematic)
			{
				// Angle = v / r rad/s × dt, in degrees; e.g. 10 m/s on r 0.4 is 25 rad/s, about
				// 1432°/s.
				currentWheel.tireGraphic.Rotate(Vector3.right * (currentWheel.groundSpeed.z / wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			}
		}
	}
	
	// fonction pour l'IA opposee
	void OppositeWayBehavior(){
		//Si l'IA n'a pas dépassé la position maximal: Elle continue
		if(transform.position.z>oppositeWayUnspawnPos.position.z){
			throttle = 1;
			iaRespawn = 0;
		}
		//sinon, on arete la rigidbody, et on la respawn a la position initiale au bout d'un temps
		else{
			rigidbody.isKinematic = true;	
			iaRespawn+=Time.deltaTime;
			if(iaRespawn>1.5f){
				transform.position = spawnPos.position;
				rigidbody.isKinematic = false;
			}
		}
	}
	
	//fonction pour l'IA StopAndGo: acccelere puis stop a une frequence aleatoire (entre 3f et 7f)
	void StopAndGoBehavior(){
		if(transform.position.z<trafficUnspawnPos.position.z){
			if(isChronoIAOn){
				chronoIA+=Time.deltaTime;
				// A new threshold is drawn every frame, so a toggle never comes before 3 s and
				// always comes by 7 s.
				float randArrive = Random.Range(3.0f,7.0f);
					
				if(chronoIA>randArrive){
					stopIA=!stopIA;
					chronoIA=0;
					// After each toggle, timing stops until GetInput sees the speed condition
					// again.
					isChronoIAOn = false;
				}
			}
		}
		else{
			// A car that passes the unspawn z is destroyed.
			Destroy(gameObject);
		}	
	}
	
	//fonction pour le behavior de suivi de voiture
	void FollowingBehavior(){
		if(transform.position.z<trafficUnspawnPos.position.z){
			float detectionDist = ComputeDetectionDistance();
			float colDist = ObstacleIsDetected(detectionDist);
			
			// -1 means nothing was detected within range.
			if(colDist!=-1){
				// A gap that grows by more than 3 m, for example from a new obstacle, keeps
				// steering on the old gap unless the new one is 2 m or less.
				if(colDist<oldColDist+3f){
					float newSpeed = ComputeSpeed(colDist-1f);
					ReachSpeed(newSpeed);
					oldColDist = colDist;
				}
				else{
					if(colDist>2){
					ReachSpeed(ComputeSpeed(oldColDist-1f));
					}
					else{
						ReachSpeed(ComputeSpeed(colDist-1f));
					}
				}
			}
			else{
				stopIA=false;	
			}
		}
		else{
			Destroy(gameObject);	
		}
	}
	
	float ObstacleIsDetected(float detectionDistance){
		Vector3 direction = rayTransform.TransformDirection(Vector3.forward);
		RaycastHit hit, hit2;
		bool isSameObst = true;
		
		bool isHitCar = Physics.Raycast(rayTransform.position, direction, out hit2, detectionDistance, carLayer);
		bool isHitTraffic = Physics.Raycast(rayTransform.position, direction, out hit, detectionDistance, defaultLayer);	
		
		//detecte les obstacles de la couche 0 puis le calque 12  --> Pour le moment les feux tricolores
		
		if(isHitCar&&isHitTraffic&&hit2.distance>hit.distance){
			isSameObst=false;
		}
		
		if(isHitCar && isSameObst){
			// A layer-12 hit without a Car on its parent returns -1 without checking layer 0.
			if((hit2.collider.transform.parent.gameObject).GetComponent<Car>() != null){
				return hit2.distance;
			}
		}
		else if(isHitTraffic){
			//detection feu
			if(hit.collider.gameObject.name.CompareTo("Before Feu")==0){
				// Stops for the light only while the green object is inactive.
				if((hit.collider.transform.parent.FindChild("Target").FindChild("feu-tricolore_vert_perspective")).gameObject.active==false){	
					return hit.distance;
				}
			}
			else if(hit.collider.gameObject.name.CompareTo("Before Stop")==0){
				// Holds at a stop sign for 4 s of stopTimer, then ignores it until a non-stop
				// layer-0 hit resets the timer.
				if(stopTimer<4){
					isAtStop=true;
					return hit.distance;
				}
				else{
					isAtStop=false;
					return -1f;
				}
			}
			stopTimer=0;		
		}	
		return -1f;
	}
	
	float ComputeDetectionDistance(){
		// Look-ahead is 1.3 s of travel plus 7 m, e.g. 10 m/s gives 20 m.
		return (relativeVelocity.z)*1.3f+7;
	}
	
	float ComputeSpeed(float colDist){
		// Gaps under 3 m give a target of 0, which ReachSpeed treats as a stop.
		if(colDist<3){
			colDist=0;	
		}
		// Target = gap × v / (v + 2), with v in km/h; e.g. gap 20 m at 36 km/h gives about 18.9.
		float newSpeed = colDist*(rigidbody.velocity.z*3.6f)/((rigidbody.velocity.z*3.6f)+2);
		return newSpeed;
	}
	
	void ReachSpeed(float targetSpeedKmH){
		float currentVelocitKmH = relativeVelocity.z*3.6f;
			
		if(targetSpeedKmH==0){
			stopIA=true;	
		}
		else{
			// Outside a ±1.33 band, the car drives below the target and brakes above it.
			if(Mathf.Abs(currentVelocitKmH-targetSpeedKmH)>1.33f){
				if(currentVelocitKmH<targetSpeedKmH){
					stopIA=false;							
				}
				else{
					stopIA=true;		
				}
			}
			else{
				throttle=0;
			}
		}
	}
	
	void ApplyThrottle() // Controls how much torque to apply to the wheels
	{
		// Get input from user or AI		
		// Torque Multiplier (Boosting)
		float torque = 0;
		
		//Calcul de la valeur de la force
		if(Mathf.Sign(throttle)==1){
			torque = throttle*maxPower*rigidbody.mass;
		}
		else{
			torque = throttle*maxBrakeForce*rigidbody.mass;
		}
		rigidbody.AddForce(transform.forward*Time.deltaTime*torque);
	}
	
	bool HaveTheSameSign(float first, float second){
		if(Mathf.Sign(first) == Mathf.Sign(second)){
			return true;
		}
		return false;
	}
}
