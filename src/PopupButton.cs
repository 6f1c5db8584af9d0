using UnityEngine;

/// <summary>
/// Opens its popup when clicked.
/// </summary>
public class PopupButton : MonoBehaviour
{
    public GameObject popup;

    public void OnClick()
    {
        popup.SetActive(true);
    }
}
