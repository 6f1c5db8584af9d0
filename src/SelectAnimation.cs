/*
 * Animates a selection badge by scaling it between 0 and 1 with a float interpolator. Update runs
 * only while an animation is in progress. SetSelected starts an animated change, while
 * InstantSetSelected jumps straight to the end value and stops. In the period theme, selecting one
 * item also deselects the listed sibling items.
 */
using SwissArmyKnife;
using UnityEngine;

public class SelectAnimation : MonoBehaviour 
{
	// ----------------------------------------------
	public FloatInterpolator _animation;

	[SerializeField] Transform _selectBadgeToAnimate = null;
	[SerializeField] SelectAnimation[] _itemsToDeselect = null;

	bool _selected;
		
	public bool Selected { get { return _selected; } set { SetSelected(value); } }

	// ----------------------------------------------
	public void Awake()
	{
		SetScale(0);
		enabled = false;
		_animation.Value = 0;	
	}

	// ----------------------------------------------
	void SetScale(float scale)
	{
		_selectBadgeToAnimate.localScale = new Vector3 (scale, scale, scale);
	}

	// ----------------------------------------------
	public void Update()
	{
		SetScale (_animation.Update());
		if (_animation.Ended)
			enabled = false;
	}

	// ----------------------------------------------
	public void InstantSetSelected(bool selected)
	{
		var value = selected ? 1 : 0;
		_animation.Value = value;
		SetScale (value);
		_selected = selected;
		enabled = false;
	}

	// ----------------------------------------------
	public void SetSelected(bool selected)
	{
		// sets the next value for the animation
		_animation.NextValue = selected ? 1 : 0;
		_selected = selected;
		enabled = true;

		// Siblings are deselected through the Selected setter, so each one starts its own shrink
		// animation. They receive false, so this branch does not run again for them.
		if (selected && Singleton<GameManager>.Instance.MainTheme == CardType.period)
		{
			for (int i = 0; i < _itemsToDeselect.Length; i++)
				_itemsToDeselect[i].Selected = false;
		}
	}

	public void Toggle()
	{
		SetSelected(!_selected);
	}
}
