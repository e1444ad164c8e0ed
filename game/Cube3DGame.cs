/*
 * Reads every pile from CUBE_DATA at setup, then for each question picks one pile, gives it a
 * random turn and builds four count choices. PlayGame stacks that pile's cubes under the first
 * anchor and records them in PIECES. ReadCubeData, CountCubes and BuildPile are static and take
 * all they use as arguments.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pile of cubes from an entry of CUBE_DATA, turned by Rotation; the player counts the cubes.
/// A CUBE_DATA line is "number length height weight" and then the height of each column,
/// length columns a row, weight rows.
/// </summary>
public class Cube3DGame : DefaultGame, InterfaceGames
{
	static Cube3DGame instance;

	public static Cube3DGame Instance
	{
		get
		{
			if (instance == null)
				instance = new Cube3DGame();
			return instance;
		}
	}

	public const float CUBE_SIZE = 1f;

	List<GameControl.Cube3DQuestData> Piles;
	GameObject CUBE_PREFAB;

	public void SetupObject(TextMesh question, GameObject anchor, TextAsset cubeData, GameObject prefab)
	{
		Setup(question, anchor);
		Piles = ReadCubeData(cubeData);
		CUBE_PREFAB = prefab;
	}

	public void SetupAnswer(SpriteText[] answers)
	{
		ANSWERS = answers;
	}

	public static List<GameControl.Cube3DQuestData> ReadCubeData(TextAsset data)
	{
		List<GameControl.Cube3DQuestData> piles = new List<GameControl.Cube3DQuestData>();
		foreach (string line in data.text.Split('\n'))
		{
			// Splitting on spaces, tabs and carriage returns with empty entries dropped lets CRLF
			// endings and repeated spaces through; blank or shorter lines are skipped by the
			// length check.
			string[] f = line.Split(new char[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (f.Length < 4)
				continue;
			GameControl.Cube3DQuestData q = new GameControl.Cube3DQuestData();
			q.number = f[0];
			q.length = int.Parse(f[1]);
			q.height = int.Parse(f[2]);
			q.weight = int.Parse(f[3]);
			// Show holds length*weight column heights, the column at row z and position x being at
			// z*length+x; a line with too few heights or a non-number field throws here.
			q.Show = new int[q.length * q.weight];
			for (int i = 0; i < q.Show.Length; i++)
				q.Show[i] = int.Parse(f[4 + i]);
			piles.Add(q);
		}
		return piles;
	}

	public static int CountCubes(GameControl.Cube3DQuestData q)
	{
		int iCount = 0;
		foreach (int h in q.Show)
			iCount += h;
		return iCount;
	}

	/// <summary>
	/// Stacks the pile's cubes, centred on the anchor and turned by the rotation.
	/// </summary>
	public static void BuildPile(GameControl.Cube3DQuestData q, Vector3 rotation, GameObject prefab, GameObject anchor, List<GameObject> cubes)
	{
		Quaternion rot = Quaternion.Euler(rotation);
		for (int z = 0; z < q.weight; z++)
		{
			for (int x = 0; x < q.length; x++)
			{
				for (int y = 0; y < q.Show[z * q.length + x]; y++)
				{
					// Each axis is shifted by (n-1)/2 so the pile's middle sits on the anchor:
					// length 3 gives x of -1, 0 and 1. The vertical shift uses the pile's height
					// for every column, so all columns share one base; the turn is applied to the
					// offset and to the cube.
					Vector3 local = new Vector3(x - (q.length - 1) * 0.5f, y - (q.height - 1) * 0.5f, z - (q.weight - 1) * 0.5f) * CUBE_SIZE;
					GameObject cube = Object.Instantiate(prefab, anchor.transform.position + rot * local, rot) as GameObject;
					cube.transform.parent = anchor.transform;
					cubes.Add(cube);
				}
			}
		}
	}

	public object BuildOneQuestion()
	{
		GameControl.Cube3DQuestData q = Piles[Random.Range(0, Piles.Count)];
		// A fixed 25-degree tilt about x, and a quarter turn of 0, 90, 180 or 270 degrees about y.
		q.Rotation = new int[] { 25, Random.Range(0, 4) * 90, 0 };
		int iCount = CountCubes(q);
		// Wrong choices lie within 3 of the true count and never below 1.
		q.Ans = BuildChoices(iCount, delegate { return Mathf.Max(1, iCount + Random.Range(-3, 4)); }, out q.CorrectAns);
		return q;
	}

	public int PlayGame(object oQuestion)
	{
		GameControl.Cube3DQuestData q = (GameControl.Cube3DQuestData)oQuestion;
		ShowQuestion();
		BuildPile(q, new Vector3(q.Rotation[0], q.Rotation[1], q.Rotation[2]), CUBE_PREFAB, ANCHORS[0], PIECES);
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText("STR_Q_CUBE3D");
		for (int i = 0; i < 4; i++)
			((SpriteText)ANSWERS[i]).Text = q.Ans[i].ToString();
		ShowAnswer(true);
		return q.CorrectAns;
	}

	public override void ReleaseObject()
	{
		base.ReleaseObject();
		CUBE_PREFAB = null;
	}
}
