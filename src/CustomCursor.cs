using UnityEngine;

public class CustomCursor : MonoBehaviour {

	public Texture2D cursor;
	public Vector2 hotspotPoint;
	public CursorMode mode;

	// Use this for initialization
	void Start () {
		Cursor.SetCursor(cursor, hotspotPoint, mode);
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.I))
		{
			Screen.showCursor = !Screen.showCursor;
		}
	}
}
