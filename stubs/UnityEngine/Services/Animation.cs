// Stand-in of Unity's legacy Animation component, AnimationState, WrapMode and PlayMode (the
// engine is not available here). Clips have no curves, so playing changes nothing on screen: what
// is real is the timing. Each enabled state advances by Time.deltaTime * speed every frame; a
// Once/Default state stops (and rewinds) at its end, Loop and PingPong run on, ClampForever
// holds its last frame and keeps counting as playing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public sealed class AnimationState
	{
		float m_fTime;

		internal AnimationState(AnimationClip oClip, string sName, WrapMode eWrapMode)
		{
			clip = oClip;
			name = sName;
			wrapMode = eWrapMode;
			speed = 1f;
			weight = 1f;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip == null ? 0f : clip.length;

		public float time
		{
			get { return m_fTime; }
			set { m_fTime = value; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? m_fTime / length : 0f; }
			set { m_fTime = value * length; }
		}

		/// <summary>The wrap mode in force: the state's own, else Once.</summary>
		WrapMode EffectiveWrapMode => wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode;

		internal void Stop()
		{
			enabled = false;
			m_fTime = 0f;
		}

		internal void Advance(float fDelta, GameObject oTarget)
		{
			if (!enabled)
				return;
			float fOld = m_fTime;
			m_fTime += fDelta * speed;
			// The clip's events whose time was passed (once a loop round when it loops).
			if (clip != null && length > 0f)
			{
				foreach (AnimationEvent oEvent in clip.m_lEvents)
				{
					int iTimes = EffectiveWrapMode == WrapMode.Loop
						? (int)System.Math.Floor((m_fTime - oEvent.time) / length) - (int)System.Math.Floor((fOld - oEvent.time) / length)
						: (fOld < oEvent.time && m_fTime >= oEvent.time ? 1 : 0);
					for (int i = 0; i < iTimes; i++)
						oTarget.SendMessage(oEvent.functionName, SendMessageOptions.DontRequireReceiver);
				}
			}
			if (EffectiveWrapMode == WrapMode.Once && (speed >= 0f ? m_fTime >= length : m_fTime <= 0f))
				Stop();
		}

		internal AnimationState Copy()
		{
			var oCopy = new AnimationState(clip, name, wrapMode) { enabled = enabled, weight = weight, speed = speed };
			oCopy.m_fTime = m_fTime;
			return oCopy;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_lStates = new List<AnimationState>();
		AnimationClip m_oClip;
		WrapMode m_eWrapMode = WrapMode.Default;

		public bool playAutomatically { get; set; } = true;

		/// <summary>The clip Play started last (for the host's show; not Unity's).</summary>
		internal string LastPlayed { get; private set; }

		/// <summary>The default clip (played by Play()); setting it also lists it, as the editor does.</summary>
		public AnimationClip clip
		{
			get { return m_oClip; }
			set
			{
				m_oClip = value;
				if (value != null && Find(value.name) == null)
					AddClip(value, value.name);
			}
		}

		/// <summary>Setting it sets the wrap mode of every state, and of the states added later.</summary>
		public WrapMode wrapMode
		{
			get { return m_eWrapMode; }
			set
			{
				m_eWrapMode = value;
				foreach (AnimationState oState in m_lStates)
					oState.wrapMode = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState oState in m_lStates)
				{
					if (oState.enabled)
						return true;
				}
				return false;
			}
		}

		public AnimationState this[string name] => Find(name);

		AnimationState Find(string sName)
		{
			foreach (AnimationState oState in m_lStates)
			{
				if (oState.name == sName)
					return oState;
			}
			return null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				Debug.LogError("Animation.AddClip: clip is null");
				return;
			}
			WrapMode eMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_eWrapMode;
			AnimationState oOld = Find(newName);
			if (oOld != null)
			{
				oOld.clip = clip;
				oOld.wrapMode = eMode;
				return;
			}
			m_lStates.Add(new AnimationState(clip, newName, eMode));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState oState = Find(name);
			return oState == null ? null : oState.clip;
		}

		public int GetClipCount() => m_lStates.Count;

		public bool Play() => Play(PlayMode.StopSameLayer);

		public bool Play(PlayMode mode)
		{
			if (m_oClip == null)
				return false;
			return Play(m_oClip.name, mode);
		}

		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

		/// <summary>
		/// Starts the state (from where it is: a state already playing does not rewind) and stops
		/// the others (every state is on layer 0, so both modes stop them all).
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState oState = Find(animation);
			if (oState == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\n"
					+ "Please attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
				return false;
			}
			foreach (AnimationState oOther in m_lStates)
			{
				if (oOther != oState)
					oOther.Stop();
			}
			oState.enabled = true;
			oState.weight = 1f;
			LastPlayed = animation;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState oState in m_lStates)
				oState.Stop();
		}

		public bool IsPlaying(string name)
		{
			AnimationState oState = Find(name);
			return oState != null && oState.enabled;
		}

		/// <summary>Applies the current state times to the object: clips have no curves, so nothing changes.</summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator() => new List<AnimationState>(m_lStates).GetEnumerator();

		void Start()
		{
			if (playAutomatically && m_oClip != null)
				Play();
		}

		void Update()
		{
			float fDelta = Time.deltaTime;
			foreach (AnimationState oState in m_lStates)
				oState.Advance(fDelta, gameObject);
		}

		internal override void OnAfterClone(Component original)
		{
			var lStates = new List<AnimationState>();
			foreach (AnimationState oState in ((Animation)original).m_lStates)
				lStates.Add(oState.Copy());
			m_lStates = lStates;
		}
	}
}
