// The start: "dotnet run --project example" plays the game from its first scene; see README.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		PlayerPrefs.File = args.Length > 1 ? args[1] : null;
		Player.Boot();
		Player.WaitFor(() => Player.Find("BTN_Start") != null && LocalControl.Instance.IsLpsLoadingFinished);
		Player.Wait(1);
		Player.Print("title");
		Player.Click("BTN_Start");
		Player.Print("game menu");
		PlayTraining("Arith");
		return 0;
	}

	static void PlayTraining(string game)
	{
		Player.Click("BTN_" + game);
		Player.WaitFor(() => Player.Playing);
		Player.Print(game + ": the round starts");
		int answered = Player.PlayRound(wrongEvery: 5);
		Console.WriteLine("answered " + answered + " questions");
		Player.WaitFor(() => Player.Find("BTN_Retry") != null);
		Player.Wait(1);
		Player.Print(game + ": result");
		Player.Click("BTN_Back");
		Player.WaitFor(() => Player.Find("SelectMenu") != null);
		Player.Wait(1);
		Player.Print("back at the game menu");
	}
}
