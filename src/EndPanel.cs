/*
 * End-of-run panel. Enabling it pauses the game and submits a score: off iPhone it sends the
 * player name and run score to ScoreSystem, and on iPhone it sends the local max score to Game
 * Center. updateStuff writes the run score to both labels and to the local max. showScores either
 * fades this panel out and fades the highscore panel in, or opens the Game Center leaderboard.
 */
using UnityEngine;
using InControl;

public class EndPanel : MonoBehaviour {

	public ScoreHandler scoreHandler;

	public UILabel scoreLabel;
	public UILabel maxScoreLabel;

	public GameObject highscorePanel; 

	public UIButton restartButton;

	// Use this for initialization
	void Awake () {
		// Runs in Awake, so the handler is set before the first OnEnable submits the score.
		scoreHandler = EnviromentController.scoreHandler;
	}
	
	// Update is called once per frame
	void Update () {
		if(InputManager.ActiveDevice.Action1.WasPressed)
		{
			// Action1 on the active controller works like a click on the restart button.
			restartButton.gameObject.SendMessage("OnClick",true);
		}
	}

	void OnEnable()
	{
		EnviromentController.paused = true;
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			ScoreSystem.INSTANCE.submitScore(NameEdit.playerName, scoreHandler.score);
		}
		else
		{
			GameCenterManager.instance.submitScore(ScoreSystem.INSTANCE.localMaxScore, "YOUR_LEADERBOARD_ID", false);
		}
	}

	void OnDisable()
	{

	}

	public void updateStuff()
	{
		scoreLabel.text = scoreHandler.score.ToString();
		ScoreSystem.INSTANCE.localMaxScore = scoreHandler.score;
		maxScoreLabel.text = ScoreSystem.INSTANCE.localMaxScore.ToString();
	}

	public void showScores()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			transform.GetComponent<ActivateObject>().tweenDeactivate();
			highscorePanel.GetComponent<ActivateObject>().Activate();
			highscorePanel.GetComponent<TweenAlpha>().PlayForward();
		}
		else
		{
			GameCenterManager.instance.showScores("YOUR_LEADERBOARD_ID");
		}
	}

}
