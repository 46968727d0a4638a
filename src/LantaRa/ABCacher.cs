/*
 * Brings every asset bundle of the current quality into the cache, then hands over to a level
 * loader. Start runs one coroutine that opens the main OBB expansion file and waits for
 * ABManager's manifest. It then loads the bundles one after another, waits for Caching.ready and
 * raises m_bCached. Update turns that flag into a single LevelLoader.LoadLevel call.
 */
using UnityEngine;
using System.Collections;

namespace LantaRa {
    public class ABCacher : MonoBehaviour {
        [SerializeField]
        private LevelLoader m_kLevelLoader;
        private bool m_bCached = false;

        void Start() {
            StartCoroutine( this.CacheRoutine() );
        }

        IEnumerator CacheRoutine() {
            m_bCached = false;
            yield return LoadOBBFile();
            while(ABManager.Instance.Manifest == null) {
                yield return new WaitForSeconds(0.1f);
            }
            string[] asBundles = ABManager.Instance.Manifest.GetAllAssetBundles();
            for(int i = 0; i < asBundles.Length; ++i) {
                // Bundles carrying the other quality's suffix are skipped: on high quality a name
                // containing the low-quality suffix is passed over, and the reverse on low
                // quality.
                if((Quality.UseHighQuality() && asBundles[i].Contains(ABUtils.LowQualitySuffix)) || (!Quality.UseHighQuality() && asBundles[i].Contains(ABUtils.HighQualitySuffix))) {
                    continue;
                }
                yield return StartCoroutine(this.CacheBundleRoutine(asBundles[i]));
            }

            while(!Caching.ready) {
                yield return new WaitForSeconds(0.1f);
            }
            m_bCached = true;
        }

        IEnumerator CacheBundleRoutine(string sBundleName) {
            Debug.Log("CacheBundleRoutine - Caching: " + sBundleName);
            // LoadBundle returns null for a bundle that is already loaded, and yielding null waits
            // only one frame.
            yield return ABManager.Instance.LoadBundle(sBundleName);
        }

        void Update() {
            if(m_bCached) {
                m_kLevelLoader.LoadLevel();
                // Cleared at once so the level is loaded a single time, not every frame.
                m_bCached = false;
            }
        }

        IEnumerator LoadOBBFile() {
            string sPath = GooglePlayDownloader.GetExpansionFilePath();
            string sMainPath = GooglePlayDownloader.GetMainOBBPath(sPath);
            // With no expansion file yet a fetch is started, and the loop below polls every 0.25 s
            // until the main OBB path appears.
            if(sPath == null) {
                GooglePlayDownloader.FetchOBB();
            }

            while(sMainPath == null) {
                string sExpPath = GooglePlayDownloader.GetExpansionFilePath();
                sMainPath = GooglePlayDownloader.GetMainOBBPath(sExpPath);
                yield return new WaitForSeconds(.25f);
            }

            string sURL = "file://" + sMainPath;
            WWW www = WWW.LoadFromCacheOrDownload(sURL, 0);
            yield return www;

            // A failed load only shows an error window; CacheRoutine still goes on to wait for the
            // manifest and load the bundles.
            if(www.error != null) {
                BSErrorWindow kWindow = this.gameObject.AddComponent<BSErrorWindow>();
                kWindow.Message = "Download error. Please restart the app. Error: " + www.error;
            }
        }

    }
}
