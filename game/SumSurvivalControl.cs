/*
 * Builds the end-of-round result screen for GameType.Survival. Start reads the question count from
 * LocalControl, saves a new best score, picks one of ten score bands and shows that band's
 * judgment text and a random egg model. Everything is mirrored into a second set of objects used
 * for a Facebook image. Retry and back are blocked until a 1.5-second intro finishes; they then
 * fade and load the Game or Title scene. Sharing captures a PNG, logs in with publish permission,
 * posts, shows a timed result message and logs metrics through Playtomic.
 */
using UnityEngine;
using System.Collections;

public class SumSurvivalControl : MonoBehaviour {

	public GameObject UI_SumSurPreRender;
    public GameObject ANCHOR_EGG;
	public GameObject ANCHOR_LinthNum;
	public GameObject ANCHOR_SumTrainTxt;
    public GameObject BTN_SumFB;
    /// <summary>
    /// Any value set in the inspector is replaced in Awake by eleven boundaries, 0, 10, … 100,
    /// which become the Min and Max of the ten score bands.
    /// </summary>
    public int[] LEVEL_NUMBER;

    public GameObject UI_FADEINOUT;
    public GameObject ANCHOR_NEW_RECORD;
    public GameObject PRE_RADAR_MAP;                // Small Radar Map
    public GameObject RADAR_MAP;
    public string Music_Bg_Name;
    public string Sound_New_Record_Name;
    public GameObject FB_PARTICLE;
    public GameObject ANCHOR_SumFBMessage;
    public GameObject SumFBMessage_Prefab;
    private GameObject FBMessageObj;
    public GameObject FB_SCORE;
    public GameObject FB_JUDGMENT;
    public GameObject FB_RADAR_MAP;
    public GameObject FB_ANCHOR_EGG;
    public GameObject FB_NEW_RECORD;

    private GameObject UI_EGG;
    private GameObject FaceObj;
    private bool IsFrontFadeOut;
    private string JudgmentText;

    public string SOUND_BUTTON = "Button";

    /// <summary>
    /// One score band: a count c falls in it when Min &lt;= c &lt; Max. Judgement is the key passed
    /// to TextTable, and Texture_Index selects the matching entries in PrefabList and TextureList.
    /// </summary>
    public struct strScoreLevel
    {
        public int Min;
        public int Max;
        public string Judgement;
        public int Texture_Index;
    }
    /// <summary>
    /// Prefab name lists, one per score band in order. Band i, scores 10*i to 10*i+9, picks from
    /// PrefabList[i], so lists 1 to 5 cover scores 0 to 49 and lists 6 to 10 cover 50 and above.
    /// Each name is loaded from Resources/Prefabs/EGG.
    /// </summary>
    private string[] UI_EGG_PREFAB_NAME_1 = 
    {
        "Egg_SumSurvivalBad1",
        "Egg_SumSurvivalBad1_1",
        "Egg_SumSurvivalBad1_2",
        "Egg_SumSurvivalBad1_3"
    };
    private string[] UI_EGG_PREFAB_NAME_2 = 
    {
        "Egg_SumSurvivalBad2",
    };
    private string[] UI_EGG_PREFAB_NAME_3 = 
    {
        "Egg_SumSurvivalBad3",
    };
    private string[] UI_EGG_PREFAB_NAME_4 = 
    {
        "Egg_SumSurvivalBad4",
        "Egg_SumSurvivalBad4_1",
        "Egg_SumSurvivalBad4_2",
        "Egg_SumSurvivalBad4_3"
    };
    private string[] UI_EGG_PREFAB_NAME_5 = 
    {
        "Egg_SumSurvivalBad5",
    };
    private string[] UI_EGG_PREFAB_NAME_6 = 
    {
        "Egg_SumSurvivalGood1",
    };
    private string[] UI_EGG_PREFAB_NAME_7 = 
    {
        "Egg_SumSurvivalGood2",
        "Egg_SumSurvivalGood2_1",
        "Egg_SumSurvivalGood2_2",
        "Egg_SumSurvivalGood2_3"
    };
    private string[] UI_EGG_PREFAB_NAME_8 = 
    {
        "Egg_SumSurvivalGood3",
    };
    private string[] UI_EGG_PREFAB_NAME_9 = 
    {
        "Egg_SumSurvivalGood4",
        "Egg_SumSurvivalGood4_1",
    };
    private string[] UI_EGG_PREFAB_NAME_10 = 
    {
        "Egg_SumSurvivalGood5",
        "Egg_SumSurvivalGood5_1",
        "Egg_SumSurvivalGood5_2",
        "Egg_SumSurvivalGood5_3",
        "Egg_SumSurvivalGood5_4",
        "Egg_SumSurvivalGood5_5",
        "Egg_SumSurvivalGood5_6",
        "Egg_SumSurvivalGood5_7",
        "Egg_SumSurvivalGood5_8",
        "Egg_SumSurvivalGood5_9",
        "Egg_SumSurvivalGood5_10",
        "Egg_SumSurvivalGood5_11",
    };

    /// <summary>
    /// Both arrays are sized for five here, but Awake replaces them with ten entries each. BuildEgg
    /// casts each element back to string[].
    /// </summary>
    private object[] TextureList = new object[5];
    private object[] PrefabList = new object[5];

    /// <summary>
    /// Face texture name lists, indexed by the same band as the prefab lists. BuildEgg loads one at
    /// random from Resources/Textures and puts it on the egg's face mesh.
    /// </summary>
    private string[] UI_EGG_TEXTURE_NAME_1 = 
    {
        "TXTR_SumEggBad101",
        "TXTR_SumEggBad102",
        "TXTR_SumEggBad103",
        "TXTR_SumEggBad104",
        "TXTR_SumEggBad105",
    };
    private string[] UI_EGG_TEXTURE_NAME_2 = 
    {
        "TXTR_SumEggBad201",
        "TXTR_SumEggBad202",
        "TXTR_SumEggBad203",
        "TXTR_SumEggBad204",
        "TXTR_SumEggBad205",
    };
    private string[] UI_EGG_TEXTURE_NAME_3 = 
    {
        "TXTR_SumEggBad301",
        "TXTR_SumEggBad302",
        "TXTR_SumEggBad303",
        "TXTR_SumEggBad304",
        "TXTR_SumEggBad305",
    };
    private string[] UI_EGG_TEXTURE_NAME_4 = 
    {
        "TXTR_SumEggBad401",
        "TXTR_SumEggBad402",
        "TXTR_SumEggBad403",
        "TXTR_SumEggBad404",
        "TXTR_SumEggBad405",
    };
    private string[] UI_EGG_TEXTURE_NAME_5 = 
    {
        "TXTR_SumEggBad501",
        "TXTR_SumEggBad502",
        "TXTR_SumEggBad503",
        "TXTR_SumEggBad504",
        "TXTR_SumEggBad505",
    };
    private string[] UI_EGG_TEXTURE_NAME_6 = 
    {
        "TXTR_SumEggGood101",
        "TXTR_SumEggGood102",
    };
    private string[] UI_EGG_TEXTURE_NAME_7 = 
    {
        "TXTR_SumEggGood201",
        "TXTR_SumEggGood202",
        "TXTR_SumEggGood203",
        "TXTR_SumEggGood204",
        "TXTR_SumEggGood205",
    };
    private string[] UI_EGG_TEXTURE_NAME_8 = 
    {
        "TXTR_SumEggGood301",
    };
    private string[] UI_EGG_TEXTURE_NAME_9 = 
    {
        "TXTR_SumEggGood401",
    };
    private string[] UI_EGG_TEXTURE_NAME_10 = 
    {
        "TXTR_SumEggGood501",
        "TXTR_SumEggGood502",
        "TXTR_SumEggGood503",
        "TXTR_SumEggGood504",
        "TXTR_SumEggGood505",
    };
    private int[] SOUND_FACE_MAP = 
    {
        0, 1, 3, 2, 4, 5, 6, 8, 7, 9
    };


    //===================================
    //Facebook
    //==

    public GameObject FB_CAMERA;
    public GameObject FB_SCREEN;

    /// <summary>
    /// Set by the first accepted retry or back press and never cleared in this class, so only one
    /// scene change can start from this screen.
    /// </summary>
    private bool bLock;
    /// <summary>
    /// The Escape key is ignored while this is true. A login failure and FBLogout both set it back
    /// to false.
    /// </summary>
    private bool bLockFBBtn;
    private int iCount;
    private int iSoundIndex;
    /// <summary>
    /// PNG bytes of the shared image. In the FB_CAMERA path, once this is filled, later calls reuse
    /// it and do not capture again.
    /// </summary>
    byte[] PICTURE;
    RenderTexture FB_Texture;
    private GameObject pWaitingPanel;
    /// <summary>
    /// Metric name that TextTable.GetJudgmentText returns for the chosen band; it is logged after a
    /// successful post.
    /// </summary>
    string PT_STRING = string.Empty;
    /// <summary>
    /// Egg prefab name plus the index chosen in BuildEgg, logged as a per-egg post counter.
    /// </summary>
    string PT_EGG_STRING = string.Empty;
    public TopPosition Return_Title;
    //==
	strScoreLevel[] ScoreLevel;
	// Use this for initialization
	void Awake () {
		IsFrontFadeOut = false;

        // Ten entries in each list, with index i matching ScoreLevel[i].Texture_Index. The prefab
        // lists and the texture lists must stay in the same band order.
        TextureList = new object[]{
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
        };
        PrefabList = new object[]
        {
            UI_EGG_PREFAB_NAME_1,
            UI_EGG_PREFAB_NAME_2,
            UI_EGG_PREFAB_NAME_3,
            UI_EGG_PREFAB_NAME_4,
            UI_EGG_PREFAB_NAME_5,
            UI_EGG_PREFAB_NAME_6,
            UI_EGG_PREFAB_NAME_7,
            UI_EGG_PREFAB_NAME_8,
            UI_EGG_PREFAB_NAME_9,
            UI_EGG_PREFAB_NAME_10,
        };
		LEVEL_NUMBER = new int[] {0, 10, 20, 30, 40, 50, 60, 70, 80, 90,100};

		// Ten half-open bands, [0,10), [10,20) … [90,100). Band i uses Judgement S_(i+1) and
		// Texture_Index i.
		ScoreLevel = new strScoreLevel[10];
		ScoreLevel[0].Min = LEVEL_NUMBER[0] ; ScoreLevel[0].Max = LEVEL_NUMBER[1]; ScoreLevel[0].Judgement = "S_01"; ScoreLevel[0].Texture_Index = 0;
		ScoreLevel[1].Min = LEVEL_NUMBER[1] ; ScoreLevel[1].Max = LEVEL_NUMBER[2]; ScoreLevel[1].Judgement = "S_02"; ScoreLevel[1].Texture_Index = 1;
		ScoreLevel[2].Min = LEVEL_NUMBER[2] ; ScoreLevel[2].Max = LEVEL_NUMBER[3]; ScoreLevel[2].Judgement = "S_03"; ScoreLevel[2].Texture_Index = 2;
		ScoreLevel[3].Min = LEVEL_NUMBER[3] ; ScoreLevel[3].Max = LEVEL_NUMBER[4]; ScoreLevel[3].Judgement = "S_04"; ScoreLevel[3].Texture_Index = 3;
		ScoreLevel[4].Min = LEVEL_NUMBER[4] ; ScoreLevel[4].Max = LEVEL_NUMBER[5]; ScoreLevel[4].Judgement = "S_05"; ScoreLevel[4].Texture_Index = 4;
		ScoreLevel[5].Min = LEVEL_NUMBER[5] ; ScoreLevel[5].Max = LEVEL_NUMBER[6]; ScoreLevel[5].Judgement = "S_06"; ScoreLevel[5].Texture_Index = 5;
		ScoreLevel[6].Min = LEVEL_NUMBER[6] ; ScoreLevel[6].Max = LEVEL_NUMBER[7]; ScoreLevel[6].Judgement = "S_07"; ScoreLevel[6].Texture_Index = 6;
		ScoreLevel[7].Min = LEVEL_NUMBER[7] ; ScoreLevel[7].Max = LEVEL_NUMBER[8]; ScoreLevel[7].Judgement = "S_08"; ScoreLevel[7].Texture_Index = 7;
		ScoreLevel[8].Min = LEVEL_NUMBER[8] ; ScoreLevel[8].Max = LEVEL_NUMBER[9]; ScoreLevel[8].Judgement = "S_09"; ScoreLevel[8].Texture_Index = 8;
		ScoreLevel[9].Min = LEVEL_NUMBER[9] ; ScoreLevel[9].Max = LEVEL_NUMBER[10]; ScoreLevel[9].Judgement = "S_10"; ScoreLevel[9].Texture_Index = 9;

        bLockFBBtn = false;

        GameObject _Ads = GameObject.Find("Ads");
        if (_Ads != null)
        {
            Destroy(_Ads);
            _Ads = null;
        }

        if (FB_CAMERA)
        {
            PICTURE = null;
        }

        LocalControl.Instance.IsLoaded = true;
        bLock = false;
	}
	
	/// <summary>
	/// Order matters: the count is read first, then the record is checked, then the band is chosen.
	/// BuildEgg and the judgment text both depend on that band. After that the intro animations,
	/// the music and the shared fade panel are set up.
	/// </summary>
	void Start () {

		
		iCount = LocalControl.Instance.GetQuestCounts();

        if (ANCHOR_NEW_RECORD != null)
        {
            int _record = LocalControl.Instance.GetRecord(GameType.Survival);
            // The comparison is strictly greater, so a count that only equals the stored record is
            // not new. FB_NEW_RECORD is switched together with ANCHOR_NEW_RECORD so the shared
            // image shows the same badge, and it is touched only when ANCHOR_NEW_RECORD is
            // assigned.
            if (iCount > _record)
            {
                ANCHOR_NEW_RECORD.SetActiveRecursively(true);
                FB_NEW_RECORD.SetActiveRecursively(true);
                LocalControl.Instance.SaveRecord(GameType.Survival,iCount);
                if (Sound_New_Record_Name != string.Empty)
                {
                    LocalControl.Instance.PlaySound(Resources.Load("Sounds/" + Sound_New_Record_Name, typeof(AudioClip)) as AudioClip);
                }
            }
            else
            {
                ANCHOR_NEW_RECORD.SetActiveRecursively(false);
                FB_NEW_RECORD.SetActiveRecursively(false);
            }
        }

        Playtomic.Log.LevelAverageMetric("Score", LocalControl.Instance.GetGameType.ToString(), iCount);

		ANCHOR_LinthNum.GetComponent<SpriteText>().Text = LocalControl.Instance.GetQuestCounts().ToString();
        FB_SCORE.GetComponent<SpriteText>().Text = LocalControl.Instance.GetQuestCounts().ToString();
		
        // The band starts at 0, which also covers negative counts. Counts of 100 or more take the
        // last band, because no half-open band contains them. Otherwise the loop finds the one
        // band with Min <= iCount < Max. Example: iCount 47 matches band 4 (40 to 50), giving
        // Judgement S_05 and Texture_Index 4; iCount 130 takes band 9.
        strScoreLevel _level = ScoreLevel[0];
        if (iCount >= ScoreLevel[ScoreLevel.Length - 1].Max)
        {
            _level = ScoreLevel[ScoreLevel.Length - 1];
        }
        else
        {
            foreach (strScoreLevel level in ScoreLevel)
            {
                if (level.Min <= iCount && iCount < level.Max)
                {
                    _level = level;
                }
            }
        }
		BuildEgg(_level);

        // PT_STRING is filled here as an out value and later used as a metric name in
        // PostFeedHandler. The same text goes to the screen and to the Facebook view.
        JudgmentText = TextTable.Instance.GetJudgmentText(_level.Judgement, out PT_STRING);
        TextMesh _text = ANCHOR_SumTrainTxt.GetComponent("TextMesh")as TextMesh;
        _text.text = JudgmentText;
        FB_JUDGMENT.GetComponent<TextMesh>().text = JudgmentText;


		UI_SumSurPreRender.SetActiveRecursively(true);
        if (BTN_SumFB != null)
        {
            BTN_SumFB.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }

        if (PRE_RADAR_MAP != null)
        {
            PRE_RADAR_MAP.GetComponent<RadarScript>().PlayScale();
        }
        if (RADAR_MAP!= null)
        {
            RADAR_MAP.GetComponent<RadarScript>().PlayScale();
        }

        FB_RADAR_MAP.GetComponent<RadarScript>().PlayScale();

        // Back and retry do nothing until this coroutine sets IsFrontFadeOut, 1.5 seconds later.
        StartCoroutine("HideBigRadarMap");

        if (Music_Bg_Name != string.Empty)
        {
            LocalControl.Instance.PlayMusic(Resources.Load("Sounds/" + Music_Bg_Name, typeof(AudioClip)) as AudioClip);
        }

        iSoundIndex = _level.Texture_Index;

        // The fade panel is created only once and kept across scene loads. Later visits reuse the
        // instance stored in LocalControl.
        if (LocalControl.Instance.FadePanel == null)
        {
            GameObject _FadePanel = Instantiate(UI_FADEINOUT) as GameObject;
            LocalControl.Instance.FadePanel = _FadePanel;
            DontDestroyOnLoad(_FadePanel);
        }

        // Cached for the Facebook flow, which fades this panel out when login fails or a post
        // finishes.
        if (LocalControl.Instance.WaitingPanel != null)
        {
            pWaitingPanel = LocalControl.Instance.WaitingPanel;
        }

        Return_Title.SetNeedUpdate(true);
    }

    /// <summary>
    /// Escape acts like the back button, except while bLockFBBtn is set.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (bLockFBBtn)
            {
                return;
            }
            OnBackClick();
        }
    }

    /// <summary>
    /// Acts only after the intro has finished and before any other navigation has started. With a
    /// fade panel, it fades in and loads Game after FADE_TIME seconds. Without one, it loads Game
    /// at once and the Play Again metric is not logged.
    /// </summary>
    void OnRetryClick()
    {
        if (IsFrontFadeOut && !bLock)
        {
            bLock = true;

            if (SOUND_BUTTON != string.Empty)
            {
                LocalControl.Instance.PlaySound((Resources.Load("Sounds/" + SOUND_BUTTON, typeof(AudioClip))as AudioClip));
            }
            LocalControl.Instance.cmbSetting.HidePayCityDialog();
            if (LocalControl.Instance.FadePanel != null)
            {
                LocalControl.Instance.FadePanel.GetComponent<FadeInOutPanel>().SET_FADE_STATE = FadeInOutPanel.FadeState.In;
                StartCoroutine("GotoRetry", LocalControl.Instance.FadePanel.GetComponent<FadeInOutPanel>().FADE_TIME);
            }
            else
            {
                Application.LoadLevelAsync("Game");
            }
        }
    }

    IEnumerator GotoRetry(float fadetime)
    {
        Playtomic.Log.LevelCounterMetric("Play Again", LocalControl.Instance.GetGameType.ToString());
        yield return new WaitForSeconds(fadetime);
        Application.LoadLevelAsync("Game");
    }
    
    /// <summary>
    /// Uses the same gating as retry. If the fade panel is missing and UI_FADEINOUT is set, it
    /// creates and keeps one, so the fade is skipped only when no fade prefab is assigned. Then it
    /// loads Title.
    /// </summary>
    void OnBackClick()
    {
        if (IsFrontFadeOut && !bLock)
        {
            bLock = true;
            
            if (SOUND_BUTTON != string.Empty)
            {
                LocalControl.Instance.PlaySound((Resources.Load("Sounds/" + SOUND_BUTTON, typeof(AudioClip))as AudioClip));
            }
            LocalControl.Instance.cmbSetting.HidePayCityDialog();
            if (UI_FADEINOUT != null)
            {
                GameObject _FadePanel = null;
                if (LocalControl.Instance.FadePanel == null)
                {
                    _FadePanel = Instantiate(UI_FADEINOUT) as GameObject;
                    LocalControl.Instance.FadePanel = _FadePanel;
                    DontDestroyOnLoad(_FadePanel);
                }
                _FadePanel = LocalControl.Instance.FadePanel;
                _FadePanel.GetComponent<FadeInOutPanel>().SET_FADE_STATE = FadeInOutPanel.FadeState.In;
                StartCoroutine("GotoTitle", _FadePanel.GetComponent<FadeInOutPanel>().FADE_TIME);
            }
            else
            {
                StartCoroutine("GotoTitle", 0.0f);
            }
        }
    }
    IEnumerator GotoTitle(float fadetime)
    {
        yield return new WaitForSeconds(fadetime);
        Application.LoadLevelAsync("Title");
    }

    /// <summary>
    /// Creates two copies of one random egg prefab for the band: one under ANCHOR_EGG for the
    /// screen and one under FB_ANCHOR_EGG for the image. Each copy is placed at the anchor position
    /// plus the prefab's own position, and its scale is multiplied per axis by the anchor's local
    /// scale. It is then rotated by the sum of the anchor and prefab Euler angles.
    /// </summary>
    void BuildEgg(strScoreLevel level)
    {
        Vector3 pos = ANCHOR_EGG.transform.position;
        Vector3 fb_pos = FB_ANCHOR_EGG.transform.position;
        // Integer Random.Range excludes its upper bound, so index runs from 0 to the list length
        // minus one. For band 9 this picks one of twelve Good5 prefabs.
        int index = Random.Range(0, ((string[])PrefabList[level.Texture_Index]).Length);
        string path = ((string[])PrefabList[level.Texture_Index])[index];
        GameObject _Prefab = (Resources.Load("Prefabs/EGG/" + path, typeof(GameObject)) as GameObject);
        GameObject _egg = Instantiate(_Prefab, pos + _Prefab.transform.position, Quaternion.identity) as GameObject;
		
        _egg.transform.localScale = new Vector3(_egg.transform.localScale.x * ANCHOR_EGG.transform.localScale.x,
                                                _egg.transform.localScale.y * ANCHOR_EGG.transform.localScale.y,
		                                        _egg.transform.localScale.z * ANCHOR_EGG.transform.localScale.z);
		_egg.transform.Rotate(ANCHOR_EGG.transform.localEulerAngles + _Prefab.transform.localEulerAngles);
        // Parenting after placement keeps the world position and rotation that were just set.
        _egg.transform.parent = ANCHOR_EGG.transform;

        GameObject _fb_egg = Instantiate(_Prefab, fb_pos + _Prefab.transform.position, Quaternion.identity) as GameObject;

        _fb_egg.transform.localScale = new Vector3(_fb_egg.transform.localScale.x * FB_ANCHOR_EGG.transform.localScale.x,
                                                _fb_egg.transform.localScale.y * FB_ANCHOR_EGG.transform.localScale.y,
                                                _fb_egg.transform.localScale.z * FB_ANCHOR_EGG.transform.localScale.z);
        _fb_egg.transform.Rotate(FB_ANCHOR_EGG.transform.localEulerAngles + _Prefab.transform.localEulerAngles);

        _fb_egg.transform.parent = FB_ANCHOR_EGG.transform;

        GameObject FacObj = _egg.transform.FindChild("MOD_Egg 1").gameObject;
		if(FacObj)
        {
            // The same texture goes on both copies so the shared image matches the screen. index
            // is reused here and now holds the texture index.
            string[] textures = ((string[])TextureList[level.Texture_Index]);
            index = Random.Range(0, textures.Length);
            string texture = textures[index];
			FacObj.renderer.material.SetTexture("_MainTex",Resources.Load("Textures/" + texture, typeof(Texture)) as Texture);
            _fb_egg.transform.FindChild("MOD_Egg 1").gameObject.renderer.material.SetTexture("_MainTex", Resources.Load("Textures/" + texture, typeof(Texture)) as Texture);
		}
        // Example: prefab Egg_SumSurvivalGood2_1 with texture index 3 gives
        // Egg_SumSurvivalGood2_1_3. If the face branch is skipped, the number is the prefab index
        // instead.
        PT_EGG_STRING = _Prefab.name + "_" + index.ToString();

        // Chooses a clip by position: it walks the animation states in enumeration order and plays
        // the one at AniIndex on both copies, so they animate alike. With zero clips, AniIndex is
        // 0 and nothing plays.
        int AniIndex = Random.Range(0, _egg.animation.GetClipCount());
        int count = 0;
		foreach (AnimationState anim in _egg.animation)
		{
			if(count == AniIndex)
			{
                _egg.animation.Play(anim.name);
                _fb_egg.animation.Play(anim.name);
                break;
			}
			count ++;
		}
		// Only the on-screen copy is kept in UI_EGG.
		UI_EGG = _egg;

        //disable egg's sound
        SoundEvent _evt = _fb_egg.GetComponent<SoundEvent>();
        if (_evt != null)
        {
            _evt.On = false;
        }

	}


    /// <summary>
    /// After 1.5 seconds, plays the pre-render group's animation and opens the retry and back
    /// buttons.
    /// </summary>
    IEnumerator HideBigRadarMap()
    {
        yield return new WaitForSeconds(1.5f);
        UI_SumSurPreRender.animation.Play("ANI_SunSurvival");

        IsFrontFadeOut = true;
    }
    /// <summary>
    /// Share button handler. It only opens the dialog through cmbSetting; the capture and post path
    /// is in GetImageThenPost.
    /// </summary>
    void PostImageToFB()
    {
        LocalControl.Instance.cmbSetting.ShowPayCityDialog();
    }
    
    /// <summary>
    /// Makes the PNG bytes, initializes the Facebook plugin, then on the next frame starts login
    /// through FBPermissions. With FB_CAMERA set, the image comes from FB_Texture and is built only
    /// once. Otherwise the current screen is read at full size each time.
    /// </summary>
    IEnumerator GetImageThenPost()
    {
        if (FB_CAMERA != null)
        {
            if (PICTURE == null)
            {
                // Create a new texture with the width and height of the screen & Read the texture
                Texture2D tex = new Texture2D(512, 512, TextureFormat.RGB24, false);   // RGB24->jpg ; RGBA32->notjpg

                //Black Image
                for (int pixel_y = 0; pixel_y < tex.height; pixel_y++)
                {
                    for (int pixel_x = 0; pixel_x < tex.width; pixel_x++)
                    {
                        Color col = Color.black;
                        tex.SetPixel(pixel_x, pixel_y, col);
                    }
                }
                tex.Apply();
                yield return null;

                // The source rectangle is 447 by 512 pixels (512 minus 65) and starts at y 512.
                // Because it is written at x 65, columns 0 to 64 keep the black fill from above.
                RenderTexture.active = FB_Texture;
                // Reads from FB_Texture when it is the active render target and writes into the
                // texture at x offset 65, as wide as the texture leaves room for.
                tex.ReadPixels(new Rect(0, 512, tex.width - 65, tex.height), 65, 0, false);
                tex.Apply();
                yield return null;

                // Create converter it to a PNG file
                PICTURE = tex.EncodeToPNG();
                Destroy(tex);
                tex = null;

                // The Facebook-only camera and screen are switched off once the picture exists.
                FB_CAMERA.SetActiveRecursively(false);
                FB_SCREEN.SetActiveRecursively(false);
            }

            // Runs even when PICTURE was already cached: it clears the active render target and
            // frees FB_Texture.
            RenderTexture.active = null;
            Destroy(FB_Texture);
            FB_Texture = null;
        }
        else
        {
            // Create a new texture with the width and height of the screen & Read the texture
            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);   // RGB24->jpg ; RGBA32->notjpg
            // Reads from whatever render target is current at this point.
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);

            // Create converter it to a PNG file
            PICTURE = tex.EncodeToPNG();
            Destroy(tex);
        }
        Debug.Log("Get Picture Ok.");

        FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
        yield return null;
        FBPermissions();
    }

    /// <summary>
    /// Handlers are attached before the login request. Both the success handler and the failure
    /// handler remove both, so repeated shares do not stack subscriptions.
    /// </summary>
    void FBPermissions()
    {
        FacebookManager.loginSucceededEvent += FBLoginSuccessThenPostImage;
        FacebookManager.loginFailedEvent += FBLoginFaild;

        string[] facebookPermissions = new string[] { "publish_actions"};
        FacebookAndroid.loginWithRequestedPermissions(facebookPermissions);
    }
    /// <summary>
    /// The post title is the judgment text with newline characters removed; for example "A\nB"
    /// becomes "AB". The outcome arrives in PostFeedHandler.
    /// </summary>
    void FBLoginSuccessThenPostImage()
    {
        FacebookManager.loginSucceededEvent -= FBLoginSuccessThenPostImage;
        FacebookManager.loginFailedEvent -= FBLoginFaild;
        string Title = JudgmentText.Replace("\n", string.Empty);
        Facebook.instance.postImage(PICTURE, Title, PostFeedHandler);

        if (FB_PARTICLE != null)
        {
            FB_PARTICLE.GetComponent<ParticleSystem>().Stop();
        }
    }
    /// <summary>
    /// Releases the share lock, fades out the waiting panel and shows the failure message.
    /// </summary>
    void FBLoginFaild(string error)
    {
        FacebookManager.loginSucceededEvent -= FBLoginSuccessThenPostImage;
        FacebookManager.loginFailedEvent -= FBLoginFaild;

        Debug.Log(error);

        bLockFBBtn = false;
        if(pWaitingPanel)
        {
            pWaitingPanel.GetComponent<WaitingPanel>().SET_FADE_STATE = WaitingPanel.FadeState.Out;
        }

        ShowFBResult(false);
    }
    /// <summary>
    /// Does not sign out of Facebook. It only clears bLockFBBtn and fades out the waiting panel,
    /// and it runs after every post result.
    /// </summary>
    void FBLogout()
    {
        bLockFBBtn = false;
        if (pWaitingPanel)
        {
            pWaitingPanel.GetComponent<WaitingPanel>().SET_FADE_STATE = WaitingPanel.FadeState.Out;
        }
    }
    /// <summary>
    /// A non-null error means failure. On success the share button is disabled, the metrics are
    /// logged, and the stored FB_Post count is raised by one before it is logged; for example, 2
    /// becomes 3.
    /// </summary>
    void PostFeedHandler(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error);
            ShowFBResult(false);
            
        }
        else
        {
            if (BTN_SumFB != null)
            {
                BTN_SumFB.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }

            ShowFBResult(true);

            Playtomic.Log.CustomMetric("FaceBookPostSurvival");
            Playtomic.Log.LevelAverageMetric("FaceBookScore", LocalControl.Instance.GetGameType.ToString(), iCount);
            Playtomic.Log.LevelCounterMetric(PT_STRING, "FB_Judgment", false);
            int _count = DataManager.getInstance().GetInt("FB_Post", 0);
            _count++;
            DataManager.getInstance().SetInt("FB_Post", _count);
            Playtomic.Log.LevelAverageMetric("FackBookPostImage", "FB_Post_Count",_count);
            Playtomic.Log.LevelCounterMetric(PT_EGG_STRING, "FB_Post_Egg_Count");
        }
        FBLogout();
    }

    /// <summary>
    /// Shows at most one result message at a time: while FBMessageObj exists, further calls do
    /// nothing, and nothing shows if either message field is unassigned. Success and failure use
    /// the same prefab and are told apart by the button's NORMAL or DISABLED state. The message is
    /// placed like the eggs and kept hidden until ShowFBResultWait.
    /// </summary>
    void ShowFBResult(bool bSuccess)
    {
        if (ANCHOR_SumFBMessage != null  && SumFBMessage_Prefab != null && FBMessageObj == null)
        {
            FBMessageObj = Instantiate(SumFBMessage_Prefab, ANCHOR_SumFBMessage.transform.position + SumFBMessage_Prefab.transform.position, Quaternion.identity) as GameObject;
            FBMessageObj.transform.localScale = new Vector3(FBMessageObj.transform.localScale.x * ANCHOR_SumFBMessage.transform.localScale.x,
                                                    FBMessageObj.transform.localScale.y * ANCHOR_SumFBMessage.transform.localScale.y,
                                                    FBMessageObj.transform.localScale.z * ANCHOR_SumFBMessage.transform.localScale.z);
            FBMessageObj.transform.Rotate(ANCHOR_SumFBMessage.transform.localEulerAngles + SumFBMessage_Prefab.transform.localEulerAngles);
            FBMessageObj.transform.parent = ANCHOR_SumFBMessage.transform;

            if (bSuccess)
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

    /// <summary>
    /// Shows the message, plays the child particle only on success, then starts HideFBResult.
    /// </summary>
    IEnumerator ShowFBResultWait(bool bSuccess)
    {
        // The wait uses the waiting panel's fade time, or none when no waiting panel was set.
        yield return new WaitForSeconds(pWaitingPanel ? pWaitingPanel.GetComponent<WaitingPanel>().FadeTime : 0);
        FBMessageObj.SetActiveRecursively(true);

        if (bSuccess)
        {
            FBMessageObj.GetComponentInChildren<ParticleSystem>().Play();
        }
        
        StartCoroutine("HideFBResult");
    }

    /// <summary>
    /// After 1.6 seconds, removes the message and nulls FBMessageObj, which lets ShowFBResult
    /// create the next one.
    /// </summary>
    IEnumerator HideFBResult()
    {
        yield return new WaitForSeconds(1.6f);

        FBMessageObj.SetActiveRecursively(false);
        DestroyImmediate(FBMessageObj);
        FBMessageObj = null;
    } 

    /// <summary>
    /// Public entry that ends a pending share as a failure: it shows the failure message and
    /// releases the lock and the waiting panel.
    /// </summary>
    public void FBWaitingUnlock()
    {
        ShowFBResult(false);
        FBLogout();
    }
}
