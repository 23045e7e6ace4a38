using UnityEngine;
using UnityEngine.UI;
using Staple;

public class UIHealthDisplay : MonoBehaviour
{
	/// <summary>
	/// The text follows the bound value until another one, or null, is bound.
	/// </summary>
	public FractionInt Value
	{
		get { return _value; }
		set
		{
			if (_value != null)
			{
				_value.PropertyChanged -= OnValueChanged;
			}
			_value = value;
			if (_value != null)
			{
				_value.PropertyChanged += OnValueChanged;
			}
			UpdateText();
		}
	}

	private Text _text;

	private FractionInt _value;

	private void Awake()
	{
		_text = GetComponent<Text>();
	}

	private void OnValueChanged(string propertyName, int oldValue)
	{
		UpdateText();
	}

	private void UpdateText()
	{
		_text.text = _value == null ? string.Empty : _value.Value + "/" + _value.Max;
	}
}
