/*
 * Holds no logic: Start and Update are empty, so attaching it has no effect.
 */
using UnityEngine;

public class CarLifter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
