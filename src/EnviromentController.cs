/*
 * Keeps the road endless by recycling a fixed list of segments spaced gap apart along z. Start
 * builds the list from clones or from preInstanced. Update moves the rearmost segment in front of
 * the frontmost once the car has passed it, and each move may spawn a saher object and always
 * advances the chat panels. A static instance gives access to the score handler, the HUD text and
 * a paused flag that drives Time.timeScale. resetGame returns segments, car, coins and counters to
 * their starting state.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnviromentController : MonoBehaviour {

	public float gap = 200f;//larger than enviroment
	public int extraClones = 2;

	public bool useManualInstances;
	public GameObject[] preInstanced;

	public GameObject sourcePrefab;
	public GameObject envObject;
	
	public CarController playerCar;
	public CoinSpawner coinSpawner;

	/// <summary>
	/// Ordered from rearmost at index 0 to frontmost at index extraClones; Update keeps this order
	/// by moving index 0 to the end.
	/// </summary>
	protected List<GameObject> objs;

	public ScoreHandler _scoreHandler;

	public TextAsset chatTextSource;

	public float swapDistance = 40f;

	private Vector3 originalPosition;

	/// <summary>
	/// Time.timeScale while paused. MuteSoundOnPause treats any scale below 0.1 as paused.
	/// </summary>
	public static float pauseFactor = 0.0000001f;

	private static bool _paused;
	public Color hudColor = Color.white;

	private static EnviromentController _instance;

	public GameObject saherPrefab;

	/// <summary>
	/// Index into the terrain's saherPoints; it cycles from 0 to saherPointCount-1.
	/// </summary>
	private int _currentSaherDir;
	/// <summary>
	/// Counts segment swaps. No saher spawns until it reaches saherAfter.
	/// </summary>
	private int _saherFactor;

	/// <summary>
	/// Swaps left until the next saher spawn. It starts at 0, so the first one spawns as soon as
	/// saherAfter is reached.
	/// </summary>
	private int _saherTimer;

	private HUDText _hud;

	public int saherAfter=5;
	public int saherFreq=2;//for example 2 means one saher per 2 cubes

	public int saherPointCount=2;

	private int checkPanelProgress; //check panel changes are based on environment swaps quantity , not the time

	void Awake () {
		_scoreHandler = transform.GetComponent<ScoreHandler>();
		_instance = this;
		// Set in Awake, so the chat text is in place before the Start methods in the scene run.
		ChatPanelManager.setChatText(chatTextSource.text);
	}

	void Start () {


		_hud = HUDRoot.go.transform.GetComponentInChildren<HUDText>();
		// When a HUDText is found, it follows the car with a fixed offset, so added messages
		// appear near the car.
		if(_hud != null)
		{
			UIFollowTarget hudTarget = _hud.gameObject.AddComponent<UIFollowTarget>();
			hudTarget.target = playerCar.transform;
			hudTarget.uiCamera = UICamera.mainCamera;
			hudTarget.gameCamera = Camera.main;
			hudTarget.disableIfInvisible = false;
			hudTarget.offset = new Vector3(0,0.8f,1.8f);
		}

		_instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Clone i goes gap*(i+1) ahead of the scene segment. With gap 200 and extraClones 2, the z
		// offsets are 0, 200 and 400.
		if(!useManualInstances)
		{

			originalPosition = envObject.transform.position;

			objs = new List<GameObject>();
			//original is first 
			objs.Add(envObject);

			for(int i=0;i<extraClones;i++)
			{
				GameObject obj = null;
				if(sourcePrefab != null)
				{
					obj = Instantiate(sourcePrefab) as GameObject;
				}
				else
				{
					obj = Instantiate(envObject) as GameObject;	
				}
				

				Vector3 pos = envObject.transform.position;
				pos.z += gap*(i+1);
				obj.transform.position = pos;
			
				objs.Add(obj);
			}
		}
		else
		{
			if(envObject == null)
			{
				envObject = preInstanced[0];
			}

			originalPosition = envObject.transform.position;

			//first is env
			extraClones = preInstanced.Length-1;
			// preInstanced[0] stays where it is, and entries 1 to n-1 are placed gap*i ahead of
			// envObject.
			objs = new List<GameObject>(preInstanced);

			int obc = objs.Count;
			GameObject obj = null;

			for(int i=1;i<obc;i++)
			{
				obj = objs[i];
				
				Vector3 pos = envObject.transform.position;
				pos.z += gap*i;
				obj.transform.position = pos;
			}

		}

	}
	
	// Update is called once per frame
	void Update () {
	
		// Example with gap 200 and swapDistance 40: with the car at z 500 the limit is 260, so a
		// rear segment at z 250 jumps to the front segment's z plus 200.
		if(objs[0].transform.position.z < playerCar.transform.position.z-swapDistance-gap)
		{
			GameObject pastObj = objs[0];
			
			Vector3 pos = pastObj.transform.position;
			pos.z = objs[extraClones].transform.position.z+gap;
			pastObj.transform.position = pos;

			updateSaherFor(pastObj);
			updateChatPanelFor(pastObj);

			// Remove and then Add rotates the list, so index 0 is again the rearmost segment.
			objs.Remove(pastObj);
			objs.Add(pastObj);

		}
	}

	void updateChatPanelFor(GameObject terr)
	{
		TerrainObj tobj = terr.GetComponent<TerrainObj>();


		// Panel content is keyed to the number of swaps since reset, not to elapsed time.
		checkPanelProgress++;
		tobj.updateChatPanels(checkPanelProgress);
	}

	void updateSaherFor(GameObject terr)
	{
		// Example with saherAfter 5 and saherFreq 2: the 5th swap takes the timer from 0 to -1 and
		// spawns, then the timer is set to 2, so later spawns come on swaps 7, 9 and so on.
		_saherFactor++;
		if(_saherFactor >= saherAfter)
		{
			_saherTimer--;
			if(_saherTimer <= 0)
			{
				//spawn
				_saherTimer=saherFreq;

				TerrainObj to = terr.transform.GetComponent<TerrainObj>();
				// Every TerrainObj needs at least saherPointCount entries in saherPoints.
				Transform saherPoint = to.saherPoints[_currentSaherDir];

				Instantiate(saherPrefab,saherPoint.position,saherPoint.rotation);

				_currentSaherDir++;
				if(_currentSaherDir >= saherPointCount)
				{
					_currentSaherDir = 0;
				}
			}
		}
	}

	private void resetEnv()
	{
		// Positions follow the current list order, so whichever segment is now at index 0 returns
		// to originalPosition.
		for(int i=0;i<extraClones+1;i++)
		{
			Vector3 pos = objs[i].transform.position;

			if(i==0)
			{
				pos = originalPosition;
			}else{
				pos = originalPosition;
				pos.z+=gap*i;
			}
			objs[i].transform.position = pos;
		}
	}

	public void resetGame()
	{
		resetEnv();
		playerCar.reset();
		coinSpawner.reset();

		killSahers();

		// Broadcasts OnReset to the other components on this GameObject; missing receivers raise
		// no error.
		SendMessage("OnReset", SendMessageOptions.DontRequireReceiver);

		_saherFactor = 0;
		_saherTimer = 0;
		_currentSaherDir = 0;
		checkPanelProgress = 0;

		ChatPanelManager.resetCounter();

	}

	public void pauseGame()
	{
		paused = true;
	}

	public void unpauseGame()
	{
		paused = false;
	}

	/// <summary>
	/// Setting the flag also changes the global Time.timeScale; reading it returns only the flag.
	/// </summary>
	public static bool paused{
		get{
			return _paused;
		}
		set{
			_paused = value;
			if(_paused)
			{
				Time.timeScale = pauseFactor;
			}
			else
			{
				Time.timeScale = 1f;
			}
		}
	}

	/// <summary>
	/// Uses NGUI RealTime's unscaled delta, so it keeps advancing while the game is paused.
	/// </summary>
	public static float delta{
		get{
			return RealTime.deltaTime;
		}
	}
	
	/// <summary>
	/// Delta in 60 fps frame units: a 1/60 s frame gives 1.
	/// </summary>
	public float delta60{
		get{
			return delta*60f;
		}
	}

	/// <summary>
	/// Both overloads go through the static instance and do nothing when no HUDText was found; the
	/// short one uses hudColor and 0.1.
	/// </summary>
	public static void addHud(string text, Color c, float stayDuration)
	{
		if(_instance._hud != null)
		{
			_instance._hud.Add(text, c, stayDuration);
		}
	}

	public static void addHud(string text)
	{
		if(_instance._hud != null)
		{
			_instance._hud.Add(text, _instance.hudColor, 0.1f);
		}
	}

	protected void OnDestroy()
	{
		// Clears the static only if it still points to this object.
		if(_instance==this)
		{
			_instance=null;
		}
	}


	public static EnviromentController instance{
		get{
			return _instance;
		}
	}



	public static ScoreHandler scoreHandler{
		get{return _instance._scoreHandler;}
	}

	private void killSahers()
	{
		GameObject[] sahers = GameObject.FindGameObjectsWithTag("saher");

		for(int i=0;i<sahers.Length;i++)
		{
			Destroy(sahers[i]);
		}
	}

	public HUDText hud{
		get{
			return _hud;
		}
	}



}
