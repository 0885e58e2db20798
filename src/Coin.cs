/*
 * Spins the coin and removes it once it is more than killDistance behind the player car on z.
 * playerCar must be set by code before Start, or the coin destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour 
{
	[System.NonSerialized]
	public CarController playerCar;

	public float rotationSpeed = 10f;

	public float killDistance = 20f;

	public AudioClip sfx;
	[Range(0f, 1f)]
	public float sfxVolume = 1f;

	private bool _used;
	
	
	// Use this for initialization
	void Start () 
	{
		if (playerCar == null)
		{
			Destroy(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// At 60 fps this turns rotationSpeed degrees per frame.
		transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime * 60f);

		if (transform.position.z < playerCar.transform.position.z - killDistance)
		{
			Destroy(this.gameObject);
		}
	}

	protected void OnTriggerEnter(Collider other)
	{
		// When the "player"-tagged car touches the coin, it shows "+100" and plays sfx. The score
		// itself is added by the car's trigger.
		if (other.tag == "player")
		{
			EnviromentController.addHud("+100");
			AudioSource.PlayClipAtPoint(sfx, this.transform.position, sfxVolume);
			Destroy(this.gameObject);
		}
	}
}
