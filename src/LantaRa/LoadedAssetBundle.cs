/*
 * A loaded AssetBundle with its reference count, which starts at 1 for the load that created it.
 * ABManager raises the count on repeat loads, lowers it on unload, and unloads the bundle when it
 * reaches 0.
 */
using UnityEngine;

namespace LantaRa {
    public class LoadedAssetBundle {
        AssetBundle m_AssetBundle;
        int m_ReferencedCount;
        string[] m_asDependencies;

        public LoadedAssetBundle(AssetBundle assetBundle) {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = 1;
        }

        public int References {
            get { return m_ReferencedCount; }
            set { m_ReferencedCount = value; }
        }

        public AssetBundle Bundle {
            get { return m_AssetBundle; }
        }

        public string[] Dependencies {
            get { return m_asDependencies; }
            set { m_asDependencies = value; }
        }
    }
}
