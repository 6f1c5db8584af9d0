using SwissArmyKnife;
using UnityEngine;

/// <summary>
/// The pile that SceneController.LoadFrise lays out with its GridLayoutGroup.
/// </summary>
public class CardDiscardPile : Singleton<CardDiscardPile>
{
    public RectTransform rectTransform
    {
        get { return transform as RectTransform; }
    }
}
