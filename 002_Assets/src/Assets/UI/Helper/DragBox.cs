/*
 * Scrolls a list container when the user drags it with the mouse, with inertia after release and a
 * springy return when it is pushed past its bounds. A mouse press starts the StartDrag coroutine.
 * It moves the object by the cursor's frame-to-frame world delta through Move until the left
 * button is released, then hands the last measured speed to Update as a fling velocity. Update
 * decays that velocity, pulls the object back toward minV/maxV whenever it is not held, and
 * reports the scroll position to an optional ScrollBar. Reset lays out the children and sizes the
 * box collider, and automatic bounds are recomputed from the collider at each drag start.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
public class DragBox : MonoBehaviour
{
	public Transform listEnd;

	private bool dragging;
	private Vector3 vel = Vector3.zero;
	/// <summary>
	/// Deceleration in world units per second squared; a fling at 500 units/s stops after 0.5 s.
	/// </summary>
	private float friction = 1000f;
	/// <summary>
	/// Axis mask: a zero component locks that axis, and the components also scale the fling
	/// velocity on release.
	/// </summary>
	public Vector2 movable = Vector2.up;

	/// <summary>
	/// Resting bounds of the position. On y, maxV.y is at or above minV.y and the content scrolls
	/// upward; on x, maxV.x is at or left of minV.x, so content scrolls toward negative x.
	/// </summary>
	public Vector2 minV;
	public Vector2 maxV;
	public Vector2 curV;
	/// <summary>
	/// Visible area size, replaced in Start by the offset from this object to the sibling ListEnd
	/// marker when one exists.
	/// </summary>
	public Vector2 showSize = new Vector2(400,400);
	/// <summary>
	/// How far Move lets the content overshoot the y bounds while dragging.
	/// </summary>
	public Vector2 limitV = new Vector2(70,70);
	bool moving;

	/// <summary>
	/// Swipe thresholds in world units measured from the drag start: a horizontal move past 100
	/// before a vertical move past 50 counts as a swipe.
	/// </summary>
	private float swipeStandard = 100f;
	private float swipeStandardY = 50f;

	public bool automatic = true;
	public bool HorizenAlign = true;
	/// <summary>
	/// Items per column (HorizenAlign) or per row in Reset; at 1 the children form a single row or
	/// column.
	/// </summary>
	int numX = 1;
	public Vector2 spacing = new Vector3(300,-120,0);

	public ScrollBar scrollBar;

	void Start()
	{
		listEnd = transform.parent.Find("ListEnd");
		if(scrollBar == null)
		{
			Transform scroll = transform.parent.Find("ScrollBar");
			scrollBar = scroll != null ? scroll.GetComponent<ScrollBar>() : null;
		}
		if(automatic)
		{
			// With automatic bounds the starting position is the rest position; Reset or StartDrag
			// later pushes maxV out by the content size.
			minV = maxV = transform.position;
		}
		if(listEnd != null)
		{
			// Positive y when ListEnd sits below this object and negative x when it sits to the
			// right, which matches the bound signs used in Reset.
			showSize = transform.position - listEnd.position;
			if(movable.x == 0)
			showSize.x = 0f;
			if(movable.y == 0)
				showSize.y = 0f;
		}
	}

	void Update()
	{
		curV = transform.position;
		if(movable.y != 0)
		{
			// Outside the bounds and not held, the position eases back by 20% of the remaining gap
			// each frame and any fling is cancelled; the easing speed depends on frame rate.
			if(transform.position.y > maxV.y && dragging == false)
			{
				Vector3 v = transform.position;
				moving = false;
				v.y = Mathf.Lerp(v.y,maxV.y, 0.2f);
				transform.position = v;
			}
			
			if(transform.position.y < minV.y && dragging == false)
			{
				Vector3 v = transform.position;
				moving = false;
				v.y = Mathf.Lerp(v.y,minV.y,0.2f);
				transform.position = v;
			}
		}
		
		if(movable.x != 0)
		{
			// The x tests are mirrored because maxV.x lies left of minV.x.
			if(transform.position.x < maxV.x && dragging == false)
			{
				Vector3 v = transform.position;
				moving = false;
				v.x = Mathf.Lerp(v.x,maxV.x, 0.2f);
				transform.position = v;
			}
			
			if(transform.position.x > minV.x && dragging == false)
			{
				Vector3 v = transform.position;
				moving = false;
				v.x = Mathf.Lerp(v.x,minV.x,0.2f);
				transform.position = v;
			}
		}
		
		
		if(moving == true)
		{
			// Inertia: move by the velocity, then shrink its length by friction*dt, snapping to
			// zero once it would reverse.
			transform.position += vel * Time.deltaTime;
			if (vel.magnitude > friction * Time.deltaTime)
				vel -= vel.normalized * friction * Time.deltaTime;
			else
				vel = Vector3.zero;
		}
		if(scrollBar != null)
		{
			float max;
			float rate = 0f;
			float show;
			float cur;
			if(scrollBar.vertical)
			{
				max = maxV.y - minV.y;
				cur = transform.position.y - minV.y;
				show = showSize.y;
			}
			else
			{
				max = maxV.x - minV.x;
				cur = transform.position.x - minV.x;
				show = showSize.x;
			}
			// A zero range means the content fits, so the bar is hidden and the rate stays 0.
			if(max == 0f)
				scrollBar.gameObject.SetActive(false);
			else
				scrollBar.gameObject.SetActive(true);
			if(max != 0)
			{
				// Vertical gives 1 at minV and 0 at maxV; horizontally, with minV.x 0, maxV.x -600
				// and position -300, the rate is -300/-600 = 0.5.
				rate = scrollBar.vertical ? 1 - (cur / max) : cur / max;
			}
			scrollBar.rate = rate;
		}
	}

	void OnMouseDown()
	{
		// Dragable children forward their mouse presses here, so pressing any item also starts a
		// drag.
		StartCoroutine(StartDrag());
	}

	void OnMouseDrag()
	{
	}

	/// <summary>
	/// Optionally lays active children out on a grid by spacing and gives each a Dragable so
	/// presses on it reach this object, then fits the box collider to the children's colliders and
	/// recomputes automatic bounds.
	/// </summary>
	public void Reset(bool align)
	{
		if(align)
		{
			int index = 0;
			transform.ForEach(delegate(Transform child) {
				GameObject childObject = child.gameObject;
				if(false == childObject.activeSelf)
				{
					return;
				}
				if(childObject.GetComponent<Dragable>() == null)
				{
					childObject.AddComponent<Dragable>();
				}
				if(HorizenAlign)
				{
					// With numX 1 and HorizenAlign, index 3 goes to (3*spacing.x, 0); otherwise it
					// goes to (0, 3*spacing.y). Inactive children are skipped and take no index.
					int x = index / numX;
					int y = index % numX;
					childObject.transform.localPosition = new Vector3(x * spacing.x, y * spacing.y);
				}
				else
				{
					int x = index % numX;
					int y = index / numX;
					childObject.transform.localPosition = new Vector3(x * spacing.x, y * spacing.y);
				}
				++index;	
			});
		}

		DragBox.AddWidgetCollider(gameObject);

		BoxCollider collider = gameObject.GetComponent<BoxCollider>();

		if(automatic)
		{
			// Example: minV.y 0, collider height 1000 and showSize.y 400 give maxV.y 600; a
			// 300-high collider gives -100, clamped to 0 so nothing scrolls. The x line mirrors
			// this to the left.
			maxV.y = minV.y + collider.size.y - showSize.y;
			maxV.x = minV.x - collider.size.x - showSize.x;
			if(maxV.y < minV.y)
			{
				maxV.y = minV.y;
			}
			if(maxV.x > minV.x)
			{
				maxV.x = minV.x;
			}
		}
	}

	IEnumerator StartDrag()
	{
		BoxCollider collider = gameObject.GetComponent<BoxCollider>();
		
		if(automatic)
		{
			// Same bound computation as Reset, repeated so the bounds follow any collider change
			// before each drag.
			maxV.y = minV.y + collider.size.y - showSize.y;
			maxV.x = minV.x - collider.size.x - showSize.x;
			if(maxV.y < minV.y)
			{
				maxV.y = minV.y;
			}
			if(maxV.x > minV.x)
			{
				maxV.x = minV.x;
			}
		}

		dragging = true;
		// Cancels any running fling so the drag starts from rest.
		moving = false;

		// Cursor positions are ray origins from the main camera, that is world points on the near
		// plane, so all deltas are in world units.
		Ray moveStartRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		Vector3 moveStart = moveStartRay.origin;

		Vector3 lastPos = transform.position;
		Vector3 lastMousePos = moveStartRay.origin;
		Vector2 speed = Vector2.zero;
		float lastTime = Time.realtimeSinceStartup;

		bool swipeTesting = true;
		
		RaycastHit hit;
		// Ends the coroutine without dragging when the cursor ray hits no collider.
		if (Physics.Raycast(moveStartRay, out hit) == false)
		{
			yield break;
		}

		while (Input.GetMouseButton(0))
		{
			Vector3 newMousePos = Camera.main.ScreenPointToRay (Input.mousePosition).origin;
			
			// Swipe detection runs only on lists locked horizontally and stops for the rest of the
			// drag once it goes vertical.
			if (swipeTesting && movable.x == 0)
			{
				Vector3 moved = newMousePos - moveStart;
				
				if(Mathf.Abs(moved.y) > swipeStandardY)
				{
					swipeTesting = false;
				}
				else if (Mathf.Abs(moved.x) > swipeStandard)
				{
					bool left = moved.x < 0;
					// Reports a horizontal swipe to this object and its ancestors, with true
					// meaning leftward; the break ends the drag as if the button were released.
					SendMessageUpwards("ListBoxSwiped", left, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
			
			Vector2 delta = newMousePos - lastMousePos;
			
			if (movable.x == 0) 
				delta.x = 0;
			if (movable.y == 0)
				delta.y = 0;
			
			lastPos += (Vector3)delta;
			
			// Speed is the last frame's delta over real time, so a fling reflects only the final
			// movement before release; frames with zero elapsed time keep the previous speed.
			float curTime = Time.realtimeSinceStartup;
			float elapsedTime = curTime - lastTime;
			if(elapsedTime > 0)
				speed = delta / elapsedTime;
			lastTime = curTime;
			
			Move((Vector3)delta);

			lastMousePos = newMousePos;
			
			yield return null;
		}
		
		dragging = false;
		moving = true;

		// The fling velocity is the release speed scaled by the axis mask.
		vel.x = speed.x * movable.x;
		vel.y = speed.y * movable.y;
	}

	void Move (Vector3 disp)
	{
		Vector3 position = this.transform.position + disp;
		// Only y is clamped, allowing limitV.y of overshoot that Update then pulls back.
		position.y = Mathf.Clamp(position.y, minV.y - limitV.y, maxV.y + limitV.y);
		transform.position = position;
	}

	/// <summary>
	/// Makes sure the object has a trigger BoxCollider, replacing any other collider type, and
	/// sizes it to the children's BoxColliders with zero depth, centred a quarter unit toward the
	/// camera; returns null for a null object.
	/// </summary>
	public static BoxCollider AddWidgetCollider (GameObject go)
	{
		if (go != null)
		{
			Collider col = go.GetComponent<Collider>();
			BoxCollider bc = col as BoxCollider;
			
			if (bc == null)
			{
				if (col != null)
				{
					// Destroy is deferred and allowed only in play mode, so in the editor the
					// collider is removed immediately.
					if (Application.isPlaying)
					{
						Destroy(col);
					}
					else
					{
						DestroyImmediate(col);
					}
				}
				bc = go.AddComponent<BoxCollider>();
			}
			
			Bounds b = DragBox.CalculateRelativeWidgetBounds( go.transform, go.transform);
			
			bc.isTrigger = true;
			bc.center = b.center + Vector3.back * 0.25f;
			bc.size = new Vector3(b.size.x, b.size.y, 0);
			return bc;
		}
		return null;
	}

	/// <summary>
	/// Returns bounds in root's local space enclosing the four corners of every BoxCollider under
	/// child except root's own, each set of corners taken around the collider centre shifted half a
	/// unit right and down. With one or no collider found, counting child's own, the result is
	/// empty bounds at the origin.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds (Transform root, Transform child)
	{
		BoxCollider[] widgets = child.GetComponentsInChildren<BoxCollider>();
		
		if (widgets.Length > 1)
		{
			Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			Matrix4x4 toLocal = root.worldToLocalMatrix;

			for (int i = 0, imax = widgets.Length; i < imax; ++i)
			{
				BoxCollider w = widgets[i];
				// Skip the object's own panel
				if (w.transform == root) continue;
				
				Vector2 s = w.size;
				Vector2 c = w.center;
				Transform t = w.transform;
				
				float hx = c.x + 0.5f;
				float hy = c.y - 0.5f;

				s *= 0.5f;

				Vector3 v = new Vector3(hx - s.x, hy - s.y, 0);
				v = t.TransformPoint(v);
				v = toLocal.MultiplyPoint3x4(v);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
				
				v = new Vector3(hx - s.x, hy + s.y, 0);
				v = t.TransformPoint(v);
				v = toLocal.MultiplyPoint3x4(v);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
				
				v = new Vector3(hx + s.x, hy - s.y, 0);
				v = t.TransformPoint(v);
				v = toLocal.MultiplyPoint3x4(v);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
				
				v = new Vector3(hx + s.x, hy + s.y, 0);
				v = t.TransformPoint(v);
				v = toLocal.MultiplyPoint3x4(v);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
			
			// Starts with a zero-size box at the minimum corner and grows it to the maximum.
			Bounds bounds = new Bounds(vMin, Vector3.zero);
			bounds.Encapsulate(vMax);
			return bounds;
		}
		else return new Bounds(Vector3.zero, Vector3.zero);
	}
}
