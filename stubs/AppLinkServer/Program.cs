// Stand-in for the studio's app-link server, which can't be had here: a small HTTP server on
// loopback. mode=getapplink answers the line "id,name,link" of the app it promotes, read from a
// data file at each request; mode=geticon&name=N answers that app's icon (a blank placeholder PNG)
// or 404 for another name. It takes proxy-form requests, so a run points the game's URLs at it
// with http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class AppLinkServer
{
	/// <summary>Serves on 127.0.0.1:port (0 picks a free one) until stopped.</summary>
	public static TcpListener Start(int port, string appFile)
	{
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		_ = Serve(listener, appFile);
		return listener;
	}

	static async Task Serve(TcpListener listener, string appFile)
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Answer(client, appFile);
		}
	}

	static async Task Answer(TcpClient client, string appFile)
	{
		using (client)
		{
			var stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			var request = (await reader.ReadLineAsync() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
			var query = request.Length > 1 ? new Uri(new Uri("http://localhost"), request[1]).Query.TrimStart('?') : "";
			var args = query.Split('&').Select(p => p.Split('=', 2)).Where(p => p.Length == 2)
				.ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
			var app = File.ReadAllText(appFile).Trim();
			var appName = app.Split(',').ElementAtOrDefault(1);
			args.TryGetValue("mode", out var mode);
			args.TryGetValue("name", out var name);
			byte[] body = null;
			string type = "text/plain";
			if (mode == "getapplink") body = Encoding.UTF8.GetBytes(app);
			else if (mode == "geticon" && name == appName)
			{
				body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "icon.png"));
				type = "image/png";
			}
			var head = body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n"
				: $"HTTP/1.1 200 OK\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\n";
			await stream.WriteAsync(Encoding.ASCII.GetBytes(head + "Connection: close\r\n\r\n"));
			if (body != null) await stream.WriteAsync(body);
		}
	}

	/// <summary>AppLinkServer [port [app file]]: port 8081 and applink.txt beside it by default.</summary>
	static async Task Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8081;
		Start(port, args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "applink.txt"));
		Console.WriteLine("App-link server on 127.0.0.1:" + port);
		await Task.Delay(-1);
	}
}
