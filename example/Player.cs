// The example's player: boots the program, steps frames, taps the buttons and keys a player
// would, and prints what is on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
	public const float Frame = 0.05f;
	public static bool Quiet;

	/// <summary>A fresh start of the program at its first scene, from the given saved data.</summary>
	public static void Boot(string firstScene = "IntoWow", int seed = 1)
	{
		Host.Reset();
		UnityEngine.Random.seed = seed;
		foreach (Type t in new[] { typeof(LocalControl), typeof(LPSManager), typeof(LPSConfigManager), typeof(LPSDataManager) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.FieldType == t))
				f.SetValue(null, null);
		Scenes.Register();
		Host.LoadLevel(firstScene);
	}

	/// <summary>Frames take their time on the clock too, as on a device, while a server is asked.</summary>
	public static bool RealTime;

	static void Step()
	{
		Host.Step(Frame);
		if (RealTime) System.Threading.Thread.Sleep((int)(Frame * 1000));
	}

	public static void Wait(float seconds) { WaitFor(() => false, seconds); }

	/// <summary>Steps frames until done() holds, for at most the given seconds.</summary>
	public static bool WaitFor(Func<bool> done, float seconds = 30)
	{
		for (float t = 0; t < seconds - 1e-4f && !done(); t += Frame) Step();
		return done();
	}

	public static GameObject Find(string name) { return Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

	public static T Get<T>() where T : Component
	{
		return Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	/// <summary>Taps a button: EZGUI calls the method the button names, unless it is disabled.</summary>
	public static void Click(string name)
	{
		GameObject go = Find(name);
		if (go == null) throw new InvalidOperationException("No " + name + " on screen in " + Host.Scene);
		UIControl c = go.GetComponent<UIControl>();
		bool disabled = (c is UIButton3D && ((UIButton3D)c).controlState == UIButton3D.CONTROL_STATE.DISABLED)
			|| (c is UIButton && ((UIButton)c).controlState == UIButton.CONTROL_STATE.DISABLED);
		Say("> tap " + name + (disabled ? " (disabled)" : ""));
		if (!disabled) c.scriptWithMethodToInvoke.gameObject.SendMessage(c.methodToInvoke);
		Step();
	}

	public static void Press(KeyCode key)
	{
		Say("> key " + key);
		Input.Press(key);
		Step();
	}

	/// <summary>A tap on the screen at a GUI point.</summary>
	public static void Tap(float x, float y)
	{
		Say("> tap at (" + x + ", " + y + ")");
		Input.Click(new Vector2(x, y));
		Step();
	}

	static string Ink(GameObject go)
	{
		Material m = go.renderer.material;
		Color c = m.color;
		return (c.r + c.g + c.b >= 3 || c.r + c.g + c.b <= 0 ? "" : string.Format(" in #{0:X2}{1:X2}{2:X2}", (int)(c.r * 255), (int)(c.g * 255), (int)(c.b * 255)))
			+ (m.mainTexture == null ? "" : " with " + m.mainTexture.name);
	}

	static bool Shown(Component c) { return c.renderer == null || c.renderer.enabled; }

	/// <summary>The texts, toggle faces and GUI drawings on screen now.</summary>
	public static List<string> Screen()
	{
		List<string> lines = new List<string>(), pieces = new List<string>();
		foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy))
		{
			TextMesh tm = go.GetComponent<TextMesh>();
			SpriteText st = go.GetComponent<SpriteText>();
			UIStateToggleBtn tg = go.GetComponent<UIStateToggleBtn>();
			string name = ((go.transform.parent == null ? "" : go.transform.parent.gameObject.name + "/") + go.name).Replace("(Clone)", "");
			if (tm != null && tm.text != string.Empty && Shown(tm)) lines.Add(name + ": " + tm.text.Replace("\n", " ") + Ink(go));
			if (st != null && st.Text != string.Empty && Shown(st)) lines.Add(name + ": " + st.Text);
			if (tg != null && Shown(tg)) lines.Add(name + ": [" + tg.StateName + "]");
			// The pieces a question lays out on its anchors: cubes, coloured squares.
			UIButton3D b3 = go.GetComponent<UIButton3D>();
			if (b3 != null && b3.controlState == UIButton3D.CONTROL_STATE.DISABLED) lines.Add(name + ": (disabled)");
			if (tm == null && tg == null && go.renderer != null && go.renderer.enabled && (name.StartsWith("ANCHOR_QUE") || go.renderer.material.mainTexture != null)) pieces.Add(name + Ink(go));
			RadarScript radar = go.GetComponent<RadarScript>();
			if (radar != null) lines.Add(name + ": count " + radar.COUNT_AXIS.transform.localScale.y * 10 + "/10, speed " + radar.SPEED_AXIS.transform.localScale.y * 10 + "/10");
		}
		lines.AddRange(pieces.GroupBy(p => p).Select(g => g.Key + " x" + g.Count()));
		lines.AddRange(Host.Drawn.Select(d => "GUI " + d));
		return lines;
	}

	public static void Print(string title)
	{
		Say("--- " + title + " (scene " + Host.Scene + ")");
		foreach (string line in Screen()) Say("    " + line);
	}

	/// <summary>Prints an offer that is showing and declines it.</summary>
	public static bool Decline()
	{
		if (Find("Dialog") == null) return false;
		Print("an offer");
		Click("BTN_DialogCancel");
		return true;
	}

	static void Say(string line) { if (!Quiet) Console.WriteLine(line); }

	static object Field(string name)
	{
		GameControl gc = Get<GameControl>();
		return gc == null ? null : typeof(GameControl).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gc);
	}

	public static bool Playing { get { return Equals(Field("IsPlaying"), true); } }

	/// <summary>The stop phase of a question that shows its items first (ESP, Memory).</summary>
	public static bool Stopped { get { return Equals(Field("IsStop"), true); } }

	/// <summary>The round's answer index: the example's player always knows it.</summary>
	public static int RightIndex { get { return (int)Field("CorrectIndex"); } }

	/// <summary>Waits until the round takes an answer; false once the round is over.</summary>
	public static bool WaitForQuestion()
	{
		return WaitFor(() => !Playing || (Equals(Field("IsQuestionOK"), true) && Equals(Field("IsStop"), false) && Equals(Field("IsPause"), false)), 60) && Playing;
	}

	/// <summary>
	/// Answers every question of the round after a moment's thought, one in wrongEvery wrong, until
	/// the round ends.
	/// </summary>
	public static int PlayRound(int wrongEvery = 0, int printFirst = 2, float think = 0.6f)
	{
		WaitFor(() => Playing, 30);
		int answered = 0;
		while (WaitForQuestion())
		{
			bool wrong = wrongEvery > 0 && answered % wrongEvery == wrongEvery - 1;
			int pick = wrong ? (RightIndex + 1) % 3 : RightIndex;
			Wait(think);
			if (!Playing) break;
			bool quiet = Quiet;
			if (answered < printFirst) Print("question " + (answered + 1));
			else Quiet = true;
			Click("BTN_ANS" + (pick + 1));
			Quiet = quiet;
			answered++;
		}
		return answered;
	}
}
