// A plain stand-in for the LPS content server (the SDK maker's ad server), not that server: it
// listens on 127.0.0.1, answers each command with "key=value" lines from its own data, serves
// the banner and the joystick frames as PNG images, and logs the page views it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;

public static class LPSServer
{
	static HttpListener listener;
	public static readonly List<string> Requests = new List<string>();
	public const int JoyFrames = 4;

	public static void Start(int port = 80)
	{
		if (listener != null) return;
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/lps/");
		listener.Start();
		listener.BeginGetContext(Serve, listener);
	}

	public static void Stop()
	{
		if (listener == null) return;
		listener.Close();
		listener = null;
	}

	static void Serve(IAsyncResult result)
	{
		HttpListener l = (HttpListener)result.AsyncState;
		HttpListenerContext c;
		try { c = l.EndGetContext(result); l.BeginGetContext(Serve, l); }
		catch (Exception) { return; }
		string path = c.Request.Url.AbsolutePath.Substring("/lps/".Length);
		string form = c.Request.HasEntityBody ? new StreamReader(c.Request.InputStream).ReadToEnd() : "";
		lock (Requests) Requests.Add(path + (form == "" ? "" : " " + WebUtility.UrlDecode(form)));
		string host = "http://" + c.Request.Url.Authority + "/lps/";
		byte[] body;
		if (path == "banner.png") body = Png(400, 300);
		else if (path.StartsWith("joy/")) body = Png(100, 100);
		else if (path == "Server_Version")
			body = Encoding.UTF8.GetBytes(string.Join("\n", new[] {
				"version=3", "member_id=M" + (1000 + Requests.Count), "country_id=TW",
				"banner_image=" + host + "banner.png", "banner_link=" + host + "promo/banner",
				"banner_width=400", "banner_height=300", "cross_width=60", "cross_height=60", "cross_delay=1",
				"joy_frames=" + JoyFrames, "joy_gap=0.2", "joy_image=" + host + "joy/", "joy_link=" + host + "promo/joystick" }) + "\n");
		else if (path.StartsWith("PageViewLog_")) body = Encoding.UTF8.GetBytes("result=ok\n");
		else { c.Response.StatusCode = 404; body = new byte[0]; }
		c.Response.ContentLength64 = body.Length;
		c.Response.KeepAlive = false;
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}

	/// <summary>A plain white PNG image of the given size.</summary>
	static byte[] Png(int width, int height)
	{
		MemoryStream raw = new MemoryStream();
		using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			for (int y = 0; y < height; y++)
			{
				z.WriteByte(0);
				z.Write(Enumerable.Repeat((byte)255, width * 3).ToArray(), 0, width * 3);
			}
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		Chunk(png, "IHDR", Be(width).Concat(Be(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
		Chunk(png, "IDAT", raw.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

	static void Chunk(Stream s, string type, byte[] data)
	{
		byte[] td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		uint crc = 0xFFFFFFFF;
		foreach (byte b in td)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
		}
		s.Write(Be(data.Length), 0, 4);
		s.Write(td, 0, td.Length);
		s.Write(Be((int)~crc), 0, 4);
	}
}
