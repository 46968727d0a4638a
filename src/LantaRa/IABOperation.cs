/*
 * Base for operations that ABManager polls each frame, where Update returns false once the
 * operation should leave the list. As an IEnumerator it can be yielded in a coroutine, which waits
 * while IsDone is false.
 */
using UnityEngine;
using System.Collections;

namespace LantaRa {
    public abstract class IABOperation : IEnumerator {
        public abstract bool Update();
        public abstract bool IsDone();

        public object Current { get { return null; } }
        public bool MoveNext() {
            return !IsDone();
        }

        public void Reset() { }
    }
}
