/*
 * An empty component whose only effect is to require a Rigidbody on its GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class EngineSoundsBasedOnVelocity : MonoBehaviour {	
	
}
