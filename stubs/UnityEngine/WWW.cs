// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): WWW, a GET request
// that a coroutine can wait for (`yield return www`).
//
// new WWW(url) starts at once on a background task: http:// and https:// through HttpClient; file://
// addresses and plain paths are read from disk. The first look at isDone (or a `yield return www`)
// waits for the request to end (at most 10 s), so a run does not depend on how fast the machine is:
// a request is seen to end at the first frame that asks. Then text (and texture) holds
// the body and error is null, or error holds the reason (a non-2xx answer gives "404 Not Found"; an
// unknown host "Cannot resolve destination host"; a refused connection "Cannot connect to destination
// host"; a missing file "Couldn't open file <path>").
//
// Host setting (not Unity's): the environment variable UNITY_STANDIN_WWW_MAP, "host1=baseurl1;host2=baseurl2",
// sends a URL whose host is host1 to baseurl1 + the URL's path and query (e.g.
// img.youtube.com=http://127.0.0.1:8080 or img.youtube.com=file:///tmp/thumbs), so that tests and runs
// reach a local replacement instead of the internet. It is read when each WWW is made.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public const string MapSetting = "UNITY_STANDIN_WWW_MAP";
		static readonly HttpClient client = new HttpClient();

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] body;
		string errorValue;

		public WWW(string url)
		{
			string target = MapUrl(url);
			fetch = Task.Run(() => Fetch(target));
		}
		readonly Task fetch;

		public bool isDone { get { if (!done) fetch.Wait(10000); return done; } }
		public string error { get { return done ? errorValue : null; } }
		public string text
		{
			get
			{
				if (!done || body == null) return "";
				string s = Encoding.UTF8.GetString(body);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		// A new Texture2D from the downloaded bytes each time it is read (null before the end or when
		// nothing was read).
		public Texture2D texture
		{
			get
			{
				if (!done || body == null) return null;
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(body);
				return t;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		public void Dispose() { cancel.Cancel(); }

		// ---- the request ----
		internal static string MapUrl(string url)
		{
			string setting = Environment.GetEnvironmentVariable(MapSetting);
			Uri uri;
			if (string.IsNullOrEmpty(setting) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile) return url;
			foreach (string entry in setting.Split(';'))
			{
				int eq = entry.IndexOf('=');
				if (eq <= 0) continue;
				string host = entry.Substring(0, eq).Trim();
				string baseUrl = entry.Substring(eq + 1).Trim();
				if (string.Equals(host, uri.Host, StringComparison.OrdinalIgnoreCase))
					return baseUrl.TrimEnd('/') + uri.PathAndQuery;
			}
			return url;
		}

		void Fetch(string target)
		{
			try
			{
				Uri uri;
				bool web = Uri.TryCreate(target, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
				if (web) FetchHttp(uri);
				else FetchFile(uri != null && uri.IsFile ? uri.LocalPath : target);
			}
			catch (Exception e)
			{
				body = null;
				errorValue = e.Message;
			}
			done = true;
		}

		void FetchFile(string path)
		{
			if (!File.Exists(path)) { errorValue = "Couldn't open file " + path; return; }
			body = File.ReadAllBytes(path);
		}

		void FetchHttp(Uri uri)
		{
			try
			{
				using (HttpResponseMessage response = client.GetAsync(uri, cancel.Token).GetAwaiter().GetResult())
				{
					string reason = response.ReasonPhrase ?? response.StatusCode.ToString();
					byte[] data = response.Content.ReadAsByteArrayAsync(cancel.Token).GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode) body = data;
					else errorValue = (int)response.StatusCode + " " + reason;
				}
			}
			catch (HttpRequestException e)
			{
				if (e.HttpRequestError == HttpRequestError.NameResolutionError) errorValue = "Cannot resolve destination host";
				else if (e.HttpRequestError == HttpRequestError.ConnectionError) errorValue = "Cannot connect to destination host";
				else errorValue = e.Message;
			}
			catch (OperationCanceledException)
			{
				errorValue = "Request aborted";
			}
		}
	}
}
