// Stand-in for Unity's engine (UnityEngine): GameObject (components, activation, hierarchy lifecycle).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> sAll = new List<GameObject>();
		internal readonly List<Component> mComponents = new List<Component>();
		bool mActive = true, mDying;
		internal bool mPrefab;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Attach(new Transform());
			sAll.Add(this);
			foreach (var t in components) AddComponent(t);
		}
		GameObject(string name, bool bare) { this.name = name; sAll.Add(this); }

		public Transform transform { get { return (Transform)mComponents[0]; } }
		public bool activeSelf { get { return mActive; } }
		/// <summary>
		/// A destroyed object simply reports false here; Unity throws when a destroyed object is
		/// accessed.
		/// </summary>
		public bool activeInHierarchy { get { return !mDestroyed && !mDying && mActive && !mPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (mActive == value || mDestroyed) return;
			bool was = activeInHierarchy;
			mActive = value;
			if (was != activeInHierarchy) Propagate(!was);
		}

		// Sends Awake/OnEnable (or OnDisable) down the subtree whose activeInHierarchy just changed.
		// A message that turns the object back stops the walk, as in Unity.
		internal void Propagate(bool on)
		{
			foreach (var c in mComponents.ToArray())
			{
				if (on != activeInHierarchy) return;
				if (c is Behaviour b) { if (on) b.Activate(); else { b.Deactivate(); (b as MonoBehaviour)?.StopAllCoroutines(); } }
			}
			foreach (var ch in transform.mChildren.ToArray())
				if (on == activeInHierarchy && ch.gameObject.mActive) ch.gameObject.Propagate(on);
		}

		internal void Wake()
		{
			if (activeInHierarchy) Propagate(true);
		}

		internal void Attach(Component c)
		{
			c.mGameObject = this;
			mComponents.Add(c);
		}

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			if (c is Behaviour b && activeInHierarchy) b.Activate();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type t) { return mComponents.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.mDestroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
		{
			return transform.Subtree().Where(x => includeInactive || x.gameObject.activeInHierarchy)
				.SelectMany(x => x.gameObject.mComponents.Where(c => t.IsInstanceOfType(c) && !c.mDestroyed)).ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type t) { return GetComponentsInChildren(t).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		internal GameObject CloneTree(Dictionary<object, object> map, Transform parent)
		{
			var copy = new GameObject(name, true) { mActive = mActive };
			map[this] = copy;
			foreach (var c in mComponents)
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
			}
			var t = copy.transform;
			t.localPosition = transform.localPosition; t.localRotation = transform.localRotation; t.localScale = transform.localScale;
			if (parent != null) { t.mParent = parent; parent.mChildren.Add(t); }
			foreach (var ch in transform.mChildren) ch.gameObject.CloneTree(map, t);
			return copy;
		}

		// Destroy at frame end: the subtree goes inactive (OnDisable), then OnDestroy and it compares equal to null.
		internal void Kill()
		{
			if (mDestroyed || mDying) return;
			bool was = activeInHierarchy;
			mDying = true;
			if (was) Propagate(false);
			KillTree();
			var p = transform.mParent;
			if (p != null) p.mChildren.Remove(transform);
			sKept.Remove(this);
		}
		void KillTree()
		{
			foreach (var ch in transform.mChildren.ToArray()) ch.gameObject.KillTree();
			foreach (var c in mComponents.ToArray()) if (c is MonoBehaviour m && m.mAwoken) Messages.Send(m, "OnDestroy", null);
			foreach (var c in mComponents) { c.mDestroyed = true; c.OnKilled(); }
			mDestroyed = true;
			sAll.Remove(this);
		}
	}
}
