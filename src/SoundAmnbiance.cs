/*
 * Lists two ambiance kinds; Campagne is 0, so it is the default value.
 */
using UnityEngine;

public enum SoundAmnbiance{
	Campagne,
	Ville
}
