using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the game's start button off until a secondary theme is selected, since a round reads the
/// first selected type.
/// </summary>
public class SecondaryThemeSelectorSecurity : MonoBehaviour
{
    #region ComponentReferences
    [SerializeField]
    private SelectAnimation[] _selectors;

    [SerializeField]
    private Button _startButton;
    #endregion

    #region Listeners
    public void OnChange()
    {
        bool anySelected = false;
        for (int i = 0; i < _selectors.Length; i++)
        {
            anySelected |= _selectors[i].Selected;
        }
        _startButton.interactable = anySelected;
    }
    #endregion
}
