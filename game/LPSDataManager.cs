using UnityEngine;
using System.Collections;

/// <summary>
/// What the SDK knows of this app, this device and the server's answer: ids, the banner and cross
/// sizes, the delay before the cross shows, and the joystick's frames and link.
/// </summary>
public class LPSDataManager
{
	static LPSDataManager m_Instance = null;

	public static LPSDataManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LPSDataManager();
			}
			return (m_Instance);
		}
	}

	public string LPSID = string.Empty;
	public string appID = string.Empty;
	public string memberID = string.Empty;
	public string countryID = string.Empty;
	public string userAgent = "Mozilla/5.0 (Linux; Android) LPS/1.0";
	public int versionCode = 0;

	public string bannerImageURL = string.Empty;
	public string bannerLinkURL = string.Empty;
	public Vector2 bastBannerSize = Vector2.zero;
	public Vector2 bastCrossSize = Vector2.zero;
	public float crossDelay = 0;
	public float crossTime = 0;

	public int joyTotalFrame = 0;
	public float jojFrameGap = 0;
	public string joyImageURL = string.Empty;
	public string joyLinkURL = string.Empty;

	float m_StartTime = 0;

	public int screenWidth
	{
		get { return (Screen.width); }
	}

	public int screenHeight
	{
		get { return (Screen.height); }
	}

	public string joyImageLocalPath
	{
		get { return (Application.persistentDataPath + "/LPSJoyStick/"); }
	}

	/// <summary>
	/// The cross shows once the banner has been open for crossDelay seconds.
	/// </summary>
	public bool canShowCross
	{
		get { return (Time.time - m_StartTime >= crossDelay); }
	}

	public void TimerStart()
	{
		m_StartTime = Time.time;
	}

	/// <summary>
	/// crossTime becomes the time the banner was open.
	/// </summary>
	public void TimerStop()
	{
		crossTime = Time.time - m_StartTime;
	}

	public void ReadResponse(Hashtable iResponse, Hashtable iGet)
	{
		versionCode    = int.Parse(Read(iResponse, "version", "0"));
		memberID       = Read(iResponse, "member_id", memberID);
		countryID      = Read(iResponse, "country_id", countryID);
		bannerImageURL = Read(iResponse, "banner_image", bannerImageURL);
		bannerLinkURL  = Read(iResponse, "banner_link", bannerLinkURL);
		bastBannerSize = new Vector2(float.Parse(Read(iResponse, "banner_width", "0")), float.Parse(Read(iResponse, "banner_height", "0")));
		bastCrossSize  = new Vector2(float.Parse(Read(iResponse, "cross_width", "0")), float.Parse(Read(iResponse, "cross_height", "0")));
		crossDelay     = float.Parse(Read(iResponse, "cross_delay", "0"));
		joyTotalFrame  = int.Parse(Read(iResponse, "joy_frames", "0"));
		jojFrameGap    = float.Parse(Read(iResponse, "joy_gap", "0"));
		joyImageURL    = Read(iResponse, "joy_image", joyImageURL);
		joyLinkURL     = Read(iResponse, "joy_link", joyLinkURL);
	}

	string Read(Hashtable iTable, string iKey, string iDefault)
	{
		return (iTable.ContainsKey(iKey) ? (string)iTable[iKey] : iDefault);
	}
}
