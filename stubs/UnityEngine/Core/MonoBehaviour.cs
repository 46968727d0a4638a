// Stand-in for Unity's MonoBehaviour (engine not available here): coroutines run by the
// frame loop of Engine (see Coroutines.cs).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

		public void StopAllCoroutines() => Coroutines.StopAll(this);
	}
}
