/*
 * On click, executes every EventDelegate in actions in array order.
 */
using UnityEngine;

public class OnClickAction : MonoBehaviour {
	
	[SerializeField]
	public EventDelegate[] actions;
	
	void OnClick()
	{
		//dowork
		foreach (EventDelegate a in actions) {
			a.Execute();
		}
	}
}
