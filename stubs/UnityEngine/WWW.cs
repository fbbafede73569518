// Stand-in for the engine's WWW download: a real HTTP GET (5 s timeout); the environment variable
// WWW_HOST (e.g. http://127.0.0.1:8765) points the request at that server: the file the URL names
// (its last path part) and the query are asked of it.
// A coroutine that waits on it holds the loop until the answer is in, so game time stays repeatable.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		readonly string url;
		readonly Task<Result> request;
		bool done;
		string body;
		string failure;

		struct Result
		{
			public string text;
			public string error;
		}

		public WWW(string url)
		{
			this.url = url;
			Engine.Print("[www] GET " + url);
			request = Fetch(Redirect(url));
		}

		public bool isDone
		{
			get {
				Poll();
				return done;
			}
		}

		// Null on success; the failure or the HTTP status otherwise.
		public string error
		{
			get {
				Poll();
				return failure;
			}
		}

		public string text
		{
			get {
				Poll();
				return body ?? "";
			}
		}

		public override bool keepWaiting
		{
			get {
				try { request.Wait(); } catch (AggregateException) { }
				return !isDone;
			}
		}

		void Poll()
		{
			if (done || !request.IsCompleted)
				return;
			done = true;
			body = request.Result.text;
			failure = request.Result.error;
			if (failure == null)
				Engine.Print("[www] done " + url + " (" + body.Length + " chars)");
			else
				Engine.Print("[www] error " + url + ": " + failure);
		}

		static string Redirect(string url)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			int scheme = url.IndexOf("://", StringComparison.Ordinal);
			if (string.IsNullOrEmpty(host) || scheme < 0)
				return url;
			int query = url.IndexOf('?');
			string path = query < 0 ? url : url.Substring(0, query);
			return host.TrimEnd('/') + url.Substring(path.LastIndexOf('/'));
		}

		static async Task<Result> Fetch(string address)
		{
			Result r = new Result();
			try {
				using (HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false)) {
					r.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						r.error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (TaskCanceledException) {
				r.text = "";
				r.error = "timed out";
			} catch (Exception e) {
				r.text = "";
				r.error = e.Message;
			}
			return r;
		}
	}
}
