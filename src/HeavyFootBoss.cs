using UnityEngine;

public class HeavyFootBoss : BaseEnemy
{

    #region Methods

    /// <summary>
    /// Method callde from the anmimation
    /// </summary>
    private void Step()
    {
        SA_Haptic.instance.PlayEffect("HEAVY_BOSS");
    }

    #endregion
}
