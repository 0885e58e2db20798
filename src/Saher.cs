/*
 * Flashes once when the player comes within flashDistance along z. When the player hits it, it
 * awards 5000 points, is pushed forward and blinks until timer runs out, then the container is
 * destroyed. The container is also destroyed once the player is killDistance past it. Example with
 * the defaults: after a hit it blinks every 1 second and is removed after 5 seconds.
 */
using UnityEngine;

public class Saher : MonoBehaviour {
	
	public float timer = 5.0f;
	public float pushForce = 50.0f;

	public GameObject container;
	public GameObject flashObj;
	public bool flashOnPlayer = true;
	public float flashDistance = 5.0f;
	public float flashOffTimer = 0.1f;
	private bool _dead = false;
	private bool _flashed = false;
	public float deathFlashFreq = 1.0f;
	private float _deathFlashTimer = 0.0f;
	public float killDistance = 20.0f;

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 playerPos = EnviromentController.instance.playerCar.transform.position;

		
		
		if(_dead)
		{
			timer -= Time.deltaTime;
			_deathFlashTimer -= Time.deltaTime;
			
			if(_deathFlashTimer < 0)
			{
				// Adding the period instead of resetting it keeps the blink rate steady when a
				// frame overshoots.
				_deathFlashTimer += deathFlashFreq;
				
				bool active = flashObj.activeSelf;
				flashObj.SetActive(!active); // swish between true/false :D
			}
			
			if(timer <= 0)
			{
				GameObject.Destroy(container);
			}
		}
		else if(flashOnPlayer)
		{
			if(!_flashed)
			{
				if(Mathf.Abs(playerPos.z - transform.position.z) < flashDistance)
				{
					_flashed = true;
					flashObj.SetActive(true);
				}
			}
			else
			{
				if(flashOffTimer > 0)
					flashOffTimer -= Time.deltaTime;
				else
				{
					flashOnPlayer = false;
					flashObj.SetActive(false);
				}
			}
		}

		if(playerPos.z > transform.position.z + killDistance)
		{
			GameObject.Destroy(container);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "player")
		{
			if(!_dead)
			{
				EnviromentController.scoreHandler.addScore(5000);
				EnviromentController.addHud("+5000",Color.magenta,1f);

				_dead = true;
				rigidbody.AddForce(Vector3.forward * pushForce,ForceMode.Impulse);
				_deathFlashTimer = deathFlashFreq;	
			}
		}
	}
}
