/*
 * Serializable pairing of a language code with its text asset.
 */
using System;
using UnityEngine;

[Serializable]
public class I18NTextAsset
{
	public string LanguageCode;

	public TextAsset Asset;
}
