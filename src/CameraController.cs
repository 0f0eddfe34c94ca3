/*
 * Each frame, after other updates, this eases the camera's local position toward a target built
 * from the player's vehicle: the outer pivot's x, the inner pivot's y plus 60, and the camera's
 * own z.
 */
using UnityEngine;

public class CameraController: MonoBehaviour
{
	public Transform cameraTransform;
	public Transform TopPivot;
	public Transform BottomPivot;

	private bool isUp;
	public float jumpSpeed = 10f;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void LateUpdate () {

		Vector3 slerpPos = new Vector3 (PlayerController.Instance.vehicleOuterPivot.localPosition.x , PlayerController.Instance.vehicleInnerPivot.localPosition.y +60,cameraTransform.localPosition.z );
		cameraTransform.localPosition = Vector3.Slerp(cameraTransform.localPosition,slerpPos,Time.deltaTime*jumpSpeed);
	}
}
