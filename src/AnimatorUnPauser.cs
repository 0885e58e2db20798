/*
 * Holds the attached Animator frozen for about one unscaled second. After that it sets the
 * Animator's speed to the inverse of Time.timeScale, so animations keep real-time pace while the
 * game runs in slow motion (not while time is stopped at a scale of 0).
 */
using UnityEngine;

public class AnimatorUnPauser : MonoBehaviour 
{
	private Animator _anim;
	private AnimationState _state;
	private float _realTime;

	private float _initTimer = 1f;

	private void Start () 
	{
		_anim = transform.GetComponent<Animator>();
		_anim.speed = 0f;
	}
	
	private void Update () 
	{
		if (_initTimer > 0f)
		{
			_initTimer -= Time.unscaledDeltaTime;
			return;
		}

		// A time scale of 0 has no inverse; the Animator then keeps speed 1 and stands still.
		if (Time.timeScale != 1f && Time.timeScale > 0f)
		{
			// At a timeScale of 0.5 the speed becomes 2, so clips play at normal wall-clock pace.
			_anim.speed = 1f / Time.timeScale;
		}
		else
		{
			_anim.speed = 1f;
		}
	}
}
