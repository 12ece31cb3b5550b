// Stand-in for Unity's Input and KeyCode: nothing pressed, except a tap the host gives (pressed at the next frame, held through the one after) or a key press for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319
	}

	public static class Input
	{
		static Vector3 position;
		static bool down;
		static bool held;
		static bool up;
		const int TapFrames = 2;
		static int heldFrames;
		static bool tapPending;
		static Vector3 tapPosition;
		static GameObject pressed;
		static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition => position;
		public static int touchCount => held ? 1 : 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		/// <summary>
		/// buttonName is ignored, so any tap counts, while Unity reports only the named virtual
		/// button.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => down;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		public static void Tap(Vector3 screenPosition)
		{
			tapPending = true;
			tapPosition = screenPosition;
		}

		public static void PressKey(KeyCode key) => keysPending.Add(key);

		internal static void BeginFrame()
		{
			down = false;
			up = false;
			keysDown.Clear();
			keysDown.UnionWith(keysPending);
			keysPending.Clear();
			if (held && --heldFrames == 0)
			{
				held = false;
				up = true;
				GameObject target = pressed;
				pressed = null;
				target?.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			}
			else if (!held && tapPending)
			{
				tapPending = false;
				position = tapPosition;
				down = true;
				held = true;
				heldFrames = TapFrames;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(position), out RaycastHit hit))
				{
					pressed = hit.collider.gameObject;
					pressed.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		internal static void Reset()
		{
			position = Vector3.zero;
			down = held = up = tapPending = false;
			pressed = null;
			keysPending.Clear();
			keysDown.Clear();
		}
	}
}
