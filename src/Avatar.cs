using UnityEngine;

/// <summary>
/// A player's figure in the gameplay scene (prefab); AvatarHandler shows it.
/// </summary>
public class Avatar : MonoBehaviour
{
}
