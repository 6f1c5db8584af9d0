using System;
using UnityEngine;

/// <summary>
/// One row of the board: the main theme's card at its head, then one slot per type, of which only
/// the selected types' slots are active.
/// </summary>
public class AssociationSlots : MonoBehaviour
{
    #region ComponentReferences
    [SerializeField]
    private Transform _head;

    [SerializeField]
    private CardSlot _characterSlot;

    [SerializeField]
    private CardSlot _craftSlot;

    [SerializeField]
    private CardSlot _inventionSlot;

    [SerializeField]
    private CardSlot _periodSlot;
    #endregion

    #region Properties
    private Association _association;
    private AssociationSettings _setting;
    #endregion

    #region Methods
    public void Init(Association association, AssociationSettings setting)
    {
        _association = association;
        _setting = setting;
        CardShop cardShop = CardShop.Instance;
        Card card = null;
        switch (setting.Theme)
        {
            case CardType.character:
                card = cardShop.GetCharacterCard(association.Character);
                break;
            case CardType.craft:
                card = cardShop.GetCraftCard(association.Craft);
                break;
            case CardType.invention:
                card = cardShop.GetInventionCard(association.Invention);
                break;
            case CardType.period:
                card = cardShop.GetPeriodCard(association.GetPeriod(setting.SelectedTypes()[0]));
                break;
        }
        // A missing part keeps its place in the row with an empty card.
        if (card == null)
        {
            card = cardShop.GetEmptyCard();
        }
        card.SetName();
        card.transform.SetParent(_head, false);

        CardType[] selected = setting.SelectedTypes();
        foreach (CardType type in Enum.GetValues(typeof(CardType)))
        {
            SlotFor(type).gameObject.SetActive(Array.IndexOf(selected, type) >= 0);
        }
    }

    private CardSlot SlotFor(CardType type)
    {
        switch (type)
        {
            case CardType.character:
                return _characterSlot;
            case CardType.craft:
                return _craftSlot;
            case CardType.invention:
                return _inventionSlot;
            default:
                return _periodSlot;
        }
    }

    /// <summary>
    /// The active slot of the type, or null.
    /// </summary>
    public CardSlot GetSlot(CardType type)
    {
        CardSlot slot = SlotFor(type);
        return slot.gameObject.activeSelf ? slot : null;
    }

    /// <summary>
    /// The association's part that a card of the type must show; a period slot takes the period
    /// that GameManager deals.
    /// </summary>
    private AssociationPart ExpectedPart(CardType type)
    {
        switch (type)
        {
            case CardType.character:
                return _association.Character;
            case CardType.craft:
                return _association.Craft;
            case CardType.invention:
                return _association.Invention;
            default:
                return _setting.Character ? _association.PeriodCharacter : _association.PeriodCraft;
        }
    }

    private static AssociationPart PartOf(Card card)
    {
        if (card is CharacterCard)
        {
            return ((CharacterCard)card).Character;
        }
        if (card is CraftCard)
        {
            return ((CraftCard)card).Craft;
        }
        if (card is InventionCard)
        {
            return ((InventionCard)card).Invention;
        }
        if (card is PeriodCard)
        {
            return ((PeriodCard)card).Period;
        }
        return null;
    }

    /// <summary>
    /// Counts each card placed in an active slot as correct or incorrect and marks it so; an empty
    /// slot counts nothing.
    /// </summary>
    public void TestAssociation(ref int correct, ref int incorrect)
    {
        foreach (CardType type in Enum.GetValues(typeof(CardType)))
        {
            CardSlot slot = GetSlot(type);
            if (slot == null || slot.containedCard == null)
            {
                continue;
            }
            Card card = slot.containedCard;
            if (PartOf(card) == ExpectedPart(type))
            {
                card.Correctness = CardCorrectness.Correct;
                correct++;
            }
            else
            {
                card.Correctness = CardCorrectness.Incorrect;
                incorrect++;
            }
        }
    }
    #endregion
}
