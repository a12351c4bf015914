// A small working replacement of the online leaderboard web service that LeaderBoardSample
// calls: a local HTTP server on 127.0.0.1 answering /add-pipe/<name>/<score> and /pipe.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Leaderboard {

	/// <summary>
	/// Keeps each name's best score and answers the board as "name|score" lines, best first
	/// (ties by name).
	/// </summary>
	public class LeaderboardServer {

		readonly object gate = new object ();
		readonly Dictionary<string, int> scores = new Dictionary<string, int> ();
		readonly HttpListener listener = new HttpListener ();

		public string BaseUrl { get; private set; }

		/// <summary>
		/// Picks a free loopback port and starts answering requests in the background.
		/// </summary>
		public static LeaderboardServer Start () {
			TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();

			LeaderboardServer server = new LeaderboardServer ();
			server.BaseUrl = "http://127.0.0.1:" + port;
			server.listener.Prefixes.Add (server.BaseUrl + "/");
			server.listener.Start ();

			Thread thread = new Thread (server.Serve);
			thread.IsBackground = true;
			thread.Start ();
			return server;
		}

		public void Stop () {
			listener.Close ();
		}

		void Serve () {
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext ();
				} catch (Exception) {
					// The listener was stopped.
					return;
				}
				try {
					Handle (context);
				} catch (Exception) {
					// A client that hangs up mid-answer must not end the server.
				}
			}
		}

		void Handle (HttpListenerContext context) {
			// Empty segments are dropped, so a base URL ending in '/' (a double slash) still matches.
			string[] parts = context.Request.Url.AbsolutePath.Split (new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			int score;
			string body;
			if (parts.Length == 3 && parts[0] == "add-pipe" && int.TryParse (parts[2], out score)) {
				body = Add (WebUtility.UrlDecode (parts[1]), score);
			} else if (parts.Length == 1 && parts[0] == "pipe") {
				body = Board ();
			} else {
				context.Response.StatusCode = 404;
				body = string.Empty;
			}

			byte[] bytes = Encoding.UTF8.GetBytes (body);
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write (bytes, 0, bytes.Length);
			context.Response.Close ();
		}

		string Add (string name, int score) {
			lock (gate) {
				int best;
				if (!scores.TryGetValue (name, out best) || score > best) {
					scores[name] = score;
				}
				return Board ();
			}
		}

		string Board () {
			lock (gate) {
				List<KeyValuePair<string, int>> entries = new List<KeyValuePair<string, int>> (scores);
				entries.Sort ((a, b) => a.Value != b.Value ? b.Value.CompareTo (a.Value) : string.CompareOrdinal (a.Key, b.Key));
				StringBuilder board = new StringBuilder ();
				foreach (KeyValuePair<string, int> entry in entries) {
					board.Append (entry.Key).Append ('|').Append (entry.Value).Append ('\n');
				}
				return board.ToString ();
			}
		}
	}
}
