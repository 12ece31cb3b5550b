// Stand-in for Unity's GameObject: components, activity, tag and layer, messages, lookup by name or path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		const SendMessageOptions Require = SendMessageOptions.RequireReceiver;
		internal readonly List<Component> components = new List<Component>();
		internal readonly List<Type> absent = new List<Type>();
		internal bool activeSelfValue = true;
		internal bool blank;
		internal bool asset;
		internal bool dontDestroy;
		internal int fillDepth;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { hostObject = this });
			PlayerLoop.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		internal bool InScene => !destroyedFlag && !transform.root.gameObject.asset;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentValue)
				{
					if (!t.hostObject.activeSelfValue || (t.parentValue == null && t.hostObject.asset))
					{
						return false;
					}
				}
				return !destroyedFlag;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue != value && !destroyedFlag)
			{
				activeSelfValue = value;
				PlayerLoop.Sync(this);
			}
		}

		public bool CompareTag(string value) => tag == value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (destroyedFlag || type.IsAbstract || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type.Name + " to " + name);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && !t.IsAbstract && FindComponent(t) == null)
					{
						AddComponent(t);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.hostObject = this;
			components.Add(c);
			Blank.Fill(c);
			(c as Behaviour)?.Sync(activeInHierarchy);
			return c;
		}

		internal Component FindComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyedFlag);

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			// Unlike Unity, which returns null for a missing component, this stub adds one when
			// Blank.CanAdd allows it.
			return c == null && Blank.CanAdd(this, type) ? AddComponent(type) : c;
		}

		public Component GetComponent(string type)
		{
			Component c = components.Find(x => x.GetType().Name == type && !x.destroyedFlag);
			Type t = c == null ? Blank.TypeByName(type) : null;
			return t == null ? c : GetComponent(t);
		}

		public T[] GetComponents<T>() where T : Component => (T[])Collect(typeof(T), false, true);
		public Component[] GetComponents(Type type) => Collect(type, false, true);
		public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T), false);
		public T GetComponentInChildren<T>(bool includeInactive) where T : Component => (T)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] found = Collect(type, true, includeInactive);
			// On a blank object a miss falls through to GetComponent, which may add the component,
			// where Unity returns null.
			return found.Length > 0 ? found[0] : blank ? GetComponent(type) : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component => (T[])Collect(typeof(T), true, false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => (T[])Collect(typeof(T), true, includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Collect(type, true, includeInactive);

		Component[] Collect(Type type, bool children, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(type, children, includeInactive, list);
			Component[] array = (Component[])Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
			list.CopyTo(array);
			return array;
		}

		void Collect(Type type, bool children, bool includeInactive, List<Component> list)
		{
			if (includeInactive || activeInHierarchy)
			{
				list.AddRange(components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyedFlag));
			}
			if (children)
			{
				foreach (Transform child in transform.children.ToArray())
				{
					child.hostObject.Collect(type, true, includeInactive, list);
				}
			}
		}

		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();

		public void SendMessage(string methodName) => Messages.Send(this, methodName, null, false, Require, 0);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true, Require, 0);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, null, false, options, 0);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, true, options, 0);
		public void SendMessageUpwards(string methodName) => Messages.Send(this, methodName, null, false, Require, -1);
		public void SendMessageUpwards(string methodName, object value) => Messages.Send(this, methodName, value, true, Require, -1);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, true, options, -1);
		public void BroadcastMessage(string methodName) => Messages.Send(this, methodName, null, false, Require, 1);
		public void BroadcastMessage(string methodName, object value) => Messages.Send(this, methodName, value, true, Require, 1);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, true, options, 1);

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			for (int pass = name.StartsWith("/") || slash >= 0 ? 0 : 1; pass < 2; pass++)
			{
				foreach (GameObject go in PlayerLoop.objects.ToArray())
				{
					if (go.name != first || !go.activeInHierarchy || (pass == 0 && go.transform.parent != null))
					{
						continue;
					}
					Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy)
					{
						return t.gameObject;
					}
				}
				if (name.StartsWith("/"))
				{
					break;
				}
			}
			return null;
		}
	}
}
