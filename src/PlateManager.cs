/*
 * Keeps the plate list and the selected plate across scenes, restoring and saving the choice under
 * the "selected_plate" PlayerPrefs key. Only the first instance survives; later ones destroy
 * themselves in Awake. setActivePlate updates the static selection, raises OnPlateChanged to
 * listeners such as plate renderers, if any, then saves.
 */
using UnityEngine;

[System.Serializable]
public class PlateData
{
	public Texture2D texture;
	public string id = null;
	public bool vip = false;
}

public class PlateManager : MonoBehaviour
{
	public delegate void PlateChangedEvent(PlateData newPlate);
	public static event PlateChangedEvent OnPlateChanged;

	public PlateData[] plateDatas;
	
	// SINGLETON -------------------
	public static PlateManager instance = null;
	void Awake()
	{
		if (instance != null)
		{
			GameObject.Destroy(gameObject);
			return;
		}
		else
			DontDestroyOnLoad(gameObject);		

		instance = this;
		loadData();
	}
	// -----------------------------

	void Start()
	{
	}

	void Update()
	{
	}
	
	private void loadData()
	{
		if(PlayerPrefs.HasKey("selected_plate"))
		{
			selectedPlate = getPlateById(PlayerPrefs.GetString("selected_plate"));
			if(selectedPlate == null)
			{
				// A saved id that isn't in plateDatas falls back to the first plate; unlike the
				// no-key branch, this fallback isn't written back.
				selectedPlate =plates[0];
			}
		}
		else
		{
			selectedPlate = plates[0];
			PlayerPrefs.SetString("selected_plate",selectedPlate.id);

		}
	}
	private void saveData()
	{
		PlayerPrefs.SetString("selected_plate",selectedPlate.id);

	}
	
	public static void setActivePlate(PlateData data)
	{
		selectedPlate = data;
		if(OnPlateChanged != null)
			OnPlateChanged(data);

		instance.saveData();
		
	}
	
	public static PlateData selectedPlate = null;
	
	public static PlateData[] plates
	{
		get
		{
			return instance.plateDatas;
		}
	}
	public static PlateData getPlateById(string id)
	{
		foreach(PlateData plate in plates)
		{
			if(plate.id == id)
			{
				return plate;
			}
		}
		return null;
	}
}
