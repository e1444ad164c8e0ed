/*
 * Wraps the Android AdMob plugin in one persistent scene object that shows, hides and recreates a
 * banner ad, with an optional placeholder image shown while no real ad has arrived. Awake claims
 * the singleton, creates the plugin's manager and listener objects as children, subscribes to the
 * plugin's receive and failure events, picks the banner type and initialises the plugin with the
 * Android ID. ShowBanner maps the game's alignment to a plugin placement and creates the banner,
 * and the ad callbacks then toggle the placeholder. bEnable records whether a banner is requested,
 * so RotateToOrientaion knows whether to rebuild it.
 */
using UnityEngine;
/// <summary>
/// 這個插件是為了跨平台手機而開發
/// 僅支援 橫式廣告 
/// </summary>
public class TeldatiaAdMob : MonoBehaviour {
	#region 假的廣告圖片
	public GameObject FakeBanner_Prefab;
	/// <summary>
	/// Instance made from the prefab and parented under this object; it stays null when no prefab
	/// was assigned, and every toggle checks for that.
	/// </summary>
	GameObject FakeBanner;
	#endregion
	#region 變數
	/// <summary>
	/// Set by ShowBanner and cleared by HideBanner or DestroyBanner; RotateToOrientaion rebuilds
	/// the banner only while it is set.
	/// </summary>
	private bool bEnable;
	//只要螢幕轉向就會是新的狀態
	ScreenOrientation nowOrientation;
	private float BannerWidth;
	private float BannerHeight;
	/// <summary>
	/// Android平台申請前的廣告ID
	/// </summary>
	public string Android_PublisherID = string.Empty;
	/// <summary>
	/// IOS平台申請前的廣告ID
	/// </summary>
	public string iOS_PublisherID = string.Empty;
	public string IPHONE_PublisherID = string.Empty;
	public string IPAD_PublisherID = string.Empty;
	
	public bool IS_IPHONE = true;
	
	
	/// <summary>
	/// 廣告的類型
	/// </summary>
	public TeldatiaBannerType BannerType = TeldatiaBannerType.Default;
	DeviceOrientation m_TeldatiaDeviceOrientation = DeviceOrientation.Portrait;
	/// <summary>
	/// Last alignment passed to ShowBanner, reused when the banner is rebuilt after a rotation.
	/// </summary>
	TeldatiaADAlignment m_TeldatiaADAlignment = TeldatiaADAlignment.TopCenter;
	#endregion
	#region 單例模式的建構式方法
	static TeldatiaAdMob m_Instance = null;
	/// <summary>
	/// 單例模式 用來取得此script
	/// </summary>
	/// <value>The instance.</value>
	public static TeldatiaAdMob Instance {
		get {
			return m_Instance;
		}
	}
	#endregion
	#region 
	// Use this for initialization
	void Awake () {
		// Either side at 800 or more picks the large size: a 1280x720 screen gives 320 by 70, a
		// 480x320 screen gives 160 by 35.
		BannerWidth = Screen.width >= 800 || Screen.height >= 800 ? 320 : 160;
		BannerHeight = Screen.width >= 800 || Screen.height >= 800 ? 70 : 35;
		//如果場景中已有此script的物件就立即刪除
		if (m_Instance == null) {
			// The first instance becomes the singleton; any later one removes only this component
			// and returns before any setup.
			m_Instance = this;
			//為android啟動事件管理物件
			GameObject InstanceAdManager = new GameObject ();
			GameObject InstanceADEventListener = new GameObject ();
			//為物件添加component
			InstanceAdManager.name = InstanceAdManager.AddComponent<AdMobAndroidManager> ().GetType ().Name;
			InstanceADEventListener.name = InstanceADEventListener.AddComponent<AdMobAndroidEventListener> ().GetType ().Name;
			// Both plugin events drive the placeholder: a received ad hides it and a failure shows
			// it.
			AdMobAndroidManager.failedToReceiveAdEvent += adViewFailedToReceiveAdEvent;
			AdMobAndroidManager.receivedAdEvent += adViewDidReceiveAdEvent;
			//把生成的component放到instatnce裏面管理
			InstanceAdManager.transform.parent = transform;
			InstanceADEventListener.transform.parent = transform;
			//找到自己生成的假廣告並用父子關係來管理
			if(FakeBanner_Prefab != null){
				FakeBanner = Instantiate(FakeBanner_Prefab) as GameObject;
				FakeBanner.transform.parent = transform;
				DestroyImmediate(FakeBanner_Prefab);
				FakeBanner_Prefab = null;
			}
			
		} else {
			Destroy (this);
			return;
		}
		gameObject.name = GetType ().ToString ();
	
		// Keeps the singleton across scene loads, so the settings of the first loaded instance
		// stay in effect.
		DontDestroyOnLoad (this);
		//初始化AD橫幅長寬類型
		InitBannerType ();
	
		//初始化admob android版本
		AdMobAndroid.init( Android_PublisherID );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DestroyBanner(){
		// Clears the flag before the plugin banner is destroyed, and hides the placeholder as
		// well.
		bEnable = false;
		AdMobAndroid.destroyBanner();
		if(FakeBanner != null)
			FakeBanner.SetActiveRecursively(false);
	}
	#endregion
	#region 初始化橫幅的大小
	/// <summary>
	/// 初始化橫幅的大小
	/// </summary>
	void InitBannerType () {
	
		BannerType = TeldatiaBannerType.Default;
		//pad做法
		if (Screen.width >= 1024 || Screen.height >= 1024) {
			BannerType = TeldatiaBannerType.Pad_468x60;
			
		} else {
			BannerType = TeldatiaBannerType.Phone_320x50;
		}
		// Whatever the branch chose, BannerType ends as SmartBanner on every screen, which
		// GetAdPluginEnumValue turns into plugin value 4.
		BannerType = TeldatiaBannerType.SmartBanner;
	}
	#endregion
	#region 顯示admob橫幅
	public void ShowBanner(TeldatiaADAlignment iTeldatiaADAlignment){
		bEnable = true;
		Vector2 defSize = Vector2.zero;
		Vector2 ScreenSize = new Vector2(Screen.width,Screen.height);
		m_TeldatiaADAlignment = iTeldatiaADAlignment;
		AdMobAdPlacement placement = AdMobAdPlacement.TopCenter;
		// Each TeldatiaADAlignment case maps to the AdMobAdPlacement of the same name; an unlisted
		// value keeps TopCenter.
		switch (m_TeldatiaADAlignment) {
				case TeldatiaADAlignment.TopLeft:
					placement = AdMobAdPlacement.TopLeft;
					break;
				case TeldatiaADAlignment.TopCenter:
					placement = AdMobAdPlacement.TopCenter;
					break;
				case TeldatiaADAlignment.TopRight:
					placement = AdMobAdPlacement.TopRight;
					break;
				case TeldatiaADAlignment.BottomLeft:
					placement = AdMobAdPlacement.BottomLeft;
					break;
				case TeldatiaADAlignment.BottomCenter:
					placement = AdMobAdPlacement.BottomCenter;
					break;
				case TeldatiaADAlignment.BottomRight:
					placement = AdMobAdPlacement.BottomRight;
					break;
				case TeldatiaADAlignment.Centered:
					placement = AdMobAdPlacement.Centered;
					break;
		}
		ShowBanner(placement);
		// The placeholder is shown with every request and stays until adViewDidReceiveAdEvent
		// hides it.
		if(FakeBanner != null)
			FakeBanner.SetActiveRecursively(true);
	}
	/// <summary>
	/// 顯示admod橫幅
	/// </summary>
	public void ShowBanner(AdMobAdPlacement iAdMobAdPlacement){
		// BannerType passes through GetAdPluginEnumValue and the integer is cast to the plugin
		// enum, so the banner size depends on those numbers.
		AdMobAndroid.createBanner( (AdMobAndroidAd)GetAdPluginEnumValue(BannerType), iAdMobAdPlacement);
	}
	#endregion
	#region IOS 螢幕轉向呼叫此方法 Android不用此方法轉向

	public void RotateToOrientaion (DeviceOrientation iTeldatiaDeviceOrientation) {
	
		// While a banner is showing, the new orientation is not stored; the banner is recreated at
		// the saved alignment instead.
		if(!bEnable)
			m_TeldatiaDeviceOrientation = iTeldatiaDeviceOrientation;
		Debug.Log("not support this platform");
		if(!bEnable)
			return;
		//重新生成廣告
		ShowBanner(m_TeldatiaADAlignment);
	}
	#endregion
	#region 隱藏橫幅
	/// <summary>
	/// 隱藏admob橫幅
	/// </summary>
	public void HideBanner () {
		bEnable = false;
		// Hiding destroys the plugin banner rather than keeping it, so the next ShowBanner creates
		// a new one.
		DestroyBanner();
	}
	#endregion
	#region 取得廣告的大小
	/// <summary>
	/// 取得廣告的大小 Default 跟 phone的大小都會是320x50 
	/// </summary>
	public Vector2 GetBannerSize (TeldatiaBannerType iTeldatiaBannerType) {
		// SmartBanner and any unlisted type leave the zero vector; Default and Phone_320x50 share
		// 320 by 50.
		var result = Vector2.zero;
		switch (iTeldatiaBannerType) {
		case TeldatiaBannerType.Phone_320x50:
		case TeldatiaBannerType.Default:
		result = new Vector2(320,50);
			break;
		case TeldatiaBannerType.Pad_468x60:
			result = new Vector2(468,60);
			break;
		case TeldatiaBannerType.Pad_728x90:
			result = new Vector2(728,90);
			break;
		case TeldatiaBannerType.Pad_320x250:
			result = new Vector2(320,250);
			break;
		}
		return result;
	}
	#endregion
	private int GetAdPluginEnumValue(TeldatiaBannerType iTeldatiaBannerType){
		switch (iTeldatiaBannerType) {
			case TeldatiaBannerType.Phone_320x50:
			case TeldatiaBannerType.Default:
				return 0;
			case TeldatiaBannerType.Pad_468x60:
				return 2;
			case TeldatiaBannerType.Pad_728x90:
				return 3;
			case TeldatiaBannerType.Pad_320x250:
				return 1;
			case TeldatiaBannerType.SmartBanner:
				return 4;
			// Unknown types fall back to 0, the same value as Phone_320x50 and Default.
			default:
				return 0;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	#region admob的回調
	public void adViewFailedToReceiveAdEvent(string error){
		Debug.Log("adViewFailedToReceiveAdEvent"+error);
	// On failure the placeholder is shown in place of the ad.
	if(FakeBanner != null)
		FakeBanner.SetActiveRecursively(true);
	}
	public void adViewDidReceiveAdEvent(){
		Debug.Log("adViewDidReceiveAdEvent");
		if(FakeBanner != null)
			FakeBanner.SetActiveRecursively(false);
	}
	#endregion
}
