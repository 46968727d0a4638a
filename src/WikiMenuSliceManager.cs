using UnityEngine;

/// <summary>
/// The wiki wheel: the base wheel with the angles set in the scene.
/// </summary>
public class WikiMenuSliceManager : MenuSliceManager
{
}
