/*
 * Gives scene objects touch, tap and slide callbacks from one mouse or first-finger point, shared
 * through static fields. Each TouchObject's Update calls the static Update_Main, which is
 * time-gated so the scan runs about once per frame. The scan picks the hit object, calls the hooks
 * on all its TouchObject components and stores the result for the next pass. Subclasses react by
 * overriding the protected hooks, and frozen objects neither run Update_This nor receive hooks.
 */
using UnityEngine;

public class TouchObject : ObjBase 
{
	//---------- members
	private const string TOUCH_MOUSE = "TOUCH_MOUSE";
	private const string TOUCH_FINGER = "TOUCH_FINGER";
	public string onTapMessage;
	protected bool onTapMessageOn = true;

	//-----------
	private static float lastDeltaTime = 0.0f;
	private static float lastTouchTime = -1.0f;
	private static GameObject lastTouchObject = null;
	private static Vector2 lastTouchPoint = Vector2.zero;
	private static string lastTouchState = null;
	/// <summary>
	/// Sentinel point far off screen, used when nothing is touched; its distance from any real
	/// point exceeds the slide limit, so a release ends a slide.
	/// </summary>
	private static Vector2 NULL_VECTOR2 = new Vector2 (1e+010f, 1e+010f);

	//---------- call from the outside
	void Update ()
	{
		Update_Main ();


		if (frozen)
		{
			return;
		}
		Update_This ();
	}

	//-----------
	public void activateOnTap ()
	{
		onTapAction ();
		playAudio ();
		if (!onTapMessageOn)
		{
			return;
		}
		if (onTapMessage != null && onTapMessage.Length > 0)
		{
			SendMessage (onTapMessage);
		}
	}
	//---------- callback
	protected virtual void onTouchAction () {}
	protected virtual void onTapAction () {}
	protected virtual void onSlideAction () {}
	protected virtual void Update_This () {}

	//========== static methods ========== 

	static void Update_Main ()
	{
		float now_time = Time.time;
		float deltaTime = Time.deltaTime / 5f;
		// With a 0.016 s frame the gate is 0.0032 s. The first object updated in a frame runs the
		// scan and stores Time.time, the others in that frame see the same time and skip, and the
		// next frame is past the gate.
		if (now_time >= lastTouchTime + lastDeltaTime)
		{
			GameObject[] sortObjects = (GameObject[]) GameObject.FindObjectsOfType (typeof(GameObject));
			GameObject detectObject = null;
			Vector3 currentTouchPoint = getTouchPoint ();
			string currentTouchState = getTouchState ();
			bool recoveredTouchState = false;

			//---------------- judge which object is under finger or mouse

			for (int ii = 0; ii < sortObjects.Length; ii++)
			{
				TouchObject touchObject = sortObjects [ii].GetComponent<TouchObject>();
				// A hit object is taken whenever it is the previously touched one; otherwise one
				// with a smaller z replaces the current pick.
				if (touchObject != null && !touchObject.frozen && (touchObject.renderer == null || touchObject.renderer.enabled) && touchObject.isTouchedBy (currentTouchPoint))
				{
					if (lastTouchObject != null && touchObject.gameObject.GetInstanceID () == lastTouchObject.GetInstanceID ())
					{
						detectObject = touchObject.gameObject;
					}
					else if (detectObject != null)
					{
						if (touchObject.transform.position.z < detectObject.transform.position.z)
						{
							detectObject = touchObject.gameObject;
						}
					}
					else
					{
						detectObject = touchObject.gameObject;
					}
				}
			}
			if (lastTouchObject != null)
			{
				Vector2 touchShift = lastTouchPoint - (Vector2)currentTouchPoint;
				// A moved point keeps the previous object as a slide even off its collider, up to
				// twice the screen width; an unmoved point or the sentinel distance fails this
				// test.
				if (touchShift.magnitude > 0.0f && touchShift.magnitude < Screen.width * 2)
				{
					recoveredTouchState = true;
					detectObject = lastTouchObject;
				}
			}
			if (detectObject != null)
			{
				TouchObject[] components = detectObject.GetComponents<TouchObject>();
				for (int i = 0; i < components.Length; ++i)
				{
					if (!components [i].frozen)
					{
						components [i].onTouchAction ();
						if (recoveredTouchState)
						{
							components [i].onSlideAction ();
						}
					}
				}
				// A tap fires only when the picked object differs from the last pass and the touch
				// state also changed, e.g. from null to TOUCH_MOUSE on press.
				if (lastTouchObject == null || lastTouchObject.GetInstanceID () != detectObject.GetInstanceID ())
				{
					if (lastTouchState != currentTouchState)
					{
						for (int jj = 0; jj < components.Length; jj++)
						{
							if (!components [jj].frozen)
							{
								components [jj].activateOnTap ();
							}
						}
					}
				}
			}
			if (detectObject != null)
			{
				lastTouchPoint = currentTouchPoint;
			}
			else
			{
				lastTouchPoint = NULL_VECTOR2;
			}
			lastTouchTime = now_time;
			lastDeltaTime = deltaTime;
			lastTouchObject = detectObject;
			lastTouchState = currentTouchState;
		}
	}
	public static string getTouchState ()
	{
		string result = null;
		if (Input.touchCount > 0)
		{
			result = TOUCH_FINGER;
		}
		// Mouse wins when the button is held while fingers are also down.
		if (Input.GetMouseButton (0))
		{
			result = TOUCH_MOUSE;
		}
		return result;
	}
	public static Vector2 screenToWorld2 (Vector2 screenXY)
	{
		Vector3 pos = Camera.main.transform.position;
		// With orthographicSize 768 on a 1024x768 screen, zoom is 2, so with the camera at the
		// origin pixel (1024, 768) maps to (1024, 768); zoom never drops below 1.
		float zoom = Mathf.Max (1f, Camera.main.orthographicSize * 2f / Screen.height);
		return new Vector2 (pos.x + (screenXY.x - Screen.width / 2) * zoom, pos.y + (screenXY.y - Screen.height / 2) * zoom);
	}
	public static Vector3 screenToWorld3 (Vector3 screenXY)
	{
		// Scales by the zoom without centring, so it suits sizes and distances rather than
		// positions.
		float zoom = Mathf.Max (1f, Camera.main.orthographicSize * 2f / Screen.height);
		return new Vector3 (screenXY.x * zoom, screenXY.y * zoom, screenXY.z);
	}
	public static float screenToWorldX (float screenX)
	{
		return screenToWorld3 (new Vector3 (screenX, 0f, 0f)).x;
	}
	public static float screenToWorldY (float screenY)
	{
		return screenToWorld3 (new Vector3 (0f, screenY, 0f)).y;
	}
	public static Vector2 getTouchPoint ()
	{
		Vector2 vector = NULL_VECTOR2;
		string touchState = getTouchState ();

		switch (touchState)
		{
		case TOUCH_FINGER:
			vector = Input.GetTouch (0).position;
			break;
		case TOUCH_MOUSE:
			vector = Input.mousePosition;
			break;
		}
		if (touchState != null)
		{
			vector = screenToWorld2 (vector);
		}
		return vector;
	}
	//--------------
	public bool isTouchedBy (Vector2 point)
	{
		bool detection = false;
		Vector3 pos = transform.position;
		float size = screenToWorldX (25f);
		BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			Rect rect = new Rect (pos.x + boxCollider.center.x - boxCollider.size.x / 2f, pos.y + boxCollider.center.y - boxCollider.size.y / 2f, boxCollider.size.x, boxCollider.size.y);

			// At zoom 1 size is 25, so a 20-wide box is widened to 50 around its centre; the
			// collider size is read without the transform's scale.
			if (rect.width < 50f)
			{
				float centerX = (rect.xMin + rect.xMax) / 2f;
				rect.xMin = centerX - size;
				rect.xMax = centerX + size;
			}
			if (rect.height < 50f)
			{
				float centerY = (rect.yMin + rect.yMax) / 2f;
				rect.yMin = centerY - size;
				rect.yMax = centerY + size;
			}
			if (point.x >= rect.xMin && point.x <= rect.xMax && point.y >= rect.yMin && point.y <= rect.yMax)
			{
				detection = true;
			}
		}
		SphereCollider sphereCollider = gameObject.GetComponent<SphereCollider>();
		if (sphereCollider != null)
		{
			// Writes the enlarged radius back into the collider, so the minimum of 20 zoomed units
			// persists.
			sphereCollider.radius = Mathf.Max (sphereCollider.radius, screenToWorldX (20f));
			Vector2 center = pos + sphereCollider.center;
			float distance = (point - center).magnitude;
			if (distance <= sphereCollider.radius)
			{
				detection = true;
			}
		}
		return detection;
	}
	public static int getTouchedID ()
	{
		// -1 means no object was picked on the last scan.
		int result = -1;
		if (lastTouchObject != null)
		{
			result = lastTouchObject.GetInstanceID ();
		}
		return result;
	}
}

//------------ << TouchObjectTag >>
public class TouchObjectTag : TouchObject
{
	void Awake ()
	{
		// Turns off the onTapMessage send, leaving only the tag message from onTapAction.
		onTapMessageOn = false;
	}
	protected override void Update_This()
	{
	}
	protected override void onTapAction ()
	{
		SendMessage (tag);
	}


	protected override void CatchMessage (string message)
	{
		// Plays the default animation when the message equals the tag followed by -RUN.
		if (message == tag + "-RUN")
		{
			animation.Play ();
		}
	}
}
