// Stand-in for the game's settings server: serves a JSON file from a folder on 127.0.0.1 at a port given to it. A GET of
// /<path> answers with <folder>/<path>.json (the game asks for /<gameId>/cloudTag, so <folder>/<gameId>/cloudTag.json);
// anything else is 404. A test or the host starts and stops it; it answers on a thread of its own.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class SettingsServer : IDisposable {
	private readonly HttpListener mListener = new HttpListener();
	private readonly string mFolder;
	private readonly int mPort;

	public SettingsServer(string folder, int port) {
		mFolder = folder;
		mPort = port;
		mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	// What CloudIdentification.Initialize takes as the host.
	public string Host { get { return "127.0.0.1:" + mPort; } }

	public void Start() {
		mListener.Start();
		Task.Run(Serve);
	}

	public void Stop() {
		mListener.Close();
	}

	public void Dispose() {
		Stop();
	}

	private async Task Serve() {
		while (mListener.IsListening) {
			HttpListenerContext context;
			try {
				context = await mListener.GetContextAsync();
			} catch (Exception) {
				// Stopped.
				return;
			}
			Answer(context);
		}
	}

	private void Answer(HttpListenerContext context) {
		string file = Path.Combine(mFolder, context.Request.Url.AbsolutePath.TrimStart('/')) + ".json";
		using (HttpListenerResponse response = context.Response) {
			if (context.Request.HttpMethod != "GET" || !File.Exists(file)) {
				response.StatusCode = 404;
				return;
			}
			byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(file));
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		}
	}
}
