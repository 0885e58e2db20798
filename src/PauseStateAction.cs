// What UIPauseStater does to its widget when the pause state changes.
public enum PauseStateAction
{
	DisableButton
}
