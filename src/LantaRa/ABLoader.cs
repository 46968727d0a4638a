/*
 * Base for scene loaders. Its LoadLevel coroutine waits for the manifest, queues an ABLoadLevel
 * through ABManager, polls it every 0.1 s until done, then releases the level bundle.
 */
using UnityEngine;
using System.Collections;

namespace LantaRa {
    public class ABLoader : MonoBehaviour {
        private ABLoadLevel m_kRequest;
        public ABLoadLevel LevelLoader { get { return this.m_kRequest; } }

        protected IEnumerator LoadLevel(string sLevelName, bool bAdditive, bool bAsync) {
            Debug.Log("LoadLevel - Start");

            while(ABManager.Instance.Manifest == null) {
                yield return new WaitForSeconds(0.1f);
            }

            m_kRequest = ABManager.Instance.LoadLevel(sLevelName, bAdditive, bAsync);
            if(m_kRequest == null) { yield break; }
            while(m_kRequest != null && !m_kRequest.IsDone()) {
                yield return new WaitForSeconds(0.1f);
            }

            // Balances the reference that ABManager.LoadLevel added when it loaded this bundle.
            ABManager.Instance.UnloadBundle(ABUtils.LevelsBundle + "/" + sLevelName.ToLower());
            Debug.Log("LoadLevel - End");
        }
    }
}
