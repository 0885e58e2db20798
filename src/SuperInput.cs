using InControl;
using UnityEngine;


public class SuperInput
{
	public static InputDevice device{get{return InputManager.ActiveDevice;}}
}

public class LormezaInputProfile : UnityInputDeviceProfile {
	
	public LormezaInputProfile() : base() {
		Name = "LORMEZA Input";
		Meta = "Supports touch, keyboard(Editor Only), gamepad controls";
		
		// This profile comes pre-setup for the following platforms.
		// You can add more in here if you like.
		SupportedPlatforms = new[] {
			"iPhone",
			"Android",
			"Blackberry",
			"Windows",
			"Mac"
		};
		
		
		// This allows you to tweak the deadzones used for all sticks and triggers.
		// Although you can set some per control, this is a quick way to setup some defaults.
		// See documentation on "Dead Zones" for more information.
		LowerDeadZone = 0.2f;
		UpperDeadZone = 1.0f;
		
		Sensitivity = 1.0f;
		
		ButtonMappings = new[] {
			new InputControlMapping {
				Handle = "Select",
				Target = InputControlType.Action1,
				Source = KeyCodeButton( KeyCode.E, KeyCode.Return, KeyCode.Joystick1Button0,KeyCode.JoystickButton1 )
			},
			new InputControlMapping {
				Handle = "Cancel",
				Target = InputControlType.Action2,
				Source = KeyCodeButton( KeyCode.Escape, KeyCode.Backspace ,KeyCode.JoystickButton2,KeyCode.JoystickButton3)
			}
		};
		
		AnalogMappings = new[] {
			new InputControlMapping {
				Handle = "Keyboard X",
				Target = InputControlType.LeftStickX,
				Source = KeyCodeAxis( KeyCode.LeftArrow, KeyCode.RightArrow )
			},
			new InputControlMapping {
				Handle = "Keyboard Y",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.DownArrow, KeyCode.UpArrow )
			}
		};
	}
}
