/*
 * Runs the ESP question. SetupObject puts one card prefab under each anchor, and BuildOneQuestion
 * deals each card a different face and picks the card to hide. PlayGame shows the faces face up
 * for the stop phase and returns the answer index. HideQuestion then turns the cards over and
 * fills the four answer buttons. Question holds the current round for all of these calls, and an
 * empty Question, whose ESPIndex is null, means no round has been dealt.
 */
using UnityEngine;

/// <summary>
/// ESP cards (faces ESP0 to ESP4) lie face up on the anchors for the stop phase; then they turn
/// over, the card at HideIndex is marked, and the player picks its face among AnsESP.
/// </summary>
public class ESPGame : DefaultGame, InterfaceGames
{
	static ESPGame instance;

	public static ESPGame Instance
	{
		get
		{
			if (instance == null)
				instance = new ESPGame();
			return instance;
		}
	}

	public const int FACE_COUNT = 5;

	UIStateToggleBtn[] Cards;
	System.Action<bool> QuestionStop;
	GameControl.ESPQuestData Question;

	public void SetupObject(TextMesh question, GameObject[] anchors, System.Action<bool> stop)
	{
		Setup(question, anchors);
		QuestionStop = stop;
		Question = new GameControl.ESPQuestData();
		Cards = new UIStateToggleBtn[anchors.Length];
		for (int i = 0; i < anchors.Length; i++)
		{
			Transform tr = anchors[i].transform;
			GameObject go = Object.Instantiate(Resources.Load("Prefabs/Test/TEST_ESP"), tr.position, tr.rotation) as GameObject;
			go.transform.parent = tr;
			Cards[i] = go.GetComponent<UIStateToggleBtn>();
		}
		HideQuestion();
	}

	public void SetupAnswer(UIStateToggleBtn[] answers)
	{
		ANSWERS = answers;
	}

	public object BuildOneQuestion()
	{
		GameControl.ESPQuestData q = new GameControl.ESPQuestData();
		int[] faces = new int[FACE_COUNT];
		for (int i = 0; i < FACE_COUNT; i++)
			faces[i] = i;
		q.ESPIndex = new string[Cards.Length];
		for (int i = 0; i < Cards.Length; i++)
		{
			// This is a partial Fisher–Yates shuffle: slot i takes a random face from the ones
			// still unused, so no two cards share a face. With 3 cards, for example, the cards get
			// the first 3 faces of a shuffle of 0 to 4.
			int j = Random.Range(i, FACE_COUNT);
			int t = faces[i];
			faces[i] = faces[j];
			faces[j] = t;
			q.ESPIndex[i] = "ESP" + faces[i];
		}
		q.HideIndex = Random.Range(0, Cards.Length);
		// faces still maps each card index to its face number, so faces[HideIndex] is the face of
		// the marked card.
		int[] ans = BuildChoices(faces[q.HideIndex], delegate { return Random.Range(0, FACE_COUNT); }, out q.CorrectAns);
		q.AnsESP = new string[4];
		for (int i = 0; i < 4; i++)
			q.AnsESP[i] = "ESP" + ans[i];
		return q;
	}

	public int PlayGame(object oQuestion)
	{
		Question = (GameControl.ESPQuestData)oQuestion;
		ShowQuestion();
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText("STR_Q_ESP_LOOK");
		ShowAnswer(false);
		// The stop phase starts here while the answer buttons stay hidden.
		QuestionStop(true);
		return Question.CorrectAns;
	}

	/// <summary>
	/// Turns the cards over and asks for the marked one.
	/// </summary>
	public override void HideQuestion()
	{
		// ESPIndex is null only for the empty data set by SetupObject and ClearGame, before any
		// round has been dealt.
		if (Question.ESPIndex == null)
		{
			base.HideQuestion();
			return;
		}
		for (int i = 0; i < Cards.Length; i++)
			Cards[i].SetToggleState((i == Question.HideIndex) ? "Ask" : "Back");
		Que_Qustion_Text.text = TextTable.Instance.GetRandomText("STR_Q_ESP");
		for (int i = 0; i < 4; i++)
			((UIStateToggleBtn)ANSWERS[i]).SetToggleState(Question.AnsESP[i]);
		ShowAnswer(true);
	}

	/// <summary>
	/// Shows every card face up.
	/// </summary>
	public override void ShowQuestion()
	{
		base.ShowQuestion();
		for (int i = 0; i < Cards.Length; i++)
			Cards[i].SetToggleState(Question.ESPIndex[i]);
	}

	public override void ClearGame()
	{
		// Because of this reset, later HideQuestion calls take the base path.
		Question = new GameControl.ESPQuestData();
		base.ClearGame();
	}

	public override void ReleaseObject()
	{
		base.ReleaseObject();
		Cards = null;
		QuestionStop = null;
	}
}
