/*
 * Runs the training result screen. Awake builds twelve score bands from LEVEL_NUMBER. Start then
 * rounds the score from LocalControl, checks for a new record, picks a band's judgement text and a
 * random egg face, and copies them onto the FB_ objects used for the shared image. Retry and back
 * both go through a fade panel that is kept across scenes, and bLock lets only the first click
 * lead to a scene load. The Facebook path captures PNG bytes into PICTURE and posts them with the
 * judgement as caption. ShowFBResult, ShowFBResultWait and HideFBResult then create, reveal and
 * destroy a temporary message showing the outcome.
 */
using UnityEngine;
using System.Collections;

/*
	Note: Game over script, handling displaying score and so on.
 */
public class SumTrainControl : MonoBehaviour
{
	/// <summary>
	/// Each UI_EGG_TEXTURE_NAME array is a pool of texture names under Resources/Textures. Awake
	/// puts the twelve pools into TextureList in order, so array N is the pool for score band N-1,
	/// and Start picks one name at random from the chosen pool.
	/// </summary>
	private string[] UI_EGG_TEXTURE_NAME_1 = {
	"TXTR_SumEggBad201",
	"TXTR_SumEggBad202",
	"TXTR_SumEggBad203",
	"TXTR_SumEggBad204",
	"TXTR_SumEggBad205"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_2 = {
	"TXTR_SumEggBad501",
	"TXTR_SumEggBad502",
	"TXTR_SumEggBad503",
	"TXTR_SumEggBad504",
	"TXTR_SumEggBad505",
	};
	
	private string[] UI_EGG_TEXTURE_NAME_3 = {
	"TXTR_SumEggBad301",
	"TXTR_SumEggBad302",
	"TXTR_SumEggBad303",
	"TXTR_SumEggBad304",
	"TXTR_SumEggBad305"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_4 = {
	"TXTR_SumEggBad101",
	"TXTR_SumEggBad102",
	"TXTR_SumEggBad103",
	"TXTR_SumEggBad104",
	"TXTR_SumEggBad105"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_5 = {
	"TXTR_SumEggBad401",
	"TXTR_SumEggBad402",
	"TXTR_SumEggBad403",
	"TXTR_SumEggBad404",
	"TXTR_SumEggBad405"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_6 = {
	"TXTR_SumEggBad201",
	"TXTR_SumEggBad202",
	"TXTR_SumEggBad203",
	"TXTR_SumEggBad204",
	"TXTR_SumEggBad205"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_7 = {
	"TXTR_SumEggBad501",
	"TXTR_SumEggBad502",
	"TXTR_SumEggBad503",
	"TXTR_SumEggBad504",
	"TXTR_SumEggBad505",
	};
	
	private string[] UI_EGG_TEXTURE_NAME_8 = {
	"TXTR_SumEggGood101",
	"TXTR_SumEggGood102"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_9 = {
	"TXTR_SumEggGood401"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_10 = {
	"TXTR_SumEggGood301"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_11 = {
	"TXTR_SumEggGood201",
	"TXTR_SumEggGood202",
	"TXTR_SumEggGood203",
	"TXTR_SumEggGood204",
	"TXTR_SumEggGood205"
	};
	
	private string[] UI_EGG_TEXTURE_NAME_12 = {
	"TXTR_SumEggGood501",
	"TXTR_SumEggGood502",
	"TXTR_SumEggGood503",
	"TXTR_SumEggGood504",
	"TXTR_SumEggGood505"
	};

	public GameObject UI_INTRO_TITLE;
	public GameObject UI_SCORE;
	public GameObject UI_JUDGMENT;
	public GameObject BTN_SumFB;
	/// <summary>
	/// Any Inspector values are replaced in Awake. The thirteen entries are band edges, so band i
	/// spans LEVEL_NUMBER[i] up to LEVEL_NUMBER[i+1].
	/// </summary>
	public int[] LEVEL_NUMBER;

	public GameObject UI_EGG;
	public GameObject UI_EGG_FACE;
	public GameObject UI_EGG_PREFAB;
	public GameObject ANCHOR_NEW_RECORD;
	public string SOUND_BUTTON = "Button";
	public GameObject UI_FADEINOUT;
	public AudioClip MUSIC_BG;
	public AudioClip SOUND_NEW_RECORD;
	public AudioClip[] SOUND_EGG_FACE;
	public GameObject FB_PARTICLE;
	public GameObject ANCHOR_SumFBMessage;
	public GameObject SumFBMessage_Prefab;
	/// <summary>
	/// Holds the one result message currently shown. While it is non-null, ShowFBResult does
	/// nothing, and HideFBResult clears it.
	/// </summary>
	private GameObject FBMessageObj;
	/// <summary>
	/// Taken from LocalControl in Start and may stay null, in which case the FB handlers skip the
	/// panel fade and ShowFBResultWait waits zero seconds.
	/// </summary>
	private GameObject pWaitingPanel;
	/// <summary>
	/// Holds string[] pools as objects, indexed by strScoreLevel.Texture_Index and cast back to
	/// string[] in Start.
	/// </summary>
	private object[] TextureList;

	public GameObject FB_TITLE;
	public GameObject FB_JUDGMENT;
	public GameObject FB_SCORE;
	public GameObject FB_NEW_RECORD;
	public GameObject FB_EGG_FACE;
	
	private strScoreLevel[] ScoreLevel;
	private int iScore;
	private string JudgmentText;
	private bool bLockFBBtn;
	/// <summary>
	/// PNG bytes of the share image. Once filled, a later GetImageThenPost run with FB_CAMERA
	/// reuses them instead of rendering again.
	/// </summary>
	private byte[] PICTURE;
	public GameObject FB_CAMERA;
	private RenderTexture FB_Texture;
	
	//pt
	private string PT_STRING;
	/// <summary>
	/// Set in Start to Egg_SumTrain_ plus the chosen face index, e.g. Egg_SumTrain_2.
	/// </summary>
	private string PT_EGG_STRING;

	/// <summary>
	/// Set by the first retry or back click and never cleared here, so later clicks and Escape
	/// presses do nothing until the scene changes.
	/// </summary>
	private bool bLock;
	public TopPosition Return_Title;

	void Awake()
	{	
		// The order of this list must match the Texture_Index values set below, since band i uses
		// entry i.
		TextureList=new object[]{
		UI_EGG_TEXTURE_NAME_1,
		UI_EGG_TEXTURE_NAME_2,
		UI_EGG_TEXTURE_NAME_3,
		UI_EGG_TEXTURE_NAME_4,
		UI_EGG_TEXTURE_NAME_5,
		UI_EGG_TEXTURE_NAME_6,
		UI_EGG_TEXTURE_NAME_7,
		UI_EGG_TEXTURE_NAME_8,
		UI_EGG_TEXTURE_NAME_9,
		UI_EGG_TEXTURE_NAME_10,
		UI_EGG_TEXTURE_NAME_11,
		UI_EGG_TEXTURE_NAME_12
		};
		LEVEL_NUMBER=new int[]{0,10,20,30,40,50,60,70,75,80,85,90,100};
		
		GameType oGameType=LocalControl.Instance.GetGameType;
		
		// Each band takes Min inclusive and Max exclusive. For example, ScoreLevel[8] covers 75 to
		// 79 with key T_09 and Texture_Index 8, which selects UI_EGG_TEXTURE_NAME_9.
		ScoreLevel=new strScoreLevel[12];
		ScoreLevel[0].Min=LEVEL_NUMBER[0];
		ScoreLevel[0].Max=LEVEL_NUMBER[1];
		ScoreLevel[0].Judgement="T_01";
		ScoreLevel[0].Texture_Index=0;
		
		ScoreLevel[1].Min=LEVEL_NUMBER[1];
		ScoreLevel[1].Max=LEVEL_NUMBER[2];
		ScoreLevel[1].Judgement="T_02";
		ScoreLevel[1].Texture_Index=1;
		
		ScoreLevel[2].Min=LEVEL_NUMBER[2];
		ScoreLevel[2].Max=LEVEL_NUMBER[3];
		ScoreLevel[2].Judgement="T_03";
		ScoreLevel[2].Texture_Index=2;
		
		
		ScoreLevel[3].Min=LEVEL_NUMBER[3];
		ScoreLevel[3].Max=LEVEL_NUMBER[4];
		ScoreLevel[3].Judgement="T_04";
		ScoreLevel[3].Texture_Index=3;
		
		ScoreLevel[4].Min=LEVEL_NUMBER[4];
		ScoreLevel[4].Max=LEVEL_NUMBER[5];
		ScoreLevel[4].Judgement="T_05";
		ScoreLevel[4].Texture_Index=4;
		
		ScoreLevel[5].Min=LEVEL_NUMBER[5];
		ScoreLevel[5].Max=LEVEL_NUMBER[6];
		ScoreLevel[5].Judgement="T_06";
		ScoreLevel[5].Texture_Index=5;
		
		ScoreLevel[6].Min=LEVEL_NUMBER[6];
		ScoreLevel[6].Max=LEVEL_NUMBER[7];
		ScoreLevel[6].Judgement="T_07";
		ScoreLevel[6].Texture_Index=6;
		
		
		ScoreLevel[7].Min=LEVEL_NUMBER[7];
		ScoreLevel[7].Max=LEVEL_NUMBER[8];
		ScoreLevel[7].Judgement="T_08";
		ScoreLevel[7].Texture_Index=7;
		
		ScoreLevel[8].Min=LEVEL_NUMBER[8];
		ScoreLevel[8].Max=LEVEL_NUMBER[9];
		ScoreLevel[8].Judgement="T_09";
		ScoreLevel[8].Texture_Index=8;
		
		ScoreLevel[9].Min=LEVEL_NUMBER[9];
		ScoreLevel[9].Max=LEVEL_NUMBER[10];
		ScoreLevel[9].Judgement="T_10";
		ScoreLevel[9].Texture_Index=9;
		
		ScoreLevel[10].Min=LEVEL_NUMBER[10];
		ScoreLevel[10].Max=LEVEL_NUMBER[11];
		ScoreLevel[10].Judgement="T_11";
		ScoreLevel[10].Texture_Index=10;
		
		ScoreLevel[11].Min=LEVEL_NUMBER[11];
		ScoreLevel[11].Max=LEVEL_NUMBER[12];
		ScoreLevel[11].Judgement="T_12";
		ScoreLevel[11].Texture_Index=11;

		bLockFBBtn=false;

		//關閉Ads panel
		GameObject pAds=GameObject.Find("Ads");
		if(pAds!=null)
			pAds.SetActiveRecursively(false);

		if(FB_CAMERA!=null)
		{
		}

		// Tells UILoadingSum that this scene has run Awake. The overlay then resets the flag to
		// false and destroys itself.
		LocalControl.Instance.IsLoaded=true;
		bLock=false;
	}

	// Use this for initialization
	void Start ()
	{
		// The toggle state is the GameType value minus one, so GameType 1 shows state 0.
		FB_TITLE.GetComponent<UIStateToggleBtn>().SetToggleState(((int)LocalControl.Instance.GetGameType)-1);
		UI_INTRO_TITLE.GetComponent<UIStateToggleBtn>().SetToggleState(((int)LocalControl.Instance.GetGameType)-1);
		// Mathf.RoundToInt rounds halves to the nearest even number, and the next check pushes
		// those up. A score of 2.5 gives 2, then 2.5 - 2 = 0.5 adds one for 3. A score of 3.5
		// already gives 4, the difference is -0.5, and it stays 4.
		iScore=Mathf.RoundToInt(LocalControl.Instance.SCORE);
		if(LocalControl.Instance.SCORE-iScore>=0.5f)
			iScore+=1;
		

		if(ANCHOR_NEW_RECORD!=null)
		{
			// Only a strictly higher score counts as a record, and a tie hides both markers. The
			// whole check is skipped when ANCHOR_NEW_RECORD is not set.
			if(iScore>LocalControl.Instance.GetRecord(LocalControl.Instance.GetGameType))
			{
				ANCHOR_NEW_RECORD.SetActiveRecursively(true);
				FB_NEW_RECORD.SetActiveRecursively(true);

				LocalControl.Instance.SaveRecord();
				if(SOUND_NEW_RECORD!=null)
					LocalControl.Instance.PlaySound(SOUND_NEW_RECORD);
			}
			else
			{
				ANCHOR_NEW_RECORD.SetActiveRecursively(false);
				FB_NEW_RECORD.SetActiveRecursively(false);
			}
		}
		
		Playtomic.Log.LevelAverageMetric("Score",LocalControl.Instance.GetGameType.ToString(),iScore);
		
		SpriteText pScore=UI_SCORE.GetComponent("SpriteText") as SpriteText;
		pScore.Text=iScore.ToString();
		FB_SCORE.GetComponent<SpriteText>().Text=iScore.ToString();
		
		// A score at or above the last band's Max (100) takes the last band. Otherwise the first
		// band whose range holds the score wins, and a negative score matches none and keeps band
		// 0.
		strScoreLevel pScoreLevel=ScoreLevel[0];
		if(iScore>=ScoreLevel[ScoreLevel.Length-1].Max)
		{
			pScoreLevel=ScoreLevel[ScoreLevel.Length-1];
		}
		else
		{
			foreach(strScoreLevel pLevel in ScoreLevel)
			{
				if(pLevel.Min<=iScore && iScore<pLevel.Max)
				{
					pScoreLevel=pLevel;
					break;
				}
			}
		}
		
		JudgmentText=TextTable.Instance.GetJudgmentText(pScoreLevel.Judgement,out PT_STRING);
		
		TextMesh pJudgment=UI_JUDGMENT.GetComponent("TextMesh") as TextMesh;
		pJudgment.text=JudgmentText;
		FB_JUDGMENT.GetComponent<TextMesh>().text=JudgmentText;

		// One random index feeds both egg faces and PT_EGG_STRING, so the screen and the shared
		// image match. The int overload of Random.Range excludes its upper bound, giving 0 to
		// Length-1.
		string[] pEggTextureName=(string[])TextureList[pScoreLevel.Texture_Index];
		int iTextureIndex=Random.Range(0,pEggTextureName.Length);
		UI_EGG_FACE.renderer.material.SetTexture(	"_MainTex", 
													Resources.Load("Textures/"+pEggTextureName[iTextureIndex], typeof(Texture)) as Texture);
		FB_EGG_FACE.renderer.material.SetTexture(	"_MainTex", 
													Resources.Load("Textures/"+pEggTextureName[iTextureIndex], typeof(Texture)) as Texture);
		

		PT_EGG_STRING="Egg_SumTrain_"+iTextureIndex.ToString();

		//Facebook動畫/////////////////////
		if(BTN_SumFB!=null)
		{
			((UIButton)(BTN_SumFB.GetComponent("UIButton"))).SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		////////////////////

		//音樂
		if(MUSIC_BG!=null)
			LocalControl.Instance.PlayMusic(MUSIC_BG);


		// The fade panel is made once, kept across scene loads and shared through LocalControl, so
		// later screens reuse the same instance.
		if(LocalControl.Instance.FadePanel==null)
		{
			GameObject pUI_FADEINOUT=Object.Instantiate(UI_FADEINOUT) as GameObject;
			LocalControl.Instance.FadePanel=pUI_FADEINOUT;
			Object.DontDestroyOnLoad(pUI_FADEINOUT);
		}
		if(LocalControl.Instance.WaitingPanel!=null)
		{
			pWaitingPanel=LocalControl.Instance.WaitingPanel;
		}
		
		Return_Title.SetNeedUpdate(true);
		
		// Picks 0 to 3. Case 0 may open the IAP dialog, case 1 may open the one-step dialog, and
		// cases 2 and 3 show nothing.
		int iRandom=Random.Range(0,4);
		Debug.LogWarning("Random is "+iRandom.ToString());
		switch(iRandom)
		{
			case 0:
				if(LocalControl.Instance.IsSurvivalLock())
				{
					LocalControl.Instance.cmbSetting.ShowIAPInTrainMessageDialog();
				}
			break;
			
			case 1:
				if(LocalControl.Instance.cmbSetting.IS_ONE_STEP_LOCK)
				{
					// The one-step dialog appears only when GetLockState returns true for at least
					// one of game types 1 to 9.
					bool bAllLock=true;
					for(int index=1;index<10;index++)
					{
						if(LocalControl.Instance.cmbSetting.GetLockState((GameType)index))
						{
							bAllLock=false;
							break;
						}
					}
					
					if(!bAllLock)
					{
						LocalControl.Instance.cmbSetting.ShowOneStepInTrainMessageDialog(LocalControl.Instance.GetGameType);
					}
				}
			break;
			
			case 2:
			break;
			
			case 3:
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Escape acts as the back button, except while bLockFBBtn is set.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(bLockFBBtn)
				return;
			OnBackClick();
		}
	}

	/// <summary>
	/// With a fade panel, this plays the button sound, starts the fade and lets GotoRetry load Game
	/// after FADE_TIME. Without one it loads at once and skips the Play Again metric that GotoRetry
	/// logs.
	/// </summary>
	private void OnRetryClick()
	{
		if(!bLock)
		{
			LocalControl.Instance.cmbSetting.HideIAPMessage();
			LocalControl.Instance.cmbSetting.HidePayCityDialog();

			bLock=true;
			
			if(LocalControl.Instance.FadePanel!=null)
			{
				//PlaySound
				if(SOUND_BUTTON!=string.Empty)
					LocalControl.Instance.PlaySound(Resources.Load("Sounds/"+SOUND_BUTTON, typeof(AudioClip)) as AudioClip);
				
				LocalControl.Instance.FadePanel.GetComponent<FadeInOutPanel>().SET_FADE_STATE=FadeInOutPanel.FadeState.In;
				// StartCoroutine takes the method name as a string, so renaming GotoRetry breaks
				// this call without a compile error.
				StartCoroutine("GotoRetry",LocalControl.Instance.FadePanel.GetComponent<FadeInOutPanel>().FADE_TIME);
			}
			else
				Application.LoadLevelAsync("Game");
		}
	}

	IEnumerator GotoRetry(float fadetime)
	{
		Playtomic.Log.LevelCounterMetric("Play Again",LocalControl.Instance.GetGameType.ToString());
		
		yield return new WaitForSeconds(fadetime);
		
		Application.LoadLevelAsync("Game");
	}
	
	/// <summary>
	/// Sets BackSelected before leaving for Title. Unlike retry, this creates the fade panel from
	/// UI_FADEINOUT if none exists yet. With no prefab it still goes through GotoTitle, with a zero
	/// wait.
	/// </summary>
	private void OnBackClick()
	{
		if(!bLock)
		{
			bLock=true;
			
			LocalControl.Instance.BackSelected=true;
			
			LocalControl.Instance.cmbSetting.HideIAPMessage();
			LocalControl.Instance.cmbSetting.HidePayCityDialog();
			
			if(UI_FADEINOUT!=null)
			{
				//PlaySound
				if(SOUND_BUTTON!=string.Empty)
					LocalControl.Instance.PlaySound(Resources.Load("Sounds/"+SOUND_BUTTON, typeof(AudioClip)) as AudioClip);
				
				GameObject pUI_FADEINOUT=null;
				if(LocalControl.Instance.FadePanel==null)
				{
					pUI_FADEINOUT=Object.Instantiate(UI_FADEINOUT) as GameObject;
					LocalControl.Instance.FadePanel=pUI_FADEINOUT;
					Object.DontDestroyOnLoad(pUI_FADEINOUT);
				}
				
				pUI_FADEINOUT=LocalControl.Instance.FadePanel;
				pUI_FADEINOUT.GetComponent<FadeInOutPanel>().SET_FADE_STATE=FadeInOutPanel.FadeState.In;
				StartCoroutine("GotoTitle",pUI_FADEINOUT.GetComponent<FadeInOutPanel>().FADE_TIME);
			}
			else
				StartCoroutine("GotoTitle",0f);
		}
	}
	
	IEnumerator GotoTitle(float fadetime)
	{
		yield return new WaitForSeconds(fadetime);
		
		Application.LoadLevelAsync("Title");
	}
	
	/// <summary>
	/// Only opens the pay-city dialog; the capture and post steps are in GetImageThenPost.
	/// </summary>
	private void PostImageToFB()
	{
		LocalControl.Instance.cmbSetting.ShowPayCityDialog();
	}
	
	/// <summary>
	/// With FB_CAMERA, the camera draws into a 512x1024 render texture, and a 512x512 texture is
	/// first filled black so the 65 columns left of the copied area stay black. Without FB_CAMERA,
	/// the whole screen is read at screen size. Either way PICTURE holds PNG bytes before Facebook
	/// init and FBPermissions run.
	/// </summary>
	IEnumerator GetImageThenPost()
	{
		if(FB_CAMERA!=null)//Standalone失去焦點時圖片沒畫完
		{
			if(PICTURE==null)
			{
				FB_Texture=new RenderTexture(512,1024,24);
				FB_CAMERA.camera.targetTexture=FB_Texture;
				
				Texture2D tex = new Texture2D(512,512,TextureFormat.RGB24, false);
				for (int pixel_y = 0; pixel_y < tex.height; pixel_y++)
				{           
					for (int pixel_x = 0; pixel_x < tex.width; pixel_x++)
					{
						Color col=Color.black;
						tex.SetPixel(pixel_x,pixel_y,col);
					}
				}
				tex.Apply();
				
				// Waits one frame so the camera has drawn into FB_Texture before it is read.
				yield return null;
				
				RenderTexture.active = FB_Texture;
				// This copies the upper 512 rows of the 1024-high render texture, placed 65 pixels
				// in from the left of the destination, as wide as the destination leaves room for.
				tex.ReadPixels(new Rect(0,512,tex.width-65,tex.height),65,0,false);
				tex.Apply();
				yield return null;

				PICTURE = tex.EncodeToPNG();
				GameObject.Destroy(tex);
				tex=null;
				
				// Detaches the render texture so the camera draws normally again, then destroys
				// it.
				FB_CAMERA.camera.targetTexture=null;
				GameObject.Destroy(FB_Texture);
				FB_Texture=null;
			}
			
			RenderTexture.active = null;
		}
		else
		{
			Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			tex.ReadPixels(
				new Rect(0, 0, Screen.width, Screen.height),
				0, 0,	// destination coords
				false	// don't update mipmaps
			);
			PICTURE = tex.EncodeToPNG();
			GameObject.Destroy(tex);
		}
				
		Debug.Log("Get Picture Ok.");
		
		FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");

		yield return null;
		
		FBPermissions();
	}
	
	private void FBPermissions()
	{
	}
	
	/// <summary>
	/// Both login handlers are removed first, so a later login event does not post again. The
	/// caption is the judgement text with line breaks removed, and the reply goes to
	/// PostFeedHandler.
	/// </summary>
	void FBLoginSuccessThenPostImage()
	{
		//remove delegates
		FacebookManager.loginSucceededEvent -= FBLoginSuccessThenPostImage;
		FacebookManager.loginFailedEvent -= FBLoginFaild;
		string temp = JudgmentText.Replace("\n", string.Empty);
		Facebook.instance.postImage(PICTURE,temp,PostFeedHandler);
		
		if(FB_PARTICLE!=null)
			FB_PARTICLE.GetComponent<ParticleSystem>().Stop();
	}
	
	/// <summary>
	/// Removes the same two handlers as the success path, unlocks the FB button, fades out the
	/// waiting panel if present and shows the failure message.
	/// </summary>
	void FBLoginFaild(string error)
	{
		FacebookManager.loginSucceededEvent -= FBLoginSuccessThenPostImage;
		FacebookManager.loginFailedEvent -= FBLoginFaild;
		
		Debug.Log(error);
	    bLockFBBtn=false;
		if(pWaitingPanel)
		{
			pWaitingPanel.GetComponent<WaitingPanel>().SET_FADE_STATE=WaitingPanel.FadeState.Out;
		}
		ShowFBResult(false);
	}

	/// <summary>
	/// Unlocks the FB button and fades out the waiting panel. PostFeedHandler calls this after
	/// every reply, success or error.
	/// </summary>
	void FBLogout()
	{
		bLockFBBtn=false;
		if(pWaitingPanel)
		{
			pWaitingPanel.GetComponent<WaitingPanel>().SET_FADE_STATE=WaitingPanel.FadeState.Out;
		}
	}
	
	// Handler for after posting feed
	private void PostFeedHandler(string error, object result) {
	    // A non-null error shows the failure message. On success the FB button is disabled so the
	    // result cannot be posted twice, and the success message is shown. The stored FB_Post
	    // counter then goes up by one, e.g. 3 becomes 4, before being logged.
	    if (error != null) {
	        // Error publishing post
	        Debug.LogError(error);
	        ShowFBResult(false);
	    } else {
	        if(BTN_SumFB!=null)
			{
				((UIButton)(BTN_SumFB.GetComponent("UIButton"))).SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			ShowFBResult(true);
			
			Playtomic.Log.CustomMetric("FaceBookPostTrain");
			Playtomic.Log.LevelAverageMetric("FaceBookScore",LocalControl.Instance.GetGameType.ToString(),iScore);
			Playtomic.Log.LevelCounterMetric(PT_STRING,"FB_Judgment",false);
			
			var fb_post_count=DataManager.getInstance().GetInt("FB_Post", 0);
			fb_post_count+=1;
			DataManager.getInstance().SetInt("FB_Post", fb_post_count);
			
			Playtomic.Log.LevelAverageMetric("FackBookPostImage","FB_Post_Count",fb_post_count);
			Playtomic.Log.LevelCounterMetric("FackBookEgg","FB_Post_Count");
	    }
	    
	    FBLogout();
	}
	
	/// <summary>
	/// Places the message at the anchor plus the prefab's own offset, multiplies scale per axis by
	/// the anchor's scale and adds both rotations. UIButton state NORMAL or DISABLED gives the
	/// success or failure look. The object starts hidden until ShowFBResultWait reveals it.
	/// </summary>
	void ShowFBResult(bool bSuccess)
	{
		if(ANCHOR_SumFBMessage!=null && SumFBMessage_Prefab!=null && FBMessageObj==null)
		{
			FBMessageObj=Object.Instantiate(	SumFBMessage_Prefab, 
												ANCHOR_SumFBMessage.transform.position+SumFBMessage_Prefab.transform.position, 
												Quaternion.identity) as GameObject;
			
			FBMessageObj.transform.localScale = new Vector3(FBMessageObj.transform.localScale.x* ANCHOR_SumFBMessage.transform.localScale.x, 
															FBMessageObj.transform.localScale.y* ANCHOR_SumFBMessage.transform.localScale.y, 
															FBMessageObj.transform.localScale.z* ANCHOR_SumFBMessage.transform.localScale.z);
			FBMessageObj.transform.Rotate(ANCHOR_SumFBMessage.transform.localEulerAngles + SumFBMessage_Prefab.transform.localEulerAngles);
			FBMessageObj.transform.parent=ANCHOR_SumFBMessage.transform;
			
			if(bSuccess)
			{
				FBMessageObj.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			else
			{
				FBMessageObj.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			FBMessageObj.SetActiveRecursively(false);
			
			StartCoroutine("ShowFBResultWait",bSuccess);
		}
	}
	
	IEnumerator ShowFBResultWait(bool bSuccess)
	{
		// The wait uses the waiting panel's fade time, or none when no waiting panel was set.
		yield return new WaitForSeconds(pWaitingPanel ? pWaitingPanel.GetComponent<WaitingPanel>().FadeTime : 0);
		// Only a success plays the particle effect, and HideFBResult then removes the message.
		FBMessageObj.SetActiveRecursively(true);
		if(bSuccess)
			FBMessageObj.GetComponentInChildren<ParticleSystem>().Play();

		StartCoroutine("HideFBResult");
	}
	
	/// <summary>
	/// After 1.6 s this destroys the message and clears FBMessageObj so the next ShowFBResult can
	/// create a new one.
	/// </summary>
	IEnumerator HideFBResult()
	{
		yield return new WaitForSeconds(1.6f);
		FBMessageObj.SetActiveRecursively(false);
		GameObject.DestroyImmediate(FBMessageObj);
		FBMessageObj=null;
	}

	/// <summary>
	/// Treats the pending Facebook action as failed: it shows the failure message, then unlocks the
	/// button and waiting panel.
	/// </summary>
	public void FBWaitingUnlock()
	{
		ShowFBResult(false);
		FBLogout();
	}
	
	#region Class
	/// <summary>
	/// One score band. Max is exclusive except in the last band, which Start also uses for any
	/// score at or above its Max. Judgement is the TextTable key.
	/// </summary>
	public struct strScoreLevel
	{
		public int Min;
		public int Max;
		public string Judgement;
		public int Texture_Index;
	}
	#endregion
}
