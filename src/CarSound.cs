/*
 * Switches the attached AudioSource between a looping engine clip and a one-shot stopping clip as
 * targetCar's speed crosses stopFactor. With no target set, it follows its own object.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CarSound : MonoBehaviour 
{
    public GameObject targetCar;
    public AudioClip sndMainEngine;
    public AudioClip sndStopping;

    public float stopFactor = 12f;
    private AudioSource _source;
    private bool _running;

	void Start () 
    {
        if(targetCar == null)
        {
            targetCar = this.gameObject;
        }

        _source = transform.GetComponent<AudioSource>();
        _source.playOnAwake = false;
        start();
	}
	
	// Update is called once per frame
	void Update () 
    {
        float speed = targetCar.rigidbody.velocity.magnitude;

        // With the default of 12, dropping to 11.9 plays the stopping clip once, and rising back
        // to 12 restarts the engine loop.
        if(speed < stopFactor)
        {
            stop();
        }
        else
        {
            start();
        }
	}

    public void start()
    {
        // _running makes each switch happen once, so the clip is not restarted every frame.
        if (!_running)
        {
            _source.Stop();

            _source.clip = sndMainEngine;
            _source.loop = true;
            _source.Play();

            _running = true;
        }
    }

    public void stop()
    {
        if (_running)
        {
            _source.Stop();

            _source.clip = sndStopping;
            _source.loop = false;
            _source.Play();

            _running = false;
        }
    }
}
