/*
 * Extends the operation base with a typed getter for an asset that a load operation produced.
 */
using UnityEngine;

namespace LantaRa {
    public abstract class IABLoadOperation : IABOperation {
        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }
}
