/*
 * In LateUpdate, after the target has moved, copies the target's z roll onto this transform and
 * keeps its own x and y angles.
 */
using UnityEngine;

public class CameraZRotation : MonoBehaviour 
{
	public Transform target;
	public float smooth = 0.1f;	

	private void Start () 
	{
	}
	
	private void LateUpdate () 
	{
		var newRotation = transform.eulerAngles;
		newRotation.z = target.transform.eulerAngles.z;
		transform.eulerAngles = newRotation;
	}
}
