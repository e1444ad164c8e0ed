using UnityEngine;
using Xunit;

// The stand-in's world and LocalControl are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh, with no saved data and unpaid billing.</summary>
public abstract class Fresh
{
	protected Fresh()
	{
		PlayerPrefs.DeleteAll();
		BillingService.AnswerPaidForTest(false);
		Player.Quiet = true;
		Player.RealTime = false;
	}

	protected static LocalControl Local { get { return LocalControl.Instance; } }

	/// <summary>Training records that unlock every game.</summary>
	protected static void SaveAllRecords()
	{
		for (int i = 1; i <= 8; i++) PlayerPrefs.SetInt(((GameType)i).ToString(), 100);
	}

	/// <summary>From the first scene to the game menu.</summary>
	protected static void ToMenu(int seed = 1)
	{
		Player.Boot(seed: seed);
		Assert.True(Player.WaitFor(() => Player.Find("BTN_Start") != null && Local.IsLpsLoadingFinished));
		Player.Click("BTN_Start");
	}

	protected static void StartRound(string game, int seed = 1)
	{
		ToMenu(seed);
		Player.Click("BTN_" + game);
		Assert.True(Player.WaitFor(() => Player.Playing));
	}

	protected static string Screen { get { return string.Join("\n", Player.Screen()); } }

	protected static void Answer(bool right)
	{
		Assert.True(Player.WaitForQuestion());
		Player.Click("BTN_ANS" + ((right ? Player.RightIndex : (Player.RightIndex + 1) % 3) + 1));
	}

	protected static void NoErrors()
	{
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}
}
