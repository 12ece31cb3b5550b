// Stand-in for Unity's Component and Behaviour: the owning GameObject, its shortcuts, and the enabled state with its life-cycle calls.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject hostObject;

		public GameObject gameObject => hostObject;
		public Transform transform => hostObject.transform;

		public override string name
		{
			get { return hostObject == null ? base.name : hostObject.name; }
			set { if (hostObject == null) base.name = value; else hostObject.name = value; }
		}

		public string tag
		{
			get { return hostObject.tag; }
			set { hostObject.tag = value; }
		}

		public Renderer renderer => hostObject.renderer;
		public AudioSource audio => hostObject.audio;
		public Animation animation => hostObject.animation;
		public Collider collider => hostObject.collider;
		public Camera camera => hostObject.camera;

		public T GetComponent<T>() where T : Component => hostObject.GetComponent<T>();
		public Component GetComponent(Type type) => hostObject.GetComponent(type);
		public Component GetComponent(string type) => hostObject.GetComponent(type);
		public T[] GetComponents<T>() where T : Component => hostObject.GetComponents<T>();
		public T GetComponentInChildren<T>() where T : Component => hostObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) where T : Component => hostObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() where T : Component => hostObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => hostObject.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => hostObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => hostObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => hostObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => hostObject.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName) => hostObject.SendMessageUpwards(methodName);
		public void SendMessageUpwards(string methodName, object value) => hostObject.SendMessageUpwards(methodName, value);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => hostObject.SendMessageUpwards(methodName, value, options);
		public void BroadcastMessage(string methodName) => hostObject.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object value) => hostObject.BroadcastMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awakeDone;
		internal bool enableDone;
		internal bool lastActive;

		public bool isActiveAndEnabled => enabledFlag && hostObject != null && hostObject.activeInHierarchy;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag != value)
				{
					enabledFlag = value;
					if (hostObject != null && !destroyedFlag)
					{
						Sync(hostObject.activeInHierarchy);
					}
				}
			}
		}

		internal void Sync(bool active)
		{
			MonoBehaviour mb = this as MonoBehaviour;
			if (destroyedFlag)
			{
				return;
			}
			if (active && !awakeDone)
			{
				awakeDone = true;
				if (mb != null)
				{
					PlayerLoop.Call(mb, "Awake");
					active = hostObject.activeInHierarchy && !destroyedFlag;
				}
			}
			bool shouldEnable = active && enabledFlag;
			if (shouldEnable != enableDone)
			{
				enableDone = shouldEnable;
				if (mb != null)
				{
					PlayerLoop.Call(mb, shouldEnable ? "OnEnable" : "OnDisable");
				}
			}
			if (!active && lastActive)
			{
				mb?.StopAllCoroutines();
			}
			lastActive = active;
		}
	}
}
