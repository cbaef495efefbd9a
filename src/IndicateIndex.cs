using UnityEngine;

/// <summary>
/// Shows only the child at the given index; an index out of range hides them all.
/// </summary>
public class IndicateIndex : MonoBehaviour
{
	public void Indicate(int index)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(i == index);
		}
	}
}
