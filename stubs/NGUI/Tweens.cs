// Stand-in for NGUI's tweens (a UI kit, not part of this build): each moves one value of its object from
// `from` to `to` over `duration` seconds of real time, as NGUI does by default.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseOut, EaseInOut }
	public enum Style { Once, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;

	float factor;
	int direction = 1;

	/// <summary>Enables the tween, running forward from where it stands.</summary>
	public void PlayForward() { Play(1); }

	/// <summary>Enables the tween, running back from where it stands.</summary>
	public void PlayReverse() { Play(-1); }

	void Play(int dir)
	{
		direction = dir;
		enabled = true;
	}

	/// <summary>Jumps to the start of the current direction: `from` going forward, `to` in reverse.</summary>
	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0f : 1f;
		Sample();
	}

	/// <summary>Jumps to `to`.</summary>
	public void SetToEnd()
	{
		factor = 1f;
		Sample();
	}

	/// <summary>Advances by real time; a Once play disables the tween at its end, PingPong turns.</summary>
	protected void Update()
	{
		factor += direction * (duration > 0f ? Time.unscaledDeltaTime / duration : 1f);
		if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			direction = -direction;
			factor = factor > 1f ? 2f - factor : -factor;
		}
		else if (direction > 0 ? factor >= 1f : factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			enabled = false;
		}
		Sample();
	}

	void Sample()
	{
		var t = factor;
		if (method == Method.EaseOut) t = MathF.Sin(t * MathF.PI / 2f);
		else if (method == Method.EaseInOut) t -= MathF.Sin(t * 2f * MathF.PI) / (2f * MathF.PI);
		OnUpdate(t);
	}

	/// <summary>Sets the tweened value at eased factor t.</summary>
	protected abstract void OnUpdate(float t);

	/// <summary>Gets or adds the tween on go and plays it forward from the start, as a single run.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		var tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.style = Style.Once;
		tween.factor = 0f;
		tween.PlayForward();
		return tween;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>Fades the UIRect on this object; without one it has nothing to fade.</summary>
	protected override void OnUpdate(float t)
	{
		var rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, t);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var rect = go.GetComponent<UIRect>();
		var tween = Begin<TweenAlpha>(go, duration);
		tween.from = rect != null ? rect.alpha : alpha;
		tween.to = alpha;
		return tween;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>Tints the UIWidget on this object; without one it has nothing to tint.</summary>
	protected override void OnUpdate(float t)
	{
		var widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

public class TweenRotation : UITweener
{
	/// <summary>Euler angles in degrees.</summary>
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float t)
	{
		var angles = Vector3.Lerp(from, to, t);
		transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
	}

	/// <summary>Turns each angle the short way round, e.g. from 350 to 10 through 0.</summary>
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		var tween = Begin<TweenRotation>(go, duration);
		tween.from = go.transform.localEulerAngles;
		var to = rot.eulerAngles;
		tween.to = new Vector3(Near(tween.from.x, to.x), Near(tween.from.y, to.y), Near(tween.from.z, to.z));
		return tween;
	}

	static float Near(float from, float to)
	{
		var delta = (to - from) % 360f;
		return from + (delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float t) { transform.localScale = Vector3.Lerp(from, to, t); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}
}

public class UIPlayTween : MonoBehaviour
{
	/// <summary>Plays every tween on this object forward or back.</summary>
	public void Play(bool forward)
	{
		foreach (var tween in gameObject.GetComponents<UITweener>())
		{
			if (forward) tween.PlayForward();
			else tween.PlayReverse();
		}
	}

	public void ResetTweensToBeginning()
	{
		foreach (var tween in gameObject.GetComponents<UITweener>()) tween.ResetToBeginning();
	}
}
