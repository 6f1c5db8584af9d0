using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The deck beside a timeline row: its cards in the order they are added.
/// </summary>
public class DeckGraphicUpdater : MonoBehaviour
{
    #region CachedData
    private List<Card> _cards = new List<Card>();
    #endregion

    #region Methods
    public void AddCard(Card card)
    {
        card.SetName();
        card.transform.SetParent(transform, false);
        card.transform.SetAsLastSibling();
        _cards.Add(card);
    }

    public void Clear()
    {
        for (int i = 0; i < _cards.Count; i++)
        {
            Destroy(_cards[i].gameObject);
        }
        _cards.Clear();
    }
    #endregion
}
