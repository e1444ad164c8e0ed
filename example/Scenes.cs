// The host's part, played by this example: the scenes under the names the scripts load, each
// built in code from blank objects with the components and inspector values the scripts look up,
// and the blank prefabs, clips and textures that Resources.Load asks for. Nothing is drawn.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The order of these names is the order of the state names given to the result screen's title
	/// toggles.
	/// </summary>
	static readonly string[] Trainings = { "Arith", "Mora", "Color", "ESP", "Cube3D", "Space", "Rainbow", "Memory" };

	/// <summary>
	/// Makes a bare object with no renderer and, when a parent is given, hangs it under that
	/// parent's transform.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	// A visible object: one with a renderer.
	static GameObject Vis(string name, GameObject parent = null)
	{
		// The MeshRenderer is what lets Player.Screen count this object as a piece, and its
		// enabled flag decides whether texts on it are shown.
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>
	/// Every object made through Add, Text, Button or Toggle therefore carries a renderer.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component { return Vis(name, parent).AddComponent<T>(); }

	/// <summary>
	/// An empty text is skipped by Player.Screen until a script writes into it.
	/// </summary>
	static GameObject Text(string name, GameObject parent = null, string text = "")
	{
		TextMesh t = Add<TextMesh>(name, parent);
		t.text = text;
		return t.gameObject;
	}

	/// <summary>
	/// Player.Click reads these two fields and sends methodToInvoke to the target's whole
	/// gameObject, so any component on that object with the method name receives it.
	/// </summary>
	static T Button<T>(string name, GameObject parent, MonoBehaviour target, string method) where T : UIControl
	{
		T b = Add<T>(name, parent);
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	/// <summary>
	/// The states array holds the names Player.Screen prints as the toggle's StateName.
	/// </summary>
	static GameObject Toggle(string name, GameObject parent, params string[] states)
	{
		UIStateToggleBtn t = Add<UIStateToggleBtn>(name, parent);
		t.states = states;
		return t.gameObject;
	}

	/// <summary>
	/// Every clip gets the same length; for example, Anim(go, 0.5f, "VFX_Right") adds one clip that
	/// lasts half a second.
	/// </summary>
	static GameObject Anim(GameObject go, float length, params string[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string c in clips) a.AddClip(c, length);
		return go;
	}

	static GameObject Prefab(string path) { return (GameObject)Resources.Load(path); }

	/// <summary>
	/// Anchors are numbered from zero and have no parent: Anchors("ANCHOR_VFX", 5) gives
	/// ANCHOR_VFX0 through ANCHOR_VFX4.
	/// </summary>
	static GameObject[] Anchors(string name, int count)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++) list[i] = Obj(name + i);
		return list;
	}

	/// <summary>
	/// Player.Screen prints each axis's localScale.y times 10, so a scale of 0.7 reads as 7/10.
	/// </summary>
	static GameObject Radar(string name, GameObject parent = null)
	{
		RadarScript r = Obj(name, parent).AddComponent<RadarScript>();
		r.COUNT_AXIS = Vis("CountAxis", r.gameObject);
		r.SPEED_AXIS = Vis("SpeedAxis", r.gameObject);
		return r.gameObject;
	}

	/// <summary>
	/// Each factory is a lambda, so it builds a new object every time it runs.
	/// </summary>
	static void RegisterAssets()
	{
		// Each clip in the three sound folders is one second long.
		foreach (string folder in new[] { "Sounds/*", "Sounds/EggSound/*", "Sounds/Combo/*" })
			Host.Asset(folder, () => new AudioClip { length = 1 });
		Host.Asset("Textures/*", () => new Texture2D(256, 256));
		// Lps.Play waits for a drawing named after this texture before it taps the cross.
		Host.Asset("Image/LPS_Close_Buttom", () => new Texture2D(60, 60));
		Host.Asset("Prefabs/Test/TEST_QuestionText", () => Add<TextMesh>("TEST_QuestionText").gameObject);
		Host.Asset("Prefabs/Test/TEST_ArithmaticText", () => Add<SpriteText>("TEST_ArithmaticText").gameObject);
		Host.Asset("Prefabs/Test/TEST_Color", () => Add<TextMesh>("TEST_Color").gameObject);
		// The Mora face toggles between three states and the ESP card between seven: five symbols,
		// a back and an asking face.
		Host.Asset("Prefabs/Test/TEST_Mora", () => Toggle("TEST_Mora", null, "Mora0", "Mora1", "Mora2"));
		Host.Asset("Prefabs/Test/TEST_ESP", () => Toggle("TEST_ESP", null, "ESP0", "ESP1", "ESP2", "ESP3", "ESP4", "Back", "Ask"));
		Host.Asset("Prefabs/VFX/VFX_TestRight", () => Anim(Vis("VFX_TestRight"), 0.5f, "VFX_Right"));
		Host.Asset("Prefabs/VFX/VFX_TestWrong", () => Anim(Vis("VFX_TestWrong"), 0.5f, "VFX_Wrong"));
		Host.Asset("Prefabs/Game/Cube", () => Vis("Cube"));
		Host.Asset("Prefabs/Game/RainbowCell", () => Vis("RainbowCell"));
		Host.Asset("Prefabs/Game/MemoryNumber", () => Add<TextMesh>("MemoryNumber").gameObject);
		// Player.Print therefore shows a requested banner as "FakeBanner: AD".
		Host.Asset("Prefabs/Ads/FakeBanner", () => Text("FakeBanner", null, "AD"));
		Host.Asset("Prefabs/UI/UI_FadeInOut", () => Add<FadeInOutPanel>("UI_FadeInOut").gameObject);
		Host.Asset("Prefabs/UI/UI_Waiting", () => Add<WaitingPanel>("UI_Waiting").gameObject);
		Host.Asset("Prefabs/UI/UI_Loading", () =>
		{
			UILoadingDefault l = Add<UILoadingDefault>("UI_Loading");
			l.UI_Text = Text("LoadingText", l.gameObject);
			return l.gameObject;
		});
		Host.Asset("Prefabs/UI/UI_LoadingSum", () =>
		{
			// The loading panel carries an ANI_LoadingSum clip one second long.
			UILoadingSum l = Anim(Obj("UI_LoadingSum"), 1, "ANI_LoadingSum").AddComponent<UILoadingSum>();
			l.UI_Text = Text("LoadingSumText", l.gameObject);
			l.UI_FADE_OUT = Vis("FadeOut", l.gameObject);
			// This name matches the empty scene registered in Register.
			l.EmptyScene = "Empty";
			return l.gameObject;
		});
		Host.Asset("Prefabs/UI/UI_Pause", () =>
		{
			PauseScript p = Obj("UI_Pause").AddComponent<PauseScript>();
			Text("PauseText", p.gameObject, "PAUSE");
			Button<UIButton>("BTN_Resume", p.gameObject, p, "OnBackClick");
			Button<UIButton>("BTN_Restart", p.gameObject, p, "OnRestartClick");
			Button<UIButton>("BTN_Menu", p.gameObject, p, "OnBackToMenuClick");
			return p.gameObject;
		});
		Host.Asset("Prefabs/UI/UI_TimeUp", () =>
		{
			GameObject t = Anim(Obj("UI_TimeUp"), 1, "ANI_TimeUp");
			Text("TimeUpText", t, "TIME UP");
			return t;
		});
		Host.Asset("Prefabs/EGG/*", () =>
		{
			GameObject egg = Anim(Obj("Egg"), 1, "Egg_Jump", "Egg_Shake");
			Vis("MOD_Egg 1", egg);
			egg.AddComponent<SoundEvent>().SOUND = (AudioClip)Resources.Load("Sounds/EggVoice");
			return egg;
		});
	}

	/// <summary>
	/// Assets are registered in the same call as the scenes, so they exist before Player.Boot's
	/// LoadLevel builds the first scene.
	/// </summary>
	public static void Register()
	{
		RegisterAssets();
		Host.Register("IntoWow", () => Obj("IntoWow").AddComponent<IntoWowScript>());
		Host.Register("LogoMovie", () => Obj("LogoMovie").AddComponent<LogoMovie>());
		Host.Register("LPSLoading", () =>
		{
			LPSScript lps = Obj("LPS").AddComponent<LPSScript>();
			// These inspector values stand as the LPS script's phone and Android settings.
			lps.IS_PHONE = true;
			lps.APP_ID_ANDROID = "com.example.braintraining";
			lps.LPS_ID_ANDROID = "99";
		});
		Host.Register("Title", Title);
		Host.Register("Game", Game);
		Host.Register("Empty", () => { });
		Host.Register("SumTrain", SumTrain);
		Host.Register("SumSurvival", SumSurvival);
		// Only a camera and the Test component are built here, and the LPS SDK does the rest;
		// Lps.Play boots this scene.
		Host.Register("Test", () =>
		{
			Obj("Main Camera").AddComponent<Camera>();
			Obj("Test").AddComponent<Test>();
		});
	}

	static void Title()
	{
		Obj("Main Camera").AddComponent<Camera>();
		CMBSettingObject cmb = Obj("CMBSetting").AddComponent<CMBSettingObject>();
		// CMBSettingObject.Awake hides this dialog, and Player.Decline looks for it by the name
		// "Dialog".
		cmb.DIALOG = Obj("Dialog", cmb.gameObject);
		cmb.DIALOG_TEXT = Add<TextMesh>("DialogText", cmb.DIALOG);
		Button<UIButton>("BTN_DialogBuy", cmb.DIALOG, cmb, "OnDialogBuy");
		Button<UIButton>("BTN_DialogCancel", cmb.DIALOG, cmb, "OnDialogCancel");

		MenuControl menu = Obj("MenuController").AddComponent<MenuControl>();
		menu.UI_FADEINOUT = Prefab("Prefabs/UI/UI_FadeInOut");
		menu.UI_LOADING = Prefab("Prefabs/UI/UI_Loading");
		menu.UI_WAITING = Prefab("Prefabs/UI/UI_Waiting");
		menu.MUSIC_BG = (AudioClip)Resources.Load("Sounds/BGM_Title");
		menu.MAIN_MENU = Obj("MainMenu");
		Text("TitleText", menu.MAIN_MENU, "BRAIN TRAINING");
		Button<UIButton>("BTN_Start", menu.MAIN_MENU, menu, "OnStartClick");
		menu.SELECT_MENU = Obj("SelectMenu");
		// Game types 1 to 9 get menu entries, and the button names come from the enum's names,
		// which is how Program's "BTN_" + game finds them.
		for (int i = 1; i <= 9; i++)
		{
			GameType gt = (GameType)i;
			GameObject item = Obj("Game_" + gt, menu.SELECT_MENU);
			Toggle("BTN_MenuFire", item, "Normal", "Disable");
			// The button is built with no target because GameSelectedBtn must first be added to
			// the button's own object, and the button is then pointed at it.
			UIButton btn = Button<UIButton>("BTN_" + gt, Obj("Anchor", item), null, "TryOnClick");
			GameSelectedBtn sel = btn.gameObject.AddComponent<GameSelectedBtn>();
			sel.enumGameType = gt;
			btn.scriptWithMethodToInvoke = sel;
		}

		TeldatiaAdMob ads = Obj("AdMob").AddComponent<TeldatiaAdMob>();
		// The ad component gets the "AD" banner prefab, which Player.Print later shows as
		// FakeBanner.
		ads.FakeBanner_Prefab = Prefab("Prefabs/Ads/FakeBanner");
	}

	static void Game()
	{
		Obj("Main Camera").AddComponent<Camera>();
		GameControl gc = Obj("GameControl").AddComponent<GameControl>();
		// The time text is a SpriteText with an ANI_Time clip one second long.
		gc.TIME_TEXT = Anim(Add<SpriteText>("TimeText").gameObject, 1, "ANI_Time");
		GameObject[] btns = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Answer buttons are 3D buttons, and button i+1 calls Answer(i+1) on GameControl;
			// PlayRound clicks "BTN_ANS" + (pick + 1).
			btns[i] = Button<UIButton3D>("BTN_ANS" + (i + 1), null, gc, "Answer" + (i + 1)).gameObject;
			// Each answer button holds one anchor of each kind, numbered like the button: the
			// second button holds ANCHOR_AA02, ANCHOR_MoraAA02, ANCHOR_RainbowAA02 and
			// ANCHOR_ESP02.
			foreach (string anchor in new[] { "ANCHOR_AA0", "ANCHOR_MoraAA0", "ANCHOR_RainbowAA0", "ANCHOR_ESP0" })
				Obj(anchor + (i + 1), btns[i]);
		}
		gc.BTN_ANS1 = btns[0];
		gc.BTN_ANS2 = btns[1];
		gc.BTN_ANS3 = btns[2];
		gc.BTN_ANS4 = btns[3];
		gc.UI_LOADING_SUM = Prefab("Prefabs/UI/UI_LoadingSum");
		gc.UI_LOADING_STOP = Prefab("Prefabs/UI/UI_Pause");
		gc.UI_TIMEUP = Prefab("Prefabs/UI/UI_TimeUp");
		gc.ANCHOR_QUESTION = Obj("ANCHOR_QUESTION");
		gc.ANCHOR_VFX = Anchors("ANCHOR_VFX", 5);
		gc.ANCHOR_QUE_ARITH = Obj("ANCHOR_QUE_ARITH");
		gc.ANCHOR_QUE_MORA = Obj("ANCHOR_QUE_MORA");
		gc.ANCHOR_QUE_COLOR = Obj("ANCHOR_QUE_COLOR");
		gc.ANCHOR_QUE_CUBE3D = Obj("ANCHOR_QUE_CUBE3D");
		gc.ANCHOR_QUE_RAINBOW = Obj("ANCHOR_QUE_RAINBOW");
		gc.ANCHOR_QUE_MEMORY = Obj("ANCHOR_QUE_MEMORY");
		// ESP lays out four question anchors and Space five; the other games use a single anchor
		// each.
		gc.ANCHOR_QUE_ESP = Anchors("ANCHOR_QUE_ESP", 4);
		gc.ANCHOR_QUE_SPACE = Anchors("ANCHOR_QUE_SPACE", 5);
		gc.CUBE_PREFAB = Prefab("Prefabs/Game/Cube");
		gc.RAINBOW_PREFAB = Prefab("Prefabs/Game/RainbowCell");
		gc.MEMORY_PREFAB = Prefab("Prefabs/Game/MemoryNumber");
		gc.CUBE_DATA = (TextAsset)Resources.Load("CUBE_DATA");
		gc.SPACE_DATA = (TextAsset)Resources.Load("SPACE_DATA");
		gc.EGG = Anim(Obj("EGG"), 0.5f, "Ani_GameEggNomal");
		// The right and wrong egg clips take their names from GameControl's own lists, each half a
		// second long.
		foreach (string clip in gc.ANI_Egg_Right) gc.EGG.animation.AddClip(clip, 0.5f);
		foreach (string clip in gc.ANI_Egg_Wrong) gc.EGG.animation.AddClip(clip, 0.5f);
		gc.EGG_FACE_MASK = Vis("EGG_FACE_MASK", gc.EGG);
		gc.EGG_TEXTURE = Vis("EGG_TEXTURE", gc.EGG);
		gc.MUSIC_BG_TRAN_NAME = "BGM_Train";
		gc.MUSIC_BG_SURV_NAME = "BGM_Survival";
		gc.SOUND_END_NAME = "End";
		gc.SOUND_RIGHT_NAME = "Right";
		gc.SOUND_WRONG_NAME = "Wrong";
		gc.SOUND_RIGHT_EGG_NAME = "EggRight";
		gc.SOUND_WRONG_EGG_NAME = "EggWrong";
		gc.SOUND_TICK_TRAN_NAME = "Tick";
		gc.SOUND_TICK_SURV_NAME = "TickFast";
		// Three combo sound names are set, one for each combo step.
		gc.SOUND_COMBO_NAME = new[] { "Combo1", "Combo2", "Combo3" };
		gc.MarkList = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Marks hang under the answer buttons and start hidden.
			gc.MarkList[i] = Vis("Mark" + (i + 1), btns[i]);
			gc.MarkList[i].SetActive(false);
		}
		CMBItemController items = Obj("CMB_ItemController").AddComponent<CMBItemController>();
		// These buttons reach the item controller, which passes the clicks on as events;
		// PlaySurvival taps the easy item once.
		Button<UIButton>("BTN_EasyItem", items.gameObject, items, "OnEasyItemClick");
		Button<UIButton>("BTN_OneStepItem", items.gameObject, items, "OnOneStepItemClick");
		gc.CMB_ItemController = items;
		// The pause button calls PauseGame on GameControl and also carries a TopPosition
		// component.
		gc.Pause_Button = Button<UIButton>("BTN_Pause", null, gc, "PauseGame").gameObject.AddComponent<TopPosition>();
	}

	static GameObject FBScreen()
	{
		GameObject fb = Obj("FB_Screen");
		// Objects built under this inactive parent are not active in the hierarchy, so Player.Find
		// and Player.Screen skip them.
		fb.SetActive(false);
		return fb;
	}

	static void SumTrain()
	{
		Obj("Main Camera").AddComponent<Camera>();
		SumTrainControl st = Obj("SumTrainControl").AddComponent<SumTrainControl>();
		GameObject fb = FBScreen();
		// The intro title and its hidden copy both use the Trainings names as their states.
		st.UI_INTRO_TITLE = Toggle("UI_IntroTitle", null, Trainings);
		st.FB_TITLE = Toggle("FB_Title", fb, Trainings);
		st.UI_SCORE = Add<SpriteText>("UI_Score").gameObject;
		st.FB_SCORE = Add<SpriteText>("FB_Score", fb).gameObject;
		st.UI_JUDGMENT = Add<TextMesh>("UI_Judgment").gameObject;
		st.FB_JUDGMENT = Add<TextMesh>("FB_Judgment", fb).gameObject;
		st.UI_EGG = Obj("UI_EGG");
		st.UI_EGG_FACE = Vis("UI_EGG_FACE", st.UI_EGG);
		st.FB_EGG_FACE = Vis("FB_EGG_FACE", fb);
		st.ANCHOR_NEW_RECORD = Obj("ANCHOR_NEW_RECORD");
		Text("NewRecordText", st.ANCHOR_NEW_RECORD, "NEW RECORD!");
		st.FB_NEW_RECORD = Obj("FB_NewRecord", fb);
		st.UI_FADEINOUT = Prefab("Prefabs/UI/UI_FadeInOut");
		st.MUSIC_BG = (AudioClip)Resources.Load("Sounds/BGM_Result");
		st.SOUND_NEW_RECORD = (AudioClip)Resources.Load("Sounds/NewRecord");
		st.BTN_SumFB = Button<UIButton>("BTN_SumFB", null, st, "PostImageToFB").gameObject;
		Button<UIButton>("BTN_Retry", null, st, "OnRetryClick");
		// Program's Result clicks BTN_Back to return to the title.
		st.Return_Title = Button<UIButton>("BTN_Back", null, st, "OnBackClick").gameObject.AddComponent<TopPosition>();
	}

	static void SumSurvival()
	{
		Obj("Main Camera").AddComponent<Camera>();
		SumSurvivalControl ss = Obj("SumSurvivalControl").AddComponent<SumSurvivalControl>();
		GameObject fb = FBScreen();
		// The radar at 595 hangs under this pre-render object, so it shows only while this object
		// is active.
		ss.UI_SumSurPreRender = Anim(Obj("UI_SumSurPreRender"), 1, "ANI_SunSurvival");
		ss.ANCHOR_EGG = Obj("ANCHOR_EGG");
		ss.FB_ANCHOR_EGG = Obj("FB_ANCHOR_EGG", fb);
		ss.ANCHOR_LinthNum = Add<SpriteText>("UI_Count").gameObject;
		ss.FB_SCORE = Add<SpriteText>("FB_Count", fb).gameObject;
		// The survival result text uses the name UI_Judgment, as the training result does.
		ss.ANCHOR_SumTrainTxt = Add<TextMesh>("UI_Judgment").gameObject;
		ss.FB_JUDGMENT = Add<TextMesh>("FB_Judgment", fb).gameObject;
		ss.ANCHOR_NEW_RECORD = Obj("ANCHOR_NEW_RECORD");
		Text("NewRecordText", ss.ANCHOR_NEW_RECORD, "NEW RECORD!");
		ss.FB_NEW_RECORD = Obj("FB_NewRecord", fb);
		ss.PRE_RADAR_MAP = Radar("PRE_RADAR_MAP", ss.UI_SumSurPreRender);
		ss.RADAR_MAP = Radar("RADAR_MAP");
		ss.FB_RADAR_MAP = Radar("FB_RADAR_MAP", fb);
		ss.UI_FADEINOUT = Prefab("Prefabs/UI/UI_FadeInOut");
		ss.Music_Bg_Name = "BGM_Result";
		ss.Sound_New_Record_Name = "NewRecord";
		ss.BTN_SumFB = Button<UIButton>("BTN_SumFB", null, ss, "PostImageToFB").gameObject;
		Button<UIButton>("BTN_Retry", null, ss, "OnRetryClick");
		ss.Return_Title = Button<UIButton>("BTN_Back", null, ss, "OnBackClick").gameObject.AddComponent<TopPosition>();
	}
}
