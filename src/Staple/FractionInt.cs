/*
 * An integer with an upper bound, serialized by Unity, that reports each change through
 * PropertyChanged with the property name and the previous value. Value is clamped to the range 0
 * to Max when set, while Max and the constructor store what they are given.
 */
namespace Staple
{
    using System;
    using UnityEngine;

	[System.Serializable]
	public class FractionInt
	{
		// constructor
		public FractionInt() { }
		public FractionInt(int numerator, int denominator)
		{
			_value = numerator;
			_max = denominator;
		}

		// privates
		[SerializeField]
		protected int _value;
		[SerializeField]
		protected int _max;

		// events
		public event System.Action<string, int> PropertyChanged;

		#region properties

        public virtual int Value {
            get {
                return _value;
            }
            set {
                var oldValue = _value;
                // Clamps on every set, e.g. with max 10, setting 15 stores 10 and setting -3
                // stores 0; the event fires even when the stored value did not change.
                _value = Mathf.Clamp(value, 0, _max);
                OnPropertyChanged("Value", oldValue);
            }
        }
        
        public int Max {
            get {
                return _max;
            }
            set {
                var oldMax = _max;
                // Lowering Max does not re-clamp _value, so the value can exceed Max until Value
                // is set again, and IsAtMax, using >=, still reports true.
                _max = value;
                OnPropertyChanged("Max", oldMax);
            }
        }

        public bool IsAtMax
        {
            get {
                return _value >= _max;
            }
        }
		#endregion

		// protected methods
		protected void OnPropertyChanged(string propertyName, int oldValue)
		{
			// Copying the delegate first means a handler removed on another thread cannot leave it
			// null between the check and the call.
			var handler = PropertyChanged;
			if (handler != null)
				handler.Invoke(propertyName, oldValue);
		}

		#region convert/cast
		public override string ToString ()
		{
			return Value.ToString ();
		}

		public static implicit operator int(FractionInt value)
		{
			return value.Value;
		}
		#endregion
	}
}
