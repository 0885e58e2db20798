/*
 * Spawns waves of coins ahead of the car on a timer, but not while the car is losing. Update
 * counts the timer down and, at zero, calls spawnSine, which lays coins along a sine curve in
 * front of the car and gives each one the car reference. reset restores the first five-second
 * delay and destroys every object tagged "coins".
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour {

	public GameObject cointPrefab;
	public CarController playerCar;

	/// <summary>
	/// Seconds until the next wave. Start and reset both set it to 5.
	/// </summary>
	private float _nextTimer;

	public float seperation=1f;
	public float verticalSep=10f;
	public int amount=20;
	public float rotateIncrease=20f;
	public float fieldWidth=6f;
	public float frequency=20f;

	// Use this for initialization
	void Start () {
		playerCar = EnviromentController.instance.playerCar;
		_nextTimer = 5f;
	}
	
	// Update is called once per frame
	void Update () {
		_nextTimer-=Time.deltaTime;
		if(_nextTimer < 0f && !playerCar.losing)
		{
			// Adding frequency instead of assigning it keeps the overshoot past zero, so waves
			// stay on a steady period.
			_nextTimer+=frequency;
			spawnSine(amount);
		}
	}

	public void spawnSine(int amount)
	{
		Vector3 initPos = transform.position;
		initPos.z += playerCar.transform.position.z;
		float floatingY = 0f;
		Vector3 angle = Vector3.zero;
		for(int i=0;i<amount;i++)
		{
			initPos.z += seperation;
			// The phase grows by verticalSep degrees per coin. With the default 10, coin 0 sits at
			// x 0 and coin 9 reaches 90 degrees, x = fieldWidth (6), before swinging back.
			initPos.x = Mathf.Sin(Mathf.Deg2Rad*floatingY)*fieldWidth;
			GameObject obj = Instantiate(cointPrefab, initPos, Quaternion.Euler(angle)) as GameObject;
			Coin coin = obj.transform.GetComponent<Coin>();
			coin.playerCar = playerCar;

			floatingY+=verticalSep;

			angle.y += rotateIncrease;
			// Keeps the yaw within 0 to 360 as it grows by rotateIncrease for each coin.
			while(angle.y>360)
			{
				angle.y-=360;
			}
		}


	}

	public void reset()
	{
		_nextTimer = 5f;
		GameObject[] coins = GameObject.FindGameObjectsWithTag("coins");
		if(coins.Length > 0)
		{
			foreach(GameObject coin in coins)
			{
				Destroy(coin);
			}
		}
	}
}
