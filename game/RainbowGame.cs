using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A board of length x height squares in four colours (colors); the question (type 0: most,
/// type 1: fewest) asks which colour covers the most or the fewest squares, and the four answers
/// (Ans) are the board's colours.
/// </summary>
public class RainbowGame : DefaultGame, InterfaceGames
{
	static RainbowGame instance;

	public static RainbowGame Instance
	{
		get
		{
			if (instance == null)
				instance = new RainbowGame();
			return instance;
		}
	}

	static string[] TYPES = new string[] { "STR_Q_RAINBOW_MOST", "STR_Q_RAINBOW_LEAST" };
	public float CELL_SIZE = 1.2f;

	GameObject RAINBOW_PREFAB;

	public void SetupObject(TextMesh question, GameObject anchor, GameObject prefab)
	{
		Setup(question, anchor);
		RAINBOW_PREFAB = prefab;
		HideQuestion();
	}

	public void SetupAnswer(TextMesh[] answers)
	{
		ANSWERS = answers;
	}

	public object BuildOneQuestion()
	{
		GameControl.RainbowQuestData q = new GameControl.RainbowQuestData();
		q.type = Random.Range(0, 2);
		q.length = Random.Range(3, 5);
		q.height = Random.Range(3, 5);

		// Four of the colours after black, in random order.
		List<int> pool = new List<int>();
		for (int i = 1; i < LocalControl.Instance.ColorWord.Length; i++)
			pool.Add(i);
		q.colors = new int[4];
		for (int i = 0; i < 4; i++)
		{
			q.colors[i] = pool[Random.Range(0, pool.Count)];
			pool.Remove(q.colors[i]);
		}

		// Every colour is on the board, and the asked one stands alone at the top or bottom.
		int[] counts;
		int iAsked;
		do
		{
			q.mapcolor = new int[q.length * q.height];
			counts = new int[4];
			for (int i = 0; i < q.mapcolor.Length; i++)
			{
				int c = (i < 4) ? i : Random.Range(0, 4);
				q.mapcolor[i] = q.colors[c];
				counts[c]++;
			}
			iAsked = 0;
			int iTies = 0;
			for (int i = 1; i < 4; i++)
			{
				if ((q.type == 0) ? counts[i] > counts[iAsked] : counts[i] < counts[iAsked])
				{
					iAsked = i;
					iTies = 0;
				}
				else if (counts[i] == counts[iAsked])
					iTies++;
			}
			if (iTies == 0)
				break;
		} while (true);

		for (int i = q.mapcolor.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int t = q.mapcolor[i];
			q.mapcolor[i] = q.mapcolor[j];
			q.mapcolor[j] = t;
		}

		q.Ans = q.colors;
		q.CorrectAns = iAsked;
		return q;
	}

	public int PlayGame(object oQuestion)
	{
		GameControl.RainbowQuestData q = (GameControl.RainbowQuestData)oQuestion;
		ShowQuestion();
		Vector3 origin = ANCHORS[0].transform.position;
		for (int y = 0; y < q.height; y++)
		{
			for (int x = 0; x < q.length; x++)
			{
				Vector3 pos = origin + new Vector3((x - (q.length - 1) * 0.5f) * CELL_SIZE, (y - (q.height - 1) * 0.5f) * CELL_SIZE, 0);
				GameObject cell = Object.Instantiate(RAINBOW_PREFAB, pos, Quaternion.identity) as GameObject;
				cell.transform.parent = ANCHORS[0].transform;
				cell.renderer.material.color = LocalControl.Instance.ColorIndex[q.mapcolor[y * q.length + x]];
				PIECES.Add(cell);
			}
		}
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText(TYPES[q.type]);
		for (int i = 0; i < 4; i++)
		{
			((TextMesh)ANSWERS[i]).text = TextTable.Instance.GetRandomText(LocalControl.Instance.ColorWord[q.Ans[i]]);
			ANSWERS[i].renderer.material.color = Color.black;
		}
		ShowAnswer(true);
		return q.CorrectAns;
	}

	public override void ReleaseObject()
	{
		base.ReleaseObject();
		RAINBOW_PREFAB = null;
	}
}
