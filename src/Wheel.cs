/*
 * Bundles a wheel collider with its mesh transforms and last ground-contact velocities.
 */
using UnityEngine;

// wheel colliders support class
public class Wheel {
	public WheelCollider collider;
	public Transform wheelGraphic;
	public Transform tireGraphic;
	public Vector3 wheelVelo;
	public Vector3 groundSpeed;
}
