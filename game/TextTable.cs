using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts, read from the TextTable text asset: one "KEY=text" a line, "\n" for a line
/// break. A key on several lines has several texts, and one of them is picked at random.
/// </summary>
public class TextTable
{
	static TextTable instance;
	Dictionary<string, List<string>> table;

	public static TextTable Instance
	{
		get
		{
			if (instance == null)
				instance = new TextTable();
			return instance;
		}
	}

	public void Init()
	{
		table = new Dictionary<string, List<string>>();
		TextAsset ta = Resources.Load("TextTable", typeof(TextAsset)) as TextAsset;
		foreach (string line in ta.text.Split('\n'))
		{
			int i = line.IndexOf('=');
			if (i <= 0)
				continue;
			string key = line.Substring(0, i).Trim();
			if (!table.ContainsKey(key))
				table[key] = new List<string>();
			table[key].Add(line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n"));
		}
	}

	public string GetRandomText(string key)
	{
		string ptKey;
		return GetJudgmentText(key, out ptKey);
	}

	/// <summary>
	/// ptKey names the text picked, key and index, for the analytics.
	/// </summary>
	public string GetJudgmentText(string key, out string ptKey)
	{
		List<string> texts;
		if (table == null || !table.TryGetValue(key, out texts))
		{
			Debug.LogWarning("No text for " + key);
			ptKey = key;
			return key;
		}
		int i = Random.Range(0, texts.Count);
		ptKey = key + "_" + i.ToString();
		return texts[i];
	}
}
