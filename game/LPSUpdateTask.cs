/*
 * Two steps of a chained update. One checks that the content host can be reached and reports the
 * outcome when it finishes; the other fetches version data and hands it to the data manager before
 * moving on.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Collections.Generic;

public class CheckInternet : TeldatiaUpdateTask
{
	bool m_HasInternet = true;

	public CheckInternet(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
	}

	protected override void Work()
	{
		TeldatiaTrhead.Start(CheckTeldatiaServer());
	}

	IEnumerator CheckTeldatiaServer()
	{
		float _Timeout = 0;

		string _Host = GetHostName(LPSConfigManager.Instance.ContentHost);

		Ping _Ping = null;

		//Not found or Not connent
		try
		{
			_Ping = new Ping(Dns.GetHostEntry(_Host).AddressList[0].ToString());
		}
		catch
		{
			_Ping = null;
			m_HasInternet = false;
		}

		if (m_HasInternet)
		{
			// Waits up to 2 seconds of frame time for the ping to the first resolved address; a
			// failed lookup skips this and stops the chain.
			while (!_Ping.isDone && _Timeout <= 2f)
			{
				_Timeout += Time.deltaTime;
				yield return null;
			}

			if (_Timeout <= 2f)
			{
				NextTask();
			}
			else
			{
				m_HasInternet = false;
				Stop();
			}
		}
		else
		{
			Stop();
		}
	}

	protected override void Finish()
	{
		if (this.OnUpdateFinish != null)
		{
			this.OnUpdateFinish(m_HasInternet);
		}
	}

	string GetHostName(string iURL)
	{
		iURL = iURL.Replace("//", "/");//Because http://,relace to http:/
		string[] _Results = iURL.Split('/');

		return (_Results[1]);
	}
}

public class UpdataVersionCode : TeldatiaUpdateTask
{
	public UpdataVersionCode(TeldatiaUpdateTask iNextTask) : base(iNextTask)
	{
	}

	protected override void Work()
	{
		LPSServerManager.ServerResponse _Response = delegate(string iKey, Hashtable iResponse, Hashtable iGet)
		{
			LPSDataManager.Instance.ReadResponse(iResponse, iGet);

			NextTask();
		};

		LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.Server_Version, string.Empty, _Response);
	}
}
