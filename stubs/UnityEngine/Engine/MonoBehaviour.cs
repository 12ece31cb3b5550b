// Stand-in for Unity's MonoBehaviour: coroutines and Invoke on the simulated clock.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool startDone;

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null, false);
		public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(methodName, value, true);

		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			IEnumerator routine = Messages.Invoke(this, methodName, value, hasValue, out bool found) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) => Stop(c => c.methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
		public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
		public void StopAllCoroutines() => Stop(c => true);

		void Stop(System.Predicate<Coroutine> match)
		{
			foreach (Coroutine c in PlayerLoop.coroutines)
			{
				if (ReferenceEquals(c.owner, this) && match(c))
				{
					c.done = true;
				}
			}
		}

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = Time.timeValue + time });
		}

		public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		public bool IsInvoking() => PlayerLoop.invokes.Exists(i => ReferenceEquals(i.owner, this));
		public bool IsInvoking(string methodName) => PlayerLoop.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);
	}
}
