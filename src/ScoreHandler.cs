/*
 * Tracks the score and an action bar that stays between 0 and 1, calling _car.lose() when the bar
 * empties. While the car isn't losing, each frame with the stabilizer on adds score and refills
 * the bar, and each frame without it drains the bar. Other code adjusts both through addScore and
 * addAction. The score is kept in a MemVar; OnReset zeroes it and refills the bar.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour
{
        private MemVar _scoreVar;
        private float _actionBar = 1.0f;

	public UIProgressBar actionBarUi;
	public UILabel scoreUi;
	public float scoreMultiplier = 10.0f;
        public float actionBarMultiplier = 1.0f;

	private CarController _car;

        void Awake()
        {
	        _scoreVar = new MemVar("score_keeper");
        }

	void Start()
	{
		_car = EnviromentController.instance.playerCar;
	}

        protected void OnReset()
        {
		Debug.Log("ONNN RESET");
		_actionBar = 1.0f;
		_scoreVar.val = 0.0f;
        }

        public int score
        {
		get
		{
			return Mathf.CeilToInt(_scoreVar.val);
		}
		
        }

	public void addScore(float amount)
	{
		_scoreVar.val += amount;
	}

	public void addAction(float amount)
	{

		_actionBar += amount;
		if(_actionBar < 0)
		{
			_actionBar = 0;
			_car.lose();
		}
		else if(_actionBar > 1)
		{
			_actionBar = 1;
		}
	}

	// Update is called once per frame
	void Update ()
        {
		if(!_car.losing)
		{
		    if(_car.stablizerOn)
		    {
		            // Rates are per frame at 60 fps; with the default multiplier of 10, one second
		            // adds 600 points.
		            _scoreVar.val += Time.deltaTime * 60 * scoreMultiplier;
		            _actionBar += actionBarMultiplier * Time.deltaTime * 60;
		    
		            if(_actionBar > 1)
		            {
		                    _actionBar = 1;
		            }
		    }
		    else
		    {
		            _actionBar -= actionBarMultiplier * Time.deltaTime * 60;
		    }
			    
		    if(_actionBar <= 0)
		    {
		            _actionBar = 0;
		            _car.lose();
		    }
	

		    if(actionBarUi != null)
		    {
		            actionBarUi.value = _actionBar;
		            actionBarUi.ForceUpdate();
		    }

		    if(scoreUi != null)
		    {
		            scoreUi.text = Mathf.CeilToInt(_scoreVar.val).ToString();

		    }
		}
	}
}
