/*
 * Animates a uGUI Image by swapping its sprite. Awake falls back to the Image on the same object
 * and takes the frame count from the sprite array.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LantaRa {
    /// <summary>
    /// Frame animation of a uGUI Image: frame i shows sprite i of m_aoFrames.
    /// </summary>
    public class UIImageAnimation : BaseAnimation {
        [SerializeField]
        protected Sprite[] m_aoFrames;
        [SerializeField]
        protected Image m_oImage;

        protected override void Awake() {
            base.Awake();
            if(m_oImage == null) {
                m_oImage = this.GetComponent<Image>();
            }
            this.m_iFramesCount = (m_aoFrames != null) ? m_aoFrames.Length : 0;
        }

        public override void ToFrame(int iFrame) {
            // Frames outside 0 to count-1 are ignored, so with no sprites or no Image every call
            // does nothing.
            if(m_oImage == null || iFrame < 0 || iFrame >= this.m_iFramesCount) {
                return;
            }
            m_oImage.sprite = m_aoFrames[iFrame];
        }
    }
}
