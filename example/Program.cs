// The start: "dotnet run --project example" plays the game from its first scene; see README.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "lps") return Lps.Play();
		PlayerPrefs.File = args.Length > 1 ? args[1] : null;
		Player.Boot();
		Player.WaitFor(() => Player.Find("BTN_Start") != null && LocalControl.Instance.IsLpsLoadingFinished);
		Player.Wait(1);
		TeldatiaAdMob.Instance.ShowBanner(TeldatiaADAlignment.BottomCenter);
		Player.Print("title, with the ad banner asked for");
		Player.Click("BTN_Start");
		Player.Print("game menu");

		// Each round's record unlocks the next game of the menu.
		foreach (string game in new[] { "Arith", "Mora", "Color", "Rainbow", "Memory", "ESP", "Cube3D", "Space" })
			PlayTraining(game);
		PlaySurvival();
		return 0;
	}

	static void Start(string game)
	{
		Player.Click("BTN_" + game);
		Player.Print(game + ": loading");
		Player.WaitFor(() => Player.Playing);
		Player.Print(game + ": the round starts");
	}

	static void Result(string game, string scene)
	{
		Player.WaitFor(() => Host.Scene == scene);
		Player.Wait(2);
		Player.Print(game + ": result");
		Player.Decline();
		Player.Click("BTN_Back");
		Player.WaitFor(() => Host.Scene == "Title");
		Player.Wait(1);
		Player.Print("back at the title");
		Player.Decline();
	}

	static void PlayTraining(string game)
	{
		Start(game);
		int answered = Player.PlayRound(wrongEvery: 5);
		Console.WriteLine("answered " + answered + " questions");
		Player.Print(game + ": time is up");
		Result(game, "SumTrain");
	}

	/// <summary>
	/// A survival round: right answers, one easy item, then the clock runs out, with an offer
	/// declined if one comes.
	/// </summary>
	static void PlaySurvival()
	{
		Start("Survival");
		for (int i = 0; i < 12 && Player.WaitForQuestion(); i++)
		{
			Player.Wait(0.6f);
			if (i < 4) Player.Print("survival question " + (i + 1));
			if (i == 3)
			{
				Player.Click("BTN_EasyItem");
				Player.Print("after the easy item");
			}
			Player.Click("BTN_ANS" + (Player.RightIndex + 1));
		}
		Console.WriteLine("the player stops answering");
		Player.WaitFor(() => !Player.Playing || Player.Find("Dialog") != null);
		if (Player.Decline()) Player.Print("offer declined: the round resumes");
		Result("Survival", "SumSurvival");
	}
}
