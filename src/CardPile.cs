using System.Collections.Generic;
using SwissArmyKnife;
using UnityEngine;

/// <summary>
/// Holds the dealt cards that are not placed yet, under its own transform.
/// </summary>
public class CardPile : Singleton<CardPile>
{
    #region CachedData
    private List<Card> _cards = new List<Card>();
    #endregion

    #region Access
    public bool IsEmpty
    {
        get { return _cards.Count == 0; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Refuses a missing card; otherwise names the card after its data and takes it.
    /// </summary>
    public bool AddCard(Card card)
    {
        if (card == null)
        {
            return false;
        }
        card.SetName();
        card.transform.SetParent(transform, false);
        _cards.Add(card);
        return true;
    }

    /// <summary>
    /// Gives up a card that is placed on a slot.
    /// </summary>
    public void RemoveCard(Card card)
    {
        _cards.Remove(card);
    }

    public void ResetCards()
    {
        for (int i = 0; i < _cards.Count; i++)
        {
            Destroy(_cards[i].gameObject);
        }
        _cards.Clear();
    }

    /// <summary>
    /// Puts the cards, and their order under the pile, in a random order.
    /// </summary>
    public void Shuffle()
    {
        _cards.Shuffle();
        for (int i = 0; i < _cards.Count; i++)
        {
            _cards[i].transform.SetAsLastSibling();
        }
    }
    #endregion
}
