/*
 * Shows the leaderboard in a scroll view. Enabling it pauses the game and calls getScores, which
 * clears the rows, shows the loading animation and asks ScoreSystem for scores unless a request is
 * already running. Update polls until ScoreSystem stops working, then either builds one row per
 * entry or shows the network error label. _waitingForScores ties each request to that poll.
 */
using UnityEngine;

public class GUI_ScoreView : MonoBehaviour {


	public float sepration = 2f;

	public UIWidget loadingAnim;

	public GameObject pfScoreItem;
	public UIScrollView scrollView;

	public ScoreSystem scoreSystem;

	public UIWidget container;

	public UILabel networkErrorLabel;

	/// <summary>
	/// True from the request until Update sees isWorking go false. While it is set, getScores
	/// starts no new wait.
	/// </summary>
	private bool _waitingForScores;
	// Use this for initialization
	void Start () {

		if(scoreSystem == null)
		{
			scoreSystem = ScoreSystem.INSTANCE;
		}

		clearItems();



		loadingAnim.gameObject.SetActive(false);

		networkErrorShow = false;
	
	}

	void OnEnable()
	{
		// The first OnEnable comes before Start, so an unassigned scoreSystem is looked up here too.
		if(scoreSystem == null)
		{
			scoreSystem = ScoreSystem.INSTANCE;
		}
		getScores();
		EnviromentController.paused = true; 
	}

	void Update()
	{
		if(_waitingForScores && !scoreSystem.isWorking)
		{
			loadingAnim.gameObject.SetActive(false);
			_waitingForScores = false;
			if(!scoreSystem.error)
			{
				populateScores();
			}else{
				Debug.Log("yes no network!");
				networkErrorShow = true;
			}
		}
	}

	bool networkErrorShow
	{
		get{return networkErrorLabel.gameObject.activeSelf;}
		set{ networkErrorLabel.gameObject.SetActive(value); }
	}

	public void getScores()
	{
		clearItems();
		networkErrorShow = false;

		if(!_waitingForScores)
		{
			if(scoreSystem != null)
			{
				_waitingForScores = true;
				loadingAnim.gameObject.SetActive(true);

				// If a request is already running, the view waits for that one instead of starting
				// another.
				if(scoreSystem.isWorking)
				{
					Debug.Log("already requesting!");
				}else{
					scoreSystem.requestScores();
				}

			}
		}
	}

	void populateScores()
	{
		ScoreEntry[] entries = scoreSystem.scores;

		if(entries != null && entries.Length >0)
		{
			int ec = entries.Length;

			for(int i=0;i < ec;i++)
			{
				GameObject itemGO = NGUITools.AddChild(scrollView.gameObject, pfScoreItem);
				GUI_ScoreEntry item = itemGO.transform.GetComponent<GUI_ScoreEntry>();
				item.setData(entries[i]);
				item.transform.parent = scrollView.transform;//we need it to be in the center!
				Vector3 pos = item.transform.position;
				pos.x = 0f;
				// Rows stack downward: row i sits at y = -(height + sepration) * i. With height 40
				// and sepration 2, that gives 0, -42, -84.
				pos.y = (item.uiSprite.localSize.y+sepration)*i*-1f;
				pos.z = 0f;


				item.transform.localPosition = pos;
				
				item.uiSprite.rightAnchor.target = scrollView.transform;
				item.uiSprite.leftAnchor.target = scrollView.transform;
				item.GetComponent<UIDragScrollView>().scrollView = scrollView;
			}



		}





		// Resets the scroll position and scrollbars after every rebuild, including when no entries
		// came back.
		scrollView.ResetPosition();
		scrollView.UpdatePosition();
		scrollView.UpdateScrollbars(true);
	}

	public void clearItems()
	{
		int scoreItemC = scrollView.transform.childCount;
		// childCount is read once. Destroy takes effect at the end of the frame, so GetChild(i)
		// still finds every child.
		for(int i=0;i < scoreItemC;i++)
		{
			Destroy(scrollView.transform.GetChild(i).gameObject);
		}
	}

}
