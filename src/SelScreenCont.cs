/*
 * Drives a car selection screen. The static selected index picks a car, and Update eases the
 * camera to a front or back pose beside it. startGame reports the chosen car, sticker and plate as
 * an analytics event, then loads the wide or square gameplay scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class SelScreenCont : MonoBehaviour {

	public GameObject[] cars;
	public Transform camera;
	/// <summary>
	/// Static, so the choice outlives the scene load in startGame and is readable from any scene.
	/// </summary>
	static public int selected = 0;
	public float cam_x_offset = 1;
	public float camFrontZ = -0.99f;
	public bool backMode = false;
	public float cam_x_back_offset;
	public float camPosSpeed = 0.15f;
	public float camRotSpeed = 0.15f;
	public Vector3 camFrontRot;
	public float camBackZ;
	public Vector3 camBackRot;
	public string gameplay_wide = "GameScene";
	public string gameplay_square = "GameSceneBB2";
	public bool squareMode = false;
	InControl.InputDevice inputDevice;
	// Use this for initialization
	void Start () {
		inputDevice = InControl.InputManager.ActiveDevice;
	}
	
	// Update is called once per frame
	void Update () {
		//cam movement
		Transform targetCar = cars[selected].transform;
		// Starts from the current position so the camera height is kept; only x and z are
		// targeted.
		Vector3 camPos = camera.position;
		if(!backMode)
		{
			camPos.x	= targetCar.position.x + cam_x_offset;
			camPos.z = camFrontZ;
			//cam rotation
			Quaternion camFrontRotation = Quaternion.Euler(camFrontRot);
			// The lerp factor is scaled by deltaTime*60 to keep the easing rate tied to a 60 fps
			// frame: at 60 fps, camRotSpeed 0.15 covers 15% of the remaining turn each frame.
			camera.rotation = Quaternion.Lerp(camera.rotation , camFrontRotation,camRotSpeed * Time.deltaTime*60);
		}
		else
		{
			camPos.x	= targetCar.position.x + cam_x_back_offset;
			Quaternion camBackRotation = Quaternion.Euler(camBackRot);
			camera.rotation = Quaternion.Lerp(camera.rotation , camBackRotation,camRotSpeed * Time.deltaTime*60);
			camPos.z = camBackZ;
		}
		camera.position = Vector3.Lerp(camera.position ,camPos,camPosSpeed * Time.deltaTime*60);
	}
	

	#region ui-buttons
	public void nextCar()
	{
		//loop
		int length = cars.Length;
		selected ++;
		// Wraps around: with 3 cars, 2 goes to 0; prevCar takes 0 back to 2.
		if(selected>= length) selected = 0;
		
	}
	
	public void prevCar()
	{
		//loop
		int length = cars.Length;
		selected --;
		if(selected<0) selected = length-1;
	}
	
	public void toBackView()
	{
		backMode = true;
	}
	
	public void toFrontView()
	{
		backMode = false;
	}
	
	public void startGame()
	{
		string eventName = "Selections";
		Dictionary<string,object>  eventData = new Dictionary<string, object>();
		eventData.Add("CarSelecter" , selected);
		eventData.Add("SelectedSticker",BackDecals.selectedSticker);
		eventData.Add("SelectedPlate",PlateManager.selectedPlate.id);
		//no LoadGameScene anymore to prevent loading screen for efficency
		UnityAnalytics.CustomEvent(eventName,eventData);
		if(squareMode)
		{
			Application.LoadLevel(gameplay_square);
		}
		else
		{
			Application.LoadLevel(gameplay_wide);
		}
	}
	#endregion
}
