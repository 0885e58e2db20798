/*
 * Spins two sprites in opposite directions every frame.
 */
using UnityEngine;

public class LoadingAnim : MonoBehaviour {

	public UISprite loading_in;
	public UISprite loading_out;

	public float speed=4;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Dividing by timeScale keeps the spin at normal speed while the game is paused with a
		// tiny time scale.
		float amount = speed*Time.deltaTime*60f/Time.timeScale;
		loading_in.transform.Rotate(Vector3.forward , amount);
		loading_out.transform.Rotate(Vector3.forward, -amount);
	}
}
