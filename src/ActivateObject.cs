/*
 * Shows and hides a GameObject, optionally fading it with its TweenAlpha. tweenActivate fades in
 * from 0. tweenDeactivate fades out from 1, and when that tween finishes the linked objects fade
 * in and onDeactivated fires. With autoDeactivate, Update turns the object off once the widget is
 * fully transparent and no tween is running, and that alone triggers the linked objects, once.
 * disableEvents and enableEvents switch colliders on the object and its children.
 */
using UnityEngine;

public class ActivateObject : MonoBehaviour {

	public UIWidget targetWidget;
	public bool autoDeactivate = false;

	private TweenAlpha tw;

	public ActivateObject[] activateOnDeactivate;

	private EventDelegate _onTweenFinished;
	[SerializeField]
	public EventDelegate onDeactivated;

	// Use this for initialization
	void Start () {
		if(targetWidget == null)
		{
			targetWidget = transform.GetComponent<UIWidget>();
		}

		tw = transform.GetComponent<TweenAlpha>();

		// Kept in a field so the same delegate can be removed from onFinished after it fires.
		_onTweenFinished = new EventDelegate(onTweenDeactivateFinished);
	}
	
	// Update is called once per frame
	void Update () {

		if(autoDeactivate)
		{
			if(tw != null){
				if(targetWidget.alpha == 0f && !tw.enabled)
				{
					Deactivate();
				}
			}else{
				if(targetWidget.alpha == 0f)
				{
					Deactivate();
				}
			}
		}
	
	}

	public void Activate()
	{
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	public void Deactivate()
	{
		if(gameObject.activeSelf)
		{
			// Disables the tween so it does not stay enabled while the object is hidden.
			if(tw != null){tw.enabled = false;}
			gameObject.SetActive(false);
			activateOthers();
		}
	}

	public void ToggleActive()
	{
		if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}else{
			gameObject.SetActive(true);
		}
	}

	public void tweenDeactivate()
	{
		if(tw != null)
		{
			// Registered here and removed in onTweenDeactivateFinished, so the handler runs once
			// per fade-out.
			tw.onFinished.Add(_onTweenFinished);
			tw.enabled = true;
			tw.value = 1f;
			tw.PlayReverse();
		}

		// The object has to be active for the tween to play.
		gameObject.SetActive(true);
		
		
		
	}

	public void tweenActivate()
	{
		if(tw != null)
		{
			tw.enabled = true;
			tw.value = 0f;
			tw.PlayForward();
			
		}

		gameObject.SetActive(true);
	}

	void onTweenDeactivateFinished()
	{
		// With autoDeactivate, the Deactivate that Update runs next triggers them.
		if(!autoDeactivate) activateOthers();
		tw.onFinished.Remove(_onTweenFinished);
	}

	private void activateOthers()
	{
		foreach(ActivateObject ao in activateOnDeactivate)
		{
			ao.tweenActivate();
		}

		// Runs after each linked object starts fading in, both on plain Deactivate and at the end
		// of a tween fade-out.
		onDeactivated.Execute();
	}

	public void disableEvents()
	{
		Collider[] colliders = gameObject.GetComponents<Collider>();
		foreach(Collider coll in colliders)
		{
			coll.enabled = false;
		}
		
		// GetComponentsInChildren also returns the object's own colliders and, by default, skips
		// children that are inactive.
		Collider[] childColliders = transform.GetComponentsInChildren<Collider>();
		foreach(Collider coll in childColliders)
		{
			coll.enabled = false;
		}
		
	}

	public void enableEvents()
	{
		Collider[] colliders = gameObject.GetComponents<Collider>();
		foreach(Collider coll in colliders)
		{
			coll.enabled = true;
		}
		
		Collider[] childColliders = transform.GetComponentsInChildren<Collider>();
		foreach(Collider coll in childColliders)
		{
			coll.enabled = true;
		}

	}
}
