using UnityEngine;

/// <summary>
/// A place on the board for one card of its row's type.
/// </summary>
public class CardSlot : MonoBehaviour
{
    public Card containedCard;
}
