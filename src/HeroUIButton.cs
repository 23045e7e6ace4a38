/*
 * Pops a button up to PopScale and back to the scale it had at Awake when the hero plays its hand.
 */
using System.Collections;
using UnityEngine;

public class HeroUIButton : MonoBehaviour
{
	public RPS RPS;
	private Vector3 initialScale;

	public float PopScale = 1.5f;
	public float PopDuration = 0.3f;

	void Awake()
	{
		initialScale = transform.localScale;
	}

	public void Trigger()
	{
		// Restarting cancels a running pop, so two pops never fight over the scale.
		StopAllCoroutines();
		StartCoroutine(Pop());
	}

	private IEnumerator Pop()
	{
		yield return StartCoroutine(Auto.ScaleTo(transform, Vector3.one * PopScale, PopDuration, EaseType.BackOut));
		yield return StartCoroutine(Auto.ScaleTo(transform, initialScale, PopDuration, EaseType.BackOut));
	}
}
