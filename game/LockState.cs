/// <summary>
/// Four lock states, passed with a GameType to MenuControl.GotoSelected.
/// </summary>
public enum LockState
{
	NONE,
	FB_LOCK,
	RANK_LOCK,
	IAP_LOCK,
}
