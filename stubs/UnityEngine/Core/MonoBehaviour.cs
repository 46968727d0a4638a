// Stand-in for Unity's MonoBehaviour (engine not available here): coroutines and Invoke run by the
// frame loop of Engine (see Coroutines.cs).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.CallForCoroutine(this, methodName, value);
			if (routine == null)
				return null;
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
		public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);
		public void StopCoroutine(string methodName) => Coroutines.Stop(this, methodName);
		public void StopAllCoroutines() => Coroutines.StopAll(this);

		public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Coroutines.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Coroutines.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);
		public bool IsInvoking() => Coroutines.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Coroutines.IsInvoking(this, methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
