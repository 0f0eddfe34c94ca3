/*
 * Reports any trigger entry as OnPlayerHit to handlers on this object and its parents.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour {
	
	void OnTriggerEnter(Collider other){
		SendMessageUpwards("OnPlayerHit");
	}
}
