using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class TextureDownloader : MonoBehaviour
{
	private static TextureDownloader Instance;
	/// <summary>
	/// Keys are the stripped URLs, shared by Save and Load.
	/// </summary>
	private static Dictionary<string, Texture> mCache = new Dictionary<string, Texture>();
	
	/// <summary>
	/// On a cache hit, the callback runs right away. Otherwise it runs after the download, and not
	/// at all if the download fails or gives no texture.
	/// </summary>
	public static void GetTexture(string url, Action<Texture> setAction)
	{
		if (null == Instance) 
		{
	        Instance = new GameObject("TextureDownloader").AddComponent<TextureDownloader>();
	        DontDestroyOnLoad(Instance.gameObject);
		}
		
		Texture cachedTexture = Load(url);
		
		if (cachedTexture != null)
		{
			setAction.DynamicInvoke(cachedTexture);
		}
		else
		{
        	Instance.StartCoroutine(Instance.DownloadTexture(url, setAction));
		}
	}
	
	private IEnumerator DownloadTexture(string url, Action<Texture> setAction)
	{
		var download = new WWW(url);
	
		yield return download;
		if (string.IsNullOrEmpty(download.error))
		{
			Texture2D texture = download.texture;
			if (null != texture)
			{
				texture.name = url;
				Save(url, texture);
				setAction.DynamicInvoke(texture);
			}
		}
	}

    /// <summary>
    /// The texture enters the memory cache only after the file write succeeds. After an
    /// IOException, the next request downloads it again.
    /// </summary>
    static void Save(string url, Texture2D texture)
    {
        url = url.Replace("/", string.Empty).Replace(".", string.Empty).Replace(":", string.Empty);
        string path = Application.persistentDataPath + "/" + url + ".png";

		try
		{
	        File.WriteAllBytes(path, texture.EncodeToPNG());
		}
		catch (IOException e)
		{
			Debug.LogWarning("ERROR when trying to write to path: " + path);
			Debug.Log(e.Message);
			Debug.Log(e.InnerException);
			Debug.Log("Stack Trace: \n" + e.StackTrace);
			return;
		}
		
		mCache[url] = texture;
    }

    static Texture Load(string url)
    {
        string key = url.Replace("/", string.Empty).Replace(".", string.Empty).Replace(":", string.Empty);
		
		if (mCache.ContainsKey(key))
		{
			return mCache[key];
		}
		else
		{
			string path = Application.persistentDataPath + "/" + key + ".png";
	        if (!File.Exists(path)) 
	        {
	            return null;
	        }
	
	        var bytes = File.ReadAllBytes(path);
	        // The 1x1 size is only a placeholder. LoadImage resizes the texture to the image
	        // stored in the PNG.
	        var texture = new Texture2D(1, 1);
	        texture.LoadImage(bytes);
	        texture.Apply();
			mCache[key] = texture;
			// The name is set to the full URL, matching what DownloadTexture gives downloaded
			// textures.
			texture.name = url;
	        return texture;
		}
    }
}
