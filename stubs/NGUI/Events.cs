// Stand-in for NGUI's touch handling (press, release and click sent to event triggers), event lists
// and helpers (a UI kit, not part of this build).
// Screen is 1280x720 with its centre at the world origin, 360 pixels to a world unit.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	readonly MonoBehaviour target;
	readonly string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the target's public method of that name, with no arguments.</summary>
	public void Execute() { target.GetType().GetMethod(methodName).Invoke(target, null); }
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

/// <summary>
/// Each frame, a finger going down presses the UI control under it (its triggers' onPress); going up
/// releases it (onRelease), and clicks it too (onClick) when the finger is still over it.
/// </summary>
public class UICamera : MonoBehaviour
{
	GameObject pressed;

	public static Camera currentCamera { get { return Camera.main; } }

	/// <summary>Where the finger or mouse is, in screen pixels.</summary>
	public static Vector2 lastTouchPosition { get { return Input.mousePosition; } }

	/// <summary>The UI control (an object with an event trigger) whose collider is under the finger; null when none.</summary>
	public static GameObject hoveredObject
	{
		get
		{
			var collider = Physics2D.OverlapPointAll(NGUIMath.ScreenToWorld(Input.mousePosition))
				.LastOrDefault(c => c.GetComponent<UIEventTrigger>() != null);
			return collider != null ? collider.gameObject : null;
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			pressed = hoveredObject;
			Send(t => t.onPress);
		}
		else if (pressed != null && !Input.GetMouseButton(0))
		{
			Send(t => t.onRelease);
			if (hoveredObject == pressed)
				Send(t => t.onClick);
			pressed = null;
		}
	}

	void Send(System.Func<UIEventTrigger, List<EventDelegate>> list)
	{
		if (pressed != null)
			foreach (var trigger in pressed.GetComponents<UIEventTrigger>())
				foreach (var d in list(trigger))
					d.Execute();
	}
}

public static class NGUIMath
{
	/// <summary>A screen point in the transform's local space (pixels under the UI Root).</summary>
	public static Vector2 ScreenToPixels(Vector2 pos, Transform relativeTo)
	{
		return relativeTo.InverseTransformPoint(ScreenToWorld(pos));
	}

	internal static Vector3 ScreenToWorld(Vector2 pos)
	{
		float half = Screen.height / 2f;
		return new Vector3((pos.x - Screen.width / 2f) / half, (pos.y - half) / half);
	}
}

public static class NGUITools
{
	/// <summary>Takes a GameObject out of its parent at once, then destroys it at frame end.</summary>
	public static void Destroy(Object obj)
	{
		var go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
