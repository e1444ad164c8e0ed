using UnityEngine;
using System.Collections;

/// <summary>
/// Sends the SDK's commands to the content host as form posts; a reply is "key=value" lines,
/// handed to the caller's ServerResponse with the fields that were sent.
/// </summary>
public class LPSServerManager
{
	public enum ServerCMD
	{
		Server_Version,
		PageViewLog_Type1,
		PageViewLog_Type2,
	}

	public delegate void ServerResponse(string iKey, Hashtable iResponse, Hashtable iGet);

	static LPSServerManager m_Instance = null;

	public static LPSServerManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LPSServerManager();
			}
			return (m_Instance);
		}
	}

	/// <summary>
	/// iValue, where given, goes as the "time" field (the page-view log of a closed banner).
	/// </summary>
	public void ServerRequest(ServerCMD iCMD, string iKey, ServerResponse iResponse, string iValue = null)
	{
		LPSDataManager _Data = LPSDataManager.Instance;
		Hashtable _Get = new Hashtable();
		_Get["lps_id"]     = _Data.LPSID;
		_Get["app_id"]     = _Data.appID;
		_Get["member_id"]  = _Data.memberID;
		_Get["country_id"] = _Data.countryID;
		_Get["ua"]         = _Data.userAgent;
		if (iValue != null)
		{
			_Get["time"] = iValue;
		}

		TeldatiaHttpHelper _Helper = new TeldatiaHttpHelper(LPSConfigManager.Instance.ContentHost + iCMD.ToString());
		foreach (DictionaryEntry _Entry in _Get)
		{
			_Helper.POST((string)_Entry.Key, (string)_Entry.Value);
		}
		_Helper.Send();
		TeldatiaTrhead.Start(WaitResponse(_Helper, iKey, iResponse, _Get));
	}

	IEnumerator WaitResponse(TeldatiaHttpHelper iHelper, string iKey, ServerResponse iResponse, Hashtable iGet)
	{
		while (!iHelper.isDone)
		{
			yield return null;
		}

		string _Text = iHelper.text;
		if (iResponse == null || _Text == string.Empty)
		{
			yield break;
		}

		Hashtable _Response = new Hashtable();
		foreach (string _Line in _Text.Split('\n'))
		{
			int _Index = _Line.IndexOf('=');
			if (_Index > 0)
			{
				_Response[_Line.Substring(0, _Index)] = _Line.Substring(_Index + 1).TrimEnd('\r');
			}
		}
		iResponse(iKey, _Response, iGet);
	}
}
