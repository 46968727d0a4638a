/*
 * Scene-wide singleton that exposes two inspector-set values as read-only: whether texel density
 * checking is on, and the material TexelDensityChecker copies. A manager created on demand by
 * Instance has checking off and no material.
 */
using UnityEngine;

namespace LantaRa
{
    public class TextureDensityManager : Singleton<TextureDensityManager>
    {
        /// ///////////////////////////////////////////////////////////////////
        //  Variables
        /// ///////////////////////////////////////////////////////////////////
        #region PROPERTIES
        [SerializeField]
        private bool m_bChecking;
        [SerializeField]
        private Material m_matDensity;
        #endregion //PROPERTIES

        #region PROPERTIES
        public bool IsChecking
        {
            get { return m_bChecking; }
        }

        public Material DensityMaterial
        {
            get { return m_matDensity; }
        }
        #endregion
    }
}
