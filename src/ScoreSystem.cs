/*
 * Talks to a score server through form posts to score_php. requestScores fetches a ranked list
 * into scores under a timeout, and submitScore sends a name and score with two derived check
 * values. The coroutines share state through _isWorking, _isSubmitting and _error, which callers
 * read through properties to tell when a request has finished or failed. The best local score is
 * kept in a MemVar record and the global position in PlayerPrefs. Start keeps the first instance
 * across scene loads as INSTANCE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreSystem : MonoBehaviour 
{
	//components
	private bool _isWorking;
	private bool _isSubmitting;
	
	//scores
	private ScoreEntry[] _scores;
	private string _nameToSubmit = string.Empty;
	//test
	private string _serverReturn = string.Empty;
	private string _span = "all";

	private int _scoreToSubmit;
	private bool _error;
	private MemVar _localScore;
	public string score_php ="http://127.0.0.1/score/score.php";
	public float serverTimeout = 10;
	public int server_secret = 0;
	public int maxScores = 30;


	#region request and submit

	public void requestScores()
	{
		if(!_isWorking)
		{
			// Started by name so the timeout path can stop it with StopCoroutine using the same
			// string.
			StartCoroutine("__requestScores");
		}
	}
	
	private IEnumerator __requestScores()
	{
		//don't request multiple tasks
		if(!_isWorking)
		{
			_isWorking = true;
			
			string uid = UniqueId.GetUniqueID();
			WWWForm formData = new WWWForm();
			formData.AddField("act","get");
			formData.AddField("uid",uid);
			formData.AddField("span",_span);
			formData.AddField("max",maxScores);

			// Counted down with unscaled time, so a game running at timeScale 0 still times out;
			// with serverTimeout 10 the request is disposed after 10 real seconds and _error is
			// set.
			float timeout = serverTimeout;

			//wait request
			WWW www = new WWW(score_php,formData);


			//////////
			while(!www.isDone)
			{
				timeout -= Time.unscaledDeltaTime;
				if(timeout<=0)
				{
					timeout = 0;
					www.Dispose();
					_isWorking = false;
					_error = true;
					StopCoroutine("__requestScores");
					yield break;
				}
				yield return null;
			}
			_isWorking = false;
			//////////
			
			if(string.IsNullOrEmpty(www.error))
			{
				string data = www.text;
				_serverReturn = data;
				// Expects entries like "p1,120,DE,1;p2,90,FR,0;": the trailing empty entry is
				// skipped, and p1 gets position 1, country "de" and isYou true.
				string[] entries = data.Split(';');
				List<ScoreEntry> score_list = new List<ScoreEntry>();
				int counter = 1;
				try
				{
					foreach(string entry in entries)
					{
						//bullet proof
						if(string.IsNullOrEmpty(entry)) continue;
						string[] fields = entry.Split(',');
						ScoreEntry ent = new ScoreEntry();
						ent.name = fields[0];
						ent.score = int.Parse(fields[1]);		
						ent.country = fields[2].ToLower();
						ent.isYou = fields[3] == "1";
						ent.position = counter;
						score_list.Add(ent);
						counter++;
					}
					_error = false;
				}
				catch
				{
					// An entry with fewer than four fields or a non-integer score throws, and the
					// whole list is dropped rather than kept partial.
					_error = true;
					score_list.Clear();
				}
				finally
				{
					// Runs after both success and a parse error, so a parse error leaves scores as
					// an empty array; a network error skips this and keeps the previous scores.
					_scores = score_list.ToArray();
				}
			}
			else
			{
				Debug.Log ("errrror");
				_error = true;
			}
		}
	}
	//local max score
	public void submitScore(string name, int score)
	{
		//set the local max score
		localMaxScore = score;
		// If a submit is already running, only these fields change; the running coroutine sees the
		// difference when its response arrives and sends again.
		_scoreToSubmit = score;
		_nameToSubmit = name;
		if(!_isSubmitting)
		{
			StartCoroutine("__submitScore");
		}
	}
	
	private IEnumerator __submitScore()
	{
		string uid = UniqueId.GetUniqueID();
		// Snapshot of what this run sends, compared after the response to detect a newer score.
		string sentName = _nameToSubmit;
		int sentScore = _scoreToSubmit;
		
		// Example with server_secret 3 and score 10: hash1 = (10 + 3) * 2 = 26, hash2 = (26 - 3) *
		// 4 - 10 = 82.
		int hash1 = (_scoreToSubmit +server_secret)*2;
		int hash2 = (hash1-server_secret)*4-_scoreToSubmit;

		WWWForm form = new WWWForm();
		form.AddField("act","submit");
		form.AddField("uid",uid);
		form.AddField("name",_nameToSubmit);
		form.AddField("hash1",hash1);
		form.AddField("hash2",hash2);
		form.AddField("score",_scoreToSubmit);

		
		WWW www = new WWW(score_php,form);

		_isSubmitting = true;

		yield return www;
		
		_isSubmitting = false;
		// a score handed in while this one was under way is sent now
		if(sentName != _nameToSubmit || sentScore != _scoreToSubmit)
		{
			StartCoroutine("__submitScore");
		}

		if(string.IsNullOrEmpty(www.error))
		{
			Debug.Log("score seems to be submitted");
		}
		Debug.Log("returned: "+www.text);
	}
	//test comm
	private IEnumerator __testIp()
	{
		WWWForm form = new WWWForm();
		form.AddField("act","ip");
		
		WWW www = new WWW(score_php,form);
		yield return www;
		_serverReturn = www.text;
	}
	public void testIp()
	{
		StartCoroutine("__testIp");
	}
	#endregion

	#region statics
	private static ScoreSystem _instance = null;
	#endregion
	public bool isWorking{get{ return _isWorking; }}
	public bool isSubmitting{get{ return _isSubmitting; }}
	/// <summary>
	/// Null until the first successful response has been parsed.
	/// </summary>
	public ScoreEntry[] scores{get{ return _scores; }}
	public static ScoreSystem INSTANCE{get{ return _instance; }}
	
	public string serverReturn{get{ return _serverReturn; }}

	public string span {
		get {
			return _span;
		}
		set {
			_span = value;
		}
	}
	
	/// <summary>
	/// Creates the MemVar record on first use, so both localMaxScore accessors work before anything
	/// else has set it up.
	/// </summary>
	private void initLocalScore()
	{
		//check if _localMaxScore initilized
		if(_localScore==null)
		{
			//create max score record
			_localScore = new MemVar("_dangal");
		}
	}

	public int localMaxScore
	{
		get
		{
			initLocalScore();
			_localScore.load ();
			// Reloads before every read and floors the stored value to an int.
			return Mathf.FloorToInt(_localScore.val);

		}
		set
		{
			//set the highest score
			initLocalScore();
			
			_localScore.load ();
			// Only a higher score is saved: with 120 stored, setting 90 leaves 120.
			if(value>_localScore.val)
			{
				_localScore.val = value;
				_localScore.save ();
			}
		}
	}
	public int globalPosition
	{
		get
		{
			// Returns 0 when no position has been stored.
			if(PlayerPrefs.HasKey("globalPosition"))
				return PlayerPrefs.GetInt("globalPosition");
		
			return 0;
		}
		set
		{
			PlayerPrefs.SetInt("globalPosition",value);
		}
	}
	
	public bool error 
	{
		get {
			return _error;
		}
	}

	#region unity-methods
	
	protected void Start () 
	{
		if( _instance == null)
		{
			DontDestroyOnLoad(this);
			_instance = this;   
			init(); 
		}
		else
		{
			// On a duplicate, only this component is destroyed; its GameObject stays.
			Destroy(this);
		}
	}
	
	private void init()
	{
	}

	protected void Update () 
	{
	
	}
	#endregion

}

public class ScoreEntry
{
	public string name = string.Empty;
	public int score;
	//add few vars
	public string country = string.Empty;
	public bool isYou;
	public int position;
	public override string ToString ()
	{
		// Example output: "p1 >> de [120] <YOU>", or ending in <X> for other players' entries.
		string str =  name+ " >> "+ country + " ["+score+"]";
		if(isYou) str+= " <YOU>";
		else  str+= " <X>";
		return str;
	}
}
