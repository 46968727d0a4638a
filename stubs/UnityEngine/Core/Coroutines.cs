// Stand-in for Unity's coroutines and yield instructions (engine not available here).
// A coroutine runs at once up to its first yield; then the frame loop resumes it:
// null (or any other value) next frame, WaitForSeconds after that much scaled time,
// WaitForEndOfFrame at the end of the frame, a Coroutine when it has finished, a nested
// IEnumerator runs in place (the outer one waits for it), and any YieldInstruction while its
// KeepWaiting is true. Coroutines stop when their GameObject is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		/// <summary>True while a coroutine that yielded this must keep waiting.</summary>
		internal virtual bool KeepWaiting => false;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		// What the coroutine waits for.
		internal object m_wait;
		internal int m_waitFrame;
		internal double m_waitUntil;

		internal Coroutine()
		{
		}

		internal override bool KeepWaiting => !m_done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		internal float m_progress;

		public bool isDone => m_isDone;
		public float progress => m_progress;

		internal override bool KeepWaiting => !m_isDone;
	}

	internal static class Coroutines
	{
		private static readonly List<Coroutine> s_running = new List<Coroutine>();

		internal static void Reset()
		{
			s_running.Clear();
		}

		#region Coroutines

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (owner == null)
				return null;
			if (!owner.m_gameObject.activeInHierarchy || !Engine.IsLive(owner.m_gameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_root = routine };
			co.m_stack.Push(routine);
			s_running.Add(co);
			Advance(co);
			return co;
		}

		private static bool OwnerAlive(Coroutine co) => !co.m_owner.m_destroyed && co.m_owner.m_gameObject.activeInHierarchy;

		private static void Finish(Coroutine co)
		{
			co.m_done = true;
			co.m_stack.Clear();
			co.m_wait = null;
		}

		/// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
		private static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				if (!OwnerAlive(co))
				{
					Finish(co);
					return;
				}
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.m_done)
					return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
					{
						Finish(co);
						// Coroutines waiting for this one go on at once, as in Unity.
						foreach (Coroutine waiter in s_running.ToArray())
						{
							if (!waiter.m_done && waiter.m_wait == co)
								Advance(waiter);
						}
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					continue;
				}
				if (current is Coroutine other && other.m_done)
					continue;
				co.m_wait = current;
				co.m_waitFrame = Engine.s_frame;
				if (current is WaitForSeconds wfs)
					co.m_waitUntil = Time.s_time + wfs.m_Seconds;
				return;
			}
		}

		/// <summary>After Update: resumes the coroutines whose wait is over (all but WaitForEndOfFrame).</summary>
		internal static void RunFramePass()
		{
			int frame = Engine.s_frame;
			foreach (Coroutine co in s_running.ToArray())
			{
				if (co.m_done)
					continue;
				if (!OwnerAlive(co))
				{
					Finish(co);
					continue;
				}
				object w = co.m_wait;
				bool resume;
				if (w is WaitForEndOfFrame)
					resume = false;
				else if (w is Coroutine other)
					resume = other.m_done;
				else if (co.m_waitFrame >= frame)
					resume = false;
				else if (w is WaitForSeconds)
					resume = Time.s_time + 1E-5 >= co.m_waitUntil;
				else if (w is YieldInstruction yi)
					resume = !yi.KeepWaiting;
				else
					resume = true;
				if (resume)
					Advance(co);
			}
			s_running.RemoveAll(c => c.m_done);
		}

		/// <summary>End of frame: resumes the coroutines that yielded WaitForEndOfFrame before this pass.</summary>
		internal static void RunEndOfFramePass()
		{
			foreach (Coroutine co in s_running.ToArray())
			{
				if (co.m_done || !(co.m_wait is WaitForEndOfFrame))
					continue;
				if (!OwnerAlive(co))
				{
					Finish(co);
					continue;
				}
				Advance(co);
			}
			s_running.RemoveAll(c => c.m_done);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_running)
			{
				if ((object)co.m_owner == owner)
					Finish(co);
			}
		}

		#endregion
	}
}
