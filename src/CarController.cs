/*
 * Drives the player car. Each frame, steering from a controller, a screen touch or device tilt is
 * read into accDir. FixedUpdate turns accDir into front-wheel steer angles, adds forward
 * acceleration toward a slowly rising target speed, and applies roll torque. A stabilizer state
 * shared between Update and FixedUpdate catches rapid left-right input, leans the car toward
 * optimalAngle and then snaps it level. Collisions and OuterBounds triggers cost points, and coins
 * add 100. If the car stays below 40% of the target speed after three seconds, it brakes and the
 * end panel follows.
 */
using UnityEngine;

public class CarController : MonoBehaviour 
{
    public float tireSpeed = 10;// the speed calibration of tire, about how long it uses to rotate
    public Transform Wheel_FR;
    public Transform Wheel_FL;
    public Transform Wheel_BR;
    public Transform Wheel_BL;
    public WheelCollider ww_FR;
    public WheelCollider ww_FL;
    public WheelCollider ww_BR;
    public WheelCollider ww_BL;

    private Transform[] wheels;

    public bool stablizerOn = false;
    public float steeringMul = 2f;// how well does car steer' specify in percentage ratios (1f, 0.3f...)
    public float optimalAngle = 37f;// optimal angle at which car doesn't spin nor move straight
    public float stablizeFactor = 1f;

    public float stabValue;
    
    /// <summary>
    /// Target speed. reset sets it to desiredSpeed, and it then grows by speedIncreaseTime per
    /// second up to totalMaxSpeed. Forward force is added only while the actual speed is below it.
    /// </summary>
    private float _finalSpeed;

    public float liftDetectTime = 1f;
    public float liftOffSnap = 10f;
    public float liftAttemptValue = 1f;

    public float acceleration = 3f;
    public float desiredSpeed = 10f;
    public float speedIncreaseTime = 0.001f;
    public float totalMaxSpeed = 30f;

    private float accDir;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
    public string debugStuff = string.Empty;

    //stablize data
    private float _directionVelPower;
    /// <summary>
    /// Roll angle in degrees that stablizeCar pushes toward while the stabilizer is on. It is plus
    /// or minus optimalAngle, chosen by the steering direction.
    /// </summary>
    public float _stabTargetAngle;
    /// <summary>
    /// Counts down liftDetectTime after the stabilizer turns on. The snap-back check waits until it
    /// reaches zero.
    /// </summary>
    private float _liftOffTimer;

    public float snapDuration = 2f;

    public Vector3 wheelRotation = new Vector3(0f, 0f, 1f);
    public float endPanelDelay = 2f;
    private float _runTime;
    private bool _lose;
    public UIWidget endPanel;
    public AudioSource accidentSound;

    private float _speed;
    private bool _finalLose;

    private ScoreHandler _scoreHandler;

    /// <summary>
    /// While positive, blocks new flip detection after a snap-back.
    /// </summary>
    private float _snapTimer;
    private float _endPanelDelayTimer;
    public float touchDamping = 0.2f;
    public float touchPower = 1f;

    private float touchDampRef;

    private float halfScreen;
    private float touchTopCut;
    /// <summary>
    /// 40% of _finalSpeed, recomputed each frame. A target of 10 gives 4, and the cap of 30 gives
    /// 12.
    /// </summary>
    private float _loseSpeed;
    public bool disableTouch = false;


    /**************************************
     *      SOUND EFFECTS                 *
     **************************************/
    public AudioClip collideClip = null;
    /// <summary>
    /// Limits collision sounds against non-car objects to one per 0.2 seconds.
    /// </summary>
    private float collisionSoundTimer = 0f;

    /// <summary>
    /// Static copy of the stored control preference, shared by all instances and filled by the
    /// useTouchInput property.
    /// </summary>
    private static bool _useTouchControls = false;
    private InControl.InputDevice inputDevice;

	// Use this for initialization
	private void Start ()
    {
		// Reading the property loads the saved preference into _useTouchControls before the first
		// Update chooses a control mode.
		bool temp = useTouchInput;
		inputDevice = InControl.InputManager.ActiveDevice;
	
		_scoreHandler = EnviromentController.scoreHandler;

        // store object info
        originalPosition = this.transform.position;
        // The starting pose is captured before reset(), because reset moves the car back to it.
        originalRotation = this.transform.rotation;
        wheels = new Transform[4] { Wheel_FR, Wheel_FL, Wheel_BR, Wheel_BL };
        reset();

        // A touch to the right of this x steers right; any other touch steers left.
        halfScreen = Screen.width * 0.5f;
        touchTopCut = Screen.height - 90;
	}

    public static bool useTouchInput
    {
        get
        {
            // A missing key is stored as 0, so by default Update steers by device tilt.
            if (PlayerPrefs.HasKey("useTouchInput"))
            {
                int val = PlayerPrefs.GetInt("useTouchInput");
                _useTouchControls = (val == 1);
            }
            else
            {
                _useTouchControls = false;
                PlayerPrefs.SetInt("useTouchInput" , 0);
            }

            return _useTouchControls;
        }

        set
        {
            Debug.Log("setting to: " + value.ToString());
            int val = value ? 1 : 0;
            PlayerPrefs.SetInt("useTouchInput", val);
            
            _useTouchControls = value;
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        _loseSpeed = _finalSpeed * 0.4f;

        // While timeScale is near zero (paused), steering, the stabilizer and the lose checks are
        // skipped.
        if (Time.timeScale < 0.001f)
            return;

        updateTires();

        handleInControls();

        inputDevice = InControl.InputManager.ActiveDevice;

        // When the flag is true, steering comes from the controller, with touch overriding it.
        // Otherwise it comes from device tilt.
        if (_useTouchControls)
        {
            handleInControls();
        }
        else
        {
            handleMobileControls();
        }

		if (_useTouchControls)
        {
            handleInControls();
        }
        else
        {
            handleMobileControls();
        }

        #region stuff
        // check side offset (angular)
        if (stablizerOn)
        {
            // check for half our wheels dropping off the ground first ..
            if (_liftOffTimer > 0)
            {
                _liftOffTimer -= Time.deltaTime;
                if (_liftOffTimer <= 0)
                    _liftOffTimer = 0;
            }
            else
            {
             
                // Snap-back: once the lift-off wait has ended and the roll is within liftOffSnap
                // degrees of level, the stabilizer turns off, the rotation is stopped and
                // snapDuration starts.
                if (Mathf.Abs(Mathf.DeltaAngle(this.transform.localEulerAngles.z, 0f)) <= liftOffSnap)
                {
                    Debug.Log("snap");
                    _snapTimer = snapDuration;

                    _directionVelPower = 0f;
                    stablizerOn = false;

                    // stop car from rolling
                    rigidbody.angularVelocity = Vector3.zero;

                }
            }

        }
        else
        {
            if (_snapTimer > 0f)
            {
                _snapTimer -= Time.deltaTime;
            }
            else
            {
                // check for jam flip condition .. if car is trying to go left and right constantly with quick input ..
                if (Mathf.Sign(_directionVelPower) != Mathf.Sign(accDir) && Mathf.Abs(_directionVelPower - accDir) > liftAttemptValue && accDir != 0f)
                {
                    if (Mathf.Abs(_directionVelPower) > 0.1f)
                    {
                        // now we're in a jam flip condition ..
                        if (accDir > 0f)
                        {
                            _stabTargetAngle = optimalAngle;
                        }
                        else
                        {
                            _stabTargetAngle = -optimalAngle;
                        }

                        stablizerOn = true;
                        _liftOffTimer = liftDetectTime;

                        _directionVelPower = 0f;
                    }
                }
            }
        }


        _runTime += Time.deltaTime;

        // The first three seconds are exempt so the car can reach speed. Each frame spent below
        // the threshold counts down the end-panel delay, and the delay is not restored if speed
        // recovers. When it runs out, the body turns kinematic, the panel is filled and faded in,
        // and handleLoseAd.Lose() is called. _finalLose makes this happen only once.
        if (_runTime > 3f && speed < _loseSpeed && !_finalLose)
        {
            _lose = true;
            _endPanelDelayTimer -= Time.deltaTime;
            if (_endPanelDelayTimer < 0f)
            {
                rigidbody.isKinematic = true;
                _finalLose = true;
                endPanel.gameObject.SetActive(true);
                endPanel.transform.GetComponent<EndPanel>().updateStuff();
                endPanel.transform.GetComponent<TweenAlpha>().PlayForward();

                handleLoseAd.Lose();
            }

            ww_FR.brakeTorque = 0f;
            ww_FL.brakeTorque = 0f;
            ww_BL.brakeTorque = 0f;
            ww_BR.brakeTorque = 0f;
        }

        if (collisionSoundTimer > 0f)
        {
            collisionSoundTimer -= Time.deltaTime;
            if (collisionSoundTimer < 0f)
            {
                collisionSoundTimer = 0f;
            }
        }

        #endregion
	}


    // FixedUpdate
    //
    private void FixedUpdate()
    {
        // get the magnitude of the velocity
        _speed = this.rigidbody.velocity.magnitude;
        // _directionVelPower trails accDir. At a 0.02 s step the lerp factor is 0.36, and the
        // nudge at the end of this method closes a further 10% of the remaining gap.
        _directionVelPower = Mathf.Lerp(_directionVelPower, accDir, 0.3f * Time.deltaTime * 60f);

        if (stablizerOn)
        {
            stablizeCar();
        }
        else
        {
            // While the stabilizer is off, the car is pushed back toward zero roll on every
            // physics step.
            snapCarToGround();
        }

        if (!_lose)
        {
            // With the default speedIncreaseTime of 0.001, the target rises by only 0.001 per
            // second.
            if (_finalSpeed < totalMaxSpeed)
            {
                _finalSpeed += speedIncreaseTime * Time.deltaTime;
            }
            else
            {
                _finalSpeed = totalMaxSpeed;
            }

            // Adds acceleration (3 by default) along the car's own forward axis, independent of
            // mass.
            if (this.rigidbody.velocity.magnitude < _finalSpeed)
                this.rigidbody.AddRelativeForce(Vector3.forward * acceleration, ForceMode.Acceleration);
        }
        else
        {
            
            // Once losing, all four wheels brake.
            ww_FR.brakeTorque = 50f;
            ww_FL.brakeTorque = 50f;
            ww_BL.brakeTorque = 50f;
            ww_BR.brakeTorque = 50f;
        }

        // accDir is used directly as the front wheels' steer angle in degrees.
        ww_FR.steerAngle = accDir;
        ww_FL.steerAngle = accDir;

        _directionVelPower += ((accDir - _directionVelPower) * 0.1f);
    }

    // OnCollisionEnter
    //
    private void OnCollisionEnter(Collision collision)
    {
        // Each non-wheel contact with the cars layer plays the accident sound and costs 0.1, so a
        // hit with three body contacts costs 0.3.
        if (collision.gameObject.layer == LayerMask.NameToLayer("cars"))
        {
            ContactPoint[] contacts = collision.contacts;
            foreach (var item in contacts)
            {
                if (item.thisCollider is WheelCollider)
                {
                    // do nothing
                }
                else
                {
                    accidentSound.Play();
                    _scoreHandler.addAction(-0.1f);
                }
            }


        }
        else
        {
            // if no collide clip is available, don't do anything ..
            if (collideClip != null)
            {
                // For other objects, the first non-wheel contact whose other collider is not
                // tagged "player" plays collideClip at half volume and starts the 0.2 s cooldown.
                if (collisionSoundTimer <= 0f)
                {
                    foreach (var item in collision.contacts)
                    {
                        if (!(item.thisCollider is WheelCollider))
                        {
                            if (item.otherCollider.tag != "player")
                            {
                                collisionSoundTimer = 0.2f;
                                Debug.Log("PARA: " + item.otherCollider.gameObject.name);
                                AudioSource.PlayClipAtPoint(collideClip, transform.position, 0.5f);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    // handleInControls
    //
    private void handleInControls()
    {
        // The controller's x direction is replaced by the touch value whenever the screen is
        // pressed. With steeringMul 2, full right aims at 1.6 degrees, and at 60 fps the lerp
        // factor is about 0.33.
        var kbValue = inputDevice.Direction.X;
        float tpValue = getTouchValue();


        if (tpValue != 0f)
        {
            kbValue = tpValue;
        }

        accDir = Mathf.Lerp(accDir, kbValue * steeringMul * 0.8f, Time.deltaTime * 20);
    }

    // handleMobileControls
    //
    private void handleMobileControls()
    {
        // Tilt x is scaled by steeringMul times 5, so a tilt of 0.3 with steeringMul 2 aims at 3
        // degrees. At 60 fps the lerp factor is 0.5.
        accDir = Mathf.Lerp(accDir, Input.acceleration.x * steeringMul * 5f, 0.5f * Time.deltaTime * 60f);
    }

    // getTouchValue
    //
    private float getTouchValue()
    {
        // Returns +1 for a press on the right half of the screen and -1 for the left half. It
        // returns 0 when nothing is pressed or while disableTouch is set.
        float value = 0f;

        if (Input.GetMouseButton(0))
        {
            Vector3 mousePos = Input.mousePosition;

            if (!disableTouch)
                value = (mousePos.x > halfScreen) ? 1f : -1f;
        }

        return value;
    }

    // handleTouchControls
    //
    public void handleTouchControls()
    {
        // Works like getTouchValue but scales by touchPower times steeringMul, and the P and Q
        // keys force right and left. Steering is zeroed once losing.
        float value = 0f;


        if (!_lose)
        {
            float temp = touchPower * steeringMul;
            if (Input.GetMouseButton(0))
            {
                Vector3 mousePos = Input.mousePosition;

                if (!disableTouch)
                    value = (mousePos.x > halfScreen) ? temp : -temp;
            }


            if (Input.GetKey(KeyCode.P))
            {
                value = temp;
            }
            else if (Input.GetKey(KeyCode.Q))
            {
                value = -temp;
            }



            accDir = Mathf.Lerp(accDir, value, touchDamping * Time.deltaTime * 60);
        }
        else
        {
            accDir = 0f;
        }

    }

    // stopTouchControls
    //
    public void stopTouchControls()
    {
        disableTouch = true;
    }

    // enableTouchControls
    //
    public void enableTouchControls()
    {
        disableTouch = false;
    }

    // OnTriggerStay
    //
    private void OnTriggerStay(Collider other)
    {
        // Deducts about 0.13 per second while the car stays inside a trigger tagged OuterBounds.
        if (other.tag == "OuterBounds")
            _scoreHandler.addAction(-0.13f * Time.deltaTime);
    }

    // toggleStablizer
    //
    public void toggleStablizer()
    {
        stablizerOn = !stablizerOn;
    }

    // updateControls
    //
    private void updateControls()
    {
        accDir = Input.GetAxis("Horizontal") * steeringMul;
    }

    private void updateTires()
    {
        // spin wheels
        float spin = rigidbody.velocity.z * 0.02f;
        // An axis spins only when its wheelRotation component equals exactly 1. The spin per frame
        // is 2% of the world z velocity (0.5 at 25), and it is not scaled by frame time.
        foreach (Transform wheel in wheels)
        {
            if (wheelRotation.z == 1f)
                wheel.RotateAround(wheel.forward, spin);

            if (wheelRotation.x == 1f)
                wheel.RotateAround(wheel.right, spin);

            if (wheelRotation.y == 1f)
                wheel.RotateAround(wheel.up, spin);
        }
    }

    public void reset()
    {
        this.gameObject.SetActive(false);
        rigidbody.isKinematic = false;
        this.gameObject.SetActive(true);

        // Restores the start pose, clears the wheel torques and sets a world-z velocity of
        // desiredSpeed, so a round starts already moving.
        this.transform.position = originalPosition;
        transform.rotation = originalRotation;

        // wheels
        ww_FR.brakeTorque = 0f;
        ww_FL.brakeTorque = 0f;
        ww_BL.brakeTorque = 0f;
        ww_BR.brakeTorque = 0f;

        ww_FR.motorTorque = 0f;
        ww_FL.motorTorque = 0f;
        ww_BL.motorTorque = 0f;
        ww_BR.motorTorque = 0f;

        rigidbody.velocity = new Vector3(0, 0, desiredSpeed);
        rigidbody.angularVelocity = Vector3.zero;

        // Clears the stabilizer, the timers and the lose flags, and rearms the end-panel delay.
        stablizerOn = false;
        _liftOffTimer = 0f;
       
        _directionVelPower = 0f;
        _stabTargetAngle = 0f;
        _runTime = 0;

        _lose = false;
        _finalLose = false;
        _endPanelDelayTimer = endPanelDelay;

        accDir = 0f;
        _finalSpeed = desiredSpeed;

    }

    /****************************************
     *  FUNCTIONS
     ***************************************/
    // stablizeCar
    //
    private void stablizeCar()
    {

        float angleOffset = Mathf.DeltaAngle(this.transform.localEulerAngles.z, _stabTargetAngle);

        stabValue = angleOffset;

        // Torque scales with the roll error and the world z velocity. Rolled to 10 and aiming at
        // 37, the error is 27; at velocity.z 20 with factor 1 that gives 540. At a standstill no
        // torque is applied.
        float power = angleOffset * stablizeFactor * this.rigidbody.velocity.z;

        this.rigidbody.AddRelativeTorque(0f, 0f, power);
    }

    // snapCarToGround
    //
    private void snapCarToGround()
    {
        
        float angleOffset = Mathf.DeltaAngle(this.transform.localEulerAngles.z, 0f);

        stabValue = angleOffset;

        float power = angleOffset * stablizeFactor * this.rigidbody.velocity.z;

        // Works like stablizeCar but aims at level and doubles the torque.
        this.rigidbody.AddRelativeTorque(0f, 0f, power * 2f);
    }

    protected void OnTriggerEnter(Collider other)
    {
        // Adds 100 to the score. The coin's own trigger shows the matching "+100" and removes the
        // coin.
        if (other.gameObject.tag == "coins")
        {
            _scoreHandler.addScore(100f);
        }
    }

    /****************************************
     *  FUNCTIONS
     ***************************************/
    // lose
    //
    public void lose()
    {
        // Only the first call rearms the end-panel delay; later calls leave the countdown running.
        if (!_lose)
        {
            _endPanelDelayTimer = endPanelDelay;
        }

        _lose = true;
    }

    /****************************************
     *  PROPERTIES
     ***************************************/
    public float speed
    {
        get
        {
            // Velocity magnitude as sampled in the last FixedUpdate.
            return _speed;
        }
    }

    public bool losing
    {
        get
        {
            return _lose;
        }   
    }
}
