/*
 * Boot-scene loader that survives scene loads and starts loading NextSceneName asynchronously.
 * Once LocalControl reports IsLoadingFinished and a FadePanel exists, it fades in, sets
 * IsLpsLoadingFinished, runs LoadingCallback and destroys itself. bLPSFinished links the loading
 * step to Update, which checks it each frame and clears it so the fade starts only once.
 */
using UnityEngine;
using System.Collections;

public class LPSScript : MonoBehaviour
{

	public string APP_ID_IPHONE;
	public string LPS_ID_IPHONE;

	public string APP_ID_IPAD;
	public string LPS_ID_IPAD;

	public string APP_ID_ANDROID;
	public string LPS_ID_ANDROID;

	public bool IS_PHONE;
	
	public string NextSceneName = "Title";
	
	bool bLPSFinished;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		// Reset here so Update waits until the next scene reports that its loading has finished.
		LocalControl.Instance.IsLoadingFinished = false;
	}
	
	// Use this for initialization
	void Start()
	{
		LocalControl.Instance.IsPhone = IS_PHONE;
		StartWithoutLPS();
	}
	
	void StartWithoutLPS()
	{
		LocalControl.Instance.IsLpsLoadingFinished = false;
		if (NextSceneName != string.Empty)
			Application.LoadLevelAsync(NextSceneName);
		bLPSFinished = true;
	}
	
	IEnumerator StartLPS()
	{
		LocalControl.Instance.IsLpsLoadingFinished = false;
		
		string lps_id = "YOUR_LPS_ID";
		string app_id = "YOUR_APP_ID";
		
		lps_id = LPS_ID_ANDROID;
		app_id = APP_ID_ANDROID;

		LPSManager.CreateInstance(lps_id,app_id, false);
		
		while (LPSManager.Instance.IsUpdating())
		{
			yield return null;
		}
		if (NextSceneName != string.Empty)
			Application.LoadLevelAsync(NextSceneName);
		bLPSFinished = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (bLPSFinished && LocalControl.Instance.IsLoadingFinished)
        {
			// Returning without clearing bLPSFinished keeps this check running on later frames
			// until a FadePanel is registered.
			if (LocalControl.Instance.FadePanel == null) return;
			
			bLPSFinished = false;
			
			FadeInOutPanel fadePanel = LocalControl.Instance.FadePanel.GetComponent(typeof(FadeInOutPanel)) as FadeInOutPanel;		    
            fadePanel.SET_FADE_STATE = FadeInOutPanel.FadeState.In;
            // Waits the fade length plus 0.1 s; for example, a FADE_TIME of 0.5 gives a 0.6 s
            // wait.
            StartCoroutine("WaitFadeIn", fadePanel.FADE_TIME + 0.1f);
        }
	}
	
	void LoadNextScene()
	{
		LPSManager.Instance.OnBannerClose -= LoadNextScene;
		bLPSFinished = true;
	}
	
	IEnumerator WaitFadeIn(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		LocalControl.Instance.IsLpsLoadingFinished = true;

		gameObject.SetActiveRecursively(false);
		if (LocalControl.Instance.LoadingCallback != null)
		    LocalControl.Instance.LoadingCallback();
		
		Destroy(gameObject);
	}
}
