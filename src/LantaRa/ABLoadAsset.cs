using UnityEngine;

namespace LantaRa {
    /// <summary>
    /// Loads one asset from a bundle: waits until ABManager has the bundle loaded, then starts an
    /// asynchronous load of the asset. Update returns false once the request has started.
    /// </summary>
    public class ABLoadAsset : IABLoadOperation {
        protected string m_sBundleName;
        protected string m_sAssetName;
        protected System.Type m_kType;
        protected AssetBundleRequest m_Request = null;

        public ABLoadAsset(string bundleName, string assetName, System.Type type) {
            m_sBundleName = bundleName;
            m_sAssetName = assetName;
            m_kType = type;
        }

        public override bool Update() {
            if(m_Request != null) {
                return false;
            }

            LoadedAssetBundle kBundle = ABManager.Instance.GetLoadedBundle(m_sBundleName);
            if(kBundle != null) {
                m_Request = kBundle.Bundle.LoadAssetAsync(m_sAssetName, m_kType);
                return false;
            }

            return true;
        }

        public override bool IsDone() {
            return m_Request != null && m_Request.isDone;
        }

        /// <summary>
        /// The loaded asset as T, or null while loading or when it is not a T.
        /// </summary>
        public override T GetAsset<T>() {
            if(m_Request != null && m_Request.isDone) {
                return m_Request.asset as T;
            }
            return null;
        }
    }
}
