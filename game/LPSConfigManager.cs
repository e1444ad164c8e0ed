/*
 * Loads the LPSConfig resource once, on the first read of Instance, into a flat map keyed
 * "section/key". The properties read from it through GetSettingValue.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The SDK's settings, read from the LPSConfig text asset: "[section]" lines, then "key=value".
/// </summary>
public class LPSConfigManager
{
	static LPSConfigManager m_Instance = null;

	Dictionary<string, string> m_Settings = new Dictionary<string, string>();

	public static LPSConfigManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LPSConfigManager();
			}
			return (m_Instance);
		}
	}

	LPSConfigManager()
	{
		TextAsset _Asset = Resources.Load("LPSConfig", typeof(TextAsset)) as TextAsset;
		string _Section = string.Empty;
		foreach (string _Line in _Asset.text.Split('\n'))
		{
			string _Text = _Line.Trim();
			if (_Text.StartsWith("["))
			{
				// Keys that come before any section line get an empty section, stored as "/key".
				_Section = _Text.Trim('[', ']');
			}
			else if (_Text.Contains("="))
			{
				// Only the first '=' splits, so a value may hold more; the key is not trimmed
				// again, and a repeated key keeps its last value.
				int _Index = _Text.IndexOf('=');
				m_Settings[_Section + "/" + _Text.Substring(0, _Index)] = _Text.Substring(_Index + 1);
			}
		}
	}

	public string GetSettingValue(string iSection, string iKey)
	{
		string _Value;
		// A missing key gives an empty string, so UseDeviveResolution is false unless the value is
		// exactly "true".
		return (m_Settings.TryGetValue(iSection + "/" + iKey, out _Value) ? _Value : string.Empty);
	}

	public bool UseDeviveResolution
	{
		get { return (GetSettingValue("Init", "usedeviceresolution") == "true"); }
	}

	public string ContentHost
	{
		get { return (GetSettingValue("Init", "contenthost")); }
	}
}
