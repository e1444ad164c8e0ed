/*
 * Starts a round of each mini-game through the Player helpers and checks two things. First, many
 * built questions must each keep their game's rule. Second, a question once shown must put the
 * matching words, colours or cube counts on screen. Build casts BuildOneQuestion's result to the
 * game's question type, and Show calls ClearGame before PlayGame. Every test first calls
 * SaveAllRecords and then StartRound for its game. The tests that answer read the score back from
 * Local.SCORE.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Fresh
{
	/// <summary>
	/// A question of another type throws InvalidCastException here rather than failing an
	/// assertion.
	/// </summary>
	static T Build<T>(InterfaceGames game) { return (T)game.BuildOneQuestion(); }

	/// <summary>
	/// This matches on a prefix, so an anchor name also takes in every line for objects under that
	/// anchor.
	/// </summary>
	static string[] Under(string anchor) { return Player.Screen().Where(l => l.StartsWith(anchor)).ToArray(); }

	/// <summary>
	/// childCount counts only direct children, so each cube must sit straight under the anchor to
	/// be counted.
	/// </summary>
	static int Cubes(string anchor) { return Player.Find(anchor).transform.childCount; }

	/// <summary>Clears the question on screen and shows the given one instead.</summary>
	static int Show(InterfaceGames game, object question)
	{
		game.ClearGame();
		// The returned value is whatever PlayGame gives; the Color test expects it to equal the
		// question's CorrectAns.
		return game.PlayGame(question);
	}

	[Theory]
	[InlineData("Mora")]
	[InlineData("Color")]
	[InlineData("Rainbow")]
	[InlineData("ESP")]
	[InlineData("Memory")]
	[InlineData("Cube3D")]
	[InlineData("Space")]
	public void TrainingRoundRunsToItsResult(string game)
	{
		// Three right answers and then one wrong one must leave a score of 18. After that, within
		// 60 seconds, the scene must become SumTrain and show this game's name and that score.
		SaveAllRecords();
		StartRound(game);
		Assert.Contains("ANCHOR_QUESTION/TEST_QuestionText: ", Screen);
		for (int i = 0; i < 3; i++) Answer(true);
		Answer(false);
		Assert.Equal(18, Local.SCORE);
		Assert.True(Player.WaitFor(() => Host.Scene == "SumTrain", 60));
		Player.Wait(0.5f);
		Assert.Contains("UI_IntroTitle: [" + game + "]", Player.Screen());
		Assert.Contains("UI_Score: 18", Player.Screen());
		NoErrors();
	}

	[Fact]
	public void MoraAsksForTheHandThatWinsLosesOrDraws()
	{
		SaveAllRecords();
		StartRound("Mora");
		// Mora has three hands, so the fourth answer button must show as disabled.
		Assert.Contains("BTN_ANS4: (disabled)", Player.Screen());
		for (int i = 0; i < 100; i++)
		{
			var q = Build<GameControl.MoraQuestData>(MoraGame.Instance);
			// The fifth character of Picture is read as one digit by subtracting '0'.
			int hand = q.Picture[4] - '0', pick = q.CorrectAns;
			// Rock (0) beats scissors (1), scissors beat paper (2), paper beats rock.
			bool wins = (pick + 1) % 3 == hand, loses = (hand + 1) % 3 == pick;
			// For pick 0 and hand 1, wins is true because (0+1)%3 is 1, and loses is false because
			// (1+1)%3 is 2. A question of neither type expects a draw, so pick must equal hand.
			Assert.True(q.Type == "STR_Q_MORA_WIN" ? wins : q.Type == "STR_Q_MORA_LOSE" ? loses : pick == hand, q.Type + " " + q.Picture);
		}
	}

	[Fact]
	public void ColorAsksForTheWordOfTheInk()
	{
		SaveAllRecords();
		StartRound("Color");
		for (int i = 0; i < 100; i++)
		{
			var q = Build<GameControl.ColorQuestData>(ColorGame.Instance);
			// The right word is the ColorWord at the ink's position in ColorIndex. An ink missing
			// from ColorIndex gives IndexOf -1, and the lookup then throws.
			Assert.Equal(Local.ColorWord[Array.IndexOf(Local.ColorIndex, q.Color)], q.CorrectWord);
			Assert.NotEqual(q.Word, q.CorrectWord);
			Assert.NotEqual(q.CorrectAns, q.WrongIndex);
		}
		var shown = Build<GameControl.ColorQuestData>(ColorGame.Instance);
		Assert.Equal(shown.CorrectAns, Show(ColorGame.Instance, shown));
		// Anchors ANCHOR_RainbowAA01 to 04 hold answers 0 to 3, so answers[i] lines up with answer
		// index i.
		TextMesh[] answers = Enumerable.Range(1, 4).Select(i => Player.Find("ANCHOR_RainbowAA0" + i).GetComponentInChildren<TextMesh>()).ToArray();
		// GetRandomText is called again here, so this holds only if it gives the same text for the
		// same key on each call.
		Assert.Equal(TextTable.Instance.GetRandomText(shown.CorrectWord), answers[shown.CorrectAns].text);
		Assert.Equal(TextTable.Instance.GetRandomText(shown.Word), answers[shown.WrongIndex].text);
		// Besides the right and wrong words, the other two labels must differ from them and from
		// each other.
		Assert.Equal(4, answers.Select(a => a.text).Distinct().Count());
		TextMesh word = Player.Find("ANCHOR_QUE_COLOR").GetComponentInChildren<TextMesh>();
		Assert.Equal(TextTable.Instance.GetRandomText(shown.Word), word.text);
		// Color does not override Equals here, so the struct is compared field by field and the
		// ink must be exactly the question's colour.
		Assert.Equal(shown.Color, word.renderer.material.color);
	}

	[Fact]
	public void RainbowAsksForTheColourOnMostOrFewestSquares()
	{
		SaveAllRecords();
		StartRound("Rainbow");
		for (int i = 0; i < 100; i++)
		{
			var q = Build<GameControl.RainbowQuestData>(RainbowGame.Instance);
			// counts[j] is the number of cells painted in answer colour j. The sum must equal
			// length times height, so every cell uses one of the four answer colours and each of
			// them appears at least once.
			int[] counts = q.Ans.Select(a => q.mapcolor.Count(m => m == a)).ToArray();
			Assert.Equal(q.length * q.height, counts.Sum());
			Assert.All(counts, c => Assert.True(c > 0));
			for (int j = 0; j < 4; j++)
				if (j != q.CorrectAns) Assert.True(q.type == 0 ? counts[j] < counts[q.CorrectAns] : counts[j] > counts[q.CorrectAns]);
		}
		var shown = Build<GameControl.RainbowQuestData>(RainbowGame.Instance);
		Show(RainbowGame.Instance, shown);
		Assert.Equal(shown.length * shown.height, Cubes("ANCHOR_QUE_RAINBOW"));
		Color asked = Local.ColorIndex[shown.Ans[shown.CorrectAns]];
		// Only cubes whose material colour equals the asked colour exactly are counted, so drawn
		// cells must carry the ColorIndex entry unchanged.
		Assert.Equal(shown.mapcolor.Count(m => m == shown.Ans[shown.CorrectAns]),
			Player.Find("ANCHOR_QUE_RAINBOW").transform.Cast<Transform>().Count(t => t.gameObject.renderer.material.color.Equals(asked)));
	}

	[Fact]
	public void ESPAsksForTheMarkedCardAndIgnoresAnswersWhileTheCardsShow()
	{
		SaveAllRecords();
		StartRound("ESP");
		for (int i = 0; i < 100; i++)
		{
			var q = Build<GameControl.ESPQuestData>(ESPGame.Instance);
			// The hidden card's symbol must sit at CorrectAns among four different answer symbols,
			// and no symbol may repeat among the cards.
			Assert.Equal(q.ESPIndex[q.HideIndex], q.AnsESP[q.CorrectAns]);
			Assert.Equal(4, q.AnsESP.Distinct().Count());
			Assert.Equal(q.ESPIndex.Length, q.ESPIndex.Distinct().Count());
		}
		Assert.True(Player.Stopped);
		Assert.Equal(4, Under("ANCHOR_QUE_ESP").Count(l => l.Contains("[ESP")));
		// This click comes while the cards still show, so the score must stay at 10. A right
		// answer once the question is up must raise it to 14.5.
		Player.Click("BTN_ANS" + (Player.RightIndex + 1));
		Assert.Equal(10, Local.SCORE);
		Assert.True(Player.WaitForQuestion());
		// Once the question is up, three cards must show their backs and one must show the asked
		// mark.
		Assert.Equal(3, Under("ANCHOR_QUE_ESP").Count(l => l.EndsWith("[Back]")));
		Assert.Single(Under("ANCHOR_QUE_ESP"), l => l.EndsWith("[Ask]"));
		Answer(true);
		Assert.Equal(14.5f, Local.SCORE);
	}

	[Fact]
	public void MemoryAsksAboutTheNumbersAfterHidingThem()
	{
		SaveAllRecords();
		StartRound("Memory");
		for (int i = 0; i < 100; i++)
		{
			var q = Build<GameControl.MemoryQuestData>(MemoryGame.Instance);
			// Type 0 asks for the largest number, 1 for the smallest and 2 for the sum. For
			// numbers {3, 7, 5} the right answers are 7, 3 and 15.
			int[] right = { q.number.Max(), q.number.Min(), q.number.Sum() };
			Assert.Equal(right[q.type], q.Ans[q.CorrectAns]);
			Assert.Equal(4, q.Ans.Distinct().Count());
		}
		Assert.True(Player.Stopped);
		Assert.Equal(4, Under("ANCHOR_QUE_MEMORY/MemoryNumber").Length);
		// While the numbers show there must be no answer buttons on screen; once the question
		// comes, the numbers go and the buttons appear.
		Assert.DoesNotContain("BTN_ANS1/", Screen);
		Player.Click("BTN_ANS" + (Player.RightIndex + 1));
		Assert.Equal(10, Local.SCORE);
		Assert.True(Player.WaitForQuestion());
		Assert.Empty(Under("ANCHOR_QUE_MEMORY"));
		Assert.Contains("BTN_ANS1/", Screen);
		Answer(true);
		Assert.Equal(14.5f, Local.SCORE);
	}

	[Fact]
	public void Cube3DAsksForTheNumberOfCubesInThePile()
	{
		SaveAllRecords();
		StartRound("Cube3D");
		var piles = Cube3DGame.ReadCubeData((TextAsset)Resources.Load("CUBE_DATA"));
		Assert.Equal(8, piles.Count);
		// Show holds one column height for each cell of a length by weight base, each no taller
		// than height. Its sum is the cube count: Show {1, 2, 0, 3} makes 6 cubes.
		Assert.All(piles, p => Assert.True(p.Show.Length == p.length * p.weight && p.Show.Max() <= p.height));
		for (int i = 0; i < 100; i++)
		{
			var q = Build<GameControl.Cube3DQuestData>(Cube3DGame.Instance);
			Assert.Equal(q.Show.Sum(), q.Ans[q.CorrectAns]);
			Assert.Equal(4, q.Ans.Distinct().Count());
		}
		var shown = Build<GameControl.Cube3DQuestData>(Cube3DGame.Instance);
		Show(Cube3DGame.Instance, shown);
		// One child object must be drawn per cube, so the count of children must equal the sum of
		// the column heights.
		Assert.Equal(shown.Show.Sum(), Cubes("ANCHOR_QUE_CUBE3D"));
	}

	[Fact]
	public void SpaceAsksForTheViewOfTheSameShape()
	{
		SaveAllRecords();
		StartRound("Space");
		var piles = Cube3DGame.ReadCubeData((TextAsset)Resources.Load("CUBE_DATA"));
		string[] views = ((TextAsset)Resources.Load("SPACE_DATA")).text.Split('\n');
		for (int i = 0; i < 50; i++)
		{
			var q = Build<GameControl.SpaceQuestData>(SpaceGame.Instance);
			// The two piles must have different cube totals, so counting cubes under an anchor
			// tells which pile it shows.
			int same = piles[q.iIndex].Show.Sum(), other = piles[q.iNextIndex].Show.Sum();
			Assert.NotEqual(same, other);
			// Each rotation, written as "x y z" with default float formatting, must match a whole
			// line of SPACE_DATA.
			Assert.All(q.vRotation, r => Assert.Contains(r.x + " " + r.y + " " + r.z, views));
			Show(SpaceGame.Instance, q);
			for (int v = 0; v < 5; v++)
				Assert.Equal(v == 0 || v == q.CorrectAns + 1 ? same : other, Cubes("ANCHOR_QUE_SPACE" + v));
		}
	}
}
