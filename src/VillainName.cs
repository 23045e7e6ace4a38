/*
 * Shows a villain's nickname in a UI Text. After a 1.5 s wait it scales in toward its Awake scale
 * via Auto.ScaleTo, stays for 2 s, and moves 105 units up via Auto.MoveTo. It then returns to its
 * Awake position at zero scale with empty text. Awake must run first, because the sequence uses
 * the position and scale it stored.
 */
using UnityEngine;

using UnityEngine.UI;
using Staple;

public class VillainName : MonoBehaviour {
	private Text _text;
	private Vector3 _originalPos;
	private Vector3 _originalScale;
	private bool _named;
	
	void Awake() {
		_text = GetComponent<Text>();
		_originalPos = transform.localPosition;
		_originalScale = transform.localScale;
	}

	public void ShowVillainName(Villain villain) {
		if (_named) {
			// Ends the previous call's sequence and its running step, so that its reset cannot clear this name.
			this.StopAllRoutines();
			transform.localPosition = _originalPos;
			transform.localScale = Vector3.zero;
		}
		_named = true;
		_text.text = villain.Nickname;

		RoutineSequence<Transform> sequence = new RoutineSequence<Transform>(transform);
		sequence.AddWait(1.5f);
		sequence.Add(t => Auto.ScaleTo(t, _originalScale, 0.4f, EaseType.BackOut));
		sequence.AddWait(2.0f);
		sequence.Add(t => Auto.MoveTo(t, _originalPos + Vector3.up * 105.0f, 0.4f, EaseType.BackIn));
		sequence.Add(t => {
			t.localPosition = _originalPos;
			t.localScale = Vector3.zero;
			_text.text = string.Empty;
		});
		sequence.Start();
	}
}
