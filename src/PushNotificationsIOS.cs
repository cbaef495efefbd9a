using UnityEngine;
/// <summary>
/// Has no members; it only fills the mIOS slot of VeldeRiaNotifications.
/// </summary>
public class PushNotificationsIOS : MonoBehaviour
{
}
