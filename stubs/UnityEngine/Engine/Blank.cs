// Stand-in for what a Unity scene file holds: blank children, components and field references for objects marked blank, save the components the host marks absent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Blank
	{
		const int MaxFill = 3;
		const int MaxDepth = 32;
		const int Few = 3;
		static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<string, Type> byName = new Dictionary<string, Type>();

		const BindingFlags Members = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static bool CanAdd(GameObject go, Type type) => go.blank && !go.destroyedFlag && IsAddable(type) && Depth(go) < MaxDepth && !go.absent.Contains(type);
		internal static GameObject Asset(string name) => new GameObject(name) { blank = true, asset = true };
		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static int Depth(GameObject go) => go.transform.parentValue == null ? 0 : 1 + Depth(go.transform.parentValue.hostObject);
		static bool HasDefaultConstructor(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

		static bool IsAddable(Type type) => typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters
			&& type != typeof(Transform) && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);

		internal static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
			&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && HasDefaultConstructor(t);

		internal static Transform Child(GameObject parent, string name, int fillDepth)
		{
			if (!parent.blank || parent.destroyedFlag || Depth(parent) >= MaxDepth)
			{
				return null;
			}
			GameObject go = new GameObject(name) { blank = true, fillDepth = fillDepth };
			go.transform.parentValue = parent.transform;
			parent.transform.children.Add(go.transform);
			return go.transform;
		}

		internal static Type TypeByName(string name)
		{
			if (!byName.TryGetValue(name, out Type found))
			{
				found = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.GetExportedTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				byName[name] = found;
			}
			return found;
		}

		/// <summary>
		/// Unlike Unity, this stub does not check a field's type: any public or [SerializeField]
		/// instance field that is not readonly, [NonSerialized] or a delegate is listed, so
		/// dictionaries and interface-typed fields are included.
		/// </summary>
		internal static FieldInfo[] Fields(Type type)
		{
			if (!serialized.TryGetValue(type, out FieldInfo[] fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					list.AddRange(t.GetFields(Members).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
				}
				fields = list.ToArray();
				serialized[type] = fields;
			}
			return fields;
		}

		/// <summary>
		/// Unity never creates objects for empty serialized references. Here, on a blank object, a
		/// null field gets a made-up child, asset or instance, and a null array or list gets three
		/// entries. Objects with fillDepth three or more pass -1, so only fields whose labels pass
		/// IsAssetLabel are filled.
		/// </summary>
		internal static void Fill(Component c)
		{
			GameObject go = c.gameObject;
			if (go.blank)
			{
				FillFields(c, go, "", go.fillDepth < MaxFill ? 0 : -1);
			}
		}

		static bool IsAssetLabel(string label)
		{
			string lower = label.ToLowerInvariant();
			return lower.Contains("prefab") || lower.Contains("prefeb") || lower.Contains("font");
		}

		static void FillFields(object target, GameObject owner, string prefix, int nesting)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				string label = prefix + Label(f);
				if (f.IsDefined(typeof(HideInInspector), false) || (nesting < 0 && !IsAssetLabel(label)))
				{
					continue;
				}
				object value = f.GetValue(target);
				if (value == null)
				{
					value = Make(f.FieldType, label, owner, nesting);
					if (value != null)
					{
						f.SetValue(target, value);
					}
				}
				else if (value is Array array && array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < array.Length; i++)
					{
						if (array.GetValue(i) == null)
						{
							array.SetValue(Make(array.GetType().GetElementType(), label + i, owner, nesting), i);
						}
					}
				}
			}
		}

		static string Label(FieldInfo f)
		{
			string name = f.Name;
			int end = name.IndexOf(">k__BackingField", StringComparison.Ordinal);
			return name.StartsWith("<") && end > 0 ? name.Substring(1, end - 1) : name;
		}

		static bool Fillable(Type t)
		{
			if (t == typeof(GameObject) || t == typeof(Transform) || typeof(Component).IsAssignableFrom(t))
			{
				return t == typeof(GameObject) || t == typeof(Transform) || IsAddable(t);
			}
			return typeof(Object).IsAssignableFrom(t) ? !t.IsAbstract && t != typeof(Object) && HasDefaultConstructor(t) : IsSerializableClass(t);
		}

		static object Make(Type t, string label, GameObject owner, int nesting)
		{
			if (t.IsArray || IsList(t))
			{
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				if ((t.IsArray && t.GetArrayRank() != 1) || !Fillable(element))
				{
					return null;
				}
				IList list = t.IsArray ? Array.CreateInstance(element, Few) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < Few; i++)
				{
					object item = Make(element, label + i, owner, nesting);
					if (t.IsArray)
					{
						list[i] = item;
					}
					else
					{
						list.Add(item);
					}
				}
				return list;
			}
			if (!Fillable(t))
			{
				return null;
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = IsAssetLabel(label) ? Asset(label) : FieldChild(owner, label);
				if (go == null)
				{
					return null;
				}
				return t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.GetComponent(t);
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				return Resources.MakeBlank<Object>(label, t);
			}
			if (nesting >= 2)
			{
				return null;
			}
			object instance = Activator.CreateInstance(t, true);
			FillFields(instance, owner, label + ".", nesting + 1);
			return instance;
		}

		static GameObject FieldChild(GameObject owner, string name)
		{
			Transform t = owner.transform.children.Find(c => c.name == name && !c.destroyedFlag) ?? Child(owner, name, owner.fillDepth + 1);
			return t?.gameObject;
		}
	}
}
