/*
 * Runs one round of a timed multiple-choice quiz scene. Awake builds hidden answer widgets on the
 * four buttons and gives them to each mini-game singleton. Start picks the game type, prebuilds
 * questions, resets the score and registers StartGameNoWait as the loading callback, which starts
 * play after a fade. A click goes through the AnswerClick delegate chosen in SetupQuestion:
 * ShowAnswer scores the click and shows feedback, then FinishAnswer half a second later plays the
 * next question, or ends a survival run on a wrong answer. Update counts the training round clock
 * or the per-question survival clock and may offer paid items near the end; the flags IsPlaying,
 * IsPause, IsStop, IsShowAnswer and IsQuestionOK gate both the timers and the input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameControl : MonoBehaviour 
{
	#region  Variable
	// Timer
	public float FADE_OUT_TIME = 0.3f;
	/// <summary>
	/// Texture names loaded from "Textures/": entry 1 is applied on a right answer, entry 2 on a
	/// wrong one, and entry 0 once FinishAnswer resolves the answer.
	/// </summary>
	public string [] EGG_TEXTURE_LIST_NAME = new string[]{"TXTR_GameEggNomal", "TXTR_GameEggRight", "TXTR_GameEggWrong"};
	/// <summary>
	/// Written to LocalControl.Instance.SCORE in Start, so a training round begins at 10 and each
	/// answer adds RightScore or WrongScore to it.
	/// </summary>
	public float DEFAULT_SCORE = 10;
	/// <summary>
	/// Seconds allowed per survival question. PlaySurvival overwrites it for each question from the
	/// SurvivalTime table plus ADD_TIME, and a successful time purchase adds 1.
	/// </summary>
	public float SURVIVIAL_TIME = 5;
	/// <summary>
	/// Training round length. SetupQuestion recomputes it from TransTime and ADD_TRAN_TIME, so the
	/// inspector value only lasts until then; a successful time purchase adds 10.
	/// </summary>
	public float PlayTime = 30;	
	/// <summary>
	/// Elapsed training seconds. Update compares it with PlayTime to end the round.
	/// </summary>
	private float GameTimer = 0;
	/// <summary>
	/// After SetQuestionStop(true), Update adds time to StopTimer instead of GameTimer. Once
	/// StopTimer reaches StopTime (1 s), Update hides the question and clears IsStop.
	/// </summary>
	private float StopTime = 1;
	private float StopTimer = 0;
	/// <summary>
	/// Elapsed seconds on the current survival question. PlaySurvival resets it, and it only grows
	/// while IsQuestionOK is true.
	/// </summary>
	private float SurvivalTimer = 0;
	private bool  IsPlaying = false;
	private bool  IsStop = false;
	/// <summary>
	/// True while the current question accepts an answer. Answer1-4 clear it after one click, so
	/// further taps are ignored until FinishAnswer sets it again.
	/// </summary>
	private bool  IsQuestionOK = false;
	private bool  IsPause = false;
	/// <summary>
	/// Set by ShowAnswer and cleared by FinishAnswer. While true, Update advances neither clock, so
	/// the feedback half second costs the player no time.
	/// </summary>
	private bool  IsShowAnswer = false;
	/// <summary>
	/// Zero-based index of the right button, as returned by PlayGame; it is -1 until the first
	/// question plays. ShowAnswer, HideOneAnswer, HideAllWrongAnswer and the auto-answer all
	/// compare against it.
	/// </summary>
	private int   CorrectIndex = -1;
	/// <summary>
	/// Set on pause, on answer display and on a question stop. While the normal timer path is
	/// skipped, Update adds a single frame's deltaTime to GameTimer and then clears the flag, so
	/// each such event costs one frame.
	/// </summary>
	public bool   NeedUpdateTimer;
	
	SpriteText TimeText = null;
	public GameObject TIME_TEXT;
	Color FadeColor = new Color();
	
	// Question
	TextMesh 				Que_Qustion_Text;	
	SpriteText				Que_Ari_Text;
	UIStateToggleBtn 		Que_Mora_Toggle;
	TextMesh 				Que_Color_Text;
	GameObject[] 			Que_ESP_Card;	
	
	// Button
	UIButton3D[] btnList = null;
	public GameObject BTN_ANS1;
	public GameObject BTN_ANS2;
	public GameObject BTN_ANS3;
	public GameObject BTN_ANS4;
	SpriteText[] textList = null;
	UIStateToggleBtn[] toggleMoraList = null;
	UIStateToggleBtn[] toggleESPList = null;
	TextMesh[] colorTextList = null;

	// PauseObj
	public GameObject UI_LOADING_321;
	public GameObject UI_LOADING_SUM;
	public GameObject UI_LOADING_STOP;
	public GameObject UI_TIMEUP;
	
	GameObject PauseObj = null;
	
	// Anchor
	public GameObject ANCHOR_QUESTION;
	/// <summary>
	/// Entries 0-3 belong to the answer buttons in button order. Entry 4 holds the shared
	/// right/wrong effect that plays whichever button was pressed, so Awake needs at least five
	/// entries.
	/// </summary>
	public GameObject[] ANCHOR_VFX;
	public GameObject ANCHOR_QUE_ARITH;
	public GameObject ANCHOR_QUE_MORA;
	public GameObject ANCHOR_QUE_COLOR;
	public GameObject ANCHOR_QUE_CUBE3D;
	public GameObject[] ANCHOR_QUE_ESP;
	public GameObject[] ANCHOR_QUE_SPACE;
	public GameObject ANCHOR_QUE_RAINBOW;
	public GameObject ANCHOR_QUE_MEMORY;
	
	// Prefab
	public GameObject CUBE_PREFAB;
	public GameObject RAINBOW_PREFAB;
	public GameObject MEMORY_PREFAB;
	public TextAsset CUBE_DATA;
	public TextAsset SPACE_DATA;
	
	// Egg
	public GameObject EGG;
	public GameObject EGG_FACE_MASK;
	public GameObject EGG_TEXTURE;
	/// <summary>
	/// The nth right answer in a row crossfades to entry n-1, and longer streaks stay on the last
	/// entry. With these eight names, a 10th straight right answer plays "Ani_GameEggRight_7".
	/// </summary>
	public string [] ANI_Egg_Right = new string[]{"Ani_GameEggRight", "Ani_GameEggRight_1", "Ani_GameEggRight_2", "Ani_GameEggRight_3", "Ani_GameEggRight_4", "Ani_GameEggRight_5", "Ani_GameEggRight_6", "Ani_GameEggRight_7"};
	/// <summary>
	/// One, two, and three or more wrong answers in a row play entries 0, 1 and 2.
	/// </summary>
	public string [] ANI_Egg_Wrong = new string[]{"Ani_GameEggWrong", "Ani_GameEggWrong_1", "Ani_GameEggWrong_2"};
	
	// Sound
	public string MUSIC_BG_TRAN_NAME;
	public string MUSIC_BG_SURV_NAME;
	public string SOUND_END_NAME;
	public string SOUND_RIGHT_NAME;
	public string SOUND_WRONG_NAME;
	public string SOUND_RIGHT_EGG_NAME;
	public string SOUND_WRONG_EGG_NAME;
	public string SOUND_BUTTON = "Button";
	public string SOUND_TICK_TRAN_NAME;
	public string SOUND_TICK_SURV_NAME;
	/// <summary>
	/// Survival-only combo sounds loaded from "Sounds/Combo/". A streak of n plays entry n-1,
	/// clamped to the last entry.
	/// </summary>
	public string[] SOUND_COMBO_NAME;
	
	// Color
	public Color[] ColorIndex = new Color[]{new Color(0,0,0),
											new Color(1, 0, 0),
											new Color(1f, 233f/255.0f, 46f/255.0f),
											new Color(6f/255.0f, 166f/255.0f, 254f/255.0f),
											new Color(7f/255.0f, 155f/255.0f, 0),
											new Color(171f/255.0f, 30f/255.0f, 211f/255.0f),
											new Color(1, 162f/255.0f, 0)};
	public string[] ColorWord = new string[]{"STR_BLACK", "STR_RED", "STR_YELLOW", "STR_BLUE", "STR_GREEN", "STR_PURPLE", "STR_ORANGE"};
	/// <summary>
	/// Colour ramp that AnswerSurvival uses to tint the egg face mask as the survival count rises.
	/// Entry 0 has alpha 0, so the mask starts invisible.
	/// </summary>
	public Color[] FaceColor = new Color[]{new Color(0, 0, 0, 0), 				// alpha 0
											new Color(1f, 233f/255.0f, 46f/255.0f, 1f), 	// yellow
											new Color(7f/255.0f, 155f/255.0f, 0, 1f), 		// green
											new Color(6.0f/255.0f, 166f/255.0f, 1f),		// blue
											new Color(171f/255.0f, 30f/255.0f, 211f/255.0f, 1f),	//purple
											new Color(1f, 0, 0, 1f)};	//red
	#endregion
	
	#region  Data
	/// <summary>
	/// PlaySurvival picks the mini-game by the runtime type Name of each question, such as
	/// "ArithQuestData". A question type's name has to keep matching the case strings there.
	/// </summary>
	public struct ArithQuestData {
		public int Ans1;
		public int Ans2;
		public int Ans3;
		public int Ans4;
		public int A;
		public int B;
		public int C;
		public string Op;
		public string strQuest;
		
		public int CorrectAns;
	};
	
	public struct MoraQuestData {
		public string Picture;
		public string Type;		
		public int CorrectAns;
	};
	
	public struct ColorQuestData {
		public string Word;
		public Color Color;
		public string CorrectWord;
		public int WrongIndex;
		public int CorrectAns;
	};
	
	public struct RainbowQuestData {
		public int type;
		public int length;
		public int height;
		public int[] colors;
		public int[] mapcolor;
		public int CorrectAns;
		public int[] Ans;
	};
	
	public struct ESPQuestData {
		public string[] ESPIndex;
		public int HideIndex;
		public int CorrectAns;
		public string[] AnsESP;
	};
	
	public struct MemoryQuestData {
		public int type;
		public int[] number;
		public int CorrectAns;
		public int[] Ans;
	};
	
	public struct Cube3DQuestData {
		public string number;
		public int	length;
		public int	height;
		public int	weight;
		public int[] Show;
		public int[] Rotation;
		public int CorrectAns;
		public int[] Ans;
	};
	
	public struct SpaceQuestData {
		public int iIndex;
		public int iNextIndex;
		public Vector3[] vRotation;
		public int CorrectAns;
	};
	#endregion
	
	#region  Init
	/// <summary>
	/// Creates every kind of answer widget on every button once, all hidden, so any mini-game can
	/// use its own set. Each mini-game singleton receives the shared question text, its anchor and
	/// its widgets through SetupObject and SetupAnswer.
	/// </summary>
	void Awake() 
	{
		if (TIME_TEXT != null)
		{
			TimeText = (SpriteText) TIME_TEXT.GetComponent("SpriteText");
		}
		
	
		// The four answer buttons share index order with textList, colorTextList, toggleESPList,
		// ANCHOR_VFX[0..3] and MarkList. Index i everywhere means answer i+1.
		btnList = new UIButton3D[4];
		btnList[0] = BTN_ANS1.GetComponent("UIButton3D") as UIButton3D;
		btnList[1] = BTN_ANS2.GetComponent("UIButton3D") as UIButton3D;
		btnList[2] = BTN_ANS3.GetComponent("UIButton3D") as UIButton3D;
		btnList[3] = BTN_ANS4.GetComponent("UIButton3D") as UIButton3D;
		
		foreach (UIButton3D theButton in btnList)
		{
			if (theButton != null)
			{
				// Buttons start disabled so no click lands before Start sets them to NORMAL.
				theButton.SetControlState(UIButton3D.CONTROL_STATE.DISABLED);
			}
		}
		
		textList = new SpriteText[4];
		
		// Mora uses three toggles on buttons 1-3. Button 4 is passed to MoraGame.SetupAnswer
		// separately.
		toggleMoraList = new UIStateToggleBtn[3];

		toggleESPList  = new UIStateToggleBtn[4];
		
		colorTextList = new TextMesh[4];
	
		GameObject go = null;
		
		// This question text object is parented under ANCHOR_QUESTION and passed to every
		// mini-game as the shared question line.
		Vector3 pos = ANCHOR_QUESTION.transform.position;
		
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_QuestionText"), pos, Quaternion.identity) as GameObject;
		go.transform.parent = ANCHOR_QUESTION.transform;
		Que_Qustion_Text = go.GetComponent("TextMesh") as TextMesh;

		// ArithmaticText
		// Button1
		pos = BTN_ANS1.transform.FindChild("ANCHOR_AA01").transform.position;
		// Each button needs a child anchor with this exact name. FindChild returns null otherwise,
		// and reading .transform on null throws a NullReferenceException.
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_ArithmaticText"), pos, Quaternion.identity) as GameObject;
		textList[0] = (SpriteText)go.GetComponent("SpriteText");
		textList[0].transform.parent = BTN_ANS1.transform;
		
		// Button2
		pos = BTN_ANS2.transform.FindChild("ANCHOR_AA02").transform.position;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_ArithmaticText"), pos, Quaternion.identity) as GameObject;
		textList[1] = (SpriteText)go.GetComponent("SpriteText");
		textList[1].transform.parent = BTN_ANS2.transform;
		
		// Button3
		pos = BTN_ANS3.transform.FindChild("ANCHOR_AA03").transform.position;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_ArithmaticText"), pos, Quaternion.identity) as GameObject;
		textList[2] = (SpriteText)go.GetComponent("SpriteText");
		textList[2].transform.parent = BTN_ANS3.transform;
		
		// Button4
		pos = BTN_ANS4.transform.FindChild("ANCHOR_AA04").transform.position;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_ArithmaticText"), pos, Quaternion.identity) as GameObject;
		textList[3] = (SpriteText)go.GetComponent("SpriteText");
		textList[3].transform.parent = BTN_ANS4.transform;
		
		// Mora
		// Button1
		Transform tra = BTN_ANS1.transform.FindChild("ANCHOR_MoraAA01").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_Mora"), tra.position, tra.rotation) as GameObject;
		toggleMoraList[0] = (UIStateToggleBtn)go.GetComponent("UIStateToggleBtn");
		toggleMoraList[0].SetToggleState("Mora0");
		toggleMoraList[0].transform.parent = tra;

		// Button2
		tra = BTN_ANS2.transform.FindChild("ANCHOR_MoraAA02").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_Mora"), tra.position, tra.rotation) as GameObject;
		toggleMoraList[1] = (UIStateToggleBtn)go.GetComponent("UIStateToggleBtn");
		toggleMoraList[1].SetToggleState("Mora1");
		toggleMoraList[1].transform.parent = tra;
		
		// Button3
		tra = BTN_ANS3.transform.FindChild("ANCHOR_MoraAA03").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_Mora"), tra.position, tra.rotation) as GameObject;
		toggleMoraList[2] = (UIStateToggleBtn)go.GetComponent("UIStateToggleBtn");
		toggleMoraList[2].SetToggleState("Mora2");
		toggleMoraList[2].transform.parent = tra;
		
		// Rainbow
		// Button1
		Transform tr = BTN_ANS1.transform.FindChild("ANCHOR_RainbowAA01").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_Color"), tr.position, Quaternion.identity) as GameObject;
		colorTextList[0] = (TextMesh)go.GetComponent("TextMesh");
		go.transform.parent = tr;
		// Colour answer text starts black.
		go.renderer.material.color = Color.black;
		
		// Button2
		tr = BTN_ANS2.transform.FindChild("ANCHOR_RainbowAA02").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_Color"), tr.position, tr.rotation) as GameObject;
		colorTextList[1] = (TextMesh)go.GetComponent("TextMesh");
		go.transform.parent = tr;
		go.renderer.material.color = Color.black;
		
		// Button3
		tr = BTN_ANS3.transform.FindChild("ANCHOR_RainbowAA03").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_Color"), tr.position, tr.rotation) as GameObject;
		colorTextList[2] = (TextMesh)go.GetComponent("TextMesh");
		go.transform.parent = tr;
		go.renderer.material.color = Color.black;
		
		// Button4
		tr = BTN_ANS4.transform.FindChild("ANCHOR_RainbowAA04").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_Color"), tr.position, tr.rotation) as GameObject;
		colorTextList[3] = (TextMesh)go.GetComponent("TextMesh");
		go.transform.parent = tr;
		go.renderer.material.color = Color.black;
		
		// ESP		
		// Button1
		Transform tram = BTN_ANS1.transform.FindChild("ANCHOR_ESP01").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_ESP"), tram.position, tram.rotation) as GameObject;
		toggleESPList[0] = (UIStateToggleBtn)go.GetComponent("UIStateToggleBtn");
		go.transform.parent = tram;
		
		// Button2
		tram = BTN_ANS2.transform.FindChild("ANCHOR_ESP02").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_ESP"), tram.position, tram.rotation) as GameObject;
		toggleESPList[1] = (UIStateToggleBtn)go.GetComponent("UIStateToggleBtn");
		go.transform.parent = tram;
		
		// Button3
		tram = BTN_ANS3.transform.FindChild("ANCHOR_ESP03").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_ESP"), tram.position, tram.rotation) as GameObject;
		toggleESPList[2] = (UIStateToggleBtn)go.GetComponent("UIStateToggleBtn");
		go.transform.parent = tram;
		
		// Button4
		tram = BTN_ANS4.transform.FindChild("ANCHOR_ESP04").transform;
		go = Instantiate(Resources.Load("Prefabs/Test/TEST_ESP"), tram.position, tram.rotation) as GameObject;
		toggleESPList[3] = (UIStateToggleBtn)go.GetComponent("UIStateToggleBtn");
		go.transform.parent = tram;
		
		// disable 
		for (int i = 0;i < 4;i++)
		{
			// All per-button widgets are hidden right after creation, so nothing shows until
			// something re-enables its renderer.
			textList[i].renderer.enabled = false;
			colorTextList[i].renderer.enabled = false;
			toggleESPList[i].renderer.enabled = false;
		}
		
		for (int i = 0;i < 3;i++)
		{
			toggleMoraList[i].renderer.enabled = false;
		}
		
		/**		PreAssign  (Current Single Game) **/
		if (ANCHOR_QUE_ARITH != null)
		{
			Vector3 ArihmasticPos = ANCHOR_QUE_ARITH.transform.position;
			GameObject QuestionTextObj = Instantiate(Resources.Load("Prefabs/Test/TEST_ArithmaticText"), ArihmasticPos, Quaternion.identity) as GameObject;
			QuestionTextObj.transform.parent = ANCHOR_QUE_ARITH.transform;
			Que_Ari_Text = (SpriteText) QuestionTextObj.GetComponent("SpriteText");
			// The anchor is deactivated after its new child is attached, so
			// SetActiveRecursively(false) hides that child too.
			ANCHOR_QUE_ARITH.SetActiveRecursively(false);

			ArithGame.Instance.SetupObject(Que_Qustion_Text, ANCHOR_QUE_ARITH, Que_Ari_Text);
			ArithGame.Instance.SetupAnswer(textList);
		}
		
		
		if (ANCHOR_QUE_MORA != null)
		{
			Vector3 MoraPos = ANCHOR_QUE_MORA.transform.position;
			GameObject QuestionTextObj = Instantiate(Resources.Load("Prefabs/Test/TEST_Mora"), MoraPos, Quaternion.identity) as GameObject;
			QuestionTextObj.transform.parent = ANCHOR_QUE_MORA.transform;
			Que_Mora_Toggle = (UIStateToggleBtn) QuestionTextObj.GetComponent("UIStateToggleBtn");
			ANCHOR_QUE_MORA.SetActiveRecursively(false);
			
			MoraGame.Instance.SetupObject(Que_Qustion_Text, ANCHOR_QUE_MORA, Que_Mora_Toggle);
			// Besides the three toggles, Mora also receives the fourth button, btnList[3].
			MoraGame.Instance.SetupAnswer(toggleMoraList, btnList[3]);
		}
		
		if (ANCHOR_QUE_COLOR != null)
		{
			Transform trans = ANCHOR_QUE_COLOR.transform;
			GameObject QuestionTextObj = Instantiate(Resources.Load("Prefabs/Test/TEST_Color"), trans.position, trans.rotation) as GameObject;
			QuestionTextObj.transform.parent = ANCHOR_QUE_COLOR.transform;
			Que_Color_Text = (TextMesh)QuestionTextObj.GetComponent("TextMesh");
			ANCHOR_QUE_COLOR.SetActiveRecursively(false);

			ColorGame.Instance.SetupObject(Que_Qustion_Text, ANCHOR_QUE_COLOR, Que_Color_Text);
			ColorGame.Instance.SetupAnswer(colorTextList);
		}
		
		if (ANCHOR_QUE_RAINBOW != null)
		{
			RainbowGame.Instance.SetupObject(Que_Qustion_Text, ANCHOR_QUE_RAINBOW, RAINBOW_PREFAB);
			RainbowGame.Instance.SetupAnswer(colorTextList);
		}

		// ESP
		if (ANCHOR_QUE_ESP != null)
		{
			// ESP and Memory receive SetQuestionStop as a callback. Through it they set IsStop,
			// which freezes GameTimer until Update's StopTime check lifts it.
			ESPGame.Instance.SetupObject(Que_Qustion_Text, ANCHOR_QUE_ESP, SetQuestionStop);
			ESPGame.Instance.SetupAnswer(toggleESPList);
		}
		
		if (ANCHOR_QUE_CUBE3D != null)
		{
			ANCHOR_QUE_CUBE3D.SetActiveRecursively(false);
			
			Cube3DGame.Instance.SetupObject(Que_Qustion_Text, ANCHOR_QUE_CUBE3D, CUBE_DATA, CUBE_PREFAB);
			Cube3DGame.Instance.SetupAnswer(textList);
		}
		
		if (ANCHOR_QUE_SPACE != null)
		{
			foreach (GameObject obj in ANCHOR_QUE_SPACE)
			{
				// Every entry of the Space anchor array is deactivated. SpaceGame receives both
				// the cube data and the space data.
				obj.SetActiveRecursively(false);
			}
			
			SpaceGame.Instance.SetupObject(Que_Qustion_Text, ANCHOR_QUE_SPACE, CUBE_DATA, CUBE_PREFAB, SPACE_DATA);
			SpaceGame.Instance.SetupAnswer(colorTextList);
		}
		
		if (ANCHOR_QUE_MEMORY != null)
		{
			ANCHOR_QUE_MEMORY.SetActiveRecursively(false);
			
			MemoryGame.Instance.SetupObject(Que_Qustion_Text, ANCHOR_QUE_MEMORY, MEMORY_PREFAB, SetQuestionStop);
			MemoryGame.Instance.SetupAnswer(textList);
		}
		
		// ALL Ans_Vfx disable
		if (ANCHOR_VFX != null && ANCHOR_VFX[0] != null)
		{
			// The object names set here are what ShowAnswer and HideAllOX look up with FindChild,
			// so they must stay "VFX_TestRight" and "VFX_TestWrong".
			Vector3 pos1 = ANCHOR_VFX[4].transform.position;
			GameObject AnswerObj = Instantiate(Resources.Load("Prefabs/VFX/VFX_TestRight"), pos1, Quaternion.identity) as GameObject;
			AnswerObj.transform.parent = ANCHOR_VFX[4].transform;
			AnswerObj.gameObject.name = "VFX_TestRight";
			AnswerObj.renderer.enabled = false;
			
			AnswerObj = Instantiate(Resources.Load("Prefabs/VFX/VFX_TestWrong"), pos1, Quaternion.identity) as GameObject;
			AnswerObj.transform.parent = ANCHOR_VFX[4].transform;
			AnswerObj.gameObject.name = "VFX_TestWrong";
			AnswerObj.renderer.enabled = false;
			
			for(int i = 0; i < 4; ++i)
			{
				// Ans i is right.
				pos1 = ANCHOR_VFX[i].transform.position;
				// Each button anchor gets its own right and wrong effect. On a wrong answer,
				// ShowAnswer lights the right effect on the correct button.
				AnswerObj = Instantiate(Resources.Load("Prefabs/VFX/VFX_TestRight"), pos1, Quaternion.identity) as GameObject;
				AnswerObj.transform.parent = ANCHOR_VFX[i].transform;
				AnswerObj.gameObject.name = "VFX_TestRight";
				AnswerObj.renderer.enabled = false;
				
				// Ans i is wrong.
				AnswerObj = Instantiate(Resources.Load("Prefabs/VFX/VFX_TestWrong"), pos1, Quaternion.identity) as GameObject;
				AnswerObj.transform.parent = ANCHOR_VFX[i].transform;
				AnswerObj.gameObject.name = "VFX_TestWrong";
				AnswerObj.renderer.enabled = false;
			}
		}
		
		GameObject adsObj = GameObject.Find("Ads");
		if (adsObj != null)
			adsObj.SetActiveRecursively(false);
		
		// These item and billing events are unsubscribed in EndGame. Restart calls Start, not
		// Awake, so it adds no duplicate subscriptions.
		CMB_ItemController.OnOneStepItem += LastOneAnswer;
		CMB_ItemController.OnEasyItem += HideOneAnswer;
		
		LocalControl.Instance.cmbSetting.OnBillingInGame += PauseGame;
	}
	
	/// <summary>
	/// Also re-run by Restart. It enables the buttons, resets all eight mini-games, rebuilds the
	/// questions, resets the score and hands StartGameNoWait to LocalControl. Play does not begin
	/// here.
	/// </summary>
	void Start()
	{
		// set button
		foreach (UIButton3D theButton in btnList)
		{
			if (theButton != null)
			{
				theButton.SetControlState(UIButton3D.CONTROL_STATE.NORMAL);
			}
		}
		
		enumGameType = LocalControl.Instance.GetGameType;
		
		// Initial Game Parameter
		ArithGame.Instance.InitGame();
		MoraGame.Instance.InitGame();
		ColorGame.Instance.InitGame();
		RainbowGame.Instance.InitGame();
		MemoryGame.Instance.InitGame();
		ESPGame.Instance.InitGame();
		Cube3DGame.Instance.InitGame();
		SpaceGame.Instance.InitGame();		

		// default player score
		SetupQuestion();
		
		LocalControl.Instance.SCORE = DEFAULT_SCORE;		
		LocalControl.Instance.ResetSurvivalScore();
		
		// loading check
		LocalControl.Instance.LoadingCallback = StartGameNoWait;
		LocalControl.Instance.IsLoaded = true;
		
		if (LocalControl.Instance.LoadingObject != null && LocalControl.Instance.LoadingObject.active == false)
		{
			LocalControl.Instance.StartLoading();	
		}
		
		if (LocalControl.Instance.FadePanel != null && LocalControl.Instance.FadePanel.active == true)
		{
			LocalControl.Instance.FadePanel.SetActiveRecursively(false);	
		}
		
		IsShowAnswer = false;
		Pause_Button.SetNeedUpdate(true);
		
		// The item controller is active only in survival. HideOneAnswer and LastOneAnswer also
		// return early outside survival.
		if(LocalControl.Instance.GetGameType == GameType.Survival)
		{
			if(CMB_ItemController != null)
				CMB_ItemController.gameObject.SetActive(true);
		}
		else
		{
			if(CMB_ItemController != null)
				CMB_ItemController.gameObject.SetActive(false);
		}


        // Logs the mode as a custom metric, and for training also whether the IAP lock flag is
        // set.
        if (LocalControl.Instance.GetGameType == GameType.Survival)
        {
            Playtomic.Log.CustomMetric("Survival", "Survival or Train false");
        }
        else
        {
            Playtomic.Log.CustomMetric("Train", "Survival or Train false");
            if (LocalControl.Instance.IsIAPLock)
            {
                Playtomic.Log.CustomMetric(LocalControl.Instance.GetGameType.ToString(), "Play Game in IAP");
            }
            else
            {
                Playtomic.Log.CustomMetric(LocalControl.Instance.GetGameType.ToString(), "Play Game no IAP");
            }
        }

        if (LocalControl.Instance.IsFBLock || LocalControl.Instance.IsIAPLock)
        {
            // Counts plays started while either lock flag is set, persisted under "PTLockCount"
            // through DataManager.
            int ptlock = DataManager.getInstance().GetInt("PTLockCount", 0);
            ptlock++;
            DataManager.getInstance().SetInt("PTLockCount", ptlock);
        }
	}
	#endregion
	
	/// <summary>
	/// Stops the audio, clears the current question and re-runs Start. PauseBackGame then removes
	/// the pause overlay and resumes audio, and IsPlaying stays false until the new loading
	/// callback starts play.
	/// </summary>
	public void Restart()
	{
		// Stop Music
		LocalControl.Instance.StopMusic();
		LocalControl.Instance.StopLoopSound();
		
		if (GameQuestion != null)
		{
			GameQuestion.ClearGame();
		}
		
		Start();
		
		PauseBackGame();
		
		IsPlaying = false;
	}
	#region  Update & Game Control
	/// <summary>
	/// Clears the current question, sets BackSelected and loads the "Title" scene asynchronously.
	/// </summary>
	public void BackToMenu()
	{
		if (GameQuestion != null)
		{
			GameQuestion.ClearGame();
		}
		
		LocalControl.Instance.BackSelected = true;
		Application.LoadLevelAsync("Title");
	}
	
	/// <summary>
	/// Advances the clocks only while playing, not paused and not showing an answer. During a
	/// question stop, time goes to StopTimer instead. Escape is handled every frame whether or not
	/// a round is running.
	/// </summary>
	void Update() 
	{
		if (IsPlaying)
		{
			if (IsPause == false && IsShowAnswer == false)
			{
				// Timer
				if (IsStop == false)
				{
					GameTimer += Time.deltaTime;
				}
				else
				{
					StopTimer += Time.deltaTime;
				}
				
				if (enumGameType != GameType.Survival)
				{
                    // The training time offer is made at most once per round, and only when no
                    // bonus survival time is set. If the next game type is already unlocked, the
                    // flag is set and this frame returns early, which skips this frame's
                    // end-of-round check.
                    if (LocalControl.Instance.cmbSetting.ADD_TIME == 0 && !isTransFinishChance)
                    {
                        if (!LocalControl.Instance.cmbSetting.GetLockState(LocalControl.Instance.cmbSetting.GetNextType(LocalControl.Instance.GetGameType)))
                        {
                            isTransFinishChance = true;
                            return;
                        }

                        // In the last TranLastTime seconds, the game pauses and offers time if the
                        // player is 1 to 9 points short of the lock record. For example, a record
                        // of 120 and a score of 113 give leftPoint 7 and show the dialog; a score
                        // of 105 gives 15 and shows nothing.
                        if (GameTimer >= (PlayTime - LocalControl.Instance.TranLastTime))
                        {
                            int leftPoint = LocalControl.Instance.cmbSetting.GetLockRecord(LocalControl.Instance.GetGameType) - (int)LocalControl.Instance.SCORE;
                            if (leftPoint > 0 && leftPoint < 10)
                            {
                                isTransFinishChance = true;
                                PauseGame();
                                LocalControl.Instance.cmbSetting.OnBillTimeItemInSurvival += OnBillTimeItemHandler;
                                LocalControl.Instance.cmbSetting.ShowLeftTimeDialog(leftPoint);
                            }
                        }
                    }
				  	// The round ends when GameTimer reaches PlayTime. IsPlaying is cleared first
				  	// so Update and the answer handlers stop before EndGame runs.
				  	if (GameTimer >= PlayTime)
					{
						Debug.Log("finish game");
						TimeText.Text = "0";
						IsPlaying = false;
						StartCoroutine("EndGame");
					}
					else if (IsStop)
					{
						if (StopTimer >= StopTime)
						{
							GameQuestion.HideQuestion();
							IsStop = false;
							StopTimer = 0;
						}
						// The remaining time is rounded up for display: PlayTime 30 and GameTimer
						// 12.2 show "18".
						TimeText.Text = Mathf.CeilToInt(PlayTime - GameTimer).ToString();
					}
					else
					{
						TimeText.Text = Mathf.CeilToInt(PlayTime - GameTimer).ToString();
					}
				}
				else
				{
					// Survival branch. During a question stop the survival clock is frozen, and
					// the stop ends after StopTime as in training.
					if (IsStop)
					{
						if (StopTimer >= StopTime)
						{
							GameQuestion.HideQuestion();
							IsStop = false;
							StopTimer = 0;
						}
						TimeText.Text = Mathf.CeilToInt(SURVIVIAL_TIME - SurvivalTimer).ToString();
					}
					else
					{
						// On timeout, Random.Range(0, 4) gives 0 to 3. A 2 offers the one-step
						// item, and a 1 with no bonus time offers time; each is offered at most
						// once per question, because PlaySurvival resets isSurvivalFinishChance.
						// Otherwise, once any one-step dialog has closed, a bought auto-answer
						// clicks the right button once, or else the run ends.
						if(SurvivalTimer >= SURVIVIAL_TIME)
                        {
                            int randomResult = UnityEngine.Random.Range(0, 4);
                            if (!isSurvivalFinishChance && randomResult == 2)
                            {
                                isSurvivalFinishChance = true;
                                PauseGame();

                                LocalControl.Instance.cmbSetting.OnBillOneStepItemInSurvival += OnBillOneStepHandler;
                                isOneStepMessageFinished = false;
                                LocalControl.Instance.cmbSetting.ShowOneStepDialog(true);
                            }
                            else if (!isSurvivalFinishChance && randomResult == 1 && LocalControl.Instance.cmbSetting.ADD_TIME == 0)
                            {
                                isSurvivalFinishChance = true;
                                PauseGame();

                                LocalControl.Instance.cmbSetting.OnBillTimeItemInSurvival += OnBillTimeItemHandler;
                                LocalControl.Instance.cmbSetting.BillingTime();
                            }
                            else if (isOneStepMessageFinished)
                            {
                                if (AutoAnswerClick != null)
                                {
                                    AutoAnswerClick();
                                    AutoAnswerClick = null;
                                }
                                else
                                {
                                    TimeText.Text = "0";
                                    IsPlaying = false;
                                    StartCoroutine("EndGame");
                                }
                            }
                        }
						else if (IsQuestionOK)
						{
							SurvivalTimer += Time.deltaTime;
							TimeText.Text = Mathf.CeilToInt(SURVIVIAL_TIME - SurvivalTimer).ToString();
						}
					}
				}
			}
			else if (NeedUpdateTimer)
			{
				GameTimer += Time.deltaTime;
				NeedUpdateTimer = false;
			}
		}


        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // When the pay-city flag is set, Escape reopens that dialog instead of toggling pause.
            if (LocalControl.Instance.cmbSetting.IS_PAY_CITY_SHOW)
            {
                LocalControl.Instance.cmbSetting.ShowPayCityDialog();
            }
            else
            {
                if (!IsPause)
                {
                    PauseGame();
                }
                else
                {
                    PauseBackGame();
                }
            }
        }
	}
	
	delegate void delQuestion();
	
	GameType enumGameType = GameType.Arith;
	/// <summary>
	/// The mini-game currently on screen. SetupQuestion fixes it for training, and PlaySurvival
	/// switches it for each survival question.
	/// </summary>
	InterfaceGames GameQuestion = null;
	
	
	/// <summary>
	/// Streak counters for the egg animations and combo sounds. A right answer zeroes the wrong
	/// streak, and a wrong answer zeroes the right streak.
	/// </summary>
	int iComboRight = 0;
	int iComboWrong = 0;
	public string[] SOUND_TIME_LIST_NAME;
	
	MoraQuestData[] MoraList;
	ColorQuestData[] ColorList;
	ESPQuestData[] ESPList;
	Cube3DQuestData[] Cube3DList;
	int[,] SpaceQuestList;
	int SpaceQuestLength;
	object QuestionNow;
	/// <summary>
	/// Prebuilt questions. Training uses one slot, rebuilt after each answer. Survival uses one
	/// slot per SurvivalList entry and reshuffles when the last slot is played. iQuestIndex is the
	/// current slot, and SurvivalQuestion is the pool BuildAllSurvival draws from.
	/// </summary>
	object[] QuestionList;
	int iQuestIndex;
	ArrayList SurvivalQuestion;
	
	/// <summary>
	/// Allocates a single slot the first time and overwrites it with a new question from the given
	/// game.
	/// </summary>
	void BuildOneGame(InterfaceGames game)
	{
		if (QuestionList == null)
		{
			QuestionList = new object[1];	
		}
		
		QuestionList[0] = game.BuildOneQuestion();
	}
	
	/// <summary>
	/// Chooses the mini-game, the click handler and the start hook for the mode. ESP and Memory use
	/// AnswerWithStop, so clicks during a question stop are ignored. Survival builds its whole list
	/// and picks a mini-game per question in PlaySurvival.
	/// </summary>
	void SetupQuestion()
	{
		switch (enumGameType) 
		{
		case GameType.Arith:
			StartPlayGame = null;
			AnswerClick = AnswerNoStop;
			GameQuestion = ArithGame.Instance;
			BuildOneGame(GameQuestion);
			break;
		case GameType.Mora:
			StartPlayGame = null;
			AnswerClick = AnswerNoStop;
			GameQuestion = MoraGame.Instance;
			BuildOneGame(GameQuestion);
			break;
		case GameType.Color:
			StartPlayGame = null;
			AnswerClick = AnswerNoStop;
			GameQuestion = ColorGame.Instance;
			BuildOneGame(GameQuestion);
			break;
		case GameType.ESP:
			StartPlayGame = null;
			AnswerClick = AnswerWithStop;
			GameQuestion = ESPGame.Instance;
			BuildOneGame(GameQuestion);
			break;
		case GameType.Cube3D:
			StartPlayGame = null;
			AnswerClick = AnswerNoStop;
			GameQuestion = Cube3DGame.Instance;
			BuildOneGame(GameQuestion);
			break;
		case GameType.Space:
			StartPlayGame = null;
			AnswerClick = AnswerNoStop;
			GameQuestion = SpaceGame.Instance;
			BuildOneGame(GameQuestion);
			break;
		case GameType.Rainbow:
			StartPlayGame = null;
			AnswerClick = AnswerNoStop;
			GameQuestion = RainbowGame.Instance;
			BuildOneGame(GameQuestion);
			break;
		case GameType.Memory:
			StartPlayGame = null;
			AnswerClick = AnswerWithStop;
			GameQuestion = MemoryGame.Instance;
			BuildOneGame(GameQuestion);
			break;
		case GameType.Survival:
			BuildAllSurvival();
			StartPlayGame = PlaySurvival;
			AnswerClick = AnswerSurvival;
			Debug.Log("SetupQuestion");
			break;
		default:
			break;
		}
		
		if (enumGameType != GameType.Survival)
		{
			// TransTime is indexed by the enum value minus one; for example, a type whose value is
			// 3 reads TransTime[2]. The bonus ADD_TRAN_TIME is added on top, and the
			// once-per-round time offer is re-armed.
			PlayTime = LocalControl.Instance.TransTime[(int)enumGameType - 1] + LocalControl.Instance.cmbSetting.ADD_TRAN_TIME;
			// The starting display is rounded down, while Update rounds the remaining time up; for
			// a whole-number PlayTime both give the same text.
			TimeText.Text = Mathf.FloorToInt(PlayTime).ToString();
            isTransFinishChance = false;
		}

		Que_Qustion_Text.text = string.Empty;
		
	}

	void StartGameNoWait()
	{
		// Fades in over 0.3 s. arr[0] is how long the coroutine waits, and arr[1] keeps the
		// panel's original FADE_TIME so the fade-out can restore it.
		FadeInOutPanel fade = LocalControl.Instance.FadePanel.GetComponent<FadeInOutPanel>();
		fade.SET_FADE_STATE = FadeInOutPanel.FadeState.In;
		float[] arr = new float[2];
		arr[0] = 0.3f;
		arr[1] = fade.FADE_TIME;
		fade.FADE_TIME = 0.3f;
		StartCoroutine("StartGameWaitFade", arr);
	}
	
	/// <summary>
	/// Once the fade-in has had time to finish, resets the round state, fades out with the original
	/// time, hides the loading object and starts the mode's music and tick. It then shows the first
	/// question and sets IsPlaying last, so no clock runs before a question is on screen.
	/// </summary>
	IEnumerator StartGameWaitFade(float[] fTime)
	{
		yield return new WaitForSeconds(fTime[0]);
		
		EGG.animation.Play("Ani_GameEggNomal");

		GameTimer = 0;
		IsQuestionOK = true;
		iQuestIndex = 0;
		IsStop = false;
		iComboRight = 0;
		iComboWrong = 0;
		
		// FadePanel
		if (LocalControl.Instance.FadePanel != null)
		{
			FadeInOutPanel fade = LocalControl.Instance.FadePanel.GetComponent<FadeInOutPanel>();
			fade.FADE_TIME = fTime[1];
			fade.SET_FADE_STATE = FadeInOutPanel.FadeState.Out;
		}
		
		// Loading
		if (LocalControl.Instance.LoadingObject != null)
		{
			LocalControl.Instance.LoadingObject.SetActiveRecursively(false);
			LocalControl.Instance.LoadingCallback = null;
		}
		
		// Sound 
		if (enumGameType == GameType.Survival)
		{
			// An empty music name switches music off instead of loading a clip.
			if (MUSIC_BG_SURV_NAME != string.Empty)
			{
				LocalControl.Instance.PlayMusic(Resources.Load("Sounds/" + MUSIC_BG_SURV_NAME, typeof(AudioClip)) as AudioClip);	
			}
			else
			{
				LocalControl.Instance.SetNoMusic();
			}
			
			if (SOUND_TICK_SURV_NAME != string.Empty)
			{
				LocalControl.Instance.PlayLoopSound(Resources.Load("Sounds/" + SOUND_TICK_SURV_NAME, typeof(AudioClip)) as AudioClip, false);	
			}
		}
		else
		{
			if (MUSIC_BG_TRAN_NAME != string.Empty)
			{
				LocalControl.Instance.PlayMusic(Resources.Load("Sounds/" + MUSIC_BG_TRAN_NAME, typeof(AudioClip)) as AudioClip);	
			}
			else
			{
				LocalControl.Instance.SetNoMusic();
			}
			
			if (SOUND_TICK_TRAN_NAME != string.Empty)
			{
				LocalControl.Instance.PlayLoopSound(Resources.Load("Sounds/" + SOUND_TICK_TRAN_NAME, typeof(AudioClip)) as AudioClip, false);	
			}
		}
		
		// In survival, StartPlayGame is PlaySurvival, which also chooses the mini-game. Training
		// plays slot 0 directly and stores the returned correct index.
		if (StartPlayGame != null)
		{
			StartPlayGame();
		}
		else if (GameQuestion != null)
		{
			CorrectIndex = GameQuestion.PlayGame(QuestionList[iQuestIndex]);
		}
		
		IsPlaying = true;
	}

	/// <summary>
	/// Hides the questions and effects, removes any pause overlay, plays the time-up animation,
	/// stops audio and unsubscribes the events added in Awake. After 0.5 s plus the animation
	/// length, it clears and releases all mini-games and spawns the summary loader, which is kept
	/// alive across the scene load.
	/// </summary>
	IEnumerator EndGame()
	{			
		HideAllQuestion();
		
		HideAllOX();
		
		if(PauseObj != null)
		{
			PauseObj.SetActiveRecursively(false);
			GameObject.DestroyImmediate(PauseObj);
			PauseObj = null;
		}
		
		GameObject TimeUpObj = (GameObject)Instantiate(UI_TIMEUP, Vector3.zero, Quaternion.identity);
		TimeUpObj.animation.Play("ANI_TimeUp");
				
		// Stop Music
		LocalControl.Instance.StopMusic();
		LocalControl.Instance.StopLoopSound();
		
		// Play Sound
		if (SOUND_END_NAME != string.Empty)
		{
			LocalControl.Instance.PlaySound(Resources.Load("Sounds/" + SOUND_END_NAME, typeof(AudioClip)) as AudioClip);
		}

		CMB_ItemController.OnOneStepItem -= LastOneAnswer;
		CMB_ItemController.OnEasyItem -= HideOneAnswer;
		
		LocalControl.Instance.cmbSetting.OnBillingInGame -= PauseGame;
	
		yield return new WaitForSeconds(0.5f);
		// The wait uses the animation clip's own length, so the time-up animation finishes before
		// the mini-games are released.
		yield return new WaitForSeconds(TimeUpObj.animation["ANI_TimeUp"].length);

		GameQuestion.ClearGame();

		Que_Qustion_Text.gameObject.SetActiveRecursively(false);
		ArithGame.Instance.ReleaseObject();
		ColorGame.Instance.ReleaseObject();
		Cube3DGame.Instance.ReleaseObject();
		ESPGame.Instance.ReleaseObject();
		MemoryGame.Instance.ReleaseObject();
		MoraGame.Instance.ReleaseObject();
		RainbowGame.Instance.ReleaseObject();
		SpaceGame.Instance.ReleaseObject();
		
		TimeUpObj.SetActiveRecursively(false);		
		
		GameObject LoadingObj = (GameObject)Instantiate(UI_LOADING_SUM, Vector3.zero, Quaternion.identity);
		LoadingObj.animation.Play("ANI_LoadingSum");
		
		UILoadingSum UIScript = (UILoadingSum)LoadingObj.GetComponent("UILoadingSum");

		if (enumGameType == GameType.Survival)
		{
			UIScript.SetText(TextTable.Instance.GetRandomText("STR_LOAD_SURVIVAL"));
		}
		else
		{
			UIScript.SetText(TextTable.Instance.GetRandomText("STR_LOAD_TRAN"));
		}
		
		// The loader's next scene depends on the mode: "SumTrain" for training and "SumSurvival"
		// for survival.
		if (enumGameType != GameType.Survival)
			UIScript.SET_NEXT_SCENE = "SumTrain";
		else
			UIScript.SET_NEXT_SCENE = "SumSurvival";
		
		
		// for improve this bug "latence"
		DontDestroyOnLoad(LoadingObj);
	}
	
	/// <summary>
	/// Does nothing unless playing and not already paused, so Escape, the billing event and the
	/// offer dialogs cannot stack overlays. The overlay's buttons call PauseBackGame, Restart or
	/// BackToMenu.
	/// </summary>
	public void PauseGame()
	{    
		    if (IsPlaying && !IsPause)
		    {
			    if (SOUND_BUTTON != string.Empty)
			    {
				    LocalControl.Instance.PlaySound(Resources.Load("Sounds/" + SOUND_BUTTON, typeof(AudioClip)) as AudioClip);
			    }
			
			    PauseObj = (GameObject)Instantiate(UI_LOADING_STOP);
			
			    PauseScript script = PauseObj.GetComponent<PauseScript>();

				// Answers are hidden while paused and shown again by PauseBackGame.
				GameQuestion.ShowAnswer(false);

			    script.BackFunc = PauseBackGame;
			    script.RestartFunc = Restart;
			    script.BackToMenuFunc = BackToMenu;
			
			    LocalControl.Instance.PauseMusic(true);	
			    LocalControl.Instance.PauseLoopSound(true);		
			
			    NeedUpdateTimer = true;
			
			    IsPause = true;

                Playtomic.Log.CustomMetric("Pause Time");
            }
    }

    /// <summary>
    /// isSurvivalFinishChance limits timeout offers to one per survival question;
    /// isTransFinishChance limits the training offer to one per round and is reset in
    /// SetupQuestion.
    /// </summary>
    bool isSurvivalFinishChance = false;
    bool isTransFinishChance = false;

  	/// <summary>
  	/// Destroys the pause overlay if one exists, resumes music and tick, re-shows the answers and
  	/// clears IsPause. It is also called by Restart and after each billing result.
  	/// </summary>
  	public void PauseBackGame()
	{
		if (PauseObj != null)
		{
			PauseObj.SetActiveRecursively(false);
			GameObject.DestroyImmediate(PauseObj);
			PauseObj = null;
		}
		
		LocalControl.Instance.PauseMusic(false);
		LocalControl.Instance.PauseLoopSound(false);
		
		GameQuestion.ShowAnswer(true);

		IsPause = false;
	}
	
	#endregion
	
	#region Answer
	
	/// <summary>
	/// Answer1 to Answer4 are the button handlers, and AutoAnswerClick can call them too. Each
	/// passes its zero-based index to AnswerClick only when playing, not stopped, the question is
	/// open and the game is not paused, then closes the question.
	/// </summary>
	public void Answer1()
	{
		if (IsPlaying && !IsStop && IsQuestionOK && !IsPause)
		{
			AnswerClick(0);
			
			IsQuestionOK = false;
		}
	}
	
	public void Answer2()
	{
		if (IsPlaying && !IsStop && IsQuestionOK && !IsPause)
		{
			AnswerClick(1);
			
			IsQuestionOK = false;
		}
	}
	
	public void Answer3()
	{
		if (IsPlaying && !IsStop && IsQuestionOK && !IsPause)
		{
			AnswerClick(2);
			
			IsQuestionOK = false;
		}
	}
	
	public void Answer4()
	{
		if (IsPlaying && !IsStop && IsQuestionOK && !IsPause)
		{
			AnswerClick(3);
			
			IsQuestionOK = false;
		}
	}
	
	private delegate void StopQuestionCallback();
	private delegate void ClearQuestionCallback();
	
	private StopQuestionCallback SQCallback = null;
	private ClearQuestionCallback ClearQuestion = null;
	
	/// <summary>
	/// Scores one click and starts the feedback. It freezes the clocks with IsShowAnswer, plays the
	/// effects, egg texture and animation, and calls AnswerCorrect. It then rebuilds the current
	/// slot straight away, so the answered question is replaced by a new one from the same
	/// mini-game.
	/// </summary>
	void ShowAnswer(int iIndex)
	{
		IsShowAnswer = true;

		LocalControl.Instance.PauseLoopSound(true);
		
		NeedUpdateTimer = true;
		
		TIME_TEXT.animation.Stop();
			
		if (iIndex == CorrectIndex)
		{
			iComboRight++;
			
			// The shared effect under anchor 4 plays for any button pressed.
			GameObject VFXObj = ANCHOR_VFX[4].transform.FindChild("VFX_TestRight").gameObject;
			
			VFXObj.renderer.enabled = true;
			VFXObj.animation.Play();
			
			// call back
			GameQuestion.AnswerCorrect(true);

			if (enumGameType != GameType.Survival)
			{
				// Training adds the mini-game's RightScore to the score. Survival instead counts
				// the question and adds the seconds it took.
				LocalControl.Instance.SCORE += GameQuestion.RightScore();
				
				if (SOUND_RIGHT_EGG_NAME != string.Empty)
				{
					LocalControl.Instance.PlaySound(Resources.Load("Sounds/EggSound/" + SOUND_RIGHT_EGG_NAME, typeof(AudioClip)) as AudioClip);
				}
			}
			else
			{
				// survival
				LocalControl.Instance.AddQuestCounts();
				LocalControl.Instance.AddSurvivalTime(SurvivalTimer);
				
				// Combo sound for a streak of n is entry n-1, clamped: with five names, the 9th
				// straight right answer plays entry 4.
				if (iComboRight >= 1)
				{
					if (iComboRight - 1 >= SOUND_COMBO_NAME.Length)
					{
						LocalControl.Instance.PlaySound(Resources.Load("Sounds/Combo/" + SOUND_COMBO_NAME[SOUND_COMBO_NAME.Length - 1], typeof(AudioClip)) as AudioClip);
					}
					else
					{
						LocalControl.Instance.PlaySound(Resources.Load("Sounds/Combo/" + SOUND_COMBO_NAME[iComboRight - 1], typeof(AudioClip)) as AudioClip);
					}
				}
			}
			
			EGG_TEXTURE.renderer.material.SetTexture("_MainTex", Resources.Load("Textures/" + EGG_TEXTURE_LIST_NAME[1], typeof(Texture)) as Texture);
			
			if (iComboRight >= ANI_Egg_Right.Length)
			{
				EGG.animation.CrossFade(ANI_Egg_Right[ANI_Egg_Right.Length - 1], 0.075f);
			}
			else if (iComboRight >= 1)
			{
				EGG.animation.CrossFade(ANI_Egg_Right[iComboRight - 1], 0.075f);
			}
			
			iComboWrong = 0;
		}
		else
		{
			GameObject VFXObj = ANCHOR_VFX[4].transform.FindChild("VFX_TestWrong").gameObject;
			
			VFXObj.renderer.enabled = true;
			VFXObj.animation.Play();
			
			// Right VFX
			VFXObj = ANCHOR_VFX[CorrectIndex].transform.FindChild("VFX_TestRight").gameObject;
			
			VFXObj.renderer.enabled = true;
			VFXObj.animation.Play();
			
			// call back
			GameQuestion.AnswerCorrect(false);

			if (enumGameType != GameType.Survival)
			{
				// Training adds the mini-game's WrongScore to the score. Survival plays the wrong
				// sound from "Sounds/" instead of the egg sound.
				LocalControl.Instance.SCORE += GameQuestion.WrongScore();
			
				// Play Sound
				if (SOUND_WRONG_EGG_NAME != string.Empty)
				{
					LocalControl.Instance.PlaySound(Resources.Load("Sounds/EggSound/" + SOUND_WRONG_EGG_NAME, typeof(AudioClip)) as AudioClip);
				}
			}
			else
			{
				if (SOUND_WRONG_NAME != string.Empty)
				{
					LocalControl.Instance.PlaySound(Resources.Load("Sounds/" + SOUND_WRONG_NAME, typeof(AudioClip)) as AudioClip);				
				}
			}
			
			// Play Egg motion
			EGG_TEXTURE.renderer.material.SetTexture("_MainTex", Resources.Load("Textures/" + EGG_TEXTURE_LIST_NAME[2], typeof(Texture)) as Texture);
			
			iComboWrong++;
			
			// The wrong streak selects the egg animation, with three or more sharing the last
			// entry.
			if (iComboWrong == 1)
			{
				EGG.animation.CrossFade(ANI_Egg_Wrong[0], 0.075f);
			}
			else if (iComboWrong == 2)
			{
				EGG.animation.CrossFade(ANI_Egg_Wrong[1], 0.075f);
			}
			else if (iComboWrong >= 3)
			{
				EGG.animation.CrossFade(ANI_Egg_Wrong[2], 0.075f);
			}
			
			iComboRight = 0;
		}
		
		// For Mora
		if (GameQuestion != null)
		{
			GameQuestion.ShowQuestion();
		}
		
		// ===========Build data for In Game
		QuestionList[iQuestIndex] = null;
		
		QuestionList[iQuestIndex] = GameQuestion.BuildOneQuestion();
	}
	
	/// <summary>
	/// After 0.5 s of feedback, resumes the tick and the timer animation. If the round is still
	/// running, it resets the effects, egg and question, then plays the next question. A wrong
	/// survival answer ends the run instead.
	/// </summary>
	IEnumerator FinishAnswer(int iIndex)
	{
		// show up answer
		yield return new WaitForSeconds(0.5f);
		
		IsShowAnswer = false;
		
		LocalControl.Instance.PauseLoopSound(false);
		TIME_TEXT.animation.Play();
		
		// The round may have ended during the wait, for example when time ran out; then only the
		// audio and animation are restored.
		if (IsPlaying)
		{
			// OX disable
			HideAllOX();
			
			// For Survival
			if (enumGameType == GameType.Survival)
			{
				HideAllQuestion();
			}
			
			EGG_TEXTURE.renderer.material.SetTexture("_MainTex", Resources.Load("Textures/" + EGG_TEXTURE_LIST_NAME[0], typeof(Texture)) as Texture);
			EGG.animation.CrossFade("Ani_GameEggNomal", 0.075f);
			
			if (GameQuestion != null)
			{
				GameQuestion.ClearGame();
			}
			
			// start another question
			if (enumGameType != GameType.Survival)
			{
				if (StartPlayGame != null)
				{
					StartPlayGame();
				}
				else if (GameQuestion != null)
				{
					// Training replays the same slot, which ShowAnswer has already refilled with a
					// new question.
					CorrectIndex = GameQuestion.PlayGame(QuestionList[iQuestIndex]);
				}
				
				IsQuestionOK = true;
			}
			else
			{
				// for survival
				
				// answer is wrong ...then end game !!
				if (iIndex != CorrectIndex)
				{
					// A wrong survival answer ends the run and records IsWrongAnswer.
					Debug.Log("finish game");
					IsPlaying = false;
					
					IsWrongAnswer = true;
					StartCoroutine("EndGame");
				}
				else
				{
					if (StartPlayGame != null)
					{
						StartPlayGame();
					}
					
					IsQuestionOK = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Deactivates every question anchor. EndGame uses this, and in survival FinishAnswer uses it
	/// between questions, because the next question may belong to a different mini-game.
	/// </summary>
	void HideAllQuestion()
	{
		if (ANCHOR_QUE_ARITH != null)
		{
			ANCHOR_QUE_ARITH.SetActiveRecursively(false);
		}
		
		if (ANCHOR_QUE_MORA != null)
		{
			ANCHOR_QUE_MORA.SetActiveRecursively(false);
		}
		
		if (ANCHOR_QUE_COLOR != null)
		{
			ANCHOR_QUE_COLOR.SetActiveRecursively(false);
		}
		
		if (ANCHOR_QUE_CUBE3D != null)
		{
			ANCHOR_QUE_CUBE3D.SetActiveRecursively(false);
		}
		
		if (ANCHOR_QUE_MEMORY != null)
		{
			ANCHOR_QUE_MEMORY.SetActiveRecursively(false);
		}
		
		if (ANCHOR_QUE_RAINBOW != null)
		{
			ANCHOR_QUE_RAINBOW.SetActiveRecursively(false);
		}
		
		foreach (GameObject obj in ANCHOR_QUE_ESP)
		{
			obj.SetActiveRecursively(false);
		}
		
		foreach (GameObject obj in ANCHOR_QUE_SPACE)
		{
			obj.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Turns off the right and wrong effects under every VFX anchor, found by the names Awake gave
	/// them.
	/// </summary>
	void HideAllOX()
	{
		foreach (GameObject theVFXObj in ANCHOR_VFX)
		{
			theVFXObj.transform.FindChild("VFX_TestRight").renderer.enabled = false;
			
			theVFXObj.transform.FindChild("VFX_TestWrong").renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Destroys every question anchor immediately, including each entry of the ESP and Space
	/// arrays.
	/// </summary>
	void ReleaseAllQuestion()
	{
		if (ANCHOR_QUE_ARITH != null)
		{
			GameObject.DestroyImmediate(ANCHOR_QUE_ARITH);
		}
		
		if (ANCHOR_QUE_MORA != null)
		{
			GameObject.DestroyImmediate(ANCHOR_QUE_MORA);
		}
		
		if (ANCHOR_QUE_COLOR != null)
		{
			GameObject.DestroyImmediate(ANCHOR_QUE_COLOR);
		}
		
		if (ANCHOR_QUE_CUBE3D != null)
		{
			GameObject.DestroyImmediate(ANCHOR_QUE_CUBE3D);
		}
		
		if (ANCHOR_QUE_MEMORY != null)
		{
			GameObject.DestroyImmediate(ANCHOR_QUE_MEMORY);
		}
		
		if (ANCHOR_QUE_RAINBOW != null)
		{
			GameObject.DestroyImmediate(ANCHOR_QUE_RAINBOW);
		}
		
		foreach (GameObject obj in ANCHOR_QUE_ESP)
		{
			GameObject.DestroyImmediate(obj);
		}
		
		foreach (GameObject obj in ANCHOR_QUE_SPACE)
		{
			GameObject.DestroyImmediate(obj);
		}
	}
    #endregion
	/// <summary>
	/// Callback given to ESP and Memory. Passing true freezes GameTimer by sending time to
	/// StopTimer, pauses the tick and stops the timer animation; Update ends the stop after
	/// StopTime. Passing false resumes the tick and the animation.
	/// </summary>
	public void SetQuestionStop(bool bStop)
	{
		if (bStop)
		{
			StopTimer = 0;
			IsStop = true;

			LocalControl.Instance.PauseLoopSound(true);
			
			NeedUpdateTimer = true;
			
			TIME_TEXT.animation.Stop();
		}
		else
		{
			IsStop = false;
			
			LocalControl.Instance.PauseLoopSound(false);
			
			TIME_TEXT.animation.Play();
		}
	}
	
	#region  For Click Event
	
	delegate void delAnswerClick(int iIndex);
	
	delegate void delStartPlayGame();
	
	
	/// <summary>
	/// Set in SetupQuestion. StartPlayGame is non-null only in survival, where it is PlaySurvival.
	/// </summary>
	delAnswerClick AnswerClick = null;
	delStartPlayGame StartPlayGame = null;
	
	public void AnswerNoStop(int iIndex)
	{
		if (IsPlaying)
		{
			ShowAnswer(iIndex);
			
			// WiatForShowUpAnswer
			StartCoroutine("FinishAnswer", iIndex);
		}
	}
	
	/// <summary>
	/// Same as AnswerNoStop, but ignores the click while a question stop is active.
	/// </summary>
	public void AnswerWithStop(int iIndex)
	{
		if (IsPlaying && IsStop == false)
		{						
			ShowAnswer(iIndex);
			
			// WiatForShowUpAnswer
			StartCoroutine("FinishAnswer", iIndex);
		}
	}
	
	/// <summary>
	/// Shows the result and, on a right answer, tints the face mask by the survival count. A count
	/// of 15 lerps FaceColor 0 to 1 at 0.5, 50 lerps 2 to 3 at 0.5, and 10 or less leaves the tint
	/// unchanged. It then advances the slot and starts FinishAnswer.
	/// </summary>
	public void AnswerSurvival(int iIndex)
	{
		if (IsPlaying)
		{
			ShowAnswer(iIndex);
			
			if (iIndex == CorrectIndex)
			{
				int iNowScore = LocalControl.Instance.GetQuestCounts();
			
				if (10 < iNowScore && iNowScore <= 20)
				{					
					EGG_FACE_MASK.renderer.material.color = Color.Lerp(FaceColor[0], FaceColor[1], (iNowScore - 10) / 10.0f);
				}
				else if (20 < iNowScore && iNowScore <= 40)
				{
					EGG_FACE_MASK.renderer.material.color = Color.Lerp(FaceColor[1], FaceColor[2], (iNowScore - 20) / 20.0f);
				}
				else if (40 < iNowScore && iNowScore <= 60)
				{
					EGG_FACE_MASK.renderer.material.color = Color.Lerp(FaceColor[2], FaceColor[3], (iNowScore - 40) / 20.0f);
				}
				else if (60 < iNowScore && iNowScore <= 80)
				{
					EGG_FACE_MASK.renderer.material.color = Color.Lerp(FaceColor[3], FaceColor[4], (iNowScore - 60) / 20.0f);
				}
				else if (80 < iNowScore && iNowScore <= 100)
				{
					EGG_FACE_MASK.renderer.material.color = Color.Lerp(FaceColor[4], FaceColor[5], (iNowScore - 80) / 20.0f);
				}
				else if (iNowScore > 100)
				{
					EGG_FACE_MASK.renderer.material.color = FaceColor[5];
				}
			}			

			// After the last slot, the list is reshuffled by drawing each slot at random from the
			// remaining entries without replacement, so every question stays exactly once.
			if (iQuestIndex < QuestionList.Length - 1)
			{
				iQuestIndex++;
			}
			else
			{
				int iLength = QuestionList.Length;
				iQuestIndex = 0;
				
				// reset
				ArrayList Cloner = new ArrayList();
				for (int i = 0; i < iLength; i++)
				{
					Cloner.Add(QuestionList[i]);
				}
				
				for (int i = 0; i < iLength; i++)
				{
					int iResult = UnityEngine.Random.Range(0, Cloner.Count);
					QuestionList[i] = Cloner[iResult];
					Cloner.RemoveAt(iResult);
					
					Debug.Log(QuestionList[i].GetType().ToString());
				}
			}
			
			StartCoroutine("FinishAnswer", iIndex);
		}
		
	}
	#endregion
	
	#region  Survival
	
	/// <summary>
	/// Picks the mini-game from the current question's type name and sets its time limit from
	/// SurvivalTime plus ADD_TIME; for example, SurvivalTime[0] of 5 and ADD_TIME of 2 give 7 s. It
	/// re-enables all buttons and hides the marks to undo items, resets the items and re-arms the
	/// timeout offer.
	/// </summary>
	void PlaySurvival()
	{
		System.Type qType = QuestionList[iQuestIndex].GetType();	
	
		switch (qType.Name)
		{
		case "ArithQuestData":
			GameQuestion = ArithGame.Instance;
			SURVIVIAL_TIME = LocalControl.Instance.SurvivalTime[0] + LocalControl.Instance.cmbSetting.ADD_TIME;
			break;
		case "MoraQuestData":
			GameQuestion = MoraGame.Instance;
			SURVIVIAL_TIME = LocalControl.Instance.SurvivalTime[1] + LocalControl.Instance.cmbSetting.ADD_TIME;
			break;
		case "ColorQuestData":
			GameQuestion = ColorGame.Instance;
			SURVIVIAL_TIME = LocalControl.Instance.SurvivalTime[2] + LocalControl.Instance.cmbSetting.ADD_TIME;
			break;
		case "RainbowQuestData":
			GameQuestion = RainbowGame.Instance;
			SURVIVIAL_TIME = LocalControl.Instance.SurvivalTime[3] + LocalControl.Instance.cmbSetting.ADD_TIME;
			break;
		case "MemoryQuestData":
			GameQuestion = MemoryGame.Instance;
			SURVIVIAL_TIME = LocalControl.Instance.SurvivalTime[4] + LocalControl.Instance.cmbSetting.ADD_TIME;
			break;
		case "ESPQuestData":
			GameQuestion = ESPGame.Instance;
			SURVIVIAL_TIME = LocalControl.Instance.SurvivalTime[5] + LocalControl.Instance.cmbSetting.ADD_TIME;
			break;
		case "Cube3DQuestData":
			GameQuestion = Cube3DGame.Instance;
			SURVIVIAL_TIME = LocalControl.Instance.SurvivalTime[6] + LocalControl.Instance.cmbSetting.ADD_TIME;
			break;
		case "SpaceQuestData":
			GameQuestion = SpaceGame.Instance;
			SURVIVIAL_TIME = LocalControl.Instance.SurvivalTime[7] + LocalControl.Instance.cmbSetting.ADD_TIME;
			break;
		default:
			GameQuestion = null;
			Debug.Log("Select Question Error.");
			break;
		}
		
		if (GameQuestion != null)
		{
			foreach (UIButton3D theButton in btnList)
			{
				theButton.SetControlState(UIButton3D.CONTROL_STATE.NORMAL);
			}
			CorrectIndex = GameQuestion.PlayGame(QuestionList[iQuestIndex]);
			SurvivalTimer = 0;
		}

		LocalControl.Instance.cmbSetting.ResetItem();
		foreach (GameObject markObj in MarkList)
		{
			markObj.SetActive(false);
		}

        isSurvivalFinishChance = false;
	}
	
	/// <summary>
	/// Fills QuestionList with random draws without replacement from a pool holding one new
	/// question per SurvivalList entry, walked front to back. When the pool empties, it is rebuilt
	/// for any remaining slots.
	/// </summary>
	void BuildAllSurvival()
	{
		// build all Question
		int len = LocalControl.Instance.SurvivalList.Count;

		if (QuestionList == null)
		{
			QuestionList = new object[len];
		}
			
		for (int i = 0; i < len; ++i)
		{
			if (SurvivalQuestion == null)
			{	
				SurvivalQuestion = new ArrayList();
				ArrayList Cloner = LocalControl.Instance.SurvivalList.Clone() as ArrayList;

				int iArrLen = Cloner.Count;

				for (int j = 0; j < iArrLen; ++j)
				{
					// SurvivalList entries are boxed ints cast to GameType; a type with no case
					// here adds nothing to the pool.
					switch ((GameType)((int)Cloner[0]))
					{
					case GameType.Arith:
						SurvivalQuestion.Add(ArithGame.Instance.BuildOneQuestion());		
						break;
					case GameType.Mora:
						SurvivalQuestion.Add(MoraGame.Instance.BuildOneQuestion());		
						break;
					case GameType.Color:
						SurvivalQuestion.Add(ColorGame.Instance.BuildOneQuestion());		
						break;
					case GameType.Rainbow:
						SurvivalQuestion.Add(RainbowGame.Instance.BuildOneQuestion());
						break;
					case GameType.Memory:
						SurvivalQuestion.Add(MemoryGame.Instance.BuildOneQuestion());
						break;
					case GameType.ESP:
						SurvivalQuestion.Add(ESPGame.Instance.BuildOneQuestion());
						break;
					case GameType.Cube3D:
						SurvivalQuestion.Add(Cube3DGame.Instance.BuildOneQuestion());
						break;
					case GameType.Space:
						SurvivalQuestion.Add(SpaceGame.Instance.BuildOneQuestion());
						break;
					}
					
					Cloner.RemoveAt(0);
				}
			}
			
			int iResult = UnityEngine.Random.Range(0, SurvivalQuestion.Count);
			QuestionList[i] = SurvivalQuestion[iResult];
			SurvivalQuestion.RemoveAt(iResult);
			if (SurvivalQuestion.Count == 0)
			{
				SurvivalQuestion = null;
			}
		}		
	}
	#endregion


	#region Use Item

	/// <summary>
	/// Set when a survival run ends on a wrong answer.
	/// </summary>
	bool IsWrongAnswer { get; set; }

    public TopPosition Pause_Button;

	/// <summary>
	/// Survival-only easy item. After UseEasyItem succeeds, it draws random indices until one
	/// differs from CorrectIndex, then disables that button and shows its mark. With CorrectIndex
	/// 2, any draw of 2 is redrawn.
	/// </summary>
	public void HideOneAnswer()
	{
		if (IsPlaying == false)
		{
			return;
		}
		
		if(this.enumGameType != GameType.Survival)
		{
			return;
		}
		
		bool result = LocalControl.Instance.cmbSetting.UseEasyItem();
		if(!result)
		{
			return;
		}
		
		int randomValue = UnityEngine.Random.Range(0, 4);
		while(randomValue == CorrectIndex)
		{
			randomValue = UnityEngine.Random.Range(0, 4);
		}
		
		if(randomValue == 0)
		{
			btnList[0].SetControlState(UIButton3D.CONTROL_STATE.DISABLED);
			
			if(MarkList[0] != null)
			{
				MarkList[0].SetActive(true);
			}
		}
		if(randomValue == 1)
		{
			btnList[1].SetControlState(UIButton3D.CONTROL_STATE.DISABLED);			
			
			if(MarkList[1] != null)
			{
				MarkList[1].SetActive(true);
			}
		}
		if(randomValue == 2)
		{
			btnList[2].SetControlState(UIButton3D.CONTROL_STATE.DISABLED);

			if(MarkList[2] != null)
			{
				MarkList[2].SetActive(true);
			}
		}
		if(randomValue == 3)
		{
			btnList[3].SetControlState(UIButton3D.CONTROL_STATE.DISABLED);
			
			if(MarkList[3] != null)
			{
				MarkList[3].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Survival-only one-step item. After UseOneStepItem succeeds, it leaves only the correct
	/// button enabled.
	/// </summary>
	public void LastOneAnswer()
	{		
		if (IsPlaying == false)
		{
			return;
		}
		
		if(this.enumGameType != GameType.Survival)
		{
			return;
		}
		
		bool result = LocalControl.Instance.cmbSetting.UseOneStepItem();
		if(!result)
		{
			return;
		}
		
		HideAllWrongAnswer();
	}
	
	/// <summary>
	/// Disables every button except CorrectIndex and shows its mark, so MarkList needs at least as
	/// many entries as btnList. PlaySurvival re-enables the buttons on the next question.
	/// </summary>
	public void HideAllWrongAnswer()
	{
		Debug.LogWarning ("Hide Answer " + CorrectIndex);
		
		for(int i=0; i<btnList.Length; i++)
		{
			if(i != CorrectIndex)
			{
				btnList[i].SetControlState(UIButton3D.CONTROL_STATE.DISABLED);
				MarkList[i].SetActive(true);
			}
		}
	}


    /// <summary>
    /// One mark per answer button, in button order; PlaySurvival hides them all for each new
    /// question.
    /// </summary>
    public GameObject[] MarkList;
    
    private delegate void delAutoAnswer();
    /// <summary>
    /// Set to the handler for the correct button after a successful one-step purchase. Update calls
    /// it once on timeout and then clears it.
    /// </summary>
    private delAutoAnswer AutoAnswerClick = null;

    public CMBItemController CMB_ItemController;


    /// <summary>
    /// Subscribed when the one-step offer appears in Update; the result is handled one second later
    /// by OnBillOneStepResult.
    /// </summary>
    public void OnBillOneStepHandler(bool bSuccess)
    {
        StartCoroutine("OnBillOneStepResult", bSuccess);
    }

    /// <summary>
    /// After one second, arms the auto-answer for the current CorrectIndex on success, or clears it
    /// on failure. It then marks the dialog finished so Update's timeout path can continue, and
    /// unpauses.
    /// </summary>
    private IEnumerator OnBillOneStepResult(bool bSuccess)
    {
        yield return new WaitForSeconds(1.0f);

		if (bSuccess)
        {
            Debug.LogWarning("AutoAnswerClick...");
            switch (CorrectIndex)
            { 
                case 0:
                    AutoAnswerClick = Answer1;
                    break;
                case 1:
                    AutoAnswerClick = Answer2;
                    break;
                case 2:
                    AutoAnswerClick = Answer3;
                    break;
                case 3:
                    AutoAnswerClick = Answer4;
                    break;
            }
        }
        else
        {
            Debug.LogWarning("AutoAnswerClick...Failed");
            AutoAnswerClick = null;
        }

        isOneStepMessageFinished = true;

        PauseBackGame();
    }

    public void OnBillTimeItemHandler(bool bSuccess)
    {
        StartCoroutine("OnBillTimeItemResult", bSuccess);
    }

    /// <summary>
    /// After one second, unpauses. On success it adds 1 s to the survival limit or 10 s to the
    /// training round; in survival it then calls Restart.
    /// </summary>
    private IEnumerator OnBillTimeItemResult(bool bSuccess)
    {
        yield return new WaitForSeconds(1.0f);

        PauseBackGame();

		if (bSuccess)
        {
            if (enumGameType == GameType.Survival)
            {
                SURVIVIAL_TIME += 1;
            }
            else
            {
                PlayTime += 10;
            }

            if (enumGameType == GameType.Survival)
            {
                Restart();
            }
        }
	}

    /// <summary>
    /// True by default, so a survival timeout with no offer ends the run at once. It is false while
    /// the one-step dialog is open.
    /// </summary>
    bool isOneStepMessageFinished = true;

    /// <summary>
    /// Pauses the round before opening the pay-city dialog.
    /// </summary>
    public void ShowPayCityDialog()
    {
        PauseGame();
        LocalControl.Instance.cmbSetting.ShowPayCityDialog();
    }

	#endregion
}
