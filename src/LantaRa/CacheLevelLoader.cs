/*
 * Chooses at startup between using the bundle cache and rebuilding it. Once Caching and the
 * manifest are ready, it checks whether every bundle of the current quality is cached at its
 * manifest hash. If any is missing it first checks free space. If any is missing or the cache is
 * empty, it clears the cache and loads the m_sCacheLevel scene. Otherwise it loads every such
 * bundle through ABManager and then the configured level through the base LevelLoader.
 */
using UnityEngine;
using System.Collections;

namespace LantaRa {
    public class CacheLevelLoader : LevelLoader {
        [SerializeField]
        string m_sCacheLevel = "Cache";
        [SerializeField]
        int m_iMB4HD = 10000;
        [SerializeField]
        int m_iMB4SD = 10000;

        public override void LoadLevel() {
            StartCoroutine(LoadLevelRoutine());
        }

        protected IEnumerator LoadLevelRoutine() {
            while(!Caching.ready) {
                yield return new WaitForSeconds(0.1f);
                Debug.Log("LoadLevelRoutine - Waiting for Cache");
            }

            while(ABManager.Instance.Manifest == null) {
                yield return new WaitForSeconds(0.1f);
                Debug.Log("LoadLevelRoutine - Waiting for manifest");
            }

            bool bCached = true;
            string[] asBundles = ABManager.Instance.Manifest.GetAllAssetBundles();
            for(int i = 0; i < asBundles.Length; ++i) {
                // The same quality filter as ABCacher: names carrying the other quality's suffix
                // are ignored.
                if((Quality.UseHighQuality() && asBundles[i].Contains(ABUtils.LowQualitySuffix)) || (!Quality.UseHighQuality() && asBundles[i].Contains(ABUtils.HighQualitySuffix))) {
                    continue;
                }
                // One bundle not cached at its current hash is enough to force a rebuild, so the
                // loop stops there.
                if(!Caching.IsVersionCached(ABManager.Instance.BaseUrl + asBundles[i], ABManager.Instance.Manifest.GetAssetBundleHash(asBundles[i]))) {
                    bCached = false;
                    break;
                }
            }

            bool bHD = Quality.UseHighQuality();
            if(!bCached) {
                // Too little space shows an error window and ends the routine without loading any
                // scene.
                if((bHD && Caching.maximumAvailableDiskSpace < m_iMB4HD) || (!bHD && Caching.maximumAvailableDiskSpace < m_iMB4SD)) {
                    Debug.LogError("No space Available");
                    BSErrorWindow kWindow = this.gameObject.AddComponent<BSErrorWindow>();
                    kWindow.Message = "No space Available";
                    yield break;
                }
            }

            if(!bCached || Caching.spaceOccupied <= 0L) {
                Debug.Log("CleanCache - Start");
                Caching.CleanCache();
                Debug.Log("CleanCache - End");

                Application.LoadLevel(m_sCacheLevel);
            } else {
                Debug.Log("AB Cached - Start");
                for(int i = 0; i < asBundles.Length; ++i) {
                    if((Quality.UseHighQuality() && asBundles[i].Contains(ABUtils.LowQualitySuffix)) || (!Quality.UseHighQuality() && asBundles[i].Contains(ABUtils.HighQualitySuffix))) {
                        continue;
                    }

                    // Each bundle gains a reference here; ones already loaded return null and are
                    // not waited on.
                    Coroutine c = ABManager.Instance.LoadBundle(asBundles[i]);
                    if(c != null) {
                        yield return c;
                    }
                }
                Debug.Log("AB Cached - End");

                base.LoadLevel();
            }
        }
    }
}
