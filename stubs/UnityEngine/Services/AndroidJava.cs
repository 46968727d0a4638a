// Stand-in of Unity's AndroidJavaObject and AndroidJNI (the engine is not available here).
// There is no Java VM: objects only record the calls made on them and every call answers the
// default value of its return type (null for objects and arrays).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_sClassName;
		readonly List<string> m_lCalls = new List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			m_sClassName = className;
		}

		/// <summary>Calls made on this object, "method(arg count)" each, oldest first.</summary>
		internal IReadOnlyList<string> Calls => m_lCalls;

		void Record(string methodName, object[] args) => m_lCalls.Add(methodName + "(" + (args == null ? 0 : args.Length) + ")");

		public void Call(string methodName, params object[] args) => Record(methodName, args);

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return default(ReturnType);
		}

		public void Dispose() { }

		public override string ToString() => m_sClassName;
	}

	public static class AndroidJNI
	{
		static int s_iLocalFrames;

		public static int PushLocalFrame(int capacity)
		{
			s_iLocalFrames++;
			return 0;
		}

		public static IntPtr PopLocalFrame(IntPtr ptr)
		{
			if (s_iLocalFrames > 0)
				s_iLocalFrames--;
			return IntPtr.Zero;
		}
	}
}
