using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The first anchor shows a shape from CUBE_DATA (iIndex); the next four show views in rotations
/// from SPACE_DATA (one "x y z" a line). The view at CorrectAns is the same shape, the others are
/// another shape (iNextIndex) with a different number of cubes; the answers name the views A to D.
/// </summary>
public class SpaceGame : DefaultGame, InterfaceGames
{
	static SpaceGame instance;

	public static SpaceGame Instance
	{
		get
		{
			if (instance == null)
				instance = new SpaceGame();
			return instance;
		}
	}

	static string[] LABELS = new string[] { "A", "B", "C", "D" };

	List<GameControl.Cube3DQuestData> Piles;
	List<Vector3> Rotations = new List<Vector3>();
	GameObject CUBE_PREFAB;

	public void SetupObject(TextMesh question, GameObject[] anchors, TextAsset cubeData, GameObject prefab, TextAsset spaceData)
	{
		Setup(question, anchors);
		Piles = Cube3DGame.ReadCubeData(cubeData);
		CUBE_PREFAB = prefab;
		Rotations.Clear();
		foreach (string line in spaceData.text.Split('\n'))
		{
			string[] f = line.Split(new char[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (f.Length == 3)
				Rotations.Add(new Vector3(float.Parse(f[0]), float.Parse(f[1]), float.Parse(f[2])));
		}
	}

	public void SetupAnswer(TextMesh[] answers)
	{
		ANSWERS = answers;
	}

	public object BuildOneQuestion()
	{
		GameControl.SpaceQuestData q = new GameControl.SpaceQuestData();
		q.iIndex = Random.Range(0, Piles.Count);
		do
		{
			q.iNextIndex = Random.Range(0, Piles.Count);
		} while (Cube3DGame.CountCubes(Piles[q.iNextIndex]) == Cube3DGame.CountCubes(Piles[q.iIndex]));
		q.vRotation = new Vector3[ANCHORS.Length];
		for (int i = 0; i < q.vRotation.Length; i++)
			q.vRotation[i] = Rotations[Random.Range(0, Rotations.Count)];
		q.CorrectAns = Random.Range(0, 4);
		return q;
	}

	public int PlayGame(object oQuestion)
	{
		GameControl.SpaceQuestData q = (GameControl.SpaceQuestData)oQuestion;
		ShowQuestion();
		for (int i = 0; i < ANCHORS.Length; i++)
		{
			int iPile = (i == 0 || i == q.CorrectAns + 1) ? q.iIndex : q.iNextIndex;
			Cube3DGame.BuildPile(Piles[iPile], q.vRotation[i], CUBE_PREFAB, ANCHORS[i], PIECES);
		}
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText("STR_Q_SPACE");
		for (int i = 0; i < 4; i++)
		{
			((TextMesh)ANSWERS[i]).text = LABELS[i];
			ANSWERS[i].renderer.material.color = Color.black;
		}
		ShowAnswer(true);
		return q.CorrectAns;
	}

	public override void ReleaseObject()
	{
		base.ReleaseObject();
		CUBE_PREFAB = null;
	}
}
