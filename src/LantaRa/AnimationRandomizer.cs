/*
 * Plays a randomly chosen BaseAnimation from m_aAnims for a random number of loops, then picks
 * another when it stops if auto play is on. Each choice subscribes to that animation's OnAnimStop.
 * AnimFinished or OnDisable removes the subscription, and m_bPlaying records whether one is live.
 */
using UnityEngine;

namespace LantaRa {
    /// <summary>
    /// It finish all the loops of the chosen randomly animation.
    /// </summary>
    public class AnimationRandomizer : MonoBehaviour {
        [SerializeField]
        protected bool m_bAutoPlay;
        [SerializeField]
        protected BaseAnimation[] m_aAnims;
        protected bool m_bPlaying;
        [SerializeField]
        protected int m_iMinLoop = 1;
        [SerializeField]
        protected int m_iMaxLoop = 2;
        protected int m_iCurrentAnim;

        protected virtual void Awake() {
            if(this.m_aAnims == null || this.m_aAnims.Length <= 0) {
                Debug.LogError("AnimationRandomizer hasn't animations in Obj: " + this.gameObject.name);
            }

            // Loop counts are drawn with an exclusive upper bound, so min 1 and max 3 give one or
            // two loops, and the defaults 1 and 2 always give one.
            if(this.m_iMinLoop < 1 || this.m_iMaxLoop < 2 || this.m_iMinLoop > this.m_iMaxLoop) {
                Debug.LogError("AnimationRandomizer MinLoop and MaxLoop values are wrong. Obj: " + this.gameObject.name);
            }
        }

        protected virtual void Start() {
            // OnEnable has already started one when the component was first enabled.
            if(this.m_bAutoPlay && !this.m_bPlaying) {
                this.PlayRandomAnim();
            }
        }

        public virtual void PlayRandomAnim() {
            if(this.m_aAnims != null) {
                // Random.Range with int arguments excludes the maximum, so the index always falls
                // inside a non-empty array.
                this.m_iCurrentAnim = UnityEngine.Random.Range(0, this.m_aAnims.Length);
                this.PlayAnim();
            }
        }

        protected virtual void PlayAnim() {
            if(this.m_aAnims[this.m_iCurrentAnim] != null) {
                this.m_aAnims[this.m_iCurrentAnim].PlayLoop(UnityEngine.Random.Range(this.m_iMinLoop, this.m_iMaxLoop));
                // Subscribed after PlayLoop, whose Play call raises only OnAnimStart, so the
                // handler fires when this run ends.
                this.m_aAnims[this.m_iCurrentAnim].OnAnimStop += this.AnimFinished;
                this.m_bPlaying = true;
            } else {
                // A null slot is skipped by drawing again.
                this.PlayRandomAnim();
            }
        }

        protected virtual void AnimFinished() {
            this.m_bPlaying = false;
            this.m_aAnims[this.m_iCurrentAnim].OnAnimStop -= this.AnimFinished;
            if(this.m_bAutoPlay) {
                this.PlayRandomAnim();
            }
        }

        protected virtual void OnEnable() {
            if(this.m_bAutoPlay) {
                this.PlayRandomAnim();
            }
        }

        protected virtual void OnDisable() {
            if(this.m_bPlaying) {
                this.m_aAnims[this.m_iCurrentAnim].OnAnimStop -= this.AnimFinished;
                this.m_bPlaying = false;
            }
        }
    }
}
