/*
 * In Start, when the TextureDensityManager singleton reports that checking is on, replaces every
 * material on this object's Renderer. Each replacement is a new copy of the manager's density
 * material that keeps the original material's main texture and tiling scale. A missing density
 * material, renderer or renderer materials is logged as an error and leaves the object unchanged.
 */
using UnityEngine;

namespace LantaRa
{
    public class TexelDensityChecker : MonoBehaviour
    {

        private Material m_matDensity;
        private Renderer m_scpRenderer;

        #region Unity Methods
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
            // Reading Instance creates a manager if none exists in the scene; such a manager has
            // checking off, so nothing changes.
            if (!Singleton<TextureDensityManager>.Instance.IsChecking) { return; }

            m_matDensity = Singleton<TextureDensityManager>.Instance.DensityMaterial;
            if (m_matDensity == null)
            {
                Debug.LogError("TextureDensityChecker - OBJ: " + this.gameObject.name + " - Density Material is null!");
                return;
            }
            m_scpRenderer = this.gameObject.GetComponent<Renderer>();
            if (m_scpRenderer == null)
            {
                Debug.LogError("TextureDensityChecker - OBJ: " + this.gameObject.name + " - The obj has no Render!");
                return;
            }
            if (m_scpRenderer.materials == null || m_scpRenderer.materials.Length <= 0)
            {
                Debug.LogError("TextureDensityChecker - OBJ: " + this.gameObject.name + " - The obj has no Material!");
                return;
            }

            int t_iCount = m_scpRenderer.materials.Length;
            Material[] t_vMaterials = new Material[t_iCount];
            for (int i = 0; i < t_iCount; i++)
            {
                // Each slot gets its own copy so it can carry its own texture and scale; the whole
                // array is then assigned in one step.
                t_vMaterials[i] = new Material(m_matDensity);
                t_vMaterials[i].mainTextureScale = m_scpRenderer.materials[i].mainTextureScale;
                t_vMaterials[i].mainTexture = m_scpRenderer.materials[i].mainTexture;
            }

            m_scpRenderer.materials = t_vMaterials;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        #endregion
    }
}
