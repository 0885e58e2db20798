/*
 * Spins each wheel about the axis picked in Start by the rigidbody's speed times speedMul, in
 * degrees each frame. Spin per second therefore grows with frame rate: 10 m/s with speedMul 1
 * turns 10 degrees a frame.
 */
using UnityEngine;

public class WheelVeloRotate : MonoBehaviour {

	public RotateAroundAxis axis;
	private float _speed;
	private Vector3 around = Vector3.right;
	public Transform[] wheels;
	public float speedMul = 1;
	// Use this for initialization
	void Start () {
		switch(axis)
		{
		case RotateAroundAxis.Right : around = Vector3.right; break;
		case RotateAroundAxis.Left : around = Vector3.left; break;
		case RotateAroundAxis.Forward : around = Vector3.forward; break;
		case RotateAroundAxis.Back : around = Vector3.back; break;
		case RotateAroundAxis.Up : around = Vector3.up; break;
		case RotateAroundAxis.Down : around = Vector3.down; break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		_speed = rigidbody.velocity.magnitude * speedMul;
		foreach(Transform wheel  in wheels)
		{
			wheel.Rotate(around,_speed);
			
		}
	}
}
