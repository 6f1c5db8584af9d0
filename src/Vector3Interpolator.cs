/*
 * Serializable helper that eases a Vector3 from its last value to a target over a set duration,
 * following an animation curve. Setting NextValue starts a transition from the current value.
 * Update, called once per frame, advances it by Time.deltaTime and returns the current value.
 * Setting Value jumps immediately and stops any transition.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector3Interpolator {
	
	Vector3 _last = Vector3.zero;
	Vector3 _next = Vector3.zero;
	Vector3 _current;
	float _time;
	bool _active;
	
	[SerializeField] AnimationCurve _curve = AnimationCurve.EaseInOut(0,0,1,1);
    [SerializeField] float  _duration = 0.2f;

	// ---------------------------------
	public bool Active { get { return _active; } }
	public bool Ended { get { return !_active; } }

    // --------------------------------------
    public Vector3 NextValue
    {
        get { return _next; }
        set
        {
            _last = _current;
            _next = value;

            // A zero or negative duration jumps straight to the target, which keeps Update from
            // dividing by that duration.
            if (_duration <= 0)
            {
                _current = _next;
                _active = false;
            }
            else
            {
                _time = 0;
                _active = true;
            }
        }
    }

    // --------------------------------------
    public Vector3 Value
    {
		get { return _current; }
		set { _current = value; _active = false; }
    }

    // ---------------------------------
    public Vector3 Update ()
	{
		if (_active) 
		{
			_time += Time.deltaTime;
			if (_time > _duration)
			{
				_time = _duration;
				_active = false;
			}
			// Example: with a duration of 0.2 and 0.1 s elapsed, the curve is evaluated at 0.5.
			// The unclamped lerp lets curve values above 1 overshoot the target.
			_current = Vector3.LerpUnclamped(_last, _next, _curve.Evaluate(_time / _duration));
		}
		return _current;
	}
}
