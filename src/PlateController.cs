/*
 * Shows the selected number plate texture on this object's renderer and follows
 * PlateManager.OnPlateChanged while enabled. Start applies PlateManager.selectedPlate. The
 * inspector button cycles through the plates without saving the choice.
 */
using UnityEngine;
using HeavyDutyInspector;

public class PlateController : MonoBehaviour
{
	private MeshRenderer _renderer;
	private PlateData _currentPlate;
	private int _currentPlateIndex;

        [Button("next plate","switchToNextPlate",false)]
	public string carId = string.Empty;


	// Use this for initialization
	void Awake ()
	{
		_renderer = transform.GetComponent<MeshRenderer>();

	}

	void OnEnable()
	{
		PlateManager.OnPlateChanged += applyPlate;
	}

	void OnDisable()
	{
		PlateManager.OnPlateChanged -= applyPlate;
	}

	void Start()
	{
		applyPlate(PlateManager.selectedPlate);
	}
	
	// Update is called once per frame
	void Update ()
	{
			
	}

	public void applyPlate(PlateData data)
	{
		_currentPlate = data;
		// renderer.material gives this renderer its own material instance, so other objects'
		// materials stay unchanged.
		_renderer.material.mainTexture = data.texture;


	}

	public void switchToNextPlate()
	{
		int plateCount = PlateManager.plates.Length;
		_currentPlateIndex++;
		if(_currentPlateIndex >= plateCount)
		{
			_currentPlateIndex = 0;
		}
		applyPlate(PlateManager.plates[_currentPlateIndex]);	
	}
}
