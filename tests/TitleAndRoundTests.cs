/*
 * Follows the program from boot to the title, checks how training records drive the chain of game
 * locks, and plays Arith rounds through questions, scoring, the result screen and the pause menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleAndRoundTests : Fresh
{
	[Fact]
	public void BootGoesThroughIntroAndLPSToTheTitle()
	{
		// Boot plays the movie and runs the loader; the LPS object is gone while the loading and
		// waiting panels stay.
		Player.Boot();
		Assert.True(Player.WaitFor(() => Local.IsLpsLoadingFinished));
		Assert.Equal("Title", Host.Scene);
		Assert.Contains("I2WSDK TrackOpen", Host.Log);
		Assert.Contains("PlayMovie 480x800xSound.3gp", Host.Log);
		Assert.True(Local.IsPhone && Local.IsLoadingFinished);
		Assert.DoesNotContain(Host.Objects, g => g.name == "LPS");
		Assert.True(Local.Loading != null && Local.WaitingPanel != null);
		Assert.True(Player.WaitFor(() => !Local.FadePanel.activeSelf, 2));
		Assert.Contains("MainMenu/TitleText: BRAIN TRAINING", Player.Screen());
		NoErrors();
	}

	[Fact]
	public void LockProgressionFollowsTheTrainingRecords()
	{
		ToMenu();
		CMBSettingObject cmb = Local.cmbSetting;
		// Fresh data leaves the one-step lock on with no extra time.
		Assert.True(cmb.IS_ONE_STEP_LOCK);
		Assert.Equal(0, cmb.ADD_TIME + cmb.ADD_TRAN_TIME);
		Assert.False(cmb.GetLockState(GameType.Arith));
		Assert.True(cmb.GetLockState(GameType.Mora));
		Assert.Equal(GameType.Mora, cmb.GetNextType(GameType.Arith));
		// Survival ends the chain, so it has no next game.
		Assert.Equal(GameType.None, cmb.GetNextType(GameType.Survival));
		// With lock record N for Arith, a record of N - 1 keeps Mora locked and exactly N opens
		// it; the game after Mora stays locked.
		Local.SaveRecord(GameType.Arith, cmb.GetLockRecord(GameType.Arith) - 1);
		Assert.True(cmb.GetLockState(GameType.Mora));
		Local.SaveRecord(GameType.Arith, cmb.GetLockRecord(GameType.Arith));
		Assert.False(cmb.GetLockState(GameType.Mora));
		Assert.True(cmb.GetLockState(cmb.GetNextType(GameType.Mora)));
	}

	[Fact]
	public void MenuButtonsShowLocksRefreshAndOpenTheGame()
	{
		ToMenu();
		Assert.Contains("Game_Mora/BTN_MenuFire: [Disable]", Player.Screen());
		Player.Click("BTN_Mora");
		// A locked game's button leaves the menu on Title.
		Player.Wait(1);
		Assert.Equal("Title", Host.Scene);

		Local.SaveRecord(GameType.Arith, 100);
		// After a record of 100 and UnlockOneStep, Mora shows Normal; clicking it sets the game
		// type and shows the loading panel with text before the Game scene.
		Local.UnlockOneStep();
		Assert.Contains("Game_Mora/BTN_MenuFire: [Normal]", Player.Screen());
		Player.Click("BTN_Mora");
		Assert.Equal(GameType.Mora, Local.GetGameType);
		Assert.True(Local.Loading.activeSelf);
		Assert.Contains(Player.Screen(), l => l.StartsWith("UI_Loading/LoadingText: "));
		Assert.True(Player.WaitFor(() => Player.Playing));
		Assert.Equal("Game", Host.Scene);
		NoErrors();
	}

	[Fact]
	public void ArithQuestionsFollowTheirRule()
	{
		StartRound("Arith");
		ArithGame game = ArithGame.Instance;
		// For 300 generated questions: C is A plus or minus B, the correct index holds C, the four
		// answers differ and C lies from 1 to AddLevelOne.
		for (int i = 0; i < 300; i++)
		{
			var q = (GameControl.ArithQuestData)game.BuildOneQuestion();
			int[] ans = { q.Ans1, q.Ans2, q.Ans3, q.Ans4 };
			Assert.Equal(q.Op == "+" ? q.A + q.B : q.A - q.B, q.C);
			Assert.Equal(q.C, ans[q.CorrectAns]);
			Assert.Equal(4, ans.Distinct().Count());
			Assert.InRange(q.C, 1, game.AddLevelOne);
		}
		var shown = (GameControl.ArithQuestData)game.BuildOneQuestion();
		// ClearGame then PlayGame draws the question and returns its correct index.
		game.ClearGame();
		Assert.Equal(shown.CorrectAns, game.PlayGame(shown));
		Assert.Contains("ANCHOR_QUE_ARITH/TEST_ArithmaticText: " + shown.strQuest, Player.Screen());
		Assert.Contains("BTN_ANS4/TEST_ArithmaticText: " + shown.Ans4, Player.Screen());
	}

	[Fact]
	public void ArithRoundScoresAnswersAndEndsInTheResult()
	{
		StartRound("Arith");
		// The score starts at 10; a right answer adds 4.5 to make 14.5, and a wrong one then
		// leaves 9.
		Assert.Equal(10, Local.SCORE);
		Assert.Contains("TimeText: 30", Player.Screen());
		Answer(true);
		Assert.Equal(14.5f, Local.SCORE);
		Answer(false);
		Assert.Equal(9, Local.SCORE);
		Player.Wait(10);
		// Ten seconds off a 30-second clock must read 20 or 21.
		Assert.InRange(int.Parse(Player.Find("TimeText").GetComponent<SpriteText>().Text), 20, 21);
		Assert.True(Player.WaitFor(() => !Player.Playing));
		Assert.Contains("TIME UP", Screen);
		Assert.True(Player.WaitFor(() => Host.Scene == "SumTrain", 10));
		NoErrors();
	}

	[Fact]
	public void ResultRoundsHalvesUpKeepsTheRecordAndLeads()
	{
		StartRound("Arith");
		Answer(true);
		Assert.True(Player.WaitFor(() => Host.Scene == "SumTrain", 60));
		Player.Wait(0.5f);
		// One right answer scores 14.5, shown as 15 and saved as the record.
		Assert.Contains("UI_Score: 15", Player.Screen());
		Assert.Contains("UI_Judgment: A slow start. Try again!", Player.Screen());
		Assert.Contains("ANCHOR_NEW_RECORD/NewRecordText: NEW RECORD!", Player.Screen());
		Assert.Equal(15, Local.GetRecord(GameType.Arith));
		Assert.StartsWith("TXTR_SumEggBad50", Player.Find("UI_EGG_FACE").renderer.material.mainTexture.name);

		// A retry with no answers scores 10, below 15, so the record stays.
		Player.Click("BTN_Retry");
		Assert.True(Player.WaitFor(() => Player.Playing));
		Assert.True(Player.WaitFor(() => Host.Scene == "SumTrain", 60));
		Player.Wait(0.5f);
		Assert.Contains("UI_Score: 10", Player.Screen());
		Assert.DoesNotContain("NEW RECORD!", Screen);
		Assert.Equal(15, Local.GetRecord(GameType.Arith));

		// Escape from the result returns to Title on the select menu, not the main menu.
		Player.Press(KeyCode.Escape);
		Assert.True(Player.WaitFor(() => Host.Scene == "Title", 5));
		Player.Wait(0.5f);
		Assert.NotNull(Player.Find("SelectMenu"));
		Assert.Null(Player.Find("MainMenu"));
		NoErrors();
	}

	[Fact]
	public void PauseResumesRestartsAndLeavesForTheMenu()
	{
		StartRound("Arith");
		Player.Press(KeyCode.Escape);
		// Pause hides the answers, and the clock still reads 30 after 3 seconds.
		Assert.NotNull(Player.Find("UI_Pause(Clone)"));
		Assert.DoesNotContain("BTN_ANS1/", Screen);
		Player.Wait(3);
		Assert.Contains("TimeText: 30", Player.Screen());
		Player.Click("BTN_Resume");
		Assert.Null(Player.Find("UI_Pause(Clone)"));
		Assert.Contains("BTN_ANS1/", Screen);

		Answer(true);
		Player.Click("BTN_Pause");
		// Restart stops play and shows loading; the new round scores 10 again.
		Player.Click("BTN_Restart");
		Assert.False(Player.Playing);
		Assert.True(Local.Loading.activeSelf);
		Assert.True(Player.WaitFor(() => Player.Playing));
		Assert.Equal(10, Local.SCORE);

		Player.Click("BTN_Pause");
		Player.Click("BTN_Menu");
		Assert.True(Player.WaitFor(() => Host.Scene == "Title", 5));
		Assert.NotNull(Player.Find("SelectMenu"));
		NoErrors();
	}
}
