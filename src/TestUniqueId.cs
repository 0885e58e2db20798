using UnityEngine;

public class TestUniqueId : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log (UniqueId.GetUniqueID());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
