/*
 * Sets the toggle from bgm.savedState in Start, then plays or stops bgm whenever the toggle
 * changes.
 */
using UnityEngine;

public class MusicToggler : MonoBehaviour {

	private UIToggle togg;

	public BgmList bgm;

	private bool _active;

	void Awake()
	{
		togg = transform.GetComponent<UIToggle>();
	}

	// Use this for initialization
	void Start () {
		togg.value = bgm.savedState;
		// Set after the first value is applied, so that initial change neither plays nor stops the
		// music.
		_active = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onChange()
	{
		if(_active)
		{
			if(togg.value)
			{
				bgm.play();
			}else{
				bgm.stop();
			}
		}


	}
}
