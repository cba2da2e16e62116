// Replacement for the NGUI widgets and tweens that the scripts use (global namespace, as NGUI's):
// not NGUI. Widgets hold what they show; a tween moves its value linearly from `from` to `to`
// over its duration, one step a frame, and ends exactly on `to`.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve;
	public float duration;
	float factor;

	// Gets or adds the tween on go and restarts it.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.factor = 0;
		tween.enabled = true;
		return tween;
	}

	protected void Update()
	{
		factor = duration > 0 ? System.Math.Min(1, factor + Time.deltaTime / duration) : 1;
		Sample(factor);
		if (factor >= 1)
			enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}

	protected override void Sample(float factor)
	{
		gameObject.transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}

	protected override void Sample(float factor)
	{
		gameObject.transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from, to, value = 1;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		return tween;
	}

	protected override void Sample(float factor)
	{
		value = factor >= 1 ? to : from + (to - from) * factor;
	}
}
