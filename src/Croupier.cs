using System.Collections.Generic;
using SwissArmyKnife;
using UnityEngine;

/// <summary>
/// Deals every card of one kind into the presentation deck, in the data file's order, so that the
/// player can read them; withdraws them on leaving.
/// </summary>
public class Croupier : Singleton<Croupier>
{
    #region ComponentReferences
    [SerializeField]
    private Transform _presentationDeck;
    #endregion

    #region CachedData
    private List<Card> _cards = new List<Card>();
    #endregion

    #region Methods
    public void DistributeEveryInvention()
    {
        foreach (Invention invention in CardShop.Instance.AllInventions)
        {
            Deal(CardShop.Instance.GetInventionCard(invention));
        }
    }

    public void DistributeEveryCraft()
    {
        foreach (Craft craft in CardShop.Instance.AllCrafts)
        {
            Deal(CardShop.Instance.GetCraftCard(craft));
        }
    }

    public void DistributeEveryCharacter()
    {
        foreach (Character character in CardShop.Instance.AllCharacters)
        {
            Deal(CardShop.Instance.GetCharacterCard(character));
        }
    }

    private void Deal(Card card)
    {
        card.SetName();
        card.transform.SetParent(_presentationDeck, false);
        _cards.Add(card);
    }

    public void WithdrawCards()
    {
        for (int i = 0; i < _cards.Count; i++)
        {
            Destroy(_cards[i].gameObject);
        }
        _cards.Clear();
    }
    #endregion
}
