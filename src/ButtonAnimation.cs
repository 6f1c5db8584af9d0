/*
 * Animates a UI button's uniform scale with a small state machine: the pointer entering or leaving
 * switches between idle and held, and a click plays a one-off pulse. Three oscillators wobble the
 * scale around a center, and one interpolator glides between centers. Update runs whichever
 * animation the ongoing transition names, and falls back to the oscillator of the current state
 * when no transition runs. Each handoff starts the next animation at the value where the previous
 * one stopped, so the scale never jumps. OnClick is called from outside, by MenuButton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
[RequireComponent(typeof(Button))]
public class ButtonAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region Editor

    /// <summary>
    /// Scale on the first frame; Start glides from it to _idleScale.
    /// </summary>
    [SerializeField]
    private float _startScale = 1f;

    [SerializeField]
    private float _idleScale = 1;
    
    [SerializeField]
    private float _heldScale = 1.05f;
    #endregion
    
    /// <summary>
    /// Whether the pointer is over the button (Held) or not (Idle); only the pointer handlers
    /// change it.
    /// </summary>
    public enum State
    {
        Idle,
        Held
    }

    /// <summary>
    /// Which one-shot animation Update runs; None means the oscillator of the current state runs.
    /// </summary>
    public enum Transition
    {
        None,
        ToHeld,
        ToIdle,
        Clicked
    }

    [SerializeField]
    private FloatOscillator _idleAnimation;

    [SerializeField]
    private FloatOscillator _heldAnimation;

    /// <summary>
    /// Ends only when its curve's post wrap mode is ClampForever (see FloatOscillator.Update);
    /// otherwise Transition.Clicked never finishes.
    /// </summary>
    [SerializeField]
    private FloatOscillator _clickedAnimation;

    /// <summary>
    /// Shared by both directions, so retargeting it mid-glide reverses from the current scale.
    /// </summary>
    [SerializeField]
    private FloatInterpolator _idleHeldTransition;

    public State _currentState = State.Idle;
    public Transition _ongoingTransition;

    void Start()
    {
        _idleAnimation.Average = _idleScale;
        _heldAnimation.Average = _heldScale;
        // Value must come before NextValue: setting Value stops any glide, and NextValue starts
        // the glide from the current value.
        _idleHeldTransition.Value = _startScale;
        _idleHeldTransition.NextValue = _idleScale;
        _ongoingTransition = Transition.ToIdle;
        _currentState = State.Idle;
    }

    void Update()
    {
        switch (_ongoingTransition)
        {
            // While gliding, the interpolator drives the scale; once it ends, the oscillation
            // starts centered on where the glide stopped, which is the target scale.
            case Transition.ToHeld:
                SetScale(_idleHeldTransition.Update());
                if (_idleHeldTransition.Ended)
                {
                    BeginHeldOscillation();
                }
                break;
            case Transition.ToIdle:
                SetScale(_idleHeldTransition.Update());
                if (_idleHeldTransition.Ended)
                {
                    BeginIdleOscillation();
                }
                break;
            case Transition.Clicked:
                SetScale(_clickedAnimation.Update());
                if (_clickedAnimation.Ended)
                {
                    // After the pulse, glide from its last value to the scale of whichever state
                    // the pointer left behind; the pointer handlers only change the state while
                    // the pulse runs.
                    if (_currentState == State.Held)
                    {
                        _ongoingTransition = Transition.ToHeld;
                        _idleHeldTransition.Value = _clickedAnimation.Value;
                        _idleHeldTransition.NextValue = _heldScale;
                    }
                    else if (_currentState == State.Idle)
                    {
                        _ongoingTransition = Transition.ToIdle;
                        // An idle return starts from the pulse's last value, as the held one
                        // does, so the scale does not jump.
                        _idleHeldTransition.Value = _clickedAnimation.Value;
                        _idleHeldTransition.NextValue = _idleScale;
                    }
                }
                break;
            default:
                // No transition: oscillate around the center of the current state.
                switch (_currentState)
                {
                    case State.Idle:
                        SetScale(_idleAnimation.Update());
                        break;
                    case State.Held:
                        SetScale(_heldAnimation.Update());
                        break;
                    default:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Reset restarts the oscillator's clock; setting Average after it also snaps its value to the
    /// center, so the wobble starts at the glide's end value.
    /// </summary>
    private void BeginIdleOscillation()
    {
        _ongoingTransition = Transition.None;
        _idleAnimation.Reset();
        _idleAnimation.Average = _idleHeldTransition.Value;
    }

    private void BeginHeldOscillation()
    {
        _ongoingTransition = Transition.None;
        _heldAnimation.Reset();
        _heldAnimation.Average = _idleHeldTransition.Value;
    }

    /// <summary>
    /// Ignored while a pulse is running, so repeated clicks do not restart it. The pulse centers on
    /// the interpolator's value, which during oscillation is the oscillation's center rather than
    /// its momentary value.
    /// </summary>
    public void OnClick()
    {
        if (_ongoingTransition != Transition.Clicked)
        {
            _ongoingTransition = Transition.Clicked;
            _clickedAnimation.Reset();
            _clickedAnimation.Average = _idleHeldTransition.Value;
        }
    }

    public void SetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Entering from idle heads for the held scale. From None, the glide starts at the momentary
    /// idle wobble value; from ToIdle, the NextValue setter takes the current glide value as its
    /// start, reversing mid-way. During ToHeld or Clicked only the state changes.
    /// </summary>
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (_currentState == State.Idle)
        {
            _currentState = State.Held;
            switch (_ongoingTransition)
            {
                case Transition.None:
                    _idleHeldTransition.Value = _idleAnimation.Value;
                    _idleHeldTransition.NextValue = _heldScale;
                    _ongoingTransition = Transition.ToHeld;
                    break;
                case Transition.ToHeld:
                    break;
                case Transition.ToIdle:
                    _idleHeldTransition.NextValue = _heldScale;
                    _ongoingTransition = Transition.ToHeld;
                    break;
                case Transition.Clicked:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Mirror of OnPointerEnter: leaving while held heads for the idle scale, starting at the held
    /// wobble value or reversing a glide toward held; a running pulse later reads the new state.
    /// </summary>
    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (_currentState == State.Held)
        {
            _currentState = State.Idle;
            switch (_ongoingTransition)
            {
                case Transition.None:
                    _idleHeldTransition.Value = _heldAnimation.Value;
                    _idleHeldTransition.NextValue = _idleScale;
                    _ongoingTransition = Transition.ToIdle;
                    break;
                case Transition.ToHeld:
                    _idleHeldTransition.NextValue = _idleScale;
                    _ongoingTransition = Transition.ToIdle;
                    break;
                case Transition.ToIdle:
                    break;
                case Transition.Clicked:
                    break;
                default:
                    break;
            }
        }
    }
}
