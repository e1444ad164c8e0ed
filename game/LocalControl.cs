/*
 * Holds process-wide game state in a lazily created singleton. On construction it loads settings,
 * per-game records and lock flags from DataManager. It also owns persistent music and sound
 * AudioSources, tracks the current game type and survival stats, and raises UpdateLockState when
 * something unlocks. Music, sound and lock flags are stored inverted, with 0 meaning on or locked.
 * cmbSetting, FadePanel, LoadingObject and the lock lists are plain fields set from outside, and
 * IsLocked, IsSurvivalLock and ShowIapMessage dereference cmbSetting, so it has to be assigned
 * first.
 */
using UnityEngine;
using System.Collections;
using System;

public class LocalControl
{
	public static string[] ControlScripts = {"PlusControl", "SocissorControl"};
	
	public delegate void delLoadingCallback();
		
	static LocalControl instance;
	
	bool isFBLock;
	//===========================================
	// 紀錄相關
	ReadDataTable           rdt;
	//查紀錄只會在選關時會用到，紀錄是多少就顯示在該關卡下
	float                   fScore;
	/// <summary>
	/// Current game type; set by PlayGameScene or GetGameType, and read by StartLoading and the
	/// parameterless SaveRecord.
	/// </summary>
	GameType                enumGameType;
	
	bool					bBackToSelected;
	
	public GameObject TextA;

	//===========================================
	// 初始化流程相關
	public GameObject LoadingObject;
	bool isLoaded;
	public delLoadingCallback LoadingCallback;
	private DataManager DataManagerInstance;
	/// <summary>
	/// Best record per game type, indexed by (int)GameType - 1, so slot 0 belongs to GameType value
	/// 1 and the nine slots cover values 1 to 9.
	/// </summary>
	private int[] iPlayerRecord;
	public ArrayList SurvivalList;
	
	/// <summary>
	/// Seven entries, each at the same index as its text key in ColorWord.
	/// </summary>
	public Color[] ColorIndex = new Color[]
	{
		new Color(0,0,0),
		new Color(1,0,0),
		new Color(1,0.9137f,0.1804f),
		new Color(0.0235f,0.651f,0.9961f),
		new Color(0.0275f,0.6078f,0),
		new Color(0.6706f,0.1176f,0.8275f),
		new Color(1,0.6353f,0),
	};
	
	public string[] ColorWord = new string[]
	{
		"STR_BLACK",
		"STR_RED",
		"STR_YELLOW",
		"STR_BLUE",
		"STR_GREEN",
		"STR_PURPLE",
		"STR_ORANGE",
	};
	
	/// <summary>
	/// Entry 0 has zero alpha and draws nothing; the other five are opaque.
	/// </summary>
	public Color[] FaceColor = new Color[]
	{
		new Color(0,0,0,0),
		new Color(1,0.9137f,0.1804f,1),
		new Color(0.0275f,0.6078f,0,1),
		new Color(0.0235f,0.651f,1),
		new Color(0.6706f,0.1176f,0.8275f,1),
		new Color(1,0,0,1),
	};
	
	public int[] SurvivalTime = new int[] 
	{
		5,5,5,5,5,5,5,5,
	};

	public int[] TransTime = new int[]
	{
		30,30,30,30,30,30,30,30,
	};
	
	public GameType[] FB_LOCK;
	public GameType[] RANK_LOCK;
	public GameType[] IAP_LOCK;
	
	public int NewUnlockState;
	
	public GameObject FadePanel;
	public GameObject[] DESTROY_OBJECTS; //切到下一個場景要消滅的東西
	
	public bool IsLoadingFinished; 
	public bool IsLpsLoadingFinished;
	
	// 背景音樂與音效
	bool bMusicOn;
	bool bSoundOn;
	
	public GameObject MusicObject;
	
	public GameObject SoundObject;
	
	public GameObject SoundObjectLoop;
	
	/// <summary>
	/// Starts locked; Init then reloads it from the IAPLock key.
	/// </summary>
	bool isIAPLock = true;
	
	public GameObject WaitingPanel;

	//===========================================
	// 過關相關
	int	  iQuestCounts = 30;
	/// <summary>
	/// Accumulated by AddSurvivalTime and divided by iQuestCounts in GetSurvivalLevel;
	/// PlayGameScene and ResetSurvivalScore zero both.
	/// </summary>
	float fSurvivalTime = 30;
	
	public bool IsPhone = true;
	
	//===========================================
	// 其它相關
	
	public CMBSettingObject cmbSetting;

	#region Events
	/// <summary>
	/// Raised by UnlockFB, UnlockIAP and UnlockOneStep; GameSelectedBtn refreshes its button on it.
	/// </summary>
	public event Action UpdateLockState;
	/// <summary>
	/// Music volume used instead of 0.2 when the clip is named Game1.
	/// </summary>
	public float TBGMV = 0.09f;
	public float TranLastTime = 5f;
	
	int PlayTranTime;
	#endregion
	
	#region Property
	/// <summary>
	/// Creating the object is enough: the constructor stores itself in instance, so the result of
	/// new is not kept here.
	/// </summary>
	public static LocalControl Instance
	{
		get
		{
			if (instance == null){
				new LocalControl();
				Debug.Log("new LocalControl instance.");
			}
				
			return instance;
		}
	}
	#endregion
	
	#region Public
	public LocalControl()
	{
		bBackToSelected = false;
		// A second construction leaves the existing singleton in place and skips Init, but the new
		// object is still returned to whoever called new.
		if (instance != null)
		{
			Debug.Log("instance is already haved.");
			return;
		}
		instance = this;
		Init();
	}
	
	public void Init()
	{
		DataManagerInstance = DataManager.getInstance();
		// A missing or 0 MusicOn key means music on.
		bMusicOn = (DataManagerInstance.GetInt("MusicOn", 0) == 0)?true:false;
		bSoundOn = (DataManagerInstance.GetInt("SoundOn", 0) == 0)?true:false;
		
		//Record
		iPlayerRecord = new int[9];
		// Reads keys named after GameType values 1 through 9; i-1 maps them into the nine-element
		// array.
		for (int i=1;i<10; i++)
		{
			GameType gt = (GameType)i;
			iPlayerRecord[i-1] = DataManagerInstance.GetInt(gt.ToString(), 0);
		}
		isIAPLock = (DataManagerInstance.GetInt("IAPLock", 0) == 0)?true:false;
		NewUnlockState = DataManagerInstance.GetInt("NewUnlock", 0);
		
		//=============================================
		Debug.Log("Init Local");
		TextTable.Instance.Init();
		LoadingObject = null;
		SurvivalList = new ArrayList();
		// Holds the int values from Arith to Memory inclusive, boxed into the ArrayList.
		for (int i = (int)GameType.Arith; i <= (int)GameType.Memory; i++)
			SurvivalList.Add(i);
		
		// Created eagerly and kept across scene loads; PlayMusic rebuilds it with the same
		// settings if it has been destroyed.
		MusicObject = new GameObject("Music");
		MusicObject.AddComponent<AudioSource>();
		MusicObject.audio.loop = true;
		MusicObject.audio.playOnAwake = false;
		MusicObject.audio.volume = .2f;
        GameObject.DontDestroyOnLoad(MusicObject);
		
		Playtomic.Initialize(0, "YOUR_PLAYTOMIC_GUID", "YOUR_PLAYTOMIC_API_KEY");
		
	   	// Launch counter: read, incremented and written back each time Init runs, so the first
	   	// launch logs 1.
	   	int iStartTime = DataManager.getInstance().GetInt("PlayCount", 0);
		iStartTime+= 1;
		DataManager.getInstance().SetInt("PlayCount", iStartTime);
		Playtomic.Log.LevelRangedMetric("Play App Count", "Start Play", iStartTime, true);
		Playtomic.Log.LevelRangedMetric("Play App Time", "Play Time", DateTime.Now.Hour);
		
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork )
			Playtomic.Log.CustomMetric("Network On", "Network State", true);
		else
			Playtomic.Log.CustomMetric("Network Off", "Network State", true);	

		PlayTranTime = DataManagerInstance.GetInt("PlayTranTime", 0);
	}
	
	/// <summary>
	/// Ignores ls; it records the game type and zeroes the survival counters before a game starts.
	/// </summary>
	public void PlayGameScene(GameType gt, LockState ls) 
	{
		enumGameType = gt;
		iQuestCounts = 0;
		fSurvivalTime = 0f;
	}
	
	public void OnSelectLock(LockState lockState, GameType gamaeType)
	{

	}

	public bool MUSIC_ON
	{
		get { return bMusicOn; }
		set 
		{
			bMusicOn	= value;
			// Persisted as 0 for on and 1 for off, matching how Init reads it.
			DataManagerInstance.SetInt("MusicOn", (bMusicOn)?0:1);
		}
	}
	
	public void PlayMusic(AudioClip ac)
	{
		if(bMusicOn)
		{
			if (MusicObject == null)
			{
				MusicObject = new GameObject("Music");
				MusicObject.AddComponent<AudioSource>();
				MusicObject.audio.loop = true;
				MusicObject.audio.playOnAwake = false;
				MusicObject.audio.volume = .2f;
        		GameObject.DontDestroyOnLoad(MusicObject);
			}
			
			MusicObject.audio.volume = .2f;
			if (ac != null && ac.name == "Game1")
				MusicObject.audio.volume = TBGMV;
			
			// A clip is only restarted when its name differs from the current one or it has
			// stopped, so calling again with the same clip keeps playback going without a jump.
			if (MusicObject.audio.clip == null)
			{
				MusicObject.audio.clip = ac;
				MusicObject.audio.Play();	
			}else if (ac.name != MusicObject.audio.clip.name)
			{
				Debug.Log(ac.name + " != " + MusicObject.audio.clip.name);
				MusicObject.audio.Stop();
				MusicObject.audio.clip = ac;
				MusicObject.audio.Play();
			}else if(!MusicObject.audio.isPlaying)
			{
				MusicObject.audio.Play();
			}
		}
	}
	
	public void StopMusic() 
	{
		if (MusicObject != null && MusicObject.audio != null)
		{
			MusicObject.audio.Stop();
		}
	}
	public void PauseMusic(bool bPause)
	{
		if(bPause)
		{
			if (MusicObject != null && MusicObject.audio != null)
				MusicObject.audio.Pause();
		}else{
			// Unpausing resumes only when music is enabled, so a music-off setting holds after a
			// pause.
			if (MusicObject != null && MusicObject.audio != null && bMusicOn == true)
				MusicObject.audio.Play();
		}
	}
	
	public void SetNoMusic()
	{
		if (MusicObject != null)
		{
			MusicObject.audio.clip = null;
		}
	}
	
	public void SetNoLoopSound()
	{
		
		if (SoundObjectLoop != null)
		{
			SoundObjectLoop.audio.clip = null;
		}
	}
	
	public bool SOUND_ON
	{
		get { return bSoundOn; }
		set 
		{
			bSoundOn  = value; 
			
			DataManagerInstance.SetInt("SoundOn", (bSoundOn)?0:1);
			
			// Turning sound on resumes whatever loop clip is already assigned by passing null to
			// PlayLoopSound.
			if (bSoundOn)
				PlayLoopSound(null, false);
			else
				StopLoopSound();
		}
	}
	
	//音效
	public void PlaySound(AudioClip ac)
	{
		if(bSoundOn)
		{
			if (SoundObject == null)
			{
				SoundObject = new GameObject("Sound");
				SoundObject.AddComponent<AudioSource>();
				SoundObject.audio.loop = false;
				SoundObject.audio.playOnAwake = false;
        		GameObject.DontDestroyOnLoad(SoundObject);
			}
			
			if (bSoundOn)
			{
				SoundObject.audio.clip = ac;
				// PlayOneShot lets several effects overlap on the single AudioSource.
				SoundObject.audio.PlayOneShot(ac);
			}
		}
	}
	
	//音效，不是背景音樂
	public void PlayLoopSound(AudioClip ac, bool restart = false)
	{
		if(bSoundOn)
		{
			if (SoundObjectLoop == null)
			{
				SoundObjectLoop = new GameObject("SoundLoop");
				SoundObjectLoop.AddComponent<AudioSource>();
				SoundObjectLoop.audio.loop = true;
				SoundObjectLoop.audio.playOnAwake = false;
        		GameObject.DontDestroyOnLoad(SoundObjectLoop);
			}
			
			// With a clip: start it if none is set or the name differs, and replay the same clip
			// only when restart is true. With null: resume the current clip if there is one.
			if (ac != null)
			{
				if (SoundObjectLoop.audio.clip == null)
				{
					SoundObjectLoop.audio.clip 	= ac;
					SoundObjectLoop.audio.Play();
				}else if (SoundObjectLoop.audio.clip.name != ac.name)
				{
					SoundObjectLoop.audio.clip = ac;
					SoundObjectLoop.audio.Play();
				}else if (restart)
				{
					SoundObjectLoop.audio.Play();
				}
			}else{
				if (SoundObjectLoop.audio.clip != null)
					SoundObjectLoop.audio.Play();
			}
		}
	}
	
	public void StopLoopSound() 
	{
		if (SoundObjectLoop != null && SoundObjectLoop.audio !=null)
		{
			SoundObjectLoop.audio.Stop();
		}
	}
	
	public void PauseLoopSound(bool bPause)
	{
		if (SoundObjectLoop != null && SoundObjectLoop.audio !=null)
		{
			if(bPause)
			{
				SoundObjectLoop.audio.Pause();
			}else{
				if (bSoundOn)
					SoundObjectLoop.audio.Play();
			}
		}
	}
	
	public GameType GetGameType
	{
		get
		{
			return enumGameType;
		}
		set
		{
			enumGameType = value;
		}
	}
	
	public bool IsFBLock
	{
		get{ return isFBLock; }
	}
	
	public bool IsIAPLock
	{
		get { return isIAPLock; }
		// Also sets isFBLock to the same value, and neither is persisted here; Init does not read
		// FBLock, so isFBLock stays false until set here or in UnlockFB.
		set { isIAPLock = value; isFBLock = value; }
	}
	
		
	public bool BackSelected
	{
		get { return bBackToSelected; }
		set {bBackToSelected = value; }
	}
	
	public GameObject Loading
	{
		get{ return LoadingObject; }
		set{ LoadingObject = value; }
	}
	
	public bool IsLoaded
	{
		get{ return isLoaded; }
		set{ isLoaded = value; }
	}
	
	/// <summary>
	/// 紀錄是多少，會回存進去
	/// </summary>
	public float SCORE
	{
		get{ return fScore; }
		set
		{
			// Clamped to 0 to 100; for example, 120 becomes 100 and -5 becomes 0.
			if (value < 0) fScore = 0;
			else if (value > 100) fScore = 100;
			else fScore = value;
		}
	}

	static int ReadDataAsync()
	{
		Debug.Log("Ok...");
		return 0;
	}
	
	public void StartLoading()
	{
		// Does nothing until LoadingObject is assigned; the text key depends on whether the
		// current game type is Survival.
		if (LoadingObject != null)
		{
			LoadingObject.SetActiveRecursively(true);
			UILoadingDefault loading = LoadingObject.GetComponent("UILoadingDefault") as UILoadingDefault;
			if (enumGameType == GameType.Survival)
			{
				loading.SetText(TextTable.Instance.GetRandomText("STR_LOAD_SURVIVAL"));
			}else{
				loading.SetText(TextTable.Instance.GetRandomText("STR_LOAD_TRAN"));
			}
			loading.StartLoading();
		}
	}

	public int GetRecord(GameType gt)
	{
		// Valid only for GameType values 1 to 9; any other value indexes outside the nine-element
		// array.
		return iPlayerRecord[(int)gt-1];
	}
	
	//儲存紀錄
	public void SaveRecord(GameType gt, int value)
	{
		// Only a higher value is stored; the cached slot is then reread from DataManager so it
		// holds what was persisted.
		if (iPlayerRecord[(int)gt-1] < value)
		{
			DataManagerInstance.SetInt(gt.ToString(),value);	
			iPlayerRecord[(int)gt-1] = DataManagerInstance.GetInt(gt.ToString(), 0);
		}
	}
	
	public void SaveRecord()
	{
		// Mathf.RoundToInt sends .5 to the even integer, and the check below bumps those cases up:
		// 72.5 rounds to 72, the difference is 0.5, so 73 is saved.
		int value = Mathf.RoundToInt(fScore);
		if ((Instance.SCORE - value) >= 0.5f)
			value++;
		if (iPlayerRecord[(int)enumGameType-1] < value)
		{
			DataManagerInstance.SetInt(enumGameType.ToString(),value);	
			iPlayerRecord[(int)enumGameType-1] = DataManagerInstance.GetInt(enumGameType.ToString(), 0);
		}		
	}

	public void AddQuestCounts() 
	{
		iQuestCounts++;
	}

	public int GetQuestCounts()
	{
		return iQuestCounts;
	}
	
	public void GetSurvivalLevel(out int iCount, out int iSpeed)
	{
		// Leaves out the current quest, then takes tens of completed quests capped at 10: 37
		// quests give 36 and level 3, and 150 give 10.
		int count = (iQuestCounts>0)?iQuestCounts-1:iQuestCounts; 
		if (count > 100)  //整數限制
		{
			iCount = 100/10;
		}else{
			iCount = count/10;
		}
		
		iSpeed = 0;
		// Average seconds per quest. With iQuestCounts at 0, float division gives infinity, which
		// lands in speed 1, or NaN when the time is also 0, which fails every test and leaves 0.
		float t = fSurvivalTime/iQuestCounts;

		// Half-second bands map to speeds 10 down to 1; for example, 30 s over 20 quests is 1.5 s,
		// which falls in 1.05 to 1.55 and gives 8.
		if (t < .55f) 
        {
			iSpeed = 10;
		}else if (.55f <= t && t < 1.05f)
		{
			iSpeed = 9;
		}else if (1.05f <= t && t < 1.55f)
		{
			iSpeed = 8;
		}else if (1.55f <= t && t < 2.05f)
		{
			iSpeed = 7;
		}else if (2.05f <= t && t < 2.55f)
		{
			iSpeed = 6;
		}else if (2.55f <= t && t < 3.05f)
		{
			iSpeed = 5;
		}else if (3.05f <= t && t < 3.55f)
		{
			iSpeed = 4;
		}else if (3.55f <= t && t < 4.05f)
		{
			iSpeed = 3;
		}else if (4.05f <= t && t < 4.55f)
		{
			iSpeed = 2;
		}else if (4.55f <= t)
		{
			iSpeed = 1;
		}
		Debug.Log("Survival score " + iCount + ", " + iSpeed);
	}
	
	public void AddSurvivalTime(float time)
	{
		fSurvivalTime += time;
	}
	
	public void ResetSurvivalScore()
	{
		fSurvivalTime = 0;
		iQuestCounts = 0;
	}
	
	//========================================
	#region Unlock
	public void SetNewUnlock()
	{
		SetNewState(true);
	}
	
	public void SetNewState(bool bUnlock)
	{
		if (bUnlock)
		{
			NewUnlockState = 1;
			DataManagerInstance.SetInt("NewUnlock", 1);
		}else{
			NewUnlockState = 0;
			DataManagerInstance.SetInt("NewUnlock", 0);
		}
	}
	
	public void UnlockFB()
	{
		// Writes 1 then rereads it, so isFBLock becomes false; listeners are told only after both
		// the stored value and NewUnlock are updated.
		DataManagerInstance.SetInt("FBLock", 1);
		isFBLock = (DataManagerInstance.GetInt("FBLock", 0) == 0)?true:false;
		SetNewState(true);
		
		if (UpdateLockState != null) UpdateLockState();
	}
	
	public void UnlockIAP()
	{
		DataManagerInstance.SetInt("IAPLock", 1);
		isIAPLock = (DataManagerInstance.GetInt("IAPLock", 0) == 0)?true:false;
		SetNewState(true);
	
		if (UpdateLockState != null) UpdateLockState();
	}
	
	public void SetAllLockList(GameType[] fb, GameType[] rank, GameType[] iap)
	{
		FB_LOCK = fb;
		RANK_LOCK = rank;
		IAP_LOCK = iap;
	}
	
	public void SetDestroyObjects(GameObject[] objList)
	{
		DESTROY_OBJECTS = objList;
	}
	
	public void DestroyOldObjects()
	{
		if (DESTROY_OBJECTS != null)
		{
			foreach (GameObject go in DESTROY_OBJECTS)
			{
				// DestroyImmediate removes the objects at once, and the array is cleared
				// afterwards so a second call does nothing.
				MonoBehaviour.DestroyImmediate(go);
			}
			DESTROY_OBJECTS = null;
		}
	}
	
	public bool IsLocked(GameType gt)
	{
		// When one-step locking is off in cmbSetting, every game counts as unlocked.
		if (!cmbSetting.IS_ONE_STEP_LOCK)
			return false;
		
		return cmbSetting.GetLockState(gt);
	}
	
	public void StoreIntData(string key, int value)
	{
		DataManagerInstance.SetInt(key, value);
	}
	
	public int LoadIntData(string key)
	{
		// Missing keys read as 0.
		return DataManagerInstance.GetInt(key, 0);
	}
	
	public void ShowIapMessage()
	{
		// Counts calls persistently; with the counter starting at 0, the message shows from the
		// third call on, since it must exceed 2.
		PlayTranTime++;
		DataManagerInstance.SetInt("PlayTranTime", PlayTranTime);
		
		if (PlayTranTime>2)
			cmbSetting.ShowIAPMessage();
	}
	
	public void UnlockOneStep()
	{
		if (UpdateLockState != null) UpdateLockState();
	}

	public bool IsSurvivalLock()
	{
		// Survival is locked only when cmbSetting marks it locked and the IAP lock is still in
		// place.
		if (!cmbSetting.GetLockState(GameType.Survival))
		{
			return false;
		}
		
		if (!IsIAPLock)
		{
			return false;
		}
		
		return true;
	}
	#endregion Unlock
	#endregion Public
}
