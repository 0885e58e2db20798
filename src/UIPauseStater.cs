using UnityEngine;

public class UIPauseStater : MonoBehaviour {

	//put it on some control widgets
	public PauseStateAction action;
	public bool enableOnPause = false;
	
	private bool _isPaused;
	// Use this for initialization
	void Start () {
		_isPaused = EnviromentController.paused;
	}
	
	// Update is called once per frame
	void Update () {
		if(_isPaused != EnviromentController.paused)
		{
			_isPaused = !_isPaused;
			updateState();

		}
	}

	private void updateState()
	{
		if(action == PauseStateAction.DisableButton)
		{
			UIButton btn = transform.GetComponent<UIButton>();
			btn.isEnabled = _isPaused == enableOnPause;
		}
	}
}
