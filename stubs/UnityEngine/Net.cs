// Part of the plain Unity stand-in: WWW and WWWForm make real requests (http through HttpClient,
// file:// from disk), and Ping pings for real.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		/// <summary>
		/// A ten-second timeout fails slow requests here; Unity's WWW has no timeout of its own.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task<byte[]> task;
		public string url;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Fetch(url, form);
		}

		static async Task<byte[]> Fetch(string url, WWWForm form)
		{
			if (url.StartsWith("file://")) return await System.IO.File.ReadAllBytesAsync("/" + url.Substring(7).TrimStart('/'));
			HttpResponseMessage reply = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			reply.EnsureSuccessStatusCode();
			return await reply.Content.ReadAsByteArrayAsync();
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return isDone && error == null ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				// Anything but a PNG gives null here, where Unity returns a small question-mark
				// texture.
				byte[] b = bytes;
				// The size from a PNG's header; the pixels themselves are not drawn here.
				if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return null;
				return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) { name = url };
			}
		}
	}

	public class Ping
	{
		Task<System.Net.NetworkInformation.PingReply> task;
		public Ping(string address) { task = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 2000); }
		public bool isDone { get { return task.IsCompleted; } }
		public int time { get { return task.IsCompletedSuccessfully && task.Result.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)task.Result.RoundtripTime : -1; } }
	}
}
