/*
 * Writes the target car's raw speed into an NGUI label every frame, using the label on this object
 * if none is set.
 */
using UnityEngine;

public class CarSpeedOnLabel : MonoBehaviour 
{
	public CarController targetCar;
	public UILabel targetLabel;
	
	private void Start () 
	{
		if (targetLabel == null)
			targetLabel = transform.GetComponent<UILabel>();
	}

	private void Update () 
	{
		if (targetCar != null && targetLabel != null)
		{
			targetLabel.text = targetCar.speed.ToString();
		}
	}
}
