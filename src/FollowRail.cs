using UnityEngine;

public class FollowRail : MonoBehaviour {

	public Transform railTransform;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Position catches up fast (factor 20 per second, clamped to 1); rotation lags at factor
		// 1.
		transform.position = Vector3.Slerp(transform.position, railTransform.position,  Time.deltaTime*20);
		transform.rotation = Quaternion.Slerp(transform.rotation,railTransform.rotation, Time.smoothDeltaTime * 1);	
		 
	}
}
