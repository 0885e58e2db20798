/*
 * Plays a sound on entering an "enviroment" tagged trigger, and starts dust while inside a
 * ground-layer collider above speed 5. Below speed 5 the dust stops; at exactly 5 its state is
 * left unchanged.
 */
using UnityEngine;

public class TireGroundSound : MonoBehaviour {

	public CarController playerCar;
	private LayerMask groundLayer;
	public AudioSource source;
	public ParticleSystem dustParticles;
	// Use this for initialization
	void Start () {
		groundLayer = LayerMask.NameToLayer("ground");		
	}
	
	// Update is called once per frame
	void Update () {
		if(dustParticles!=null && playerCar.speed < 5)
		{
			dustParticles.Stop();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "enviroment")
		{
			source.Play();
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(dustParticles!=null && !dustParticles.isPlaying && playerCar.speed > 5 && 
			other.gameObject.layer == groundLayer)
		{
			dustParticles.Play();
		}
	}


}
