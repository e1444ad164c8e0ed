/*
 * Drives survival rounds, help items and purchase offers through the scripted player, each test
 * starting from the cleared prefs and unpaid billing the base class sets up. Tests click named
 * buttons, wait on conditions, then read screen text, saved records and private fields of the
 * running GameControl. Unpaid tests check that offer dialogs close with nothing changed, while
 * paid tests check that time, unlocks and items take effect. Survival tests call SaveAllRecords
 * before StartRound so that mode is open.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SurvivalAndOfferTests : Fresh
{
	/// <summary>
	/// Looks up the GameControl afresh on every read rather than keeping one, so it follows
	/// whichever round is running.
	/// </summary>
	static GameControl Round { get { return Player.Get<GameControl>(); } }

	/// <summary>
	/// Reads a private instance field by reflection; if no field has that name, GetField returns
	/// null and GetValue throws NullReferenceException.
	/// </summary>
	static object Field(string name) { return typeof(GameControl).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Round); }

	/// <summary>
	/// Screen lines for buttons that can't be pressed end in "(disabled)".
	/// </summary>
	static string[] Disabled { get { return Player.Screen().Where(l => l.EndsWith("(disabled)")).ToArray(); } }

	[Fact]
	public void SurvivalMixesTheTrainingsAndAWrongAnswerEndsItInTheResult()
	{
		SaveAllRecords();
		StartRound("Survival");
		// Eight distinct question type names mean the pool mixes all eight trainings whose records
		// were just saved.
		object[] pool = (object[])Field("QuestionList");
		Assert.Equal(8, pool.Select(q => q.GetType().Name).Distinct().Count());
		Player.Wait(0.1f);
		// A survival question starts with a five-second clock, against the 30 seconds of an Arith
		// round.
		Assert.Contains("TimeText: 5", Player.Screen());
		Assert.NotNull(Player.Find("BTN_EasyItem"));
		for (int i = 0; i < 12; i++) Answer(true);
		Assert.Equal(12, Local.GetQuestCounts());
		// After twelve right answers in a row the combo sound is Combo3, and the face colour sits
		// 0.2 of the way from the first face colour to the second.
		Assert.Equal("Combo3", Local.SoundObject.audio.lastOneShot.name);
		Assert.Equal(Color.Lerp(Round.FaceColor[0], Round.FaceColor[1], 0.2f), Round.EGG_FACE_MASK.renderer.material.color);
		// One wrong answer ends survival and leads to the SumSurvival result scene.
		Answer(false);
		Assert.True(Player.WaitFor(() => Host.Scene == "SumSurvival", 10));
		Player.Wait(1.5f);
		Assert.Contains("UI_Count: 12", Player.Screen());
		Assert.Contains("UI_Judgment: A short run.", Player.Screen());
		Assert.Contains("ANCHOR_NEW_RECORD/NewRecordText: NEW RECORD!", Player.Screen());
		int count, speed;
		// A 12-answer run gives count level 1, and the radar map shows both levels out of 10.
		Local.GetSurvivalLevel(out count, out speed);
		Assert.Equal(1, count);
		Assert.Contains("RADAR_MAP: count 1/10, speed " + speed + "/10", Player.Screen());
		Assert.Equal(12, Local.GetRecord(GameType.Survival));
		// The shown egg sits under ANCHOR_EGG and its copy under FB_ANCHOR_EGG; only the shown egg
		// has its SoundEvent on.
		Transform egg = Player.Find("ANCHOR_EGG").transform.GetChild(0), copy = Host.Objects.First(g => g.name == "FB_ANCHOR_EGG").transform.GetChild(0);
		Assert.StartsWith("Egg_SumSurvivalBad2", egg.gameObject.name);
		Assert.StartsWith("TXTR_SumEggBad20", egg.FindChild("MOD_Egg 1").gameObject.renderer.material.mainTexture.name);
		Assert.NotNull(egg.gameObject.animation.playing);
		Assert.True(egg.gameObject.GetComponent<SoundEvent>().On);
		Assert.False(copy.gameObject.GetComponent<SoundEvent>().On);
		Assert.Equal("EggVoice", Local.SoundObject.audio.lastOneShot.name);

		Player.Wait(0.5f);
		// Retry resets the count to zero; the new run of 0 is below the saved 12, so no new record
		// shows.
		Player.Click("BTN_Retry");
		Assert.True(Player.WaitFor(() => Player.Playing));
		Assert.Equal(0, Local.GetQuestCounts());
		Answer(false);
		Assert.True(Player.WaitFor(() => Host.Scene == "SumSurvival", 10));
		Player.Wait(2);
		Assert.DoesNotContain("NEW RECORD!", Screen);
		// Escape on the result goes back to the Title scene.
		Player.Press(KeyCode.Escape);
		Assert.True(Player.WaitFor(() => Host.Scene == "Title", 5));
		NoErrors();
	}

	[Fact]
	public void TheShareResultMessageShowsAndGoesWithNoWaitingPanel()
	{
		// Boots straight into the result scene and gives its controller a bare anchor and a prefab
		// with only a UIButton, so FBWaitingUnlock can show its message; the clone must be there
		// after 0.1 seconds and gone after 2.
		Player.Boot("SumSurvival");
		Player.Wait(0.5f);
		SumSurvivalControl result = Player.Get<SumSurvivalControl>();
		result.ANCHOR_SumFBMessage = new GameObject("ANCHOR_SumFBMessage");
		result.SumFBMessage_Prefab = new GameObject("SumFBMessage");
		result.SumFBMessage_Prefab.AddComponent<UIButton>();
		result.FBWaitingUnlock();
		Player.Wait(0.1f);
		Assert.NotNull(Player.Find("SumFBMessage(Clone)"));
		Player.Wait(2);
		Assert.Null(Player.Find("SumFBMessage(Clone)"));
		NoErrors();
	}

	[Fact]
	public void SurvivalEndsWhenTheQuestionClockRunsOut()
	{
		SaveAllRecords();
		StartRound("Survival");
		Answer(true);
		// After one right answer the next clock runs out: either the round ends or an offer dialog
		// appears.
		Assert.True(Player.WaitFor(() => !Player.Playing || Player.Find("Dialog") != null, 10));
		// If the round ended with no dialog, no extra time may have been added.
		Assert.True(Player.Playing || Local.cmbSetting.ADD_TIME == 0);
		Player.Decline();
		Assert.True(Player.WaitFor(() => Host.Scene == "SumSurvival", 10));
		Assert.Equal(1, Local.GetQuestCounts());
	}

	[Fact]
	public void ItemsHideWrongAnswersAndAreSpentOnceAQuestion()
	{
		// Arith rounds have no item buttons.
		StartRound("Arith");
		Assert.Null(Player.Find("BTN_EasyItem"));

		SaveAllRecords();
		StartRound("Survival");
		Player.Wait(0.6f);
		Player.Click("BTN_EasyItem");
		// The second click on the same question does nothing: one wrong answer is disabled, one
		// mark shows and the stock reads 2.
		Player.Click("BTN_EasyItem");
		Assert.Single(Disabled);
		Assert.DoesNotContain("BTN_ANS" + (Player.RightIndex + 1) + ": (disabled)", Disabled);
		Assert.True(Round.MarkList.Count(m => m.activeSelf) == 1);
		Assert.Equal(2, Local.LoadIntData("EasyItem"));
		Answer(true);
		Assert.True(Player.WaitForQuestion());
		Assert.True(Round.MarkList.All(m => !m.activeSelf));
		// The one-step item disables three answer buttons.
		Player.Click("BTN_OneStepItem");
		Assert.Equal(3, Player.Screen().Count(l => l.StartsWith("BTN_ANS") && l.EndsWith("(disabled)")));
		Assert.Equal(2, Local.LoadIntData("OneStepItem"));

		// With the EasyItem stock at zero, clicking it disables no answer button apart from
		// BTN_ANS4, which the check leaves out.
		Local.StoreIntData("EasyItem", 0);
		Answer(true);
		Assert.True(Player.WaitForQuestion());
		Player.Click("BTN_EasyItem");
		Assert.DoesNotContain(Player.Screen(), l => l.StartsWith("BTN_ANS") && l.EndsWith("(disabled)") && !l.StartsWith("BTN_ANS4") );
	}

	[Fact]
	public void UnpaidOffersChangeNothingAndTheRoundResumes()
	{
		ToMenu();
		Player.Click("BTN_Mora");
		Assert.Contains("Dialog/DialogText: This game is locked. Unlock the next game now?", Player.Screen());
		// Unpaid buying closes the dialog but Mora stays locked.
		Player.Click("BTN_DialogBuy");
		Assert.Null(Player.Find("Dialog"));
		Assert.True(Local.IsLocked(GameType.Mora));

		Player.Click("BTN_Arith");
		Assert.True(Player.WaitFor(() => Player.Playing));
		for (int i = 0; i < 10; i++) Answer(true);
		Assert.True(Player.WaitFor(() => Player.Find("Dialog") != null, 40));
		Assert.Contains("Dialog/DialogText: Only 5 points to the next game! Buy 10 more seconds?", Player.Screen());
		// The round is paused while the offer is open.
		Assert.True((bool)Field("IsPause"));
		Player.Click("BTN_DialogBuy");
		Assert.True(Player.WaitFor(() => !(bool)Field("IsPause"), 2));
		Assert.Null(Player.Find("UI_Pause(Clone)"));
		// Unpaid buying resumes the round with no time added: PlayTime stays 30.
		Assert.Equal(30, Round.PlayTime);
		Assert.Equal(0, Local.cmbSetting.ADD_TRAN_TIME);
		Assert.True(Player.WaitFor(() => Host.Scene == "SumTrain", 20));

		Player.Wait(0.5f);
		// Decline clears the result's own dialog; an unpaid buy from the share button leaves the
		// lock on.
		Player.Decline();
		Player.Click("BTN_SumFB");
		Player.Click("BTN_DialogBuy");
		Assert.True(Local.IsIAPLock);
		NoErrors();
	}

	[Fact]
	public void TheFullVersionMessageComesFromTheThirdTrainingAndHides()
	{
		ToMenu();
		CMBSettingObject cmb = Local.cmbSetting;
		// Only the third call shows the full-version dialog.
		Local.ShowIapMessage();
		Local.ShowIapMessage();
		Assert.Null(Player.Find("Dialog"));
		Local.ShowIapMessage();
		Assert.Contains("Dialog/DialogText: Get the full version: every game and survival!", Player.Screen());
		cmb.HideIAPMessage();
		Assert.Null(Player.Find("Dialog"));
		cmb.ShowIAPInTrainMessageDialog();
		// HidePayCityDialog leaves the in-train dialog open; Cancel closes it with the lock kept.
		cmb.HidePayCityDialog();
		Assert.NotNull(Player.Find("Dialog"));
		Player.Click("BTN_DialogCancel");
		Assert.Null(Player.Find("Dialog"));
		Assert.True(Local.IsIAPLock);
	}

	[Fact]
	public void PaidOffersTakeEffect()
	{
		BillingService.AnswerPaidForTest(true);
		StartRound("Arith");
		for (int i = 0; i < 10; i++) Answer(true);
		Assert.True(Player.WaitFor(() => Player.Find("Dialog") != null, 40));
		Player.Click("BTN_DialogBuy");
		Assert.True(Player.WaitFor(() => !(bool)Field("IsPause"), 2));
		// A paid buy adds 10 seconds, so PlayTime is 30 + 10 = 40.
		Assert.Equal(40, Round.PlayTime);
		Assert.Equal(10, Local.cmbSetting.ADD_TRAN_TIME);
		Assert.Equal(1, Local.cmbSetting.ADD_TIME);

		// Forcing IS_PAY_CITY_SHOW makes Escape open the shop dialog, and a paid buy there clears
		// the lock and opens Survival.
		Local.cmbSetting.IS_PAY_CITY_SHOW = true;
		Player.Press(KeyCode.Escape);
		Assert.Contains("Dialog/DialogText: Visit the shop: get the full version!", Player.Screen());
		Player.Click("BTN_DialogBuy");
		Assert.False(Local.IsIAPLock);
		Assert.False(Local.IsLocked(GameType.Survival));

		// Wiping prefs keeps billing paid; buying at Mora unlocks Mora alone, so Color stays
		// locked.
		PlayerPrefs.DeleteAll();
		ToMenu();
		Player.Click("BTN_Mora");
		Player.Click("BTN_DialogBuy");
		Assert.False(Local.IsLocked(GameType.Mora));
		Assert.Contains("Game_Mora/BTN_MenuFire: [Normal]", Player.Screen());
		Assert.True(Local.IsLocked(GameType.Color));
		NoErrors();
	}

	[Fact]
	public void APaidOneStepItemAnswersTheSurvivalQuestionWhenItsClockRunsOut()
	{
		SaveAllRecords();
		BillingService.AnswerPaidForTest(true);
		// The offer comes on one clock run-out in four.
		for (int seed = 1; !Screen.Contains("one-step item"); seed++)
		{
			// Each seed starts a fresh round and waits for it to end or offer, until a screen
			// shows the one-step offer.
			StartRound("Survival", seed);
			Assert.True(Player.WaitFor(() => !Player.Playing || Player.Find("Dialog") != null, 10));
		}
		Assert.True((bool)Field("IsPause"));
		Player.Click("BTN_DialogBuy");
		// The bought item answers the question, so the count reaches 1 while the round goes on.
		Assert.True(Player.WaitFor(() => Local.GetQuestCounts() == 1, 10));
		Assert.True(Player.Playing);
		NoErrors();
	}
}
