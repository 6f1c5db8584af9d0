using UnityEngine;

/// <summary>
/// Holds a popup reference; OnClick does nothing.
/// </summary>
public class PopupButton : MonoBehaviour
{
    public GameObject popup;

    public void OnClick()
    {
    }
}
