// Stand-in for Unity's engine (UnityEngine): Application (platform, reachability, language, scene loads, quit), Screen and Resources.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Catalan, English, French, German, Italian, Portuguese, Spanish, Unknown
	}

	public static class Application
	{
		internal static string sPersistentDataPath = Path.Combine(Path.GetTempPath(), "game-save");
		/// <summary>
		/// Always Android here, whatever machine runs the code; Unity reports the real player.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Settable here; in Unity it is read-only and reflects the device's network.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The device's own setting: the machine's language (LANG), through the current UI culture.
		public static SystemLanguage systemLanguage { get; } = Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.Unknown;
		public static string persistentDataPath { get { Directory.CreateDirectory(sPersistentDataPath); return sPersistentDataPath; } }
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(int index) { Host.RequestLoad(index); }
		public static void LoadLevel(string name) { Host.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestLoad(name); }
		/// <summary>
		/// Only prints the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { Console.WriteLine("[Quit]"); Host.Quit(); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 480;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	// Reads <app folder>/Resources/<path>.*: sound files become AudioClips, images Texture2Ds, anything else a TextAsset.
	// A missing asset is a silent placeholder clip (callers take it `as` the type they want).
	public static class Resources
	{
		static readonly System.Collections.Generic.Dictionary<string, Object> sLoaded = new System.Collections.Generic.Dictionary<string, Object>();
		public static Object Load(string path)
		{
			if (!sLoaded.TryGetValue(path, out var o) || o == null) o = sLoaded[path] = Read(path);
			return o;
		}
		static Object Read(string path)
		{
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			string name = Path.GetFileName(path);
			// A missing asset gives a silent AudioClip here, where Unity's Resources.Load returns
			// null.
			if (file == null) return new AudioClip { name = name };
			var bytes = File.ReadAllBytes(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".wav": return new AudioClip { name = name, length = WavLength(bytes) };
				case ".ogg": case ".mp3": return new AudioClip { name = name };
				case ".png": case ".jpg": var t = new Texture2D(1, 1) { name = name }; t.LoadImage(bytes); return t;
				default: return new TextAsset { name = name, bytes = bytes };
			}
		}

		static float WavLength(byte[] b)
		{
			if (b.Length < 44) return 1f;
			int byteRate = BitConverter.ToInt32(b, 28);
			return byteRate > 0 ? (b.Length - 44) / (float)byteRate : 1f;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
