using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class AlphaAnimation : MonoBehaviour {
	
	[SerializeField]
	private FloatInterpolator _animation;

	private CanvasGroup _canvas;

	private bool _active = true;

	public void Awake () {
		SetIfNeeded();
	}

	/// <summary>
	/// The first call, from Awake or an earlier Instant method, fetches the CanvasGroup, pauses
	/// Update until a fade starts and seeds the interpolator.
	/// </summary>
	private void SetIfNeeded() {
		int value = _active ? 1 : 0;
		if (_canvas == null) {
			_canvas = GetComponent<CanvasGroup>();
			enabled = false;
			_animation.Value = value;
		}
		_canvas.alpha = value;
	}
	
	public void Update () {
		_canvas.alpha = _animation.Update();
		// A finished fade stops updates; a finished fade-out also deactivates the object.
		if (_animation.Ended) {
			enabled = false;
			if (!_active) {
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Immediately displays the game object.
	/// </summary>
	public void InstantDisplay() {
		gameObject.SetActive(true);
		_animation.Value = 1f;
		_active = true;
		SetIfNeeded();
	}

	/// <summary>
	/// Immediately hides the game object.
	/// </summary>
	public void InstantHide() {
		gameObject.SetActive(false);
		_animation.Value = 0f;
		_active = false;
		SetIfNeeded();
	}

	/// <summary>
	/// Immediately sets the game object active state.
	/// </summary>
	/// <param name="active">Sets the object to active if set to <c>true</c>.</param>
	public void InstantSet(bool active) {
		gameObject.SetActive(active);
		_animation.Value = active ? 1 : 0;
		_active = active;
		SetIfNeeded();
	}

	/// <summary>
	/// Fades in the game object.
	/// </summary>
	public void Display() {
		// Activated first, since an inactive object gets no Update to run the fade.
		gameObject.SetActive(true);
		_animation.NextValue = 1f;
		_active = true;
		enabled = true;
	}

	/// <summary>
	/// Fades out the game object.
	/// </summary>
	public void Hide() {
		_active = false;
		_animation.NextValue = 0f;
		enabled = true;
	}

}
