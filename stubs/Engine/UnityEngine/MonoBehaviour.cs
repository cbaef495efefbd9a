// Stand-in for Unity's engine (UnityEngine): MonoBehaviour (messages by name, Invoke, coroutines and yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool mStarted;

		internal override void OnAwake() { Messages.Send(this, "Awake", null); }
		internal override void OnEnabled() { Messages.Send(this, "OnEnable", null); }
		internal override void OnDisabled() { Messages.Send(this, "OnDisable", null); }
		internal override void OnKilled() { StopAllCoroutines(); Invoker.sList.RemoveAll(i => i.mTarget == this); }

		/// <summary>
		/// If the named method doesn't exist, the call later does nothing in this stub; Unity logs
		/// an error that the method couldn't be called.
		/// </summary>
		public void Invoke(string method, float time) { Invoker.sList.Add(new Invoker { mTarget = this, mName = method, mAt = Time.time + time }); }
		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			Invoker.sList.Add(new Invoker { mTarget = this, mName = method, mAt = Time.time + time, mRepeat = repeatRate });
		}
		public void CancelInvoke(string method) { Invoker.sList.RemoveAll(i => i.mTarget == this && i.mName == method); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { mOwner = this };
			c.mStack.Push(routine);
			Coroutine.sList.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in Coroutine.sList) if (c.mOwner == this) c.mDone = true; }
	}

	// Finds a method by name on a component's class or its bases (any access, instance or static) and calls it;
	// exceptions are logged, as Unity does, and the frame goes on.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> sCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			if (sCache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !m.ContainsGenericParameters));
			return sCache[(type, name)] = list.ToArray();
		}

		internal static bool Has(Component c, string name) { return Find(c.GetType(), name).Length > 0; }

		internal static object Send(Component target, string name, object arg)
		{
			var methods = Find(target.GetType(), name);
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(m.IsStatic ? null : target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && target is MonoBehaviour mb && (name == "Start" || name == "Awake" || name == "OnEnable" || name == "OnLevelWasLoaded")) mb.StartCoroutine(e);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
	}

	internal class Invoker
	{
		internal static readonly List<Invoker> sList = new List<Invoker>();
		internal MonoBehaviour mTarget;
		internal string mName;
		internal float mAt, mRepeat;

		internal static void RunDue()
		{
			foreach (var i in sList.ToArray())
			{
				if (i.mAt > Time.time || !sList.Contains(i)) continue;
				if (i.mTarget == null) { sList.Remove(i); continue; }
				if (i.mRepeat > 0f) i.mAt += i.mRepeat; else sList.Remove(i);
				Messages.Send(i.mTarget, i.mName, null);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> sList = new List<Coroutine>();
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal MonoBehaviour mOwner;
		internal object mWait;
		internal float mUntil;
		internal bool mDone;

		bool Ready()
		{
			switch (mWait)
			{
				case WaitForSeconds _: return Time.time >= mUntil;
				case WWW w: return w.isDone;
				case AsyncOperation a: return a.isDone;
				case Coroutine c: return c.mDone;
				default: return true;
			}
		}

		internal void Step()
		{
			while (!mDone)
			{
				var top = mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); mDone = true; return; }
				if (!more)
				{
					mStack.Pop();
					if (mStack.Count == 0) mDone = true;
					continue;
				}
				if (top.Current is IEnumerator nested) { mStack.Push(nested); continue; }
				mWait = top.Current;
				if (mWait is WaitForSeconds s) mUntil = Time.time + s.mSeconds;
				return;
			}
		}

		internal static void RunDue()
		{
			foreach (var c in sList.ToArray())
				if (!c.mDone && c.mOwner != null && c.Ready()) c.Step();
			sList.RemoveAll(c => c.mDone || c.mOwner == null);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0 to 1 in this stub; Unity reports values in between while loading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
