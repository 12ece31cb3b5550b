// Stand-in for Unity's message dispatch: SendMessage/SendMessageUpwards/BroadcastMessage and calls by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, int direction)
		{
			if (go == null)
			{
				return;
			}
			List<GameObject> targets = new List<GameObject> { go };
			for (Transform t = go.transform.parentValue; direction < 0 && t != null; t = t.parentValue)
			{
				targets.Add(t.gameObject);
			}
			if (direction > 0)
			{
				targets.AddRange(go.GetComponentsInChildren<Transform>().Where(t => t != go.transform).Select(t => t.gameObject));
			}
			bool received = false;
			foreach (GameObject target in targets)
			{
				received |= Deliver(target, name, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyedFlag)
				{
					object result = Invoke(mb, name, value, hasValue, out bool found);
					received |= found;
					if (result is IEnumerator routine)
					{
						mb.StartCoroutine(routine);
					}
				}
			}
			return received;
		}

		internal static object Invoke(MonoBehaviour mb, string name, object value, bool hasValue, out bool found)
		{
			MethodInfo m = Find(mb.GetType(), name, value, hasValue);
			found = m != null;
			if (m == null)
			{
				return null;
			}
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			PlayerLoop.gameCalls++;
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException ex)
			{
				PlayerLoop.Report(ex.InnerException ?? ex);
				return null;
			}
			finally
			{
				PlayerLoop.gameCalls--;
			}
		}

		static MethodInfo Find(Type type, string name, object value, bool hasValue)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] named = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				MethodInfo zero = named.FirstOrDefault(m => m.GetParameters().Length == 0);
				MethodInfo one = named.FirstOrDefault(m => m.GetParameters().Length == 1 && (!hasValue || Accepts(m.GetParameters()[0].ParameterType, value)));
				if (zero != null || one != null)
				{
					return hasValue ? one ?? zero : zero ?? one;
				}
			}
			return null;
		}

		static bool Accepts(Type type, object value) => value == null ? !type.IsValueType || Nullable.GetUnderlyingType(type) != null : type.IsInstanceOfType(value);
	}
}
