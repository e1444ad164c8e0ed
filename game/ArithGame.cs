/*
 * Builds arithmetic questions for GameControl and puts them on screen. BuildOneQuestion returns an
 * ArithQuestData with four choices, and PlayGame writes it to the question and answer texts and
 * returns the index of the right answer. SetupObject and SetupAnswer must come before PlayGame.
 * InitGame sets the level limits and clears the count of right answers, and AnswerCorrect raises
 * that count, which chooses the level.
 */
using UnityEngine;

/// <summary>
/// A op B = ? with four answers. Additions grow through the four addition levels, one for each
/// five right answers in the round, subtractions through the two subtraction levels; survival
/// asks additions in its own two levels.
/// </summary>
public class ArithGame : DefaultGame, InterfaceGames
{
	static ArithGame instance;

	public static ArithGame Instance
	{
		get
		{
			if (instance == null)
				instance = new ArithGame();
			return instance;
		}
	}

	SpriteText Que_Ari_Text;
	int iRightCount;

	public void SetupObject(TextMesh question, GameObject anchor, SpriteText ariText)
	{
		Setup(question, anchor);
		Que_Ari_Text = ariText;
	}

	public void SetupAnswer(SpriteText[] answers)
	{
		ANSWERS = answers;
	}

	public override void InitGame()
	{
		GF_SetLevelNumber(10, 20, 10, 30, 50, 100, 20, 50);
		iRightCount = 0;
	}

	public object BuildOneQuestion()
	{
		GameControl.ArithQuestData q = new GameControl.ArithQuestData();
		// The level is the number of right answers divided by 5, capped at 3: 12 right answers
		// give level 2, and 20 or more give level 3.
		int iLevel = Mathf.Min(iRightCount / 5, 3);
		bool bSurvival = LocalControl.Instance.GetGameType == GameType.Survival;

		// Survival always asks an addition, while training picks addition or subtraction with even
		// odds.
		if (bSurvival || Random.Range(0, 2) == 0)
		{
			int[] addMax = new int[] { AddLevelOne, AddLevelTwo, AddLevelOne_Again, AddLevelTwo_Again };
			int iMax = bSurvival ? ((iLevel < 2) ? AddLevelOne_Sur : AddLevelTwo_Sur) : addMax[iLevel];
			// Random.Range on ints leaves out its upper bound, so A runs from 1 to iMax-1 and B
			// from 1 to iMax-A; with iMax 10 and A 7, B is 1 to 3 and the sum is at most 10.
			q.A = Random.Range(1, iMax);
			q.B = Random.Range(1, iMax - q.A + 1);
			q.Op = "+";
			q.C = q.A + q.B;
		}
		else
		{
			int iMax = (iLevel < 2) ? SubLevelOne : SubLevelTwo;
			// A runs from 2 to iMax and B from 1 to A-1, so the difference is at least 1.
			q.A = Random.Range(2, iMax + 1);
			q.B = Random.Range(1, q.A);
			q.Op = "-";
			q.C = q.A - q.B;
		}
		q.strQuest = q.A + " " + q.Op + " " + q.B + " = ?";

		int c = q.C;
		// Wrong choices are drawn within 5 of the answer and made non-negative with Abs: for c 3,
		// a draw of -5 gives 2.
		int[] ans = BuildChoices(c, delegate { return Mathf.Abs(c + Random.Range(-5, 6)); }, out q.CorrectAns);
		q.Ans1 = ans[0];
		q.Ans2 = ans[1];
		q.Ans3 = ans[2];
		q.Ans4 = ans[3];
		return q;
	}

	public int PlayGame(object oQuestion)
	{
		GameControl.ArithQuestData q = (GameControl.ArithQuestData)oQuestion;
		ShowQuestion();
		Que_Ari_Text.Text = q.strQuest;
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText("STR_Q_ARITH");
		int[] ans = new int[] { q.Ans1, q.Ans2, q.Ans3, q.Ans4 };
		for (int i = 0; i < 4; i++)
			((SpriteText)ANSWERS[i]).Text = ans[i].ToString();
		ShowAnswer(true);
		return q.CorrectAns;
	}

	public override void AnswerCorrect(bool bRight)
	{
		if (bRight)
			iRightCount++;
	}

	public override void ReleaseObject()
	{
		base.ReleaseObject();
		Que_Ari_Text = null;
	}
}
