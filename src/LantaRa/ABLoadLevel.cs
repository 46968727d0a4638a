/*
 * One queued scene load that ABManager polls each frame. It waits until the scene's bundle is
 * registered, loads the scene by name either at once or through an AsyncOperation, and reports
 * completion through IsDone.
 */
using UnityEngine;

namespace LantaRa {
    public class ABLoadLevel : IABOperation {
        protected string m_sLevelName;
        protected string m_sBundleName;
        protected bool m_bAdditive;
        protected bool m_bAsync;
        protected AsyncOperation m_Request;
        protected bool m_bLoaded;

        public ABLoadLevel(string sLevelName, bool bAdditive, bool bAsync) {
            m_sLevelName = sLevelName;
            // Scene bundles sit under the levels prefix with lowercase names, so "Forest" maps to
            // "levels/forest".
            m_sBundleName = ABUtils.LevelsBundle + "/" + m_sLevelName.ToLower();
            m_bAdditive = bAdditive;
            m_bAsync = bAsync;
            m_bLoaded = false;
            m_Request = null;
        }

        public override bool IsDone() {
            // Sync loads are done once m_bLoaded is set; async loads are done when the request
            // reports isDone.
            return ((m_Request == null && m_bLoaded) || (m_Request != null && m_Request.isDone));
        }

        public override bool Update() {
            // Returning false drops this operation from ABManager's list, which happens on the
            // call after the load was started.
            if(m_Request != null || (m_Request == null && m_bLoaded)) {
                return false;
            }

            LoadedAssetBundle kBundle = ABManager.Instance.GetLoadedBundle(m_sBundleName);
            if(kBundle != null) {
                // Sync
                if(!m_bAsync) {
                    if(!m_bAdditive) {
                        Application.LoadLevel(m_sLevelName);
                    } else {
                        Application.LoadLevelAdditive(m_sLevelName);
                    }
                    m_bLoaded = true;
                // Async
                } else {
                    if(m_Request == null) {
                        m_Request = m_bAdditive ? Application.LoadLevelAdditiveAsync(m_sLevelName)
                                                : Application.LoadLevelAsync(m_sLevelName);
                    }
                }
            }

            // True keeps the operation queued while the bundle is missing, and for one more frame
            // after the load starts.
            return true;
        }

        public AsyncOperation Operation { get { return m_Request; } }
    }
}
