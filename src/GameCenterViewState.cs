// The Game Center view to open; GameCenterManager passes its int value to the native side.
public enum GameCenterViewState
{
}
