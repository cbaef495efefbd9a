// Stand-in for the game's server: answers the calls of src/WebServices.cs (POST JSON to <base>api/<name>), serves
// the prize images, and the translation files of the content host when they reach it through http_proxy.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

static class Program
{
	static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4//8/AAX+Av4zEpUUAAAAAElFTkSuQmCC");

	// Arguments: port [api key] [version id]
	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		Api.ApiKey = args.Length > 1 ? args[1] : "test-api-key";
		Api.VersionId = args.Length > 2 ? long.Parse(args[2]) : 2;
		Api.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
		var listener = new HttpListener();
		listener.Prefixes.Add($"http://+:{port}/");
		try { listener.Start(); }
		catch (HttpListenerException)
		{
			listener = new HttpListener();
			listener.Prefixes.Add($"http://localhost:{port}/");
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Start();
		}
		Console.WriteLine($"Server listening on port {port}");
		while (true)
			Serve(listener.GetContext());
	}

	static void Serve(HttpListenerContext c)
	{
		string path = c.Request.Url.AbsolutePath, type = "application/json", note = "";
		string[] parts = path.Split('/');
		byte[] body = null;
		int api = path.LastIndexOf("/api/");
		try
		{
			if (api >= 0)
			{
				string text = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
				var request = (string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text)) as JsonObject ?? new JsonObject();
				var answer = Api.Handle(path.Substring(api + 5), request, "http://" + c.Request.Headers["Host"]);
				note = " " + answer["Result"];
				body = JsonSerializer.SerializeToUtf8Bytes(answer);
			}
			else if (path.EndsWith(".png"))
			{
				body = Png;
				type = "image/png";
			}
			else if (parts.Length > 2 && (parts[^1] == "version.txt" || parts[^1] == "language.txt"))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "content", parts[^2], parts[^1]);
				if (File.Exists(file))
				{
					body = File.ReadAllBytes(file);
					type = "text/plain; charset=utf-8";
				}
			}
		}
		catch (Exception e)
		{
			c.Response.StatusCode = 400;
			body = Encoding.UTF8.GetBytes(e.Message);
		}
		if (body == null)
		{
			c.Response.StatusCode = 404;
			body = Encoding.UTF8.GetBytes("Not found");
		}
		Console.WriteLine($"{c.Request.HttpMethod} {c.Request.Url} -> {c.Response.StatusCode}{note}");
		c.Response.ContentType = type;
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body);
		c.Response.Close();
	}
}
