/*
 * Holds only the ApplyAllPrefabs flag and has no behaviour of its own.
 */
using UnityEngine;
public class ApplyPrefabsInScene : MonoBehaviour
{
	public bool ApplyAllPrefabs;
}
