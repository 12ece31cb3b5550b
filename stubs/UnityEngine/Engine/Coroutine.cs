// Stand-in for Unity's coroutine types (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, AsyncOperation) and their stepping.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		double until;
		int stepTick;

		Coroutine()
		{
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			// A null routine or owner gives null here, while Unity throws a NullReferenceException
			// for a null routine.
			if (routine == null || owner == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			PlayerLoop.coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void Step()
		{
			stepTick = PlayerLoop.tick;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				PlayerLoop.gameCalls++;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception ex)
				{
					PlayerLoop.Report(ex);
					more = false;
					done = true;
				}
				finally
				{
					PlayerLoop.gameCalls--;
				}
				if (done)
				{
					return;
				}
				if (!more)
				{
					stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				waitFor = top.Current;
				if (waitFor is IEnumerator sub)
				{
					stack.Push(sub);
				}
				else if (!(waitFor is Coroutine other && other.done))
				{
					until = Time.timeValue + (waitFor is WaitForSeconds w ? w.seconds : 0f);
					return;
				}
			}
		}

		internal bool Ready(bool endOfFrame)
		{
			if (done || stepTick >= PlayerLoop.tick || (waitFor is WaitForEndOfFrame) != endOfFrame)
			{
				return false;
			}
			(waitFor as WWW)?.Wait();
			return Time.timeValue >= until - 1e-6 && !(waitFor is Coroutine c && !c.done) && !(waitFor is AsyncOperation op && !op.isDone);
		}
	}
}
