/// <summary>
/// Player settings: both volumes default to half, full screen defaults to on, plus the game mode.
/// </summary>
public class Options
{
    public float VolumeSound = 0.5f;
    public float VolumeMusic = 0.5f;
    public bool FullScreen = true;
    public bool SystemCursor;
    public GameMode gameMode;
}
