// Stand-in for EZ GUI: SpriteText, a text label. Holds its text and sizes; widths are estimated
// from the character count (half the character size a character).
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public float characterSize = 1f;
	public float maxWidth;
	public bool multiline = true;

	public string Text { get { return text; } set { text = value; } }
	// A label draws through a MeshRenderer, made on first use when the scene gave it none.
	public new Renderer renderer { get { Renderer r = GetComponent<Renderer>(); return r != null ? r : gameObject.AddComponent<MeshRenderer>(); } }

	public void SetCharacterSize(float size) { characterSize = size; }
	public void SetLineSpacing(float spacing) { }
	public float GetWidth(string s) { return (s ?? "").Replace("\n", "").Length * characterSize * 0.5f; }

	public int GetDisplayLineCount()
	{
		int n = 0;
		foreach (string line in (text ?? "").Split('\n'))
			n += multiline && maxWidth > 0 ? Math.Max(1, (int)Math.Ceiling(GetWidth(line) / maxWidth)) : 1;
		return n;
	}
}
