/*
 * A bundle-asset load that waits for the base request to finish, then publishes the
 * AssetBundleManifest as ABManager.Manifest and returns false so ABManager stops updating it. The
 * loaders elsewhere wait on that property.
 */
using UnityEngine;

namespace LantaRa {
    public class ABLoadManifest : ABLoadAsset {
        
        public ABLoadManifest(string bundleName, string assetName, System.Type type) : base(bundleName, assetName, type) {}
        
        public override bool Update() {
            base.Update();
            if(m_Request != null && m_Request.isDone) {
                ABManager.Instance.Manifest = GetAsset<AssetBundleManifest>();
                Debug.Log("ABLoadManifest - Manifest Loaded: " + ABManager.Instance.Manifest.name);

                return false;
            }
            return true;
        }
    }
}
