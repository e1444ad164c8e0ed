/*
 * Draws a promotional banner with Unity's immediate-mode GUI. A base component centres a texture
 * on screen, overlays a close cross on its top-right corner, and logs clicks through the server
 * manager. A subclass instead plays locally stored frames as an animated clickable button. Both
 * load resources in a Start coroutine and report IsInit as true until that loading ends; callers
 * then supply texture, size and URL and toggle visibility with OpenBanner and CloseBanner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BannerOnGUI : MonoBehaviour, ITeldatiaLPSBanner
{
	protected Texture m_BannerTexture = null;

	Texture m_CrossTexture = null;

	protected Rect m_BannerRect = new Rect(0, 0, 0, 0);

	Rect m_CrossRect = new Rect(0, 0, 0, 0);

	protected bool m_GUIEnable = false;

	protected string m_URL = string.Empty;

	protected GUIStyle m_Style = new GUIStyle();

	protected bool m_IsInit = true;

	/// <summary>
	/// Wraps the overridable OnStart so IsInit stays true for its whole run, including every frame
	/// a subclass yields while loading.
	/// </summary>
	IEnumerator Start()
	{
		m_IsInit = true;
		yield return StartCoroutine(OnStart());
		m_IsInit = false;
	}

	protected virtual IEnumerator OnStart()
	{
		m_Style.alignment = TextAnchor.MiddleCenter;

		DontDestroyOnLoad(gameObject);
		string _FileName = LPSConfigManager.Instance.GetSettingValue("Init", "corsstexture");
		m_CrossTexture = Resources.Load(_FileName, typeof(Texture2D)) as Texture2D;

		// The cross gets a size here only when its texture loads; otherwise SetTexture may later
		// give it 60 by 60.
		if (m_CrossTexture != null)
		{
			Vector2 _CrossSize = LPSDataManager.Instance.bastCrossSize;

			m_CrossRect.width = _CrossSize.x;
			m_CrossRect.height = _CrossSize.y;
		}

		if (LPSConfigManager.Instance.UseDeviveResolution)
		{
			Vector2 _BastSize = LPSDataManager.Instance.bastBannerSize;

			SetBannerSize(_BastSize);
		}

		MiddleCenter();
		yield return null;
	}

	void OnGUI()
	{
		if (!m_GUIEnable || m_BannerTexture == null)
		{
			return;
		}

		// A very low depth draws this GUI above OnGUI scripts with higher depth values.
		GUI.depth = -10000;

		GUI.DrawTexture(m_BannerRect, m_BannerTexture);


		if (m_CrossTexture != null && LPSDataManager.Instance.canShowCross)
		{
			GUI.DrawTexture(m_CrossRect, m_CrossTexture);

			if (GUI.Button(m_CrossRect, string.Empty, m_Style))
			{
				CloseBanner();
				LPSDataManager.Instance.TimerStop();
				string _Time = LPSDataManager.Instance.crossTime.ToString();
				LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.PageViewLog_Type1, string.Empty, null, _Time);
				// Returning keeps the same click from also reaching the banner button below, whose
				// rect overlaps the cross.
				return;
			}
		}

		if (GUI.Button(m_BannerRect, string.Empty, m_Style))
		{
			LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.PageViewLog_Type2, string.Empty, null);
			Application.OpenURL(m_URL);
		}
	}

	/// <summary>
	/// With an 800 by 480 screen, a 400 by 240 banner and a 60 pixel cross, the banner goes to
	/// 200,120 and the cross to 566,90, centred on the top-right corner and 4 pixels further left.
	/// </summary>
	protected void MiddleCenter()
	{
		m_BannerRect.x = (Screen.width - m_BannerRect.width) * 0.5f;
		m_BannerRect.y = (Screen.height - m_BannerRect.height) * 0.5f;

		m_CrossRect.x = m_BannerRect.x + m_BannerRect.width - m_CrossRect.width * 0.5f - 4;
		m_CrossRect.y = m_BannerRect.y - m_CrossRect.height * 0.5f;
	}

	public void OpenBanner()
	{
		m_GUIEnable = true;
		LPSDataManager.Instance.TimerStart();
	}

	public void CloseBanner()
	{
		m_GUIEnable = false;
	}

	public void SetBannerSize(Vector2 iSize)
	{
		m_BannerRect.width = iSize.x;
		m_BannerRect.height = iSize.y;
	}

	public Vector2 GetBannerSize()
	{
		return (new Vector2(m_BannerRect.width, m_BannerRect.height));
	}

	public void SetPosition(Vector2 iPos)
	{
		m_BannerRect.x = iPos.x;
		m_BannerRect.y = iPos.y;
	}

	public void SetTexture(Texture iTexture)
	{
		m_BannerTexture = iTexture;

		// The texture's own size is adopted only while a side is still zero, so a size set earlier
		// by OnStart or SetBannerSize wins and no recentring happens.
		if (m_BannerRect.width == 0 || m_BannerRect.height == 0)
		{
			if (m_BannerTexture != null)
			{
				m_BannerRect.width = m_BannerTexture.width;
				m_BannerRect.height = m_BannerTexture.height;

				if (m_CrossRect.width == 0 || m_CrossRect.height == 0)
				{
					m_CrossRect.width = 60;
					m_CrossRect.height = 60;
				}

				MiddleCenter();
			}
		}
	}

	public bool IsOpen()
	{
		return (m_GUIEnable);
	}

	public void SetBannerURL(string iURL)
	{
		m_URL = iURL;
	}

	public bool IsInit()
	{
		return (m_IsInit);
	}
}

class JoyStickOnGUI : BannerOnGUI
{
	List<Texture> m_JoyTextures = null;

	int m_PlayIndex = 0;

	float m_GapTime = 0;

	float m_FrameSleepTime = 0;

	protected override IEnumerator OnStart()
	{
		m_IsInit = true;
		if (m_JoyTextures == null)
		{
			DontDestroyOnLoad(gameObject);

			m_JoyTextures = new List<Texture>();

			int _TextureCount     = LPSDataManager.Instance.joyTotalFrame;
			m_GapTime             = LPSDataManager.Instance.jojFrameGap;
			m_FrameSleepTime      = 0;

			// Frames are read one at a time from files numbered from 1; a frame that fails to load
			// is skipped, so the list can be shorter than the configured total.
			for (int i = 0; i < _TextureCount; ++i)
			{
				string _Path    = ("file:///" + LPSDataManager.Instance.joyImageLocalPath + (i + 1).ToString() + ".png");

				TeldatiaHttpHelper _Helper = new TeldatiaHttpHelper(_Path);
				_Helper.Send();

				while (!_Helper.isDone)
				{
					yield return null;
				}

				if (_Helper.texture != null)
				{
					m_JoyTextures.Add(_Helper.texture);
				}
			}

			if (m_JoyTextures.Count != 0)
			{
				SetBannerSize(new Vector2(m_JoyTextures[0].width, m_JoyTextures[0].height));
			}
		}
		m_IsInit = false;
	}

	void OnGUI()
	{
		if (!m_GUIEnable || m_JoyTextures.Count == 0)
		{
			return;
		}

		// Time is added only on Repaint because OnGUI runs several times per frame. With a 0.1 gap
		// and 0.033 per frame, the fourth repaint reaches 0.132 and the next OnGUI call advances,
		// wrapping to 0 after the last frame.
		if (m_FrameSleepTime >= m_GapTime)
		{
			m_FrameSleepTime = 0;
			if (++m_PlayIndex >= m_JoyTextures.Count)
			{
				m_PlayIndex = 0;
			}
		}
		else if (Event.current.type == EventType.Repaint)
		{
			m_FrameSleepTime += Time.deltaTime;
		}

		// A click appends the user and screen parameters, built as a post string, to the link URL
		// and opens it.
		if (GUI.Button(m_BannerRect, m_JoyTextures[m_PlayIndex], m_Style))
		{
			TeldatiaHttpHelper _Helper = new TeldatiaHttpHelper(string.Empty);

			_Helper.POST("lps_id",		LPSDataManager.Instance.LPSID);
			_Helper.POST("member_id",	LPSDataManager.Instance.memberID);
			_Helper.POST("country_id",	LPSDataManager.Instance.countryID);
			_Helper.POST("ua",			LPSDataManager.Instance.userAgent);
			_Helper.POST("width",		LPSDataManager.Instance.screenWidth.ToString());
			_Helper.POST("height",		LPSDataManager.Instance.screenHeight.ToString());

			Application.OpenURL(LPSDataManager.Instance.joyLinkURL + _Helper.GetPostString());
		}
	}
}
