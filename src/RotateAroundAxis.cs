// The local axis WheelVeloRotate spins its wheels around.
public enum RotateAroundAxis
{
	Right, Left, Forward, Back, Up, Down
}
