/*
 * Ad placement with two values: TOP is 0 and the default, BOTTOM is 1.
 */
using UnityEngine;



public enum iAdGravity {
	
	
	TOP,
	BOTTOM
}
