// Runs the start (example/) as a user would: the server stand-in on a free local port, the start with typed actions.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Server : IDisposable
{
	public readonly string URL;
	readonly Process mProcess;

	public Server()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		URL = "http://localhost:" + port + "/";
		mProcess = Play.Launch("Server.dll", port.ToString());
		string line;
		while ((line = mProcess.StandardOutput.ReadLine()) != null && !line.StartsWith("Server listening")) { }
		new Thread(() => { while (mProcess.StandardOutput.ReadLine() != null) { } }) { IsBackground = true }.Start();
	}

	public void Dispose() { mProcess.Kill(); }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<Server> { }

public static class Play
{
	// The start runs on a device set to English, unless a test names another language.
	public static Process Launch(string dll, string args, string proxy = null, string language = "en_US.UTF-8")
	{
		var info = new ProcessStartInfo("dotnet", dll + " " + args)
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		info.Environment["LANG"] = language;
		if (proxy != null)
		{
			info.Environment["http_proxy"] = proxy;
			info.Environment["no_proxy"] = "localhost,127.0.0.1";
		}
		return Process.Start(info);
	}

	// Runs the start with these actions (then quit) in a fresh save folder, or the given one; returns what it printed.
	public static string Run(Server server, string[] actions, string saveFolder = null) { return Run(server.URL, actions, saveFolder); }

	// The content host is reached through the game server, unless a test names another proxy.
	public static string Run(string url, string[] actions, string saveFolder = null, string language = "en_US.UTF-8", string proxy = null)
	{
		saveFolder ??= Directory.CreateTempSubdirectory("save").FullName;
		var p = Launch("Example.dll", url + " " + saveFolder, proxy ?? url, language);
		var output = p.StandardOutput.ReadToEndAsync();
		foreach (var a in actions) p.StandardInput.WriteLine(a);
		p.StandardInput.WriteLine("quit");
		p.StandardInput.Close();
		if (!p.WaitForExit(120000)) p.Kill();
		return output.Result;
	}
}
