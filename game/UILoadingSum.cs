/*
 * Shows a loading overlay. Awake places an egg from UI_EGG_PREFAB under UI_EGG, and Start fades
 * UI_FADE_OUT to transparent and starts LoadEmptyScene. That coroutine loads EmptyScene after 1 s
 * and the scene set through SET_NEXT_SCENE 3 s later. After the fade, Update waits for
 * LocalControl.IsLoaded, set in the next scene's Awake, then resets it and destroys the overlay.
 */
using UnityEngine;
using System.Collections;

public class UILoadingSum : MonoBehaviour {

	public GameObject UI_Text;
	public GameObject UI_FADE_OUT;
	public float FADE_OUT_TIME = 0.3f;

	private float FadeTimer = 0f;
	private bool IsFadeOut = false;
	private Color DefaultFadeColor;
	public GameObject UI_EGG;
	public GameObject UI_EGG_PREFAB;
	public string EmptyScene;

	void Awake ()
	{
		if(UI_EGG_PREFAB!=null && UI_EGG!=null)
		{		
			GameObject pEgg=Object.Instantiate(UI_EGG_PREFAB, UI_EGG.transform.position, Quaternion.identity) as GameObject;
			
			pEgg.transform.localScale = new Vector3(pEgg.transform.localScale.x* UI_EGG.transform.localScale.x, 
																 pEgg.transform.localScale.y* UI_EGG.transform.localScale.y, 
																 pEgg.transform.localScale.z* UI_EGG.transform.localScale.z);
			pEgg.transform.Rotate(UI_EGG.transform.localEulerAngles + UI_EGG_PREFAB.transform.localEulerAngles);
			pEgg.transform.parent=UI_EGG.transform;
		}
	}
	
	
	// Use this for initialization
	void Start ()
	{
		FadeTimer = 0f;
		// The stored color keeps the fade to alpha changes only.
		DefaultFadeColor = UI_FADE_OUT.renderer.material.color;
		IsFadeOut = true;
		StartCoroutine("LoadEmptyScene");
	}
	
	// Update is called once per frame
	void Update () {
		if(IsFadeOut)
		{
			FadeTimer += Time.deltaTime;
			if(FadeTimer < FADE_OUT_TIME)
			{
				// Alpha falls linearly from 1 to 0; with FADE_OUT_TIME 0.3, alpha is 0.5 at 0.15
				// s.
				UI_FADE_OUT.renderer.material.SetColor("_Color", new Color(DefaultFadeColor.r, DefaultFadeColor.g, DefaultFadeColor.b, (FADE_OUT_TIME-FadeTimer)/FADE_OUT_TIME));
			}
			else
			{
				IsFadeOut = false;
				UI_FADE_OUT.renderer.material.SetColor("_Color", new Color(DefaultFadeColor.r, DefaultFadeColor.g, DefaultFadeColor.b, 0));
			}
		}
		else if(LocalControl.Instance.IsLoaded)
		{
			// Resetting the flag keeps a later loading overlay from destroying itself as soon as
			// its fade ends.
			LocalControl.Instance.IsLoaded=false;
			Debug.Log("UILoadingDestroy");
			Destroy(this.gameObject);
		}
	}
	
	private void PlayCounting()
	{
		this.gameObject.animation.Play("ANI_LoadingSum");
	}
	
	public void SetText(string loadString)
	{
		if(UI_Text != null)
		{
			TextMesh loading_text = UI_Text.GetComponent("TextMesh") as TextMesh;
			loading_text.text = loadString;
		}
	}
	
	public void StartLoading()
	{
		FadeTimer = 0f;
		IsFadeOut = true;
		PlayCounting();
	}
	
	string NextSceneName=string.Empty;
	public string SET_NEXT_SCENE
	{
		set
		{
			NextSceneName=value;
		}
	}
	
	IEnumerator LoadEmptyScene()
	{
		Resources.UnloadUnusedAssets();
		
		yield return new WaitForSeconds(1f);
		Application.LoadLevelAsync(EmptyScene);
		
		yield return new WaitForSeconds(3f);
		// NextSceneName must be set through SET_NEXT_SCENE before this line runs, about 4 s after
		// Start.
		Application.LoadLevelAsync(NextSceneName);
	}
	
}
