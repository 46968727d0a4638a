// Stand-in of Unity's AndroidJavaObject and AndroidJNI (the engine is not available here).
// There is no Java VM: every call answers the default value of its return type (null for objects
// and arrays).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_sClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_sClassName = className;
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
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
