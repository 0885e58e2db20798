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
		// The unscaled delta keeps the spin at normal speed while the game is paused.
		float amount = speed*Time.unscaledDeltaTime*60f;
		loading_in.transform.Rotate(Vector3.forward , amount);
		loading_out.transform.Rotate(Vector3.forward, -amount);
	}
}
