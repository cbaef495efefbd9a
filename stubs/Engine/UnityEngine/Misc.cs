// Stand-in for Unity's engine (UnityEngine): Debug, Time, attributes, and parts that only store values (Renderer, Material, Texture, Camera, ParticleSystem, GUI).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Host.FrameTime; } }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		byte[] mBytes = new byte[0];
		public Texture2D(int width, int height) { }
		/// <summary>
		/// The bytes are kept without decoding, so LoadImage always returns true and EncodeToPNG
		/// returns the same array; Unity decodes into pixels, returns false on bad data and encodes
		/// afresh.
		/// </summary>
		public bool LoadImage(byte[] data) { mBytes = data ?? new byte[0]; return true; }
		public byte[] EncodeToPNG() { return mBytes; }
		public void Apply() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string property, Texture t) { mTextures[property] = t; }
		public Texture GetTexture(string property) { return mTextures.TryGetValue(property, out var t) ? t : null; }
		public bool HasProperty(string property) { return property == "_MainTex" || mTextures.ContainsKey(property); }
		public void SetTextureOffset(string property, Vector2 offset) { mOffsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { return mOffsets.TryGetValue(property, out var v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5f; }

	public class ParticleSystem : Component
	{
		bool mPlaying;
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public bool isPlaying { get { return mPlaying && gameObject.activeInHierarchy; } }
		public void Play() { mPlaying = true; }
		public void Stop() { mPlaying = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first active camera found is returned; Unity returns the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(); } }
		// Screen points map onto the world plane through the camera's position, one unit a pixel.
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + p; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public struct Ray { }
	public struct RaycastHit { }

	public class GUIStyle
	{
		public bool wordWrap;
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle(), button = new GUIStyle();
	}

	// GUI.Button is true once, in the frame after the host clicked its label; the rest draws nothing.
	public static class GUI
	{
		internal static string sClick, sClickNext;
		public static GUISkin skin { get; } = new GUISkin();
		public static bool Button(Rect r, string text)
		{
			if (sClick == null || sClick != text) return false;
			sClick = null;
			return true;
		}
		public static void Box(Rect r, string text) { }
		public static float HorizontalSlider(Rect r, float value, float min, float max) { return value; }
	}
}
