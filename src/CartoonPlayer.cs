using System;
using UnityEngine;

/// <summary>
/// Plays a cartoon by the name of its AnimationCartoon object.
/// </summary>
public class CartoonPlayer : MonoBehaviour
{
	public AnimationCartoon[] mCartoons;

	/// <summary>
	/// onDone runs at the cartoon's end, or at once when no cartoon has that name.
	/// </summary>
	public void Play(string name, Action onDone)
	{
		for(int i = 0; i < mCartoons.Length; i++)
		{
			if(mCartoons[i].name == name)
			{
				mCartoons[i].gameObject.SetActive(true);
				mCartoons[i].Play(onDone);
				return;
			}
		}
		onDone();
	}
}
