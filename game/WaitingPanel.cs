/// <summary>
/// The panel shown while the player waits on an outside service; it fades like FadeInOutPanel.
/// </summary>
public class WaitingPanel : FadeInOutPanel
{
	public float FadeTime
	{
		get { return FADE_TIME; }
	}
}
