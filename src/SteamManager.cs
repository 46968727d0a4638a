using UnityEngine;


/// <summary>
/// Internal MonoBehaviour with no fields or behaviour.
/// </summary>
internal class SteamManager : MonoBehaviour
{

}
