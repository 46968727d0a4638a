/*
 * Each frame, turns the level loader's async progress into a frame index and shows that frame on
 * every eye animation, once the loader and its operation exist.
 */
using UnityEngine;

public class LoadingEyes : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private LantaRa.LevelLoader m_kLoader = null;
	[SerializeField]
	private LantaRa.UIImageAnimation[] m_aaEyes = null;
	#endregion


	#region Behaviours
	#region UnityCallbacks

	private void Update()
	{
		if (m_kLoader != null && m_kLoader.LevelLoader != null && m_kLoader.LevelLoader.Operation != null)
		{

			// Progress 0.5 gives frame 3; progress 1.0 gives 6, capped to the last frame, 5.
			int iFrame = Mathf.Min(5, (int)( m_kLoader.LevelLoader.Operation.progress * 6));

			for (int i = 0; i < m_aaEyes.Length; ++i )
			{
				m_aaEyes[i].ToFrame(iFrame);
			}
		}
	}
	#endregion
	#endregion
}
