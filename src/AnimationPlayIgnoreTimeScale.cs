/*
 * Plays an Animation clip as an extension method, either through Unity's normal playback or, when
 * ignoreTimeScale is set, by stepping the clip itself with Time.unscaledDeltaTime so it moves at
 * real-time speed whatever Time.timeScale is. In that mode the method must be run with
 * StartCoroutine; each frame it sets the clip's normalized time, samples it, applies the wrap mode
 * at clip end and waits for the end of the frame. onComplete is only invoked from that path.
 */
using UnityEngine;
using System.Collections;

public static class AnimationPlayIgnoreTimeScale
{

	public static IEnumerator Play (this Animation animation, string clipName, bool ignoreTimeScale, System.Action onComplete)
	{
		if (ignoreTimeScale) {
			AnimationState _currState = animation [clipName];
			bool isPlaying = true;
			float _progressTime = 0.0f;
			bool _inReversePlaying = false;

			animation.Play (clipName);

			while (isPlaying) {
								_progressTime += Time.unscaledDeltaTime;

								// Progress is turned into a 0–1 fraction of the clip, e.g. length
								// 2s and 0.5s elapsed gives 0.25, or 0.75 while playing in
								// reverse.
								_currState.normalizedTime = _inReversePlaying ? (1.0f - _progressTime / _currState.length) : (_progressTime / _currState.length);
								animation.Sample ();

								if (_progressTime >= _currState.length) {
										switch (_currState.wrapMode) {
										case WrapMode.Once:
												isPlaying = false;
												break;
										case WrapMode.Loop:
												// Subtracting the length instead of resetting to
												// zero carries any overshoot into the next cycle.
												_progressTime -= _currState.length;
												break;
										case WrapMode.PingPong:
												_progressTime -= _currState.length;
												_inReversePlaying = !_inReversePlaying;
												break;
										// Nothing changes the loop flag here, so the coroutine
										// keeps running and onComplete is not reached.
										case WrapMode.ClampForever:
												break;
										case WrapMode.Default:
												Debug.LogWarning ("A Default Anim Finished. Animation should be played with wrap mode specified.");
												isPlaying = false;
												break;
										}
								}
								yield return new WaitForEndOfFrame ();
						}
						if (onComplete != null) onComplete ();
				} else {
						if (onComplete != null) Debug.LogWarning ("onComplete will not be called when you set \"ignoreTimeScale\" to true. Use Unity's animation handler instead!)");
						animation.Play (clipName);
				}
		}
}
