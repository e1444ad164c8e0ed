// "dotnet run --project example -- lps": the LPS SDK's Test scene against the server stand-in,
// then with a content host that cannot be found.
using System;
using System.Linq;
using UnityEngine;

public static class Lps
{
	/// <summary>
	/// True when any GUI drawing recorded by Host contains the given text, so a bare file name such
	/// as "banner.png" matches a longer drawing entry.
	/// </summary>
	static bool Drawn(string what) { return Host.Drawn.Any(d => d.Contains(what)); }

	public static int Play()
	{
		Player.RealTime = true;
		LPSServer.Start();
		Player.Boot("Test");
		// Gives the banner and the joystick at most 10 seconds to appear, which is 200 frames of
		// 0.05 s.
		Player.WaitFor(() => Drawn("banner.png") && Drawn("LPSJoyStick"), 10);
		Console.WriteLine("the server was asked: " + string.Join(" | ", LPSServer.Requests));
		Player.Print("the banner and the joystick");
		Console.WriteLine("Test._Name = " + Player.Get<Test>()._Name);

		Player.Tap(240, 400);
		Player.WaitFor(() => Drawn("LPS_Close_Buttom"), 3);
		Player.Print("the cross shows");
		Player.Tap(410, 250);
		Player.Wait(0.1f);
		Player.Print("the banner is closed");
		Player.Tap(200, 200);
		Player.Wait(0.5f);
		// Skip(5) leaves out the first five requests, which were already printed.
		Console.WriteLine("the server was asked: " + string.Join(" | ", LPSServer.Requests.Skip(5)));
		Player.Press(KeyCode.Escape);
		LPSServer.Stop();

		Console.WriteLine("--- again, with a content host that cannot be found");
		Player.Boot("Test");
		// Names under .invalid are reserved and never resolve, so the content host in the config
		// cannot be reached.
		Host.Asset("LPSConfig", () => new TextAsset(System.IO.File.ReadAllText(Host.ResourceFolder + "LPSConfig.txt").Replace("127.0.0.1", "lps-server.invalid")));
		// Polling for null first keeps the wait from failing while the manager does not exist yet.
		Player.WaitFor(() => LPSManager.Instance != null && !LPSManager.Instance.IsUpdating(), 5);
		Player.Wait(1);
		Player.Print("nothing to show");
		return 0;
	}
}
