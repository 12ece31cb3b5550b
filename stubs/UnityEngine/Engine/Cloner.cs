// Stand-in for Unity's Instantiate: a deep copy of the hierarchy whose serialized fields point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original is Component oc ? oc.gameObject : null);
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Copy(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map, 0);
				}
			}
			PlayerLoop.Sync(root);
			return (Object)map[original];
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject d = new GameObject(s.name) { tag = s.tag, layer = s.layer, blank = s.blank, fillDepth = s.fillDepth, activeSelfValue = s.activeSelfValue };
			Transform st = s.transform;
			Transform dt = d.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (parent != null)
			{
				dt.parentValue = parent;
				parent.children.Add(dt);
			}
			d.absent.AddRange(s.absent);
			map[s] = d;
			map[st] = dt;
			foreach (Component c in s.components.ToArray())
			{
				if (c is Transform || c.destroyedFlag)
				{
					continue;
				}
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.hostObject = d;
				d.components.Add(n);
				if (c is Behaviour b)
				{
					((Behaviour)n).enabledFlag = b.enabledFlag;
				}
				map[c] = n;
			}
			foreach (Transform child in st.children.ToArray())
			{
				Copy(child.gameObject, dt, map);
			}
			return d;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Blank.Fields(source.GetType()))
			{
				f.SetValue(target, Remap(f.GetValue(source), map, depth));
			}
		}

		static object Remap(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out object mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (value is Array array && array.Rank == 1)
			{
				Array copy = (Array)array.Clone();
				if (!type.GetElementType().IsValueType)
				{
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(Remap(array.GetValue(i), map, depth), i);
					}
				}
				return copy;
			}
			if (Blank.IsList(type))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(Remap(item, map, depth));
				}
				return copy;
			}
			// In this stub, nested serializable classes are copied only three levels deep, and
			// deeper ones are shared by reference, while Unity copies them down to its
			// serialization depth limit of ten.
			if (depth < 3 && Blank.IsSerializableClass(type))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}
