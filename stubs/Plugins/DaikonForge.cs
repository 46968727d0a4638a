// Stand-in for the Daikon Forge GUI library (df* controls); the real library is not available here.
// The game runs its own GUI (DFSGUISettings.UsingDF is false), so only the members its Daikon Forge
// branches name are here: plain components that hold their values, and a sprite animation that
// "plays" for its length and then raises AnimationCompleted.
using UnityEngine;

public delegate void TweenNotification(dfTweenPlayableBase sender);

public class dfMouseEventArgs
{
}

public class dfControl : MonoBehaviour
{
	public float Opacity = 1f;
	public Vector3 Position;
	public int ZOrder = -1;
}

public class dfPanel : dfControl
{
}

public class dfLabel : dfControl
{
	public string Text = "";
}

public class dfSprite : dfControl
{
	public string SpriteName = "";
}

public class dfTextureSprite : dfControl
{
	public Texture Texture;
}

public abstract class dfTweenPlayableBase : MonoBehaviour
{
	public abstract bool IsPlaying { get; }
	public abstract void Play();
}

public class dfSpriteAnimation : dfTweenPlayableBase
{
	/// <summary>Length of the animation in seconds (the library's default).</summary>
	public float Length = 1f;

	public event TweenNotification AnimationCompleted;

	private bool m_bPlaying;
	private float m_fElapsed;

	public override bool IsPlaying
	{
		get { return m_bPlaying; }
	}

	public override void Play()
	{
		m_bPlaying = true;
		m_fElapsed = 0f;
	}

	private void Update()
	{
		if (!m_bPlaying)
		{
			return;
		}
		m_fElapsed += Time.deltaTime;
		if (m_fElapsed >= Length)
		{
			m_bPlaying = false;
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this);
			}
		}
	}
}
