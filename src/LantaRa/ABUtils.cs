/*
 * Static names and paths shared by the bundle code: the StreamingAssets base path, a folder name
 * for each runtime platform, the levels bundle prefix, the two quality suffixes and the
 * PlayerPrefs key for the next level.
 */
using UnityEngine;

namespace LantaRa {
    public class ABUtils : MonoBehaviour {
        static string m_ksNextLevel = "NextLevelToLoad";
        static string m_ksLevelsBundle = "levels";
        static string m_ksHighQualitySuffix = ".hd";
        static string m_ksLowQualitySuffix = ".sd";

        /// <summary>
        /// Gets the StreamingAssets path.
        /// </summary>
        /// <returns>StreamingAssets path.</returns>
        public static string GetRelativePath() {
            return Application.streamingAssetsPath;
        }

        public static string GetPlatformName() {
            // Maps the running platform to its folder under AssetBundles. Any platform not listed,
            // such as the editor, yields null.
            switch(Application.platform) {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.OSXWebPlayer:
                case RuntimePlatform.WindowsWebPlayer:
                    return "WebPlayer";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                default:
                    return null;
            }
        }

        #region Private Access
        public string QualitySuffix {
            // Returns the suffix that matches Quality.UseHighQuality; unlike the static members,
            // this property needs an instance.
            get { return Quality.UseHighQuality() ? m_ksHighQualitySuffix : m_ksLowQualitySuffix;  }
        }

        public static string LevelsBundle { get { return m_ksLevelsBundle; } }
        public static string HighQualitySuffix { get { return m_ksHighQualitySuffix; } }
        public static string LowQualitySuffix { get { return m_ksLowQualitySuffix; } }
        public static string NextLevelPP { get { return m_ksNextLevel; } }
        #endregion
    }
}
