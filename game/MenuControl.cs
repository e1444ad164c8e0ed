using UnityEngine;

/// <summary>
/// The Title scene's "MenuController". It makes the objects that last across scenes (the fade
/// panel, the loading screen, the waiting panel), tells LPSScript the title is ready, and takes
/// the player into a game. Back from a game, the game menu shows at once.
/// </summary>
public class MenuControl : MonoBehaviour
{
	public GameObject UI_FADEINOUT;
	public GameObject UI_LOADING;
	public GameObject UI_WAITING;
	public GameObject MAIN_MENU;
	public GameObject SELECT_MENU;
	public AudioClip MUSIC_BG;
	public string SOUND_BUTTON = "Button";

	bool bLock;

	void Awake()
	{
		LocalControl lc = LocalControl.Instance;
		if (lc.FadePanel == null)
			lc.FadePanel = Keep(UI_FADEINOUT, true);
		if (lc.Loading == null)
			lc.Loading = Keep(UI_LOADING, false);
		if (lc.WaitingPanel == null)
			lc.WaitingPanel = Keep(UI_WAITING, false);

		bool bBack = lc.BackSelected;
		lc.BackSelected = false;
		MAIN_MENU.SetActiveRecursively(!bBack);
		SELECT_MENU.SetActiveRecursively(bBack);
	}

	GameObject Keep(GameObject prefab, bool bActive)
	{
		GameObject go = Instantiate(prefab) as GameObject;
		DontDestroyOnLoad(go);
		go.SetActiveRecursively(bActive);
		return go;
	}

	void Start()
	{
		LocalControl.Instance.IsLoadingFinished = true;
		if (LocalControl.Instance.IsLpsLoadingFinished)
			FadeOut();
		else
			LocalControl.Instance.LoadingCallback = FadeOut;

		if (MUSIC_BG != null)
			LocalControl.Instance.PlayMusic(MUSIC_BG);

		if (SELECT_MENU.activeSelf)
			LocalControl.Instance.ShowIapMessage();
	}

	void FadeOut()
	{
		LocalControl.Instance.LoadingCallback = null;
		LocalControl.Instance.FadePanel.GetComponent<FadeInOutPanel>().SET_FADE_STATE = FadeInOutPanel.FadeState.Out;
	}

	void OnStartClick()
	{
		MAIN_MENU.SetActiveRecursively(false);
		SELECT_MENU.SetActiveRecursively(true);
	}

	public void GotoSelected(GameType gt, LockState ls)
	{
		if (bLock)
			return;
		bLock = true;

		if (SOUND_BUTTON != string.Empty)
			LocalControl.Instance.PlaySound(Resources.Load("Sounds/" + SOUND_BUTTON, typeof(AudioClip)) as AudioClip);

		LocalControl.Instance.StartLoading();
		Application.LoadLevelAsync("Game");
	}
}
