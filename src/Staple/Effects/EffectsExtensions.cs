/*
 * Coroutine-based visual effects for renderers and UI: a displacement pulse, color and alpha
 * tweens, and repeating blinks. Each effect has an IEnumerator method that does the per-frame
 * work, and most have a wrapper that passes the target and that enumerator to a Routine; array
 * wrappers build one Routine per element, while the array BlinkAlphaRoutine and the CanvasRenderer
 * array BlinkColorRoutine drive all elements from one loop. Every loop advances by Time.deltaTime
 * and yields null, so one step runs per frame. The blink routines share the same ping-pong logic
 * and restore a color or alpha when they end.
 */
namespace Staple.Effects
{
	using System.Collections;
	using UnityEngine;

    using System;

	public static class EffectsExtensions
	{
		/// <summary>
		/// Pulses the "_Displacement" float on every renderer's material from 0 up to amount and
		/// back, then leaves it at 0 and ends. t moves speed units per second, so with speed 10 at
		/// 60 fps t gains about 0.17 a frame, rising in about six frames and falling in about six
		/// more.
		/// </summary>
		public static IEnumerator Displace(this SpriteRenderer[] spriteRenderers, float amount, float speed = 10f)
		{
			float t = 0f;
			float currentLerp = 0f;
			float direction = 1f;
			bool  goingBack = false;
			while (true)
			{
				// The value is taken before t moves, so each frame writes the previous step's
				// position; Mathf.Lerp clamps t, so an overshoot past 1 still writes amount.
				currentLerp = Mathf.Lerp (0f, amount, t);
				t += Time.deltaTime * speed * direction;
				// goingBack makes the exit depend on the return leg, so a zero deltaTime at the
				// start, where t stays 0, does not end the pulse.
				if (t <= 0f && goingBack)
				{
					foreach (var sr in spriteRenderers)
					{
						sr.material.SetFloat("_Displacement", 0f);
					}
					break;
				}
				foreach (var sr in spriteRenderers)
				{
					sr.material.SetFloat("_Displacement", currentLerp);
				}
				// Reversal is checked after writing, so the peak value is written before t starts
				// to fall.
				if (t >= 1f)
				{
					goingBack = true;
					direction = -1f;
				}
				yield return null;
			}
		}

        public static Routine ColorLerp(this SpriteRenderer sr, Color to, float duration, Action callback = null)
        {
            return new Routine(sr, ColorLerpRoutine(sr, to, duration, callback));
        }
        
		/// <summary>
		/// t is the fraction of duration elapsed, and Color.Lerp clamps it, so the color runs from
		/// the one read at the start to the target. With duration 0 and a nonzero frame time, t
		/// becomes infinite on the first frame and the loop ends after one step.
		/// </summary>
		public static IEnumerator ColorLerpRoutine(this SpriteRenderer sr, Color to, float duration, Action callback = null)
		{
			float t = 0f;
			Color start = sr.color;
			while (t < 1f)
			{
				t += Time.deltaTime / duration;
				sr.color = Color.Lerp (start, to, t);
				yield return null;
			}
			sr.color = to;
            // callback runs only after the final color is set, and only when it is not null.
            if (callback != null)
                callback();
		}

        public static Routine ColorLerp(this Renderer renderer, string propertyName, Color to, float duration, Action callback = null)
        {
            return new Routine(renderer, ColorLerpRoutine(renderer, propertyName, to, duration, callback));
        }

        public static IEnumerator ColorLerpRoutine(this Renderer renderer, string propertyName, Color to, float duration, Action callback = null)
        {
            float t = 0f;
            // The starting color is read from the material's named property, not from a renderer
            // color; accessing material gives this renderer its own material instance.
            Color start = renderer.material.GetColor(propertyName);
            while (t < 1f)
            {
                t += Time.deltaTime / duration;
                renderer.material.SetColor(propertyName, Color.Lerp(start, to, t));
                yield return null;
            }
            renderer.material.SetColor(propertyName, to);
            if (callback != null)
                callback();
        }

        public static Routine AlphaTo(this SpriteRenderer sr, float target, float duration = .5f)
		{
			return new Routine(sr, AlphaToRoutine(sr, target, duration));
		}

		/// <summary>
		/// Alpha moves linearly from the current alpha to target, keeping the RGB read at the
		/// start; e.g. start 1, target 0 and duration 0.5 give alpha 0.5 after 0.25 s.
		/// </summary>
		public static IEnumerator AlphaToRoutine(this SpriteRenderer sr, float target, float duration = .5f)
		{
			Color color = sr.color;
			float start = color.a;
			float range = target - start;
			float elapsed = 0f;
			while (elapsed < duration)
			{
				// MoveTowards caps elapsed at duration, so the last step lands exactly on target
				// and ends the loop; with a duration of 0 or less the loop is skipped and only the
				// final set runs.
				elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);
				color.a = start + range * (elapsed / duration);
				sr.color = color;
				yield return null;
			}
			color.a = target;
			sr.color = color;
		}

		public static Routine BlinkColor(this Renderer renderer, string propertyName, float blinkTime, Color start, Color end, float duration = 0f)
		{
			return new Routine(renderer, BlinkColorRoutine(renderer, propertyName, blinkTime, start, end, duration));
		}

        public static Routine[] BlinkColor(this Renderer[] renderers, string propertyName, float blinkTime, Color start, Color end, float duration = 0f)
        {
            var routines = new Routine[renderers.Length];
            for(int i = 0; i < renderers.Length; i++)
            {
                var r = renderers[i];
                routines[i] = new Routine(r, BlinkColorRoutine(r, propertyName, blinkTime, start, end, duration));
            }
            return routines;
        }

		/// <summary>
		/// Ping-pongs the named material color: current counts time within one leg, and once it
		/// reaches blinkTime it resets and start and end swap. Example: blinkTime 0.5, start red
		/// and end white go red to white over 0.5 s, then white to red, and so on.
		/// </summary>
		public static IEnumerator BlinkColorRoutine(this Renderer renderer, string propertyName, float blinkTime, Color start, Color end, float duration)
		{
			var initialStart = start;
			Color currentColor = start;
			float current = 0f;
			// With the default duration 0, total is -1 and is never advanced, so the loop never
			// ends on its own; with a positive duration, total counts real time up to it.
			float total = duration <= 0f ? -1 : 0;
			while (total < duration)
			{
				// The swap check comes before current advances, so the frame that passes blinkTime
				// still draws the end color, clamped by Lerp, and the swap happens on the next
				// frame.
				if (current >= blinkTime)
				{
					current = 0f;
					Color oldStart = start;
					start = end;
					end = oldStart;
				}

				if (total >= 0f)
					total += Time.deltaTime;
				
				current += Time.deltaTime;

				currentColor = Color.Lerp (start, end, current / blinkTime);
				renderer.material.SetColor(propertyName, currentColor);
				yield return null;
			}
			// On exit the color is reset to the start value passed in, not to the material's color
			// before the blink.
			renderer.material.SetColor(propertyName, initialStart);
		}

		public static Routine BlinkAlpha(this Renderer renderer, float blinkTime, float start, float end, float duration = 0f)
		{
			return new Routine(renderer, BlinkAlphaRoutine(renderer, blinkTime, start, end, duration));
		}

		public static IEnumerator BlinkAlphaRoutine(this Renderer renderer, float blinkTime, float start, float end, float duration = 0f)
		{
			// The material's alpha before blinking is saved here and written back when a timed
			// blink ends.
			float alpha = renderer.material.color.a;
			float currentAlpha = start;
			float current = 0f;
			float total = duration <= 0f ? -1 : 0;
			while (total < duration)
			{
				if (current >= blinkTime)
				{
					current = 0f;
					float oldStart = start;
					start = end;
					end = oldStart;
				}

				if (total >= 0f)
					total += Time.deltaTime;
				
				current += Time.deltaTime;

				currentAlpha = Mathf.Lerp (start, end, current / blinkTime);
				// The full color is read and written back each frame so that only alpha changes
				// and RGB stays as the material has it.
				Color color = renderer.material.color;
				color.a = currentAlpha;
				renderer.material.color = color;
				yield return null;
			}
			Color rendererColor = renderer.material.color;
			rendererColor.a = alpha;
			renderer.material.color = rendererColor;
		}

        public static Routine[] BlinkAlpha(this Renderer[] renderers, float blinkTime, float start, float end, float duration = 0f)
        {
            var routines = new Routine[renderers.Length];
            for(int i = 0; i < renderers.Length; i++)
            {
                var r = renderers[i];
                routines[i] = new Routine(r, BlinkAlphaRoutine(r, blinkTime, start, end, duration));
            }
            return routines;
        }

        /// <summary>
        /// Drives all renderers from one loop with one shared alpha, then restores each renderer's
        /// own saved alpha.
        /// </summary>
        public static IEnumerator BlinkAlphaRoutine(this Renderer[] renderers, float blinkTime, float start, float end, float duration = 0f)
        {
            float[] alphas = new float[renderers.Length];
            for (int i = 0; i < renderers.Length; i++)
            {
                alphas[i] = renderers[i].material.color.a;
            }
            
            float currentAlpha = start;
            float current = 0f;
            float total = duration <= 0f ? -1 : 0;
            while (total < duration)
            {
                if (current >= blinkTime)
                {
                    current = 0f;
                    float oldStart = start;
                    start = end;
                    end = oldStart;
                }

                if (total >= 0f)
                    total += Time.deltaTime;
                
                current += Time.deltaTime;

                currentAlpha = Mathf.Lerp (start, end, current / blinkTime);

                for (int i = 0; i < renderers.Length; i++)
                {
                    var color = renderers[i].material.color;
                    color.a = currentAlpha;
                    renderers[i].material.color = color;
                }

                yield return null;
            }

            for (int i = 0; i < renderers.Length; i++)
            {
                var color = renderers[i].material.color;
                color.a = alphas[i];
                renderers[i].material.color = color;
            }
        }

		/// <summary>
		/// Same blink as the Renderer version, but it writes a named property on the Graphic's
		/// material.
		/// </summary>
		public static Routine BlinkColor(this UnityEngine.UI.Graphic graphic, string propertyName, float blinkTime, Color start, Color end, float duration = 0f)
		{
			return new Routine(graphic, BlinkColorRoutine(graphic, propertyName, blinkTime, start, end, duration));
		}

		public static IEnumerator BlinkColorRoutine(this UnityEngine.UI.Graphic graphic, string propertyName, float blinkTime, Color start, Color end, float duration = 0f)
		{
			var initialStart = start;
			Color currentColor = start;
			float current = 0f;
			float total = duration <= 0f ? -1 : 0;
			while (total < duration)
			{
				if (current >= blinkTime)
				{
					current = 0f;
					Color oldStart = start;
					start = end;
					end = oldStart;
				}

				if (total >= 0f)
					total += Time.deltaTime;
				
				current += Time.deltaTime;

				currentColor = Color.Lerp (start, end, current / blinkTime);
                graphic.material.SetColor(propertyName, currentColor); // for image
				yield return null;
			}
			graphic.material.SetColor(propertyName, initialStart);
		}

        public static Routine BlinkColor(this CanvasRenderer renderer, float blinkTime, Color start, Color end, float duration = 0f)
        {
            return new Routine(renderer, BlinkColorRoutine(renderer, blinkTime, start, end, duration));
        }
        
        /// <summary>
        /// Same blink, applied through CanvasRenderer.SetColor instead of a material property.
        /// </summary>
        public static IEnumerator BlinkColorRoutine(this CanvasRenderer renderer, float blinkTime, Color start, Color end, float duration = 0f)
        {
            var initialStart = start;
            Color currentColor = start;
            float current = 0f;
            float total = duration <= 0f ? -1 : 0;
            while (total < duration)
            {
                if (current >= blinkTime)
                {
                    current = 0f;
                    Color oldStart = start;
                    start = end;
                    end = oldStart;
                }

                if (total >= 0f)
                    total += Time.deltaTime;
                
                current += Time.deltaTime;

                currentColor = Color.Lerp (start, end, current / blinkTime);
                renderer.SetColor(currentColor); // for image
                yield return null;
            }
            renderer.SetColor(initialStart);
        }

        public static Routine[] BlinkColor(this CanvasRenderer[] renderers, float blinkTime, Color start, Color end, float duration = 0f)
        {
            var routines = new Routine[renderers.Length];
            for(int i = 0; i < renderers.Length; i++)
            {
                var r = renderers[i];
                routines[i] = new Routine(r, BlinkColorRoutine(r, blinkTime, start, end, duration));
            }
            return routines;
        }

        /// <summary>
        /// One loop tints every renderer with the same color each frame and resets all of them to
        /// start on exit.
        /// </summary>
        public static IEnumerator BlinkColorRoutine(this CanvasRenderer[] renderers, float blinkTime, Color start, Color end, float duration = 0f)
        {
            var initialStart = start;
            Color currentColor = start;
            float current = 0f;
            float total = duration <= 0f ? -1 : 0;
            while (total < duration)
            {
                if (current >= blinkTime)
                {
                    current = 0f;
                    Color oldStart = start;
                    start = end;
                    end = oldStart;
                }

                if (total >= 0f)
                    total += Time.deltaTime;
                
                current += Time.deltaTime;

                currentColor = Color.Lerp (start, end, current / blinkTime);
                for (int i = 0; i < renderers.Length; i++)
                    renderers[i].SetColor(currentColor); // for image
                yield return null;
            }
            for (int i = 0; i < renderers.Length; i++)
                renderers[i].SetColor(initialStart);
        }
	}
}
