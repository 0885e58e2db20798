using UnityEngine;

public class TestColorChange : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.transform.renderer.material.color = Color.black;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
