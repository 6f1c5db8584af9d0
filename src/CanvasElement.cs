using UnityEngine;

/// <summary>
/// A UI element that reaches its own RectTransform.
/// </summary>
public class CanvasElement : MonoBehaviour
{
    public RectTransform rectTransform
    {
        get { return transform as RectTransform; }
    }
}
