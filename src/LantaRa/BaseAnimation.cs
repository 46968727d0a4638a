/*
 * Frame-stepping playback base. Derived classes implement ToFrame to show a frame, and Update
 * advances one frame each time 1/FPS seconds have built up. Playback runs forward or in reverse
 * under one of three loop types, and Loop can count down a fixed number of passes. Play, Stop,
 * Pause and Resume raise matching events. Reset returns frame, direction, timer and loop count to
 * their start values. FramesCount stays 0 unless a derived class assigns it.
 */
using UnityEngine;

namespace LantaRa {
    public abstract class BaseAnimation : MonoBehaviour {
        public delegate void AnimEvent();
        public event AnimEvent OnAnimStart;
        public event AnimEvent OnAnimStop;
        public event AnimEvent OnAnimPause;
        public event AnimEvent OnAnimResume;
        [SerializeField]
        protected int m_iFPS = 30;
        [SerializeField]
        protected bool m_bPlayAtStart = false;
        [SerializeField]
        protected AnimationLoopType m_eLoopType;
        /// <summary>
        /// -1 means unlimited passes; a positive value counts the passes left, including the
        /// current one.
        /// </summary>
        protected int m_iLoopCount = -1;
        protected int m_iCurrentFrame = 0;
        protected int m_iFramesCount = 0;
        protected float m_fTimeSinceLastFrame = 0;
        protected float m_fTimeBetweenFrames;
        protected bool m_bPlay = false;
        protected bool m_bPaused = false;
        protected bool m_bReverse = false;

        public bool IsPlaying { get { return this.m_bPlay; } }
        public bool IsPaused { get { return this.m_bPaused; } }
        public int CurrentFrame { get { return this.m_iCurrentFrame; } }
        public int FPS { get { return this.m_iFPS; } }
        public int FramesCount { get { return this.m_iFramesCount; } }

        public abstract void ToFrame(int iFrame);

        protected virtual void Awake() {
            // An FPS of 0 makes this infinity in float math, so Update never advances a frame.
            this.m_fTimeBetweenFrames = 1.0f / this.m_iFPS;
        }

        protected virtual void Start() {
            if(this.m_bPlayAtStart) {
                this.Play(this.m_eLoopType);
            }
        }

        protected virtual void Update() {
            if(this.m_bPlay && !this.m_bPaused) {
                this.m_fTimeSinceLastFrame += Time.deltaTime;

                // The timer is zeroed rather than reduced, so at most one frame moves per Update
                // and leftover time is lost. At 30 FPS the step is about 0.033 s, so a 0.05 s
                // frame advances once and discards the remaining 0.017 s.
                if(this.m_fTimeSinceLastFrame >= this.m_fTimeBetweenFrames) {
                    if(this.m_bReverse) {
                        this.PreviousFrame();
                    } else {
                        this.NextFrame();
                    }
                    this.m_fTimeSinceLastFrame = 0;
                }
            }
        }

        protected virtual void OnEnable() {
            this.Reset();
            // Start is called directly so that a re-enabled object with m_bPlayAtStart plays again
            // from the first frame.
            this.Start();
        }

        protected virtual void OnDisable() {
            // Resetting here does not raise OnAnimStop.
            this.Reset();
        }

        protected virtual void OnDestroy() { }

        public virtual void Play(AnimationLoopType eLoopType) {
            this.Reset();
            this.m_eLoopType = eLoopType;
            this.m_bPlay = true;
            if(this.OnAnimStart != null) {
                this.OnAnimStart();
            }
        }

        public virtual void Play() {
            this.Play(this.m_eLoopType);
        }

        /// <summary>
        /// Play resets the loop count, direction and frame, so they are set only after it. OnAnimStart
        /// fires before they are set. A reverse play starts from the last frame.
        /// </summary>
        public virtual void PlayLoop(int iLoops, bool bReverse = false) {
            // Zero or negative counts are rejected because a negative loop count already means
            // endless.
            if(iLoops <= 0) {
                Debug.LogError("For infinite loop use Play(AnimationLoopType.Loop) instead. Obj: " + this.gameObject.name);
                return;
            }

            this.Play(AnimationLoopType.Loop);
            this.m_iLoopCount = iLoops;
            this.m_bReverse = bReverse;
            if(bReverse) {
                this.m_iCurrentFrame = this.m_iFramesCount - 1;
            }
        }

        public virtual void Stop() {
            this.Reset();
            if(this.OnAnimStop != null) {
                this.OnAnimStop();
            }
        }

        public virtual void Pause() {
            this.m_bPaused = true;
            if(this.OnAnimPause != null) {
                this.OnAnimPause();
            }
        }

        public virtual void Resume() {
            this.m_bPaused = false;
            if(this.OnAnimResume != null) {
                this.OnAnimResume();
            }
        }

        public virtual void NextFrame() {
            this.m_iCurrentFrame++;
            if(this.m_iCurrentFrame >= this.m_iFramesCount) {
                // Reached only after stepping past the last frame; ToFrame is never called with
                // that out-of-range index.
                switch(this.m_eLoopType) {
                    case AnimationLoopType.Loop:
                        // Trace for PlayLoop(2): the first wrap drops the count to 1, and reaching
                        // the end again with count 1 stops, giving two passes. An endless -1 stays
                        // at -1 through Mathf.Max.
                        if(this.m_iLoopCount < 0 || this.m_iLoopCount > 1) {
                            this.m_iCurrentFrame = 0;
                            this.ToFrame(this.m_iCurrentFrame);
                            this.m_iLoopCount = Mathf.Max(-1, this.m_iLoopCount - 1);
                        } else {
                            // Stop resets the animation and raises OnAnimStop, which
                            // AnimationRandomizer listens for.
                            this.Stop();
                        }
                        break;
                    case AnimationLoopType.NoLoop:
                        this.Stop();
                        break;
                    case AnimationLoopType.PingPong:
                        // PingPong turns around without repeating the last frame: with 5 frames,
                        // the step after frame 4 shows frame 3.
                        this.m_bReverse = true;
                        this.m_iCurrentFrame = this.m_iFramesCount - 1;
                        this.PreviousFrame();
                        break;
                    default:
                        Debug.LogError("BaseAnimation - m_eLoopType is not defined.");
                        break;
                }
            } else {
                this.ToFrame(this.m_iCurrentFrame);
            }
        }

        public virtual void PreviousFrame() {
            this.m_iCurrentFrame--;
            if(this.m_iCurrentFrame < 0) {
                switch(this.m_eLoopType) {
                    case AnimationLoopType.Loop:
                        if(this.m_iLoopCount < 0 || this.m_iLoopCount > 1) {
                            this.m_iCurrentFrame = this.m_iFramesCount - 1;
                            this.ToFrame(this.m_iCurrentFrame);
                            this.m_iLoopCount = Mathf.Max(-1, this.m_iLoopCount - 1);
                        } else {
                            this.Stop();
                        }
                        break;
                    case AnimationLoopType.NoLoop:
                        this.Stop();
                        break;
                    case AnimationLoopType.PingPong:
                        // PingPong never stops on its own; it only changes direction at each end.
                        this.m_bReverse = false;
                        this.m_iCurrentFrame = 0;
                        // A single frame has nowhere to turn to.
                        if(this.m_iFramesCount > 1) {
                            this.NextFrame();
                        }
                        break;
                    default:
                        Debug.LogError("BaseAnimation - m_eLoopType is not defined.");
                        break;
                }
            } else {
                this.ToFrame(this.m_iCurrentFrame);
            }
        }

        protected virtual void Reset() {
            this.m_bPlay = false;
            this.m_bReverse = false;
            this.m_iCurrentFrame = 0;
            this.m_fTimeSinceLastFrame = 0;
            this.m_iLoopCount = -1;
        }
    }
}
