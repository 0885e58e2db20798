/*
 * When clicked through NGUI's OnClick message, selects its plate and then asks the parent selector
 * to close.
 */
using UnityEngine;

public class PlateSelectorItem : MonoBehaviour
{
	public PlateData targetData;
	private PlateSelectorController _parent;
	
	// Use this for initialization
	void Start ()
	{
		_parent = transform.parent.GetComponent<PlateSelectorController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnClick()
	{
		PlateManager.setActivePlate(targetData);
		_parent.returnBack();
		
	}
}
