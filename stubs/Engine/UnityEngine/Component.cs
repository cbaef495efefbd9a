// Stand-in for Unity's engine (UnityEngine): Component, Behaviour and Transform (translation-only hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject mGameObject;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject?.transform; } }
		public override string name { get { return mGameObject != null ? mGameObject.name : base.name; } set { if (mGameObject != null) mGameObject.name = value; else base.name = value; } }

		public Component GetComponent(Type t) { return mGameObject.GetComponent(t); }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// Destroying a component alone: OnDisable, OnDestroy, then it leaves its object.
		internal void Kill()
		{
			// Destroying a Transform does nothing in this stub; Unity refuses it and logs an
			// error.
			if (mDestroyed || this is Transform) return;
			if (this is Behaviour b) b.Deactivate();
			if (this is MonoBehaviour m && m.mAwoken) Messages.Send(m, "OnDestroy", null);
			mDestroyed = true;
			mGameObject.mComponents.Remove(this);
			OnKilled();
		}
		internal virtual void OnKilled() { }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		[NonSerialized] internal bool mAwoken, mOn;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mGameObject != null && mGameObject.activeInHierarchy && mAwoken) { if (value) Activate(); else Deactivate(); }
			}
		}

		// The object became active in the hierarchy (or the behaviour enabled): Awake once, then OnEnable.
		internal void Activate()
		{
			if (mDestroyed || Host.sBuilding || !mGameObject.activeInHierarchy) return;
			if (!mAwoken) { mAwoken = true; OnAwake(); if (mDestroyed || !mGameObject.activeInHierarchy) return; }
			if (mEnabled && !mOn) { mOn = true; OnEnabled(); }
		}
		internal void Deactivate()
		{
			if (mOn) { mOn = false; OnDisabled(); }
		}
		internal virtual void OnAwake() { }
		internal virtual void OnEnabled() { }
		internal virtual void OnDisabled() { }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform mParent;
		[NonSerialized] internal readonly List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (value == mParent) return;
				var world = position;
				bool was = mGameObject.activeInHierarchy;
				mParent?.mChildren.Remove(this);
				mParent = value;
				value?.mChildren.Add(this);
				position = world;
				if (was != mGameObject.activeInHierarchy) mGameObject.Propagate(!was);
			}
		}
		public Vector3 position
		{
			// World position just adds local positions up the chain and ignores parent rotation
			// and scale, which Unity applies.
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}
		/// <summary>
		/// In this stub rotation is only the local rotation; in Unity it is the world rotation,
		/// including the parents'.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Transform root { get { return mParent == null ? this : mParent.root; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int i) { return mChildren[i]; }
		/// <summary>
		/// RotateAround ignores point and leaves the position as it is, only adding axis times
		/// angle to the Euler angles; Unity also moves the position around the point.
		/// </summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle) { localRotation = Quaternion.Euler(localRotation.eulerAngles + axis.normalized * angle); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.mChildren.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach (var c in mChildren.ToArray()) foreach (var d in c.Subtree()) yield return d;
		}
		public IEnumerator GetEnumerator() { return mChildren.ToList().GetEnumerator(); }
	}
}
