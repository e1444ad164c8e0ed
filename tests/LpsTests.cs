/*
 * Runs the Test scene against the local LPSServer and checks the banner, the joystick, the HTTP
 * helper and the AdMob wrapper. The server's recorded requests show what the update chain asked
 * for. OpenTestScene switches to real time, starts the server, clears its request list and boots
 * the scene. It then waits until LPSManager exists and has stopped updating. Most tests then poll
 * with Player.WaitFor, since replies and drawing come in over real time. Settings rewrites the
 * LPSConfig text so that one test can point at an unreachable host and another can turn on the 3D
 * banner.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LpsTests : Fresh
{
	static bool Drawn(string what) { return Host.Drawn.Any(d => d.Contains(what)); }

	/// <summary>
	/// The filtered lines are copied to an array under the list's lock, so requests recorded later
	/// don't change the result.
	/// </summary>
	static string[] Asked(string command) { lock (LPSServer.Requests) return LPSServer.Requests.Where(r => r.StartsWith(command)).ToArray(); }

	static void Settings(string from, string to)
	{
		// Replace changes every occurrence of the text, so a host name is swapped wherever the
		// config mentions it.
		Host.Asset("LPSConfig", () => new TextAsset(File.ReadAllText(Host.ResourceFolder + "LPSConfig.txt").Replace(from, to)));
	}

	/// <summary>The Test scene against the server stand-in, until the banner and joystick show.</summary>
	static void OpenTestScene(string from = null, string to = null)
	{
		Player.RealTime = true;
		LPSServer.Start();
		// Requests left from an earlier test are dropped so the counts below cover only this
		// scene.
		lock (LPSServer.Requests) LPSServer.Requests.Clear();
		Player.Boot("Test");
		if (from != null) Settings(from, to);
		Assert.True(Player.WaitFor(() => LPSManager.Instance != null && !LPSManager.Instance.IsUpdating(), 10));
	}

	[Fact]
	public void TestSceneOpensTheBannerAndTheJoystickAfterTheUpdateChain()
	{
		OpenTestScene();
		Assert.Single(Asked("Server_Version"), r => r.Contains("lps_id=99") && r.Contains("app_id=com.teldatia.lpstest"));
		// One request is made per joystick frame, and the last frame is stored as its frame count,
		// so with 4 frames the files end at 4.png.
		Assert.Equal(LPSServer.JoyFrames, Asked("joy/").Length);
		Assert.True(File.Exists(LPSDataManager.Instance.joyImageLocalPath + LPSServer.JoyFrames + ".png"));
		Assert.True(Player.WaitFor(() => Drawn("banner.png") && Drawn("LPSJoyStick"), 5));
		Assert.Contains("GUI http://127.0.0.1/lps/banner.png at (x:40, y:250, width:400, height:300)", Player.Screen());
		Assert.Contains(Player.Screen(), l => l.EndsWith("LPSJoyStick/1.png at (x:150, y:150, width:100, height:100)"));
		Assert.Equal(LPSDataManager.Instance.userAgent, Player.Get<Test>()._Name);
		// Escape must make the application quit.
		Player.Press(KeyCode.Escape);
		Assert.True(Application.quit);
		NoErrors();
	}

	[Fact]
	public void BannerClickOpensItsPageAndTheCrossClosesItAfterItsDelay()
	{
		OpenTestScene();
		int closed = 0;
		LPSManager.Instance.OnBannerClose += () => closed++;
		Assert.True(Player.WaitFor(() => Drawn("banner.png"), 5));
		// The close cross must not be drawn at first; it appears only after the banner has been
		// shown for a while.
		Assert.False(Drawn("LPS_Close_Buttom"));
		Player.Tap(240, 400);
		Assert.Contains("OpenURL http://127.0.0.1/lps/promo/banner", Host.Log);
		Assert.True(Player.WaitFor(() => Asked("PageViewLog_Type2").Length == 1, 2));
		Assert.True(Player.WaitFor(() => Drawn("LPS_Close_Buttom at (x:406, y:220"), 2));
		Player.Tap(410, 250);
		Assert.True(Player.WaitFor(() => closed == 1, 1));
		Assert.False(Drawn("banner.png"));
		Assert.True(Player.WaitFor(() => Asked("PageViewLog_Type1").Length == 1, 2));
		// The time field is cut out between "time=" and the next '&', so "...&time=1.73&..." gives
		// 1.73, which must be at least 1.
		Assert.True(float.Parse(Asked("PageViewLog_Type1")[0].Split("time=")[1].Split('&')[0]) >= 1);
		NoErrors();
	}

	[Fact]
	public void JoystickPlaysItsFramesAndOpensItsLinkWithTheTrackingQuery()
	{
		OpenTestScene();
		Assert.True(Player.WaitFor(() => Drawn("LPSJoyStick/2.png"), 5));
		Player.Tap(200, 200);
		string url = Host.Log.Single(l => l.StartsWith("OpenURL http://127.0.0.1/lps/promo/joystick?"));
		string[] fields = url.Split('?')[1].Split('&');
		Assert.Contains("lps_id=99", fields);
		Assert.Contains("member_id=" + LPSDataManager.Instance.memberID, fields);
		Assert.Contains("width=480", fields);
		// An empty field would mean a doubled or trailing '&' in the link.
		Assert.DoesNotContain("", fields);
	}

	[Fact]
	public void WithoutTheContentHostTheUpdateChainStops()
	{
		// With the content host swapped for a name that cannot resolve, no request may reach the
		// server and nothing may be drawn after a second.
		OpenTestScene("127.0.0.1", "lps-server.invalid");
		Assert.Contains("LPS update stopped: no connection to the content host", Host.Log);
		Assert.Empty(Asked(""));
		Player.Wait(1);
		Assert.Empty(Host.Drawn);

		bool? finished = null;
		// A chain built by hand from CheckInternet and UpdataVersionCode must also report false
		// through OnUpdateFinish within 3 seconds.
		TeldatiaUpdateTask chain = new CheckInternet(new UpdataVersionCode(null));
		chain.OnUpdateFinish = ok => finished = ok;
		chain.Start();
		Assert.True(Player.WaitFor(() => finished != null, 3));
		Assert.False(finished);
	}

	[Fact]
	public void HttpHelperKeepsAPostNamesFirstValueAndGetReadsAValue()
	{
		OpenTestScene();
		TeldatiaHttpHelper helper = new TeldatiaHttpHelper(LPSConfigManager.Instance.ContentHost + "Server_Version");
		helper.POST("lps_id", "7");
		helper.POST("lps_id", "8");
		// A second POST under the same name is ignored, so the string keeps only the first value,
		// 7.
		Assert.Equal("?lps_id=7", helper.GetPostString());
		helper.Send();
		Assert.True(Player.WaitFor(() => helper.isDone, 5));
		Assert.Single(Asked("Server_Version lps_id=7"));
		Assert.Equal("4", helper.GET("joy_frames"));
		Assert.Equal("TW", helper.GET("country_id"));
		// GET reads name=value pairs from the reply, and a missing name gives an empty string
		// rather than null.
		Assert.Equal(string.Empty, helper.GET("no_such_name"));

		File.WriteAllText("/tmp/lps-reply.txt", "version=3\njoy_frames=4");
		helper = new TeldatiaHttpHelper("file:///tmp/lps-reply.txt");
		helper.Send();
		Assert.True(Player.WaitFor(() => helper.isDone, 5));
		Assert.Equal("4", helper.GET("joy_frames"));
	}

	[Fact]
	public void The3DBannerOpensOnAClickAndItsCrossClosesIt()
	{
		OpenTestScene("banner3d=false", "banner3d=true");
		Assert.True(Player.WaitFor(() => Player.Find("LPSPlane") != null && Player.Find("LPSPlane").renderer.material.mainTexture != null, 5));
		GameObject plane = Player.Find("LPSPlane");
		Assert.Equal(new Vector2(400, 300), LPSDataManager.Instance.bastBannerSize);
		ITeldatiaLPSBanner banner = new LPSBanner();
		banner.SetBannerSize(new Vector2(800, 600));
		banner.SetBannerSize(new Vector2(200, 150));
		// The latest SetBannerSize wins, so 800 by 600 is replaced by 200 by 150.
		Assert.Equal(new Vector2(200, 150), banner.GetBannerSize());
		banner.CloseBanner();
		Player.Tap(340, 400);
		// Closing a separate LPSBanner must not close the plane: a tap at (340, 400) still opens
		// the link, and exactly once.
		Assert.Single(Host.Log, "OpenURL http://127.0.0.1/lps/promo/banner");
		Assert.True(Player.WaitFor(() => Asked("PageViewLog_Type2").Length == 1, 2));
		Player.Tap(240, 400);
		// A tap at (240, 400) must then hide the plane.
		Assert.False(plane.activeSelf);
		NoErrors();
	}

	[Fact]
	public void AdMobKeepsOneInstanceAndShowsTheFakeBannerWhenNoAdComes()
	{
		ToMenu();
		TeldatiaAdMob ads = TeldatiaAdMob.Instance;
		Assert.Equal("TeldatiaAdMob", ads.gameObject.name);
		Assert.NotNull(ads.transform.FindChild("AdMobAndroidManager"));
		Assert.Equal(TeldatiaBannerType.SmartBanner, ads.BannerType);
		GameObject fake = ads.transform.FindChild("FakeBanner(Clone)").gameObject;
		fake.SetActive(false);
		ads.ShowBanner(TeldatiaADAlignment.BottomRight);
		Assert.Contains("AdMob banner smartBanner at BottomRight", Host.Log);
		Assert.True(fake.activeSelf);
		// Turning the device must show the banner again, so the same log line appears a second
		// time.
		ads.RotateToOrientaion(DeviceOrientation.LandscapeLeft);
		Assert.Equal(2, Host.Log.Count(l => l == "AdMob banner smartBanner at BottomRight"));
		ads.HideBanner();
		Assert.Contains("AdMob banner destroyed", Host.Log);
		Assert.False(fake.activeSelf);
		Assert.Equal(new Vector2(468, 60), ads.GetBannerSize(TeldatiaBannerType.Pad_468x60));
		// SmartBanner has no fixed size, so it gives Vector2.zero, while Pad_468x60 gives 468 by
		// 60.
		Assert.Equal(Vector2.zero, ads.GetBannerSize(TeldatiaBannerType.SmartBanner));

		Player.Click("BTN_Arith");
		Assert.True(Player.WaitFor(() => Player.Playing));
		Player.Click("BTN_Pause");
		Player.Click("BTN_Menu");
		Assert.True(Player.WaitFor(() => Host.Scene == "Title", 5));
		Player.Wait(0.1f);
		Assert.Same(ads, TeldatiaAdMob.Instance);
		// After a round and a return to Title, the same instance must remain and only one object
		// may carry TeldatiaAdMob.
		Assert.Single(Host.Objects, g => g.GetComponent<TeldatiaAdMob>() != null);
	}
}
