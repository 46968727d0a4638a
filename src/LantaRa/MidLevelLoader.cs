/*
 * Loads the level stored by LevelLoader.LoadMidLevel, always replacing the current scene; a
 * missing key gives an empty name.
 */
using UnityEngine;

namespace LantaRa {
    public class MidLevelLoader : LevelLoader {
        public override void LoadLevel() {
            this.m_sLevelToLoad = PlayerPrefs.GetString(ABUtils.NextLevelPP);
            this.m_bAdditive = false;
            base.LoadLevel();
        }
    }
}
