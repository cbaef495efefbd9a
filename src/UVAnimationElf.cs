/*
 * Scrolls the renderer's main texture and lightmap each frame, each moving at its own velocity, by
 * adding velocity times frame time to the texture offset.
 */
using UnityEngine;

public class UVAnimationElf : MonoBehaviour 
{
	private Material mMaterial;
	public Vector2 mMainTextureVelocity = Vector2.right;
	public Vector2 mLightmapVelocity    = Vector2.right;

	void Awake()
	{
		mMaterial = this.renderer.material;
	}
	
	void Update () 
	{
		if (mMaterial.HasProperty("_MainTex"))
		{
			UpdateAnimation("_MainTex", mMainTextureVelocity);
		}

		if (mMaterial.HasProperty("_LightMap"))
		{
			UpdateAnimation("_LightMap", mLightmapVelocity);
		}
	}

	void UpdateAnimation(string textureName, Vector2 speed) 
	{
		// Speed is in offset units per second, so (1,0) over a 0.5 s frame adds 0.5 to x.
		mMaterial.SetTextureOffset(textureName, mMaterial.GetTextureOffset (textureName) + speed * Time.deltaTime);
	}

}
