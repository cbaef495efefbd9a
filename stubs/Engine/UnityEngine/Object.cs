// Stand-in for Unity's engine (UnityEngine): Object (names, null when destroyed, Instantiate, Destroy, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed, mDestroyQueued;
		string mName = "";
		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.mDestroyed, bn = (object)b == null || b.mDestroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && mDestroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		internal static readonly List<Object> sPendingDestroy = new List<Object>();
		internal static readonly HashSet<GameObject> sKept = new HashSet<GameObject>();

		public static void Destroy(Object o)
		{
			if (o == null || o.mDestroyQueued) return;
			o.mDestroyQueued = true;
			sPendingDestroy.Add(o);
		}

		internal static void FlushDestroys()
		{
			while (sPendingDestroy.Count > 0)
			{
				var list = sPendingDestroy.ToArray();
				sPendingDestroy.Clear();
				foreach (var o in list) if (!o.mDestroyed) Kill(o);
			}
		}

		internal static void Kill(Object o)
		{
			if (o is GameObject go) go.Kill();
			else if (o is Component c) c.Kill();
			else o.mDestroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			// This stub keeps the root of a child object; Unity applies this only to root objects
			// and warns for children.
			if (go != null) sKept.Add(go.transform.root.gameObject);
		}

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is not a GameObject or a Component, such as a Material, comes back as
			// the same instance; Unity returns a new copy.
			if (src == null) return original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = src.CloneTree(map, null);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component oc) CopyFields(oc, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = pos ?? src.transform.position;
			copy.transform.rotation = rot ?? src.transform.rotation;
			copy.Wake();
			return original is GameObject ? copy : (Object)map[original];
		}

		// Field by field as Unity serializes: Unity objects are remapped into the clone, arrays, lists and
		// [Serializable] classes copied; values Unity cannot serialize (dictionaries, delegates) keep the new object's.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields are copied as well; Unity copies only public fields and those
					// marked SerializeField.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !Serializable(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) nl.Add(CopyValue(e, map));
				return nl;
			}
			var n = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, n, map);
			return n;
		}

		public static Object[] FindObjectsOfType(Type t)
		{
			var r = new List<Object>();
			foreach (var go in GameObject.sAll.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType(go)) r.Add(go);
				foreach (var c in go.mComponents) if (t.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}
	}
}
