/*
 * Produces a float that moves around a center: each Update adds Time.deltaTime to a clock and
 * returns the curve at clock over duration, times the amplitude, plus Average. Reset starts it;
 * until then Update returns the last value unchanged.
 */
using System;
using SwissArmyKnife;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class FloatOscillator
{
    #region Editor

    [SerializeField]
    private float _average;

    [SerializeField]
    private AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 0f, 0f);

    [SerializeField]
    private float _duration = 1;

    [SerializeField]
    private float _amplitude = 1;
    #endregion
    
    private float _current = 0f;
    private float _time = 0f;

    private bool _active = false;
    public bool Active { get { return _active; } }
    public bool Ended { get { return !_active; } }

    /// <summary>
    /// Also snaps the value to the center, so a freshly reset oscillator reads the center before
    /// its first Update.
    /// </summary>
    public float Average
    {
        set
        {
            _average = value;
            _current = _average;
        }
        get
        {
            return _average;
        }
    }

    public float Value { get { return _current; } }

    public void Reset()
    {
        _time = 0f;
        _active = true;
    }

    public float Update()
    {
        if (_active)
        {
            _time += Time.deltaTime;
            // Only a ClampForever curve ends; with other wrap modes the clock keeps growing and
            // the curve's wrap decides the value. Example: average 1, amplitude 0.05 and curve
            // value 0.5 give 1.025.
            if (_curve.postWrapMode == WrapMode.ClampForever && _time > _duration)
            {
                _time = _duration;
                _active = false;
            }
            _current = _curve.Evaluate(_time / _duration) * _amplitude + _average;
        }
        return _current;
    }
}
