using UnityEngine;

/// <summary>
/// Rock-paper-scissors: the question shows a hand (Mora0 rock, Mora1 scissors, Mora2 paper) and
/// asks for the hand that wins, loses or draws against it. The three answer buttons show the three
/// hands in that order; the fourth button is out of play.
/// </summary>
public class MoraGame : DefaultGame, InterfaceGames
{
	static MoraGame instance;

	public static MoraGame Instance
	{
		get
		{
			if (instance == null)
				instance = new MoraGame();
			return instance;
		}
	}

	static string[] TYPES = new string[] { "STR_Q_MORA_WIN", "STR_Q_MORA_LOSE", "STR_Q_MORA_DRAW" };

	UIStateToggleBtn Que_Mora_Toggle;
	UIButton3D btnUnused;

	public void SetupObject(TextMesh question, GameObject anchor, UIStateToggleBtn toggle)
	{
		Setup(question, anchor);
		Que_Mora_Toggle = toggle;
	}

	public void SetupAnswer(UIStateToggleBtn[] answers, UIButton3D unused)
	{
		ANSWERS = answers;
		btnUnused = unused;
	}

	/// <summary>
	/// Each hand beats the next one: rock beats scissors, scissors beat paper, paper beats rock.
	/// </summary>
	public object BuildOneQuestion()
	{
		GameControl.MoraQuestData q = new GameControl.MoraQuestData();
		int iHand = Random.Range(0, 3);
		int iType = Random.Range(0, 3);
		q.Picture = "Mora" + iHand;
		q.Type = TYPES[iType];
		if (iType == 0)
			q.CorrectAns = (iHand + 2) % 3;
		else if (iType == 1)
			q.CorrectAns = (iHand + 1) % 3;
		else
			q.CorrectAns = iHand;
		return q;
	}

	public int PlayGame(object oQuestion)
	{
		GameControl.MoraQuestData q = (GameControl.MoraQuestData)oQuestion;
		ShowQuestion();
		Que_Mora_Toggle.SetToggleState(q.Picture);
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText(q.Type);
		ShowAnswer(true);
		btnUnused.SetControlState(UIButton3D.CONTROL_STATE.DISABLED);
		return q.CorrectAns;
	}

	public override void ReleaseObject()
	{
		base.ReleaseObject();
		Que_Mora_Toggle = null;
		btnUnused = null;
	}
}
