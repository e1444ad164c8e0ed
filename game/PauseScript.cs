using UnityEngine;

/// <summary>
/// The pause overlay (the UI_LOADING_STOP prefab). GameControl hands in what its three buttons do.
/// </summary>
public class PauseScript : MonoBehaviour
{
	public delegate void delPauseFunc();

	public delPauseFunc BackFunc;
	public delPauseFunc RestartFunc;
	public delPauseFunc BackToMenuFunc;

	void OnBackClick()
	{
		if (BackFunc != null) BackFunc();
	}

	void OnRestartClick()
	{
		if (RestartFunc != null) RestartFunc();
	}

	void OnBackToMenuClick()
	{
		if (BackToMenuFunc != null) BackToMenuFunc();
	}
}
