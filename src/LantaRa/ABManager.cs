/*
 * Singleton that downloads, caches and reference-counts asset bundles and drives queued load
 * operations. Init loads the platform manifest bundle and queues an ABLoadManifest that sets
 * Manifest. LoadBundle and UnloadBundle read hashes and dependencies from the manifest, so they
 * need it set. Loaded bundles are kept by name as LoadedAssetBundle entries: LoadBundle adds a
 * reference after handling dependencies, and UnloadBundle removes one, unloading at zero. Update
 * polls each queued IABOperation every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace LantaRa {
    public class ABManager : Singleton<ABManager> {
        #region Vars
        string m_sBaseUrl;
        AssetBundleManifest m_AssetBundleManifest;
        /// <summary>
        /// Operations polled by Update; an entry leaves only when its own Update returns false.
        /// </summary>
        List<IABOperation> m_lProgressOps;
        /// <summary>
        /// Maps a bundle name to its LoadedAssetBundle; a name stays here only while it holds at
        /// least one reference.
        /// </summary>
        Hashtable m_hashLoadedBundles;
        public string BaseUrl { get { return this.m_sBaseUrl; } }
        public AssetBundleManifest Manifest {
            get { return m_AssetBundleManifest; }
            set { m_AssetBundleManifest = value; }
        }
        #endregion

        #region Global
        protected override void Init() {
            base.Init();

            // Initialize Vars
            this.m_lProgressOps = new List<IABOperation>();
            this.m_hashLoadedBundles = new Hashtable();
            this.m_AssetBundleManifest = null;

            this.LoadManifest();
            this.DontDestroyOnLoad();
        }

        void Update() {
            for(int i = 0; i < m_lProgressOps.Count; i++) {
                if(!m_lProgressOps[i].Update()) {
                    m_lProgressOps.RemoveAt(i);
                    // Steps back so the element that RemoveAt moved into slot i is not skipped.
                    i--;
                }
            }
        }
        #endregion

        #region Level
        public ABLoadLevel LoadLevel(string sLevelName, bool bAdditive, bool bAsync) {
            Debug.Log("LoadLevel - Level: "+ sLevelName);
            // This only starts the bundle load; the returned ABLoadLevel waits in its Update until
            // the bundle is registered.
            this.LoadBundle(ABUtils.LevelsBundle + "/" + sLevelName.ToLower());

            ABLoadLevel kRequest = new ABLoadLevel(sLevelName, bAdditive, bAsync);
            m_lProgressOps.Add(kRequest);
            return kRequest;
        }
        #endregion

        #region Bundles
        public LoadedAssetBundle GetLoadedBundle(string sBundleName) {
            LoadedAssetBundle kBundle = null;

            if(m_hashLoadedBundles.ContainsKey(sBundleName)) {
                kBundle = m_hashLoadedBundles[sBundleName] as LoadedAssetBundle;
            }

            return kBundle;
        }

        public Coroutine LoadBundle(string sBundleName) {
            LoadedAssetBundle kBundle = this.GetLoadedBundle(sBundleName);
            // An already loaded bundle only gains a reference, and so do its loaded dependencies,
            // which UnloadBundle releases with each reference. The null return tells callers there
            // is nothing to yield on.
            if(kBundle != null) {
                kBundle.References++;
                StartCoroutine(LoadBundleDependenciesRoutine(sBundleName));
                return null;
            }

            Debug.Log("LoadBundle - Boundle not Cached: " + sBundleName);

            // Load AB
            return StartCoroutine(LoadBundleRoutine(sBundleName));
        }

        IEnumerator LoadBundleRoutine(string sBundleName) {
            // Load Dependencies First
            yield return StartCoroutine(LoadBundleDependenciesRoutine(sBundleName));

            // Load current bundle
            WWW wBundle = WWW.LoadFromCacheOrDownload(m_sBaseUrl + sBundleName, m_AssetBundleManifest.GetAssetBundleHash(sBundleName));

            // The request above uses the manifest hash as its cache version, so a changed bundle
            // is downloaded again and an unchanged one comes from the cache.
            yield return wBundle;

            // On error nothing is registered, so GetLoadedBundle keeps returning null for this
            // name.
            if(wBundle.error == null) {
                if(!m_hashLoadedBundles.Contains(sBundleName)) {
                    m_hashLoadedBundles.Add(sBundleName, new LoadedAssetBundle(wBundle.assetBundle));
                    Debug.Log("ABManager - LoadBundleRoutine. Bundle Loaded: " + sBundleName);
                } else {
                    // An overlapping load registered it first: this load is one more reference to it.
                    this.GetLoadedBundle(sBundleName).References++;
                }
            } else {
                Debug.LogError("LoadBundleRoutine - Error: " + wBundle.error);
            }
        }

        IEnumerator LoadBundleDependenciesRoutine(string sBundleName) {
            // Each dependency name is switched to the current quality: on high quality "ui.sd"
            // becomes "ui.hd", and on low quality the reverse.
            string[] asDep = m_AssetBundleManifest.GetAllDependencies(sBundleName);
            for(int i = 0; i < asDep.Length; ++i) {
                if(Quality.UseHighQuality()) {
                    if(asDep[i].Contains(ABUtils.LowQualitySuffix)) {
                        asDep[i] = asDep[i].Replace(ABUtils.LowQualitySuffix, ABUtils.HighQualitySuffix);
                    }
                } else {
                    if(asDep[i].Contains(ABUtils.HighQualitySuffix)) {
                        asDep[i] = asDep[i].Replace(ABUtils.HighQualitySuffix, ABUtils.LowQualitySuffix);
                    }
                }
            }

            for(int i = 0; i < asDep.Length; ++i) {
                // Each dependency goes through LoadBundle, so it gains a reference whether or not
                // it was loaded before. Only new loads are waited on, one at a time.
                Coroutine c = this.LoadBundle(asDep[i]);
                if(c != null) {
                    yield return c;
                }
            }
        }

        public void UnloadBundle(string sBundleName) {
            LoadedAssetBundle kBundle = this.GetLoadedBundle(sBundleName);
            if(kBundle == null) {
                return;
            }

            // Unload(false) frees the bundle but keeps assets already taken from it in memory.
            if(--kBundle.References == 0) {
                kBundle.Bundle.Unload(false);
                m_hashLoadedBundles.Remove(sBundleName);
                Debug.Log("ABManager - UnloadBundle: " + sBundleName);
            }

            // Dependencies are released on every call, not only at zero, matching LoadBundle,
            // which references them on every call; they get the same quality mapping.
            string[] asDep = m_AssetBundleManifest.GetAllDependencies(sBundleName);
            for(int i = 0; i < asDep.Length; ++i) {
                if(Quality.UseHighQuality()) {
                    if(asDep[i].Contains(ABUtils.LowQualitySuffix)) {
                        asDep[i] = asDep[i].Replace(ABUtils.LowQualitySuffix, ABUtils.HighQualitySuffix);
                    }
                } else {
                    if(asDep[i].Contains(ABUtils.HighQualitySuffix)) {
                        asDep[i] = asDep[i].Replace(ABUtils.HighQualitySuffix, ABUtils.LowQualitySuffix);
                    }
                }
            }
            for(int i = 0; i < asDep.Length; ++i) {
                this.UnloadBundle(asDep[i]);
            }
        }
        #endregion

        #region Manifest
        void LoadManifest() {
            if(this.Manifest != null) {
                return;
            }

            string sPlatform = ABUtils.GetPlatformName();
            // On Android the base URL is streamingAssetsPath + "/AssetBundles/Android/", and the
            // manifest bundle is read from .../AssetBundles/Android/Android.
            this.m_sBaseUrl = ABUtils.GetRelativePath() + "/AssetBundles/" + sPlatform + "/";
            StartCoroutine(LoadManifestRoutine(m_sBaseUrl + sPlatform));

            // The operation names the same platform bundle that LoadManifestRoutine registers,
            // along with the manifest asset inside it.
            ABLoadManifest kOp = new ABLoadManifest(ABUtils.GetPlatformName(), "AssetBundleManifest", typeof(AssetBundleManifest));
            m_lProgressOps.Add(kOp);
        }

        IEnumerator LoadManifestRoutine(string sUrl) {
            Debug.Log("Loading Manifest at: " + sUrl);

            // Fetched without the cache, since no hash for it exists until the manifest itself is
            // loaded.
            WWW wManifest = new WWW(sUrl);
            yield return wManifest;

            if(wManifest.error == null) {
                m_hashLoadedBundles.Add(ABUtils.GetPlatformName(), new LoadedAssetBundle(wManifest.assetBundle));
            } else {
                Debug.LogError("LoadManifestRoutine - Error: " + wManifest.error);
            }
        }
        #endregion
    }
}
