/*
 * In Awake, spawns the chosen car prefab at spawnPosition and hands its CarController to
 * EnviromentController.instance. The index comes from SelScreenCont.selected unless forceCar is
 * set, in which case forcedCar is used. Start repeats the registration if the instance was not
 * ready in Awake.
 */
using UnityEngine;
using HeavyDutyInspector;

public class CarSelector : MonoBehaviour 
{
	/// <summary>
	/// Draws an inspector button that fills cars from GlobalData.CarPrefabs; _dummy exists only to
	/// carry the attribute.
	/// </summary>
	[Button("Update Cars", "assignCarsFromAvailable", false)]
	public bool _dummy;

	public GameObject[] cars;
	public Transform spawnPosition;
	public int selectedCar = 0;
	public UIWidget endPanel;


	private GameObject _car;
	private CarController _carController;

	public bool forceCar = false;
	public int forcedCar = 0;

	private void Awake()
	{
		if (!forceCar)
			selectedCar = SelScreenCont.selected;
		else
			selectedCar = forcedCar;

		spawnSelected();

		if (EnviromentController.instance != null)
		{
			EnviromentController.instance.playerCar = _carController;
		}
	}

	private void Start () 
	{
		if (EnviromentController.instance != null && EnviromentController.instance.playerCar == null)
		{
			EnviromentController.instance.playerCar = _carController;
		}
	}

	public void assignCarsFromAvailable()
	{
		cars = GlobalData.CarPrefabs;
		Debug.Log("assigned: " + cars.Length + " cars");
	}
	
	private void Update () 
	{
	}

	private void spawnSelected()
	{
		Vector3 loc = spawnPosition.position;
		Quaternion rot = spawnPosition.rotation;
		_car = GameObject.Instantiate(cars[selectedCar], loc, rot) as GameObject;

		if (_car == null)
		{
			Debug.Log("NO CAR INSTATIATED!");
		}

		// Coin and the car's collision-sound check both look for this "player" tag.
		_car.tag = "player";
		_carController = _car.transform.GetComponent<CarController>();
		// The end panel is passed on for the car's lose sequence.
		_carController.endPanel = endPanel;
	}

	public CarController playerCar
	{
		get
		{
			return _carController;
		}
	}
}
