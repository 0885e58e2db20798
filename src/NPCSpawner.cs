/*
 * Spawns traffic cars ahead of the player on a countdown that only runs once the score passes 300.
 * Spawn points and car prefabs are each cycled in turn, and each new car gets the "cars" layer,
 * the "npc" tag and the player car reference. The delay is a base plus a random extra, scaled by a
 * factor that shrinks as the score rises. OnReset destroys every npc-tagged object and restarts
 * the timer.
 */
using UnityEngine;

public class NPCSpawner : MonoBehaviour
{
	public float spawnFrequency = 10.0f;
	public float spawnFrequencyRand = 20.0f;

    public float freq1 = 5;
    public float freq2 = 3;
    public float freq3 = 1;
    public float freq4 = 0.5f;

    public CarController playerCar;
    public ScoreHandler scoreHandler;
    public GameObject[] spawnObjects;
    public Transform[] spawnPoints;
	private float _timer = 0;
		
	private int currentSpawn = 0;
	private int currentCar = 0;
	
    // Use this for initialization
    void Start ()
    {
        playerCar = EnviromentController.instance.playerCar;
        scoreHandler = EnviromentController.scoreHandler;
        resetTimer();
    }
	
    // Update is called once per frame
    void Update ()
    {
        if(scoreHandler.score > 300)
        {
	        if(_timer > 0)
	       	    _timer -= Time.deltaTime;
	        else
	        {
		        resetTimer();
		        spawnCar();
	        }
        }
    }

    public void spawnCar()
    {
        if(playerCar.losing)
            return;

        Debug.Log("new npc");
        int numSpawnPoints = spawnPoints.Length;
        int numSpawnObjects = spawnObjects.Length;
        if(numSpawnPoints > 0)
	    {
		    Vector3 spawnPos = spawnPoints[currentSpawn].position;
		    // Spawn point z is treated as an offset from the player, so cars appear the same
		    // distance ahead wherever the player is.
		    spawnPos.z += playerCar.transform.position.z;
		    GameObject obj = Instantiate(spawnObjects[currentCar],spawnPos,spawnPoints[currentSpawn].rotation) as GameObject;
            obj.layer = LayerMask.NameToLayer("cars");
            obj.tag = "npc";
            obj.transform.GetComponent<NPCCar>().playerCar = playerCar;

		    currentCar++;
		    if(currentCar >= numSpawnObjects)
			    currentCar = 0;
		
		    currentSpawn++;
		    if(currentSpawn >= numSpawnPoints)
			    currentSpawn = 0;
	    }
	    else
	    {
		    Debug.LogError("No spawn points defined");
	    }
    }

    protected void OnReset()
    {
        killAllNpc();
        resetTimer();
    }

    public void killAllNpc()
    {
        GameObject[] cars = GameObject.FindGameObjectsWithTag("npc");
        foreach(GameObject car in cars)
        {
            Destroy(car);
        }
    }
    
    private void resetTimer()
    {
        // Example with the defaults: a random extra of 10 gives 20 seconds. Below 3000 points,
        // times freq1 (5), that is 100 seconds; at 10000 or more, times freq4 (0.5), it is 10
        // seconds.
        _timer = spawnFrequency + Random.Range(0,spawnFrequencyRand);
        if(scoreHandler.score < 3000)
        {
            _timer *= freq1;
        }
        else if(scoreHandler.score < 6000)
        {
            _timer *= freq2;
        }
        else if(scoreHandler.score < 10000)
        {
            _timer *= freq3;
        }
        else
        {
            _timer *= freq4;
        }
    }
}
