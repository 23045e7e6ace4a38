using System.Collections.Generic;
using UnityEngine;

public class RhythmManager : MonoBehaviour
{
	public static RhythmManager Instance { get { return _instance; } }

	public float BeatsPerMinute = 100;

	private static RhythmManager _instance;

	private List<IRhythmHandler> _subscribers = new List<IRhythmHandler>();

	private AudioSource _audioSource;

	private bool _isPlaying;
	private float _songTime;
	private int _nextBeat;

	private void Awake()
	{
		_instance = this;
		_audioSource = GetComponent<AudioSource>();
	}

	public void RegisterSubscriber(IRhythmHandler subscriber)
	{
		_subscribers.Add(subscriber);
	}

	public void UnregisterSubscriber(IRhythmHandler subscriber)
	{
		_subscribers.Remove(subscriber);
	}

	public void StartGameSong()
	{
		// Full volume again, since Victory fades it out.
		_audioSource.volume = 1.0f;
		_audioSource.Play();
		_isPlaying = true;
		_songTime = 0.0f;
		_nextBeat = 0;
	}

	public void StopGameSong()
	{
		_audioSource.Stop();
		_isPlaying = false;
	}

	private void Update()
	{
		if (!_isPlaying)
		{
			return;
		}

		_songTime += Time.deltaTime;
		// A long frame can cross several beats; each is delivered, in order.
		while (_nextBeat * 60.0f / BeatsPerMinute <= _songTime)
		{
			// A copy, since a subscriber may unregister during its call.
			foreach (var subscriber in _subscribers.ToArray())
			{
				subscriber.OnBeat(_nextBeat);
			}
			_nextBeat++;
		}
	}
}
