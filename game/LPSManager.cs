using UnityEngine;
using System.Collections;

/// <summary>
/// The SDK's entry: CreateInstance runs the update chain (CheckInternet, UpdataVersionCode,
/// DownloadJoyStick); OpenLPS shows the banner, and OpenJoyStick the animated corner button.
/// </summary>
public class LPSManager
{
	public delegate void EventHandler();

	public event EventHandler OnBannerClose;

	static LPSManager m_Instance = null;

	bool m_IsUpdating = false;

	bool m_AutoOpen = false;

	ITeldatiaLPSBanner m_Banner = null;

	public static LPSManager Instance
	{
		get { return (m_Instance); }
	}

	/// <summary>
	/// iAutoOpen opens the banner as soon as the update chain has finished.
	/// </summary>
	public static void CreateInstance(string iLPSID, string iAppID, bool iAutoOpen = false)
	{
		m_Instance = new LPSManager();
		m_Instance.m_AutoOpen = iAutoOpen;
		m_Instance.m_IsUpdating = true;
		LPSDataManager.Instance.LPSID = iLPSID;
		LPSDataManager.Instance.appID = iAppID;

		TeldatiaUpdateTask _Chain = new CheckInternet(new UpdataVersionCode(new DownloadJoyStick(null)));
		_Chain.OnUpdateFinish = m_Instance.OnUpdateFinish;
		_Chain.Start();
	}

	void OnUpdateFinish(bool iSuccess)
	{
		Debug.Log(iSuccess ? "LPS update finished" : "LPS update stopped: no connection to the content host");
		m_IsUpdating = false;
		if (iSuccess && m_AutoOpen)
		{
			OpenLPS();
		}
	}

	public bool IsUpdating()
	{
		return (m_IsUpdating);
	}

	public void OpenLPS()
	{
		if (m_Banner == null)
		{
			if (LPSConfigManager.Instance.GetSettingValue("Init", "banner3d") == "true")
			{
				m_Banner = new LPSBanner();
			}
			else
			{
				m_Banner = new GameObject("LPSBanner").AddComponent<BannerOnGUI>();
			}
		}
		TeldatiaTrhead.Start(ShowBanner(m_Banner, LPSDataManager.Instance.bannerImageURL, LPSDataManager.Instance.bannerLinkURL));
	}

	public void OpenJoyStick(Vector2 iPos)
	{
		JoyStickOnGUI _JoyStick = new GameObject("LPSJoyStick").AddComponent<JoyStickOnGUI>();
		_JoyStick.SetPosition(iPos);
		TeldatiaTrhead.Start(ShowBanner(_JoyStick, null, LPSDataManager.Instance.joyLinkURL));
	}

	/// <summary>
	/// Waits for the banner's set-up and its image, opens it, and raises OnBannerClose when the
	/// banner that LPSManager keeps is closed.
	/// </summary>
	IEnumerator ShowBanner(ITeldatiaLPSBanner iBanner, string iImageURL, string iLinkURL)
	{
		while (iBanner.IsInit())
		{
			yield return null;
		}

		if (iImageURL != null)
		{
			TeldatiaHttpHelper _Helper = new TeldatiaHttpHelper(iImageURL);
			_Helper.Send();
			while (!_Helper.isDone)
			{
				yield return null;
			}
			iBanner.SetTexture(_Helper.texture);
		}

		iBanner.SetBannerURL(iLinkURL);
		iBanner.OpenBanner();

		while (iBanner == m_Banner && iBanner.IsOpen())
		{
			yield return null;
		}

		if (iBanner == m_Banner && this.OnBannerClose != null)
		{
			this.OnBannerClose();
		}
	}
}
