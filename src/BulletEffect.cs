/*
 * Draws a bullet trail as a two-point line, shrinks it from its start toward its end, then
 * destroys the object. Awake lays out the line and Start, which Unity runs as a coroutine, does
 * the shrinking.
 */
using System.Collections;
using UnityEngine;
using Staple;

public class BulletEffect : MonoBehaviour
{
	public ParticleSystem BloodParticles;

	private LineRenderer _lineRenderer;

	private Vector3 _start;
	private Vector3 _end;

	public float Length = 500.0f;
	public float DissipationSpeed = 200.0f;

	public float DissipationDelay = 0.3f;
	public float DeathDelay = 3.0f;

	public void DirectTowardsHero()
	{
		Vector3 scale = transform.localScale;
		// Negating x mirrors the trail about the object's origin so it points the other way.
		scale.x = -scale.x;
		transform.localScale = scale;

		BloodParticles.transform.rotation = Vector2.right.ToZQuaternion();
	}

	private void Awake()
	{
		_lineRenderer = GetComponent<LineRenderer>();
		_lineRenderer.useWorldSpace = false;
		// The endpoints are in local space and centred on the object, so with Length 500 the trail
		// is 1000 units long.
		_start = Vector3.left * Length;
		_end = Vector3.right * Length;
		_lineRenderer.SetPosition(0, _start);
		_lineRenderer.SetPosition(1, _end);
	}

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(DissipationDelay);
		// MoveTowards lands exactly on the target, so the loop ends. At the defaults, 1000 units
		// at 200 per second take about 5 seconds.
		while (!Mathf.Approximately(Vector3.Distance(_start, _end), 0.0f))
		{
			_start = Vector3.MoveTowards(_start, _end, DissipationSpeed * Time.deltaTime);
			_lineRenderer.SetPosition(0, _start);
			yield return null;
		}

		yield return new WaitForSeconds(DeathDelay);
		Destroy(gameObject);
	}
}
