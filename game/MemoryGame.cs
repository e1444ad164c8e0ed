/*
 * Builds a question of NUMBER_COUNT different numbers with its answer choices, then plays it in
 * two steps. PlayGame lays the numbers out, keeps the answers hidden and calls the stop callback.
 * A later HideQuestion puts up the real question and shows the answers. iType carries the type
 * between those calls; -1 means nothing is waiting, and HideQuestion then only hides.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Numbers on MEMORY_PREFAB copies are shown for the stop phase, then hidden, and the question
/// (type 0: the largest, 1: the smallest, 2: the sum) asks about them.
/// </summary>
public class MemoryGame : DefaultGame, InterfaceGames
{
	static MemoryGame instance;

	public static MemoryGame Instance
	{
		get
		{
			if (instance == null)
				instance = new MemoryGame();
			return instance;
		}
	}

	static string[] TYPES = new string[] { "STR_Q_MEMORY_MAX", "STR_Q_MEMORY_MIN", "STR_Q_MEMORY_SUM" };
	public int NUMBER_COUNT = 4;
	public float NUMBER_GAP = 1.5f;

	GameObject MEMORY_PREFAB;
	System.Action<bool> QuestionStop;
	int iType = -1;

	public void SetupObject(TextMesh question, GameObject anchor, GameObject prefab, System.Action<bool> stop)
	{
		Setup(question, anchor);
		MEMORY_PREFAB = prefab;
		QuestionStop = stop;
		iType = -1;
	}

	public void SetupAnswer(SpriteText[] answers)
	{
		ANSWERS = answers;
	}

	public object BuildOneQuestion()
	{
		GameControl.MemoryQuestData q = new GameControl.MemoryQuestData();
		q.type = Random.Range(0, TYPES.Length);
		q.number = new int[NUMBER_COUNT];
		List<int> pool = new List<int>();
		// Numbers are drawn without repeats from 1 to 19, so NUMBER_COUNT must stay at most 19.
		for (int i = 1; i < 20; i++)
			pool.Add(i);
		// iMin starts above and iMax below every pool value, so the first number sets both.
		int iMax = 0, iMin = 100, iSum = 0;
		for (int i = 0; i < NUMBER_COUNT; i++)
		{
			q.number[i] = pool[Random.Range(0, pool.Count)];
			pool.Remove(q.number[i]);
			iMax = Mathf.Max(iMax, q.number[i]);
			iMin = Mathf.Min(iMin, q.number[i]);
			iSum += q.number[i];
		}
		int[] right = new int[] { iMax, iMin, iSum };
		int[] shown = q.number;
		// For largest and smallest, wrong choices are other shown numbers; for the sum they lie
		// within 5 of it. With 3, 7, 12 and 18 the sum is 40 and wrong choices fall in 35 to 45.
		System.Func<int> wrong = delegate { return shown[Random.Range(0, shown.Length)]; };
		if (q.type == 2)
			wrong = delegate { return iSum + Random.Range(-5, 6); };
		q.Ans = BuildChoices(right[q.type], wrong, out q.CorrectAns);
		return q;
	}

	public int PlayGame(object oQuestion)
	{
		GameControl.MemoryQuestData q = (GameControl.MemoryQuestData)oQuestion;
		ShowQuestion();
		Vector3 origin = ANCHORS[0].transform.position;
		for (int i = 0; i < q.number.Length; i++)
		{
			// Numbers sit NUMBER_GAP apart, centred on the anchor: four numbers at gap 1.5 land at
			// x -2.25, -0.75, 0.75 and 2.25.
			Vector3 pos = origin + new Vector3((i - (q.number.Length - 1) * 0.5f) * NUMBER_GAP, 0, 0);
			GameObject go = Object.Instantiate(MEMORY_PREFAB, pos, Quaternion.identity) as GameObject;
			go.transform.parent = ANCHORS[0].transform;
			go.GetComponent<TextMesh>().text = q.number[i].ToString();
			PIECES.Add(go);
		}
		for (int i = 0; i < 4; i++)
			((SpriteText)ANSWERS[i]).Text = q.Ans[i].ToString();
		iType = q.type;
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText("STR_Q_MEMORY_LOOK");
		ShowAnswer(false);
		QuestionStop(true);
		return q.CorrectAns;
	}

	/// <summary>
	/// Hides the numbers and asks the question.
	/// </summary>
	public override void HideQuestion()
	{
		base.HideQuestion();
		if (iType < 0)
			return;
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText(TYPES[iType]);
		ShowAnswer(true);
	}

	public override void ClearGame()
	{
		// Reset before the base clear, so a later HideQuestion does not ask a cleared question
		// again.
		iType = -1;
		base.ClearGame();
	}

	public override void ReleaseObject()
	{
		base.ReleaseObject();
		MEMORY_PREFAB = null;
		QuestionStop = null;
	}
}
