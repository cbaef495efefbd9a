// Helpers for the scene builders: placeholder objects, labels and wired buttons, as the editor would make them.
using System;
using UnityEngine;

public static class Build
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		var c = go.AddComponent<T>();
		init?.Invoke(c);
		return c;
	}

	// A child object holding one component.
	public static T Child<T>(GameObject parent, string name, Action<T> init = null) where T : Component
	{
		return Add(Obj(name, parent), init);
	}

	public static SpriteText Label(GameObject parent, string name, string text = "")
	{
		return Child<SpriteText>(parent, name, t => t.Text = text);
	}

	// A button that calls method on target when tapped (the scene's wiring).
	public static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		return Child<UIButton>(parent, name, b => { b.scriptWithMethodToInvoke = target; b.methodToInvoke = method; });
	}

	// A button whose ButtonAction subclass does the work.
	public static T ActionButton<T>(GameObject parent, string name, Action<T> init = null) where T : ButtonAction
	{
		var go = Obj(name, parent);
		Add<UIButton>(go);
		return Add(go, init);
	}

	public static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
	{
		var clip = new AnimationClip { name = name, length = length };
		foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.function });
		return clip;
	}
}
