/*
 * Scene loader driven from the inspector or from code. It names a level, with optional additive or
 * async loading, and starts ABLoader's bundle-backed LoadLevel routine. LoadMidLevel stores the
 * final level under the PlayerPrefs key that MidLevelLoader reads, then loads the MidLoading
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace LantaRa {
    public class LevelLoader : ABLoader {
        const string m_ksLoading = "LOADING";

        [SerializeField]
        protected string m_sLevelToLoad = string.Empty;
        [SerializeField]
        protected bool m_bAdditive;
        [SerializeField]
        protected bool m_bAsync;
        [SerializeField]
        protected bool m_bLoadAtStart;
        [SerializeField]
        Text m_oLoadingText;

        protected Coroutine m_kLoadLevelRoutine;

        public Action OnBeforeLoadLevel;

        virtual protected void Start() {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            m_kLoadLevelRoutine = null;
            if(m_oLoadingText != null) {
                m_oLoadingText.text = Language.Get(m_ksLoading, GameManager.sk_sTUTADV_SHEET, true);
            }
            if(m_bLoadAtStart) {
                LoadLevel();
            }
        }

        virtual public void LoadMidLevel(string sNextLevel) {
            // Stored in PlayerPrefs so the value is still there after the scene changes.
            PlayerPrefs.SetString(ABUtils.NextLevelPP, sNextLevel);
            m_sLevelToLoad = "MidLoading";
            LoadLevel();
        }

        public void LoadLevel(string sLevel) {
            m_sLevelToLoad = sLevel;
            LoadLevel();
        }

        public virtual void LoadLevel() {
            if(this.OnBeforeLoadLevel != null) {
                this.OnBeforeLoadLevel();
            }
            // Each call starts a new routine; an earlier one that is still running is not stopped.
            m_kLoadLevelRoutine = StartCoroutine(LoadLevel(m_sLevelToLoad, m_bAdditive, m_bAsync));
        }

        virtual protected void Update() {
        }
    }
}
