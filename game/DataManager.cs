/*
 * Lazily creates one shared instance that passes integer reads and writes straight to PlayerPrefs;
 * GetInt gives defaultValue for a missing key.
 */
using UnityEngine;

/// <summary>
/// Persistent integers, kept through PlayerPrefs.
/// </summary>
public class DataManager
{
	static DataManager instance;

	public static DataManager getInstance()
	{
		if (instance == null)
			instance = new DataManager();
		return instance;
	}

	public int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
