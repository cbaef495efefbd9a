// Stand-in for Unity's engine (UnityEngine): Host, the host side of the stand-in (scene builders, the frame loop, input for a frame).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;
		static readonly Dictionary<int, (string name, Action build)> sScenes = new Dictionary<int, (string, Action)>();
		static readonly Stopwatch sClock = Stopwatch.StartNew();
		static (int index, AsyncOperation op)? sPendingLoad;
		static double sLastStep;
		static long sFrame;
		internal static bool sBuilding;
		public static bool QuitRequested { get; internal set; }
		public static event Action OnQuit;

		public static void RegisterScene(int index, string name, Action build) { sScenes[index] = (name, build); }
		public static string SaveFolder { set { Application.sPersistentDataPath = value; } }

		// A prefab: an asset outside the scenes (never woken or found, kept across loads); its clones are scene objects.
		public static GameObject Prefab(string name) { return new GameObject(name) { mPrefab = true }; }

		public static void SetMouse(Vector3 position, bool down) { Input.Set(position, down); }
		public static void PressKey(KeyCode key) { Input.sKeysNext.Add(key); }
		public static void ClickGUI(string label) { GUI.sClickNext = label; }

		// One frame: input, Start, Update, invokes, coroutines, animations, LateUpdate, OnGUI; then destroys and a scene load.
		public static void Step()
		{
			if (WWW.sPending > 0)
			{
				double wait = sLastStep + FrameTime - sClock.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
			sLastStep = sClock.Elapsed.TotalSeconds;
			Time.time = ++sFrame * FrameTime;
			Input.BeginFrame();
			GUI.sClick = GUI.sClickNext;
			GUI.sClickNext = null;

			List<MonoBehaviour> fresh;
			while ((fresh = Live().Where(m => !m.mStarted).ToList()).Count > 0)
				foreach (var m in fresh) if (m.mOn && !m.mStarted) { m.mStarted = true; Messages.Send(m, "Start", null); }
			Send("Update");
			Invoker.RunDue();
			Coroutine.sList.RemoveAll(c => c.mOwner == null);
			Coroutine.RunDue();
			Animation.Tick();
			Send("LateUpdate");
			Send("OnGUI");
			GUI.sClick = null;

			Object.FlushDestroys();
			if (sPendingLoad != null) { Load(); Object.FlushDestroys(); }
		}


		static IEnumerable<MonoBehaviour> Live()
		{
			return GameObject.sAll.ToArray().SelectMany(g => g.mComponents.ToArray()).OfType<MonoBehaviour>().Where(m => m.mOn);
		}

		static void Send(string message)
		{
			foreach (var m in Live().Where(m => m.mStarted && Messages.Has(m, message)).ToList())
				if (m.mOn) Messages.Send(m, message, null);
		}

		internal static void SendAll(string message, object arg)
		{
			foreach (var m in Live().Where(m => Messages.Has(m, message)).ToList())
				if (m.mOn) Messages.Send(m, message, arg);
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			var s = sScenes.FirstOrDefault(p => p.Value.name == name);
			if (s.Value.build == null) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return new AsyncOperation(); }
			return RequestLoad(s.Key);
		}
		internal static AsyncOperation RequestLoad(int index)
		{
			var op = new AsyncOperation();
			sPendingLoad = (index, op);
			return op;
		}

		// Everything not kept by DontDestroyOnLoad goes, the scene's builder makes the new one (woken once it is
		// built, as a loaded scene is: Awake, OnEnable), then OnLevelWasLoaded.
		static void Load()
		{
			var (index, op) = sPendingLoad.Value;
			sPendingLoad = null;
			foreach (var go in GameObject.sAll.Where(g => g.transform.parent == null && !g.mPrefab && !Object.sKept.Contains(g)).ToList()) Object.Kill(go);
			Invoker.sList.RemoveAll(i => i.mTarget == null);
			Application.loadedLevel = index;
			Application.loadedLevelName = sScenes[index].name;
			sBuilding = true;
			try { sScenes[index].build(); }
			finally { sBuilding = false; }
			foreach (var go in GameObject.sAll.Where(g => g.transform.parent == null).ToList()) go.Wake();
			op.isDone = true;
			SendAll("OnLevelWasLoaded", index);
		}

		internal static void Quit()
		{
			QuitRequested = true;
			OnQuit?.Invoke();
		}
	}
}
