/*
 * Turns input device presses into clicks on this GameObject by sending it OnClick. A press can
 * come from a single control, a list of controls, or a direction.
 */
using UnityEngine;

public class UIButtonKeyControl : MonoBehaviour 
{

	public enum DirectionInput
	{
		None,Left,Right,Up,Down
	}

	//input-wrapper
	InControl.InputDevice inputDevice;
	public InControl.InputControlType inputType;
	public bool useMulti;
	public InControl.InputControlType[] multiInput;
	public DirectionInput direction = DirectionInput.None;

	// Use this for initialization
	void Start () {
		// Cached once, so a later change of the active device is not followed.
		inputDevice = SuperInput.device;
	}
	
	// Update is called once per frame
	void Update () {
		// The three checks are independent: a control set both as inputType and in multiInput
		// fires doAction twice in one frame.
		if(inputType!=InControl.InputControlType.None)
			if(inputDevice.GetControl(inputType).WasPressed)
			{
				doAction();
			}

		if(useMulti)
		{
			foreach (InControl.InputControlType  key in multiInput) {
				if(inputDevice.GetControl(key).WasPressed)
				{
					doAction();
				}
			}
		}
		if(direction!=DirectionInput.None)
		{
			switch(direction)
			{
			case DirectionInput.Left : if(inputDevice.Direction.Left.WasPressed) doAction(); break;
			case DirectionInput.Right : if(inputDevice.Direction.Right.WasPressed) doAction(); break;
			case DirectionInput.Up : if(inputDevice.Direction.Up.WasPressed) doAction(); break;
			case DirectionInput.Down : if(inputDevice.Direction.Down.WasPressed) doAction(); break;
			}
		}
	}

	public void doAction()
	{
		gameObject.SendMessage("OnClick",true);
	}
}
