/*
 * Builds and shows one colour-word question per round. BuildOneQuestion picks an ink colour, a
 * different written word and two answer slots. PlayGame writes them onto the TextMeshes handed to
 * SetupObject and SetupAnswer, so those must be called first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A colour word written in another colour's ink: the player picks the word of the ink. The
/// answers hold the ink's word at CorrectAns and the written word at WrongIndex.
/// </summary>
public class ColorGame : DefaultGame, InterfaceGames
{
	static ColorGame instance;

	public static ColorGame Instance
	{
		get
		{
			if (instance == null)
				instance = new ColorGame();
			return instance;
		}
	}

	TextMesh Que_Color_Text;

	public void SetupObject(TextMesh question, GameObject anchor, TextMesh colorText)
	{
		Setup(question, anchor);
		Que_Color_Text = colorText;
	}

	public void SetupAnswer(TextMesh[] answers)
	{
		ANSWERS = answers;
	}

	public object BuildOneQuestion()
	{
		string[] words = LocalControl.Instance.ColorWord;
		GameControl.ColorQuestData q = new GameControl.ColorQuestData();
		int iInk = Random.Range(0, words.Length);
		// Drawing from one fewer index and stepping past iInk keeps the word off the ink, with
		// every other word equally likely: with five words and iInk 2, draws 0 to 3 become 0, 1, 3
		// and 4.
		int iWord = Random.Range(0, words.Length - 1);
		if (iWord >= iInk)
			iWord++;
		q.Word = words[iWord];
		q.Color = LocalControl.Instance.ColorIndex[iInk];
		q.CorrectWord = words[iInk];
		q.CorrectAns = Random.Range(0, 4);
		// An offset of 1 to 3, taken mod 4, never lands back on CorrectAns; CorrectAns 3 plus 2
		// gives slot 1.
		q.WrongIndex = (q.CorrectAns + Random.Range(1, 4)) % 4;
		return q;
	}

	public int PlayGame(object oQuestion)
	{
		GameControl.ColorQuestData q = (GameControl.ColorQuestData)oQuestion;
		ShowQuestion();
		Que_Color_Text.text = TextTable.Instance.GetRandomText(q.Word);
		Que_Color_Text.renderer.material.color = q.Color;
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText("STR_Q_COLOR");

		// The two filler slots take words other than the ink's and the written one, each removed
		// once used so none repeats; ColorWord needs at least four entries.
		List<string> others = new List<string>(LocalControl.Instance.ColorWord);
		others.Remove(q.Word);
		others.Remove(q.CorrectWord);
		for (int i = 0; i < 4; i++)
		{
			string word;
			if (i == q.CorrectAns)
				word = q.CorrectWord;
			else if (i == q.WrongIndex)
				word = q.Word;
			else
			{
				word = others[Random.Range(0, others.Count)];
				others.Remove(word);
			}
			((TextMesh)ANSWERS[i]).text = TextTable.Instance.GetRandomText(word);
			ANSWERS[i].renderer.material.color = Color.black;
		}
		ShowAnswer(true);
		return q.CorrectAns;
	}

	public override void ReleaseObject()
	{
		base.ReleaseObject();
		Que_Color_Text = null;
	}
}
