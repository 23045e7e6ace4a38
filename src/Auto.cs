/*
 * Float interpolates linearly, while ScaleTo and MoveTo go through Tween, which looks up an Easer
 * in _easers and interpolates by the eased progress. Each step sets the value for elapsed /
 * duration, yields one frame, then adds Time.deltaTime. So the first frame shows the start value,
 * and the target is reached only by the final setter call after the loop. A duration of zero or
 * less skips the loop and sets the target at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens to run as coroutines. Each reads its start when it starts running, not when it is
/// created, advances with the scaled Time.deltaTime and ends exactly on its target.
/// </summary>
public static class Auto
{
	private const float BackOvershoot = 1.70158f;
	private const float BackInOutOvershoot = BackOvershoot * 1.525f;
	private const float ElasticPeriod = 2.0f * Mathf.PI / 3.0f;
	private const float ElasticInOutPeriod = 2.0f * Mathf.PI / 4.5f;

	/// <summary>
	/// Each easer maps progress 0 to 0 and 1 to 1, but Back and Elastic leave 0..1 in between. For
	/// example, BackIn(0.5) = 0.25 * (2.70158 * 0.5 - 1.70158) ≈ -0.088, so the tween briefly moves
	/// away from its target. The Expo and Elastic guards pin the ends, since Pow(2, -10) ≈ 0.001 is
	/// not 0.
	/// </summary>
	private static readonly Dictionary<EaseType, Easer> _easers = new Dictionary<EaseType, Easer>
	{
		{ EaseType.Linear, t => t },
		{ EaseType.QuadIn, t => t * t },
		{ EaseType.QuadOut, t => t * (2.0f - t) },
		{ EaseType.QuadInOut, t => t < 0.5f ? 2.0f * t * t : 1.0f - 2.0f * (1.0f - t) * (1.0f - t) },
		{ EaseType.CubeIn, t => t * t * t },
		{ EaseType.CubeOut, t => 1.0f - (1.0f - t) * (1.0f - t) * (1.0f - t) },
		{ EaseType.CubeInOut, t => t < 0.5f ? 4.0f * t * t * t : 1.0f - 4.0f * (1.0f - t) * (1.0f - t) * (1.0f - t) },
		{ EaseType.BackIn, t => t * t * ((BackOvershoot + 1.0f) * t - BackOvershoot) },
		{ EaseType.BackOut, t => 1.0f + (t - 1.0f) * (t - 1.0f) * ((BackOvershoot + 1.0f) * (t - 1.0f) + BackOvershoot) },
		{ EaseType.BackInOut, t => t < 0.5f
			? 2.0f * t * t * ((BackInOutOvershoot + 1.0f) * 2.0f * t - BackInOutOvershoot)
			: 1.0f + 2.0f * (t - 1.0f) * (t - 1.0f) * ((BackInOutOvershoot + 1.0f) * 2.0f * (t - 1.0f) + BackInOutOvershoot) },
		{ EaseType.ExpoIn, t => t == 0.0f ? 0.0f : Mathf.Pow(2.0f, 10.0f * t - 10.0f) },
		{ EaseType.ExpoOut, t => t == 1.0f ? 1.0f : 1.0f - Mathf.Pow(2.0f, -10.0f * t) },
		{ EaseType.ExpoInOut, t => t == 0.0f || t == 1.0f ? t
			: t < 0.5f ? Mathf.Pow(2.0f, 20.0f * t - 10.0f) / 2.0f : 1.0f - Mathf.Pow(2.0f, 10.0f - 20.0f * t) / 2.0f },
		{ EaseType.SineIn, t => 1.0f - Mathf.Cos(t * Mathf.PI / 2.0f) },
		{ EaseType.SineOut, t => Mathf.Sin(t * Mathf.PI / 2.0f) },
		{ EaseType.SineInOut, t => (1.0f - Mathf.Cos(t * Mathf.PI)) / 2.0f },
		{ EaseType.ElasticIn, t => t == 0.0f || t == 1.0f ? t
			: -Mathf.Pow(2.0f, 10.0f * t - 10.0f) * Mathf.Sin((10.0f * t - 10.75f) * ElasticPeriod) },
		{ EaseType.ElasticOut, t => t == 0.0f || t == 1.0f ? t
			: 1.0f + Mathf.Pow(2.0f, -10.0f * t) * Mathf.Sin((10.0f * t - 0.75f) * ElasticPeriod) },
		{ EaseType.ElasticInOut, t => t == 0.0f || t == 1.0f ? t
			: t < 0.5f ? -Mathf.Pow(2.0f, 20.0f * t - 10.0f) * Mathf.Sin((20.0f * t - 11.125f) * ElasticInOutPeriod) / 2.0f
			: 1.0f + Mathf.Pow(2.0f, 10.0f - 20.0f * t) * Mathf.Sin((20.0f * t - 11.125f) * ElasticInOutPeriod) / 2.0f },
	};

	public static IEnumerator Float(float from, float to, float duration, System.Action<float> setter)
	{
		// With a duration of 0.5 and frames of 0.2 s, this sets progress 0, 0.4 and 0.8, then the
		// target. Progress is not clamped, but the loop test keeps it below 1.
		for (float elapsed = 0.0f; elapsed < duration; elapsed += Time.deltaTime)
		{
			setter(from + (to - from) * (elapsed / duration));
			yield return null;
		}
		setter(to);
	}

	public static IEnumerator ScaleTo(Transform transform, Vector3 scale, float duration, EaseType easeType)
	{
		return Tween(() => transform.localScale, value => transform.localScale = value, scale, duration, easeType);
	}

	public static IEnumerator MoveTo(Transform transform, Vector3 position, float duration, EaseType easeType)
	{
		return Tween(() => transform.localPosition, value => transform.localPosition = value, position, duration, easeType);
	}

	private static IEnumerator Tween(System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 to, float duration,
	                                 EaseType easeType)
	{
		Vector3 from = getter();
		// The lookup happens when the coroutine first runs, so an EaseType missing from the table
		// throws KeyNotFoundException there, not when MoveTo or ScaleTo is called.
		Easer easer = _easers[easeType];
		for (float elapsed = 0.0f; elapsed < duration; elapsed += Time.deltaTime)
		{
			setter(from + (to - from) * easer(elapsed / duration));
			yield return null;
		}
		setter(to);
	}
}
