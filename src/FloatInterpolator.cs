/*
 * Glides a float from its current value to a target over time, shaping progress with one curve and
 * duration when rising and another when falling. Callers place the start with Value, set NextValue
 * to begin, then call Update each frame until Ended; Update advances by Time.deltaTime and returns
 * the value.
 */
using System;
using SwissArmyKnife;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class FloatInterpolator
{
    /// <summary>
    /// Copies only the inspector curves and durations; the runtime state starts at its field
    /// defaults.
    /// </summary>
    public FloatInterpolator(FloatInterpolator existentInterpolator)
    {
        _downhillCurve = existentInterpolator._downhillCurve;
        _downhillDuration = existentInterpolator._downhillDuration;
        _uphillCurve = existentInterpolator._uphillCurve;
        _uphillDuration = existentInterpolator._uphillDuration;
    }

    #region Editor

    [Header("Uphill")]
    [SerializeField]
    private AnimationCurve _uphillCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    [SerializeField]
    private float _uphillDuration = 1f;

    [Header("Down")]
    [SerializeField]
    private AnimationCurve _downhillCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);

    [SerializeField]
    private float _downhillDuration = 1f;
    #endregion

    private float _current = 0f;
    private float _last = -1f;
    private float _next = -1f;

    private float _time = 0f;
    /// <summary>
    /// _a is always the lower end and _b the higher, so the downhill curve, running from 1 to 0,
    /// moves from the old value down to the new one.
    /// </summary>
    private float _a = -1f;
    private float _b = -1f;

    private bool _active = false;
    private float _currentDuration;
    private AnimationCurve _currentCurve;

    public bool Active { get { return _active; } }
    public bool Ended { get { return !_active; } }

    public float NextValue
    {
        set
        {
            // Starts from the current value, so setting it mid-glide continues from where the
            // glide is; equal values use the uphill settings. Example: 1 to 1.05 gives _a 1 and _b
            // 1.05, and at half time EaseInOut yields 0.5, so 1.025. From 1.05 to 1, _a is 1 and
            // _b 1.05, and the curve falling from 1 to 0 takes the value from 1.05 down to 1.
            _last = _current;
            _next = value;
            if (_next >= _last)
            {
                _currentCurve = _uphillCurve;
                _currentDuration = _uphillDuration;
                _a = _last;
                _b = _next;
            }
            else
            {
                _currentCurve = _downhillCurve;
                _currentDuration = _downhillDuration;
                _a = _next;
                _b = _last;
            }
            // A zero or negative duration jumps straight to the target and never reaches the
            // division in Update.
            if (_currentDuration <= 0f)
            {
                _current = _next;
                _active = false;
            }
            else
            {
                _time = 0f;
                _active = true;
            }
        }
        get
        {
            return _next;
        }
    }

    public float Value
    {
        set
        {
            // Stops any glide, so it must be set before NextValue.
            _current = value;
            _active = false;
        }
        get
        {
            return _current;
        }
    }
    
    public float Update()
    {
        if (_active)
        {
            _time += Time.deltaTime;
            // Clamping time to the duration makes the last frame evaluate the curve at exactly 1,
            // landing on the curve's end.
            if (_time > _currentDuration)
            {
                _time = _currentDuration;
                _active = false;
            }
            // Unclamped, so curve keys outside 0..1 overshoot past the ends.
            _current = Mathf.LerpUnclamped(_a, _b, _currentCurve.Evaluate(_time / _currentDuration));
        }
        return _current;
    }
}
