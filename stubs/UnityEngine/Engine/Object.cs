// Stand-in for Unity's Object: names, Unity's null semantics for destroyed objects, Instantiate/Destroy/Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		DontSave = 52
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum Space
	{
		World,
		Self
	}

	public class Object
	{
		static int nextId;
		string nameValue = "";
		int id = ++nextId;
		internal bool destroyedFlag;

		public virtual string name
		{
			get { return nameValue; }
			set { nameValue = value ?? ""; }
		}

		public HideFlags hideFlags { get; set; }

		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++nextId;
			o.destroyedFlag = false;
			return o;
		}

		static bool IsNull(Object o) => (object)o == null || o.destroyedFlag;

		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyedFlag);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null);

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
			{
				PlayerLoop.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);
		/// <summary>
		/// The allowDestroyingAssets argument is ignored in this stub, and assets are destroyed as
		/// anything else; Unity refuses to destroy an asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => PlayerLoop.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null && go.transform.parentValue == null)
			{
				go.dontDestroy = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length == 0 ? null : all[0];
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => PlayerLoop.FindAll(type, false);
	}
}
