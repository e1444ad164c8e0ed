/// <summary>
/// What GameControl asks of each game. PlayGame shows a question built by BuildOneQuestion and
/// returns the index of the right answer.
/// </summary>
public interface InterfaceGames
{
	object BuildOneQuestion();
	int PlayGame(object oQuestion);
	void ClearGame();
	void HideQuestion();
	void ShowQuestion();
	void ShowAnswer(bool bShow);
	float RightScore();
	float WrongScore();
	void AnswerCorrect(bool bRight);
}
