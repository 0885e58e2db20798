/*
 * Plays an NGUI tween forward or in reverse to match a toggle's state; inverse flips which state
 * plays forward.
 */
using UnityEngine;

public class ButtonToggle : MonoBehaviour {
		
		public UITweener tweener;
		public UIToggle toggler;
		public bool inverse = false;

		// Use this for initialization
		void Awake ()
		{
			if(tweener == null)
			{
				tweener = transform.GetComponent<UITweener>();
			}
			if(toggler == null)
			{
				toggler = transform.GetComponent<UIToggle>();
			}
		}
	
		// Update is called once per frame
		void Update ()
		{
			
		}
		public void onValueChange()
		{
			// Example: with inverse false, a toggle value of true plays the tween forward.
			if(toggler.value != inverse)
			{
				tweener.PlayForward();
			}
			else
			{
				tweener.PlayReverse();
			}
		}
}
