/*
 * Drives a traffic car forward under physics until it hits something on the "cars" layer, then
 * brakes the front wheels and stops its audio. The spawner must set playerCar before Start runs,
 * or the car destroys itself. Update removes the car once it falls below y -50 or is 60 units
 * behind the player.
 */
using UnityEngine;

public class NPCCar : MonoBehaviour
{
    public float maxSpeed = 10;
    public float acceleration = 3;

    public WheelCollider ww_FR;
    public WheelCollider ww_FL;
    public WheelCollider ww_BR;
    public WheelCollider ww_BL;

    [System.NonSerialized]
    public CarController playerCar;
    private bool _stopped = false;

    // Use this for initialization
    void Start()
    {
	    // A one-off velocity change gives the car a starting push; FixedUpdate then keeps adding
	    // force while speed is under maxSpeed.
	    rigidbody.AddRelativeForce(Vector3.forward * acceleration,ForceMode.VelocityChange);

        if(playerCar == null)
            GameObject.Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < -50)
            destroy();

        if(playerCar.transform.position.z > transform.position.z + 60)// + 60 just in case player cut to side
        {
            destroy();
        }
    }

    protected void FixedUpdate()
    {
	    if(!_stopped)
	    {
		    if(speed < maxSpeed)
			    rigidbody.AddRelativeForce(Vector3.forward * acceleration);
	    }
        else
        {
            ww_FR.brakeTorque = 50;
            ww_FL.brakeTorque = 50;
        }
         

    }

    public float speed
    {
	    get
	    {
		    return rigidbody.velocity.magnitude;
	    }
    }

    void OnCollisionEnter(Collision collision)
    {
	    if(collision.gameObject.layer == LayerMask.NameToLayer("cars"))
	    {
            AudioSource sourceComp = transform.GetComponent<AudioSource>();
            if(sourceComp != null)
            {
                sourceComp.Stop();
            }
            _stopped = true;		
	    }   
    }
    
    public void destroy()
    {
        GameObject.Destroy(gameObject);
    }
}
