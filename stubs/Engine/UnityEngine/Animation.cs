// Stand-in for Unity's engine (UnityEngine): legacy Animation with clips, states, animation events and float curves
// on script fields (SetCurve; no poses are sampled).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> mEvents = new List<AnimationEvent>();
		/// <summary>
		/// Settable and 1 second by default here; in Unity length is read-only and comes from the
		/// clip's keys.
		/// </summary>
		public float length { get; set; } = 1f;
		public WrapMode wrapMode;
		public AnimationEvent[] events { get { return mEvents.ToArray(); } }
		public void AddEvent(AnimationEvent e) { mEvents.Add(e); }
		internal readonly List<(string path, Type type, string field, AnimationCurve curve)> mCurves = new List<(string, Type, string, AnimationCurve)>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { mCurves.Add((relativePath, type, propertyName, curve)); }
	}

	public class AnimationEvent
	{
		public string functionName, stringParameter;
		public float time, floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public class AnimationState
	{
		internal AnimationClip mClip;
		internal bool mPlaying;
		internal float mFired;
		internal float mTime;
		public float speed = 1f;
		internal Animation mOwner;
		// Setting the time of a playing state shows its curves' values there at once.
		public float time { get { return mTime; } set { mTime = mFired = value; if (mPlaying) mOwner.Sample(this, Math.Min(value, length)); } }
		internal WrapMode wrapMode;
		public float length { get { return mClip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationClip> mClips = new List<AnimationClip>();
		List<string> mNames = new List<string>();
		[NonSerialized] Dictionary<string, AnimationState> mStates;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (mStates == null)
				{
					mStates = new Dictionary<string, AnimationState>();
					for (int i = 0; i < mClips.Count; i++) Add(mClips[i], mNames[i]);
					if (clip != null && !mStates.Values.Any(s => s.mClip == clip)) Add(clip, clip.name);
				}
				return mStates;
			}
		}
		void Add(AnimationClip c, string name) { States[name] = new AnimationState { mClip = c, wrapMode = c.wrapMode, mOwner = this }; }

		public AnimationState this[string name] { get { return States.TryGetValue(name, out var s) ? s : null; } }
		public void AddClip(AnimationClip c, string name)
		{
			mClips.Add(c);
			mNames.Add(name);
			Add(c, name);
		}

		public bool isPlaying { get { return mOn && States.Values.Any(s => s.mPlaying); } }

		public bool Play() { return clip != null && Play(States.First(p => p.Value.mClip == clip).Key); }
		public bool Play(string name)
		{
			var s = this[name];
			if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			if (s == null || !mOn) return false;
			foreach (var o in States.Values) if (o != s) { o.mPlaying = false; o.time = 0f; }
			if (!s.mPlaying) { s.mPlaying = true; s.mFired = s.time > 0f ? s.time : -1f; }
			return true;
		}
		public void Stop() { foreach (var s in States.Values) { s.mPlaying = false; s.time = 0f; } }
		public void Rewind() { foreach (var s in States.Values) s.time = 0f; }

		internal override void OnDisabled() { Stop(); }

		internal static void Tick()
		{
			foreach (var a in GameObject.sAll.ToArray().SelectMany(g => g.mComponents.OfType<Animation>().ToArray()).ToList())
				foreach (var s in a.States.Values.Where(s => s.mPlaying).ToList())
					if (a.mOn && s.mPlaying) a.Advance(s);
		}

		// Moves the state on by a frame, sending the events passed; a Once clip stops and rewinds at its end.
		void Advance(AnimationState s)
		{
			float len = s.length, to = s.time + Time.deltaTime * s.speed;
			// PingPong wraps like Loop here, always running forward, where Unity plays it back and
			// forth.
			bool loop = (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) && len > 0;
			FireBetween(s, s.mFired, Math.Min(to, len));
			Sample(s, loop ? to % len : Math.Min(to, len));
			while (loop && to >= len && s.mPlaying) { to -= len; FireBetween(s, -1f, to); }
			if (!loop && to >= len && s.speed > 0)
			{
				if (s.wrapMode != WrapMode.ClampForever) { s.mPlaying = false; s.time = 0f; return; }
				to = len;
			}
			s.mTime = s.mFired = to;
		}
		// Writes each curve's value at time t into its field of the component at the curve's path.
		internal void Sample(AnimationState s, float t)
		{
			foreach (var c in s.mClip.mCurves)
			{
				var target = (c.path == "" ? transform : transform.Find(c.path))?.GetComponent(c.type);
				// Only a field named exactly as the curve's property is set, so names with a dot,
				// such as "localPosition.x", change nothing here, where Unity animates them.
				target?.GetType().GetField(c.field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.SetValue(target, c.curve.Evaluate(t));
			}
		}
		void FireBetween(AnimationState s, float from, float to)
		{
			foreach (var e in s.mClip.events.Where(e => e.time > from && e.time <= to).OrderBy(e => e.time).ToList())
				if (s.mPlaying && mOn) Fire(e);
		}

		void Fire(AnimationEvent e)
		{
			foreach (var m in gameObject.mComponents.OfType<MonoBehaviour>().ToArray())
			{
				var method = Messages.Find(m.GetType(), e.functionName).FirstOrDefault();
				if (method == null) continue;
				var ps = method.GetParameters();
				object arg = null;
				if (ps.Length == 1)
				{
					var t = ps[0].ParameterType;
					arg = t == typeof(string) ? e.stringParameter : t == typeof(int) || t.IsEnum ? e.intParameter : t == typeof(float) ? e.floatParameter
						: t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
					if (t.IsEnum) arg = Enum.ToObject(t, e.intParameter);
				}
				try { method.Invoke(method.IsStatic ? null : m, ps.Length == 1 ? new[] { arg } : null); }
				catch (System.Reflection.TargetInvocationException x) { Debug.LogException(x.InnerException); }
			}
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Curves are evaluated as straight lines through their keys (time, value), clamped at the ends.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// Unity interpolates with the keys' tangents (zero for keys made from time and value
		/// alone), giving eased rather than straight segments between keys.
		/// </summary>
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}
}
