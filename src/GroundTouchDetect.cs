/*
 * Calls lose on the car once, when this trigger meets a collider tagged "enviroment" while the car
 * is not already losing.
 */
using UnityEngine;

public class GroundTouchDetect : MonoBehaviour {

	public CarController playerCar;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "enviroment" && !playerCar.losing)
		{
			playerCar.lose();
		}
	}
}
