// Stand-in for the game server that API.cs calls: answers a GET of any path ending in
// ServerTime.php, DailyLogin.php or CheckVersion.php on 127.0.0.1 with JSON worked out on each
// request, from the clock, rewards.json and settings.json beside the program.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	readonly HttpListener listener = new HttpListener();
	public int Port { get; private set; }

	public static void Main(string[] args)
	{
		GameServer server = new GameServer();
		server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("game server on http://127.0.0.1:" + server.Port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts listening; port 0 takes a free one.</summary>
	public void Start(int port)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			string reply = Answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath);
			byte[] body = Encoding.UTF8.GetBytes(reply ?? "{\"error\":\"not found\"}");
			context.Response.StatusCode = reply == null ? 404 : 200;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	static string File(string name) { return System.IO.File.ReadAllText(Path.Combine(AppContext.BaseDirectory, name)); }

	/// <summary>The JSON answer for a request, or null where the path names no call.</summary>
	public static string Answer(string method, string path)
	{
		if (method != "GET") return null;
		if (path.EndsWith("ServerTime.php"))
			return JsonSerializer.Serialize(new { serverTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") });
		if (path.EndsWith("DailyLogin.php"))
			return "{\"dailyLogin\":" + File("rewards.json") + "}";
		if (path.EndsWith("CheckVersion.php"))
		{
			using (JsonDocument settings = JsonDocument.Parse(File("settings.json")))
				return JsonSerializer.Serialize(new { version = settings.RootElement.GetProperty("latestVersion").GetString() });
		}
		return null;
	}
}
