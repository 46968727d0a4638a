using UnityEngine;

/// <summary>
/// Blocking error message: the message is logged as an error and stays on screen in a label.
/// </summary>
public class BSErrorWindow : MonoBehaviour
{
	#region Variables
	private sGUILabel m_oLabel;
	#endregion

	#region Properties
	public string Message
	{
		set
		{
			Debug.LogError("BSErrorWindow - " + value);

			if (m_oLabel == null)
			{
				GameObject oLabel = new GameObject("BSErrorWindow");
				oLabel.transform.parent = transform;
				oLabel.transform.localPosition = Vector3.zero;
				m_oLabel = oLabel.AddComponent<sGUILabel>();
			}

			m_oLabel.text = value;
		}
	}
	#endregion
}
