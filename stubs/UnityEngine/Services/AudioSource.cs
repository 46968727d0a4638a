// Stand-in of Unity's AudioSource (the engine is not available here). There is no sound device:
// the source keeps its play state and position. Audio runs in real time (not scaled by
// Time.timeScale), so the position advances by Time.unscaledDeltaTime while playing; a clip that
// does not loop stops at its length (a source counts as playing at least during the frame it was
// started, even with a 0 s placeholder clip); Play after Pause resumes. One-shots count as playing until their clip ends.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		AudioClip m_oClip;
		bool m_bPlaying;
		bool m_bPaused;
		float m_fTime;
		float m_fDelay;
		int m_iStartFrame = -1;
		// Remaining seconds of each one-shot still sounding, and the frame it started.
		List<KeyValuePair<float, int>> m_lOneShots = new List<KeyValuePair<float, int>>();

		public AudioClip clip
		{
			get { return m_oClip; }
			set { m_oClip = value; }
		}

		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying => m_bPlaying || m_lOneShots.Count > 0;

		/// <summary>Playback position of the clip in seconds.</summary>
		public float time
		{
			get { return m_fTime; }
			set { m_fTime = m_oClip == null ? 0f : Mathf.Clamp(value, 0f, m_oClip.length); }
		}

		/// <summary>Plays the clip from its start, or from where Pause left it.</summary>
		public void Play() => PlayDelayed(0f);

		public void PlayDelayed(float delay)
		{
			if (m_oClip == null)
				return;
			if (!m_bPaused)
				m_fTime = 0f;
			m_bPlaying = true;
			m_bPaused = false;
			m_fDelay = delay > 0f ? delay : 0f;
			m_iStartFrame = EngineHost.ServiceFrame;
		}

		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
				return;
			m_lOneShots.Add(new KeyValuePair<float, int>(clip.length, EngineHost.ServiceFrame));
		}

		public void Stop()
		{
			m_bPlaying = false;
			m_bPaused = false;
			m_fTime = 0f;
			m_fDelay = 0f;
			m_lOneShots.Clear();
		}

		/// <summary>Holds the position; the next Play goes on from there.</summary>
		public void Pause()
		{
			if (!m_bPlaying)
				return;
			m_bPlaying = false;
			m_bPaused = true;
		}

		void OnEnable()
		{
			if (playOnAwake && m_oClip != null)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}

		void Update()
		{
			int iFrame = EngineHost.ServiceFrame;
			float fDelta = Time.unscaledDeltaTime;

			for (int i = m_lOneShots.Count - 1; i >= 0; i--)
			{
				if (m_lOneShots[i].Value == iFrame)
					continue;
				float fLeft = m_lOneShots[i].Key - fDelta;
				if (fLeft <= 0f)
					m_lOneShots.RemoveAt(i);
				else
					m_lOneShots[i] = new KeyValuePair<float, int>(fLeft, m_lOneShots[i].Value);
			}

			if (!m_bPlaying || m_iStartFrame == iFrame)
				return;
			if (m_fDelay > 0f)
			{
				m_fDelay -= fDelta;
				if (m_fDelay > 0f)
					return;
				fDelta = -m_fDelay;
				m_fDelay = 0f;
			}
			m_fTime += fDelta;
			float fLength = m_oClip == null ? 0f : m_oClip.length;
			if (m_fTime < fLength)
				return;
			if (loop && fLength > 0f)
			{
				m_fTime %= fLength;
			}
			else
			{
				m_bPlaying = false;
				m_fTime = 0f;
			}
		}

		internal override void OnAfterClone(Component original)
		{
			m_lOneShots = new List<KeyValuePair<float, int>>();
		}
	}
}
