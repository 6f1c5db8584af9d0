using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of every card, and itself the empty card. The player drags a card from the pile or a slot
/// onto the nearest slot of its type; a card must be read first unless help is disabled.
/// </summary>
public class Card : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    #region Editor Properties
    public CardType Type;
    #endregion Editor Properties

    #region Access
    public CardCorrectness Correctness { get; set; }

    /// <summary>
    /// The empty card has nothing to read.
    /// </summary>
    public virtual bool InfoWasOpened
    {
        get { return true; }
    }

    /// <summary>
    /// The empty card keeps its name.
    /// </summary>
    public virtual void SetName()
    {
    }
    #endregion Access

    #region Internal Properties
    private bool _dragged;
    private Vector3 _startPosition;
    #endregion Internal Properties

    #region Listeners
    /// <summary>
    /// Only a card lying in the pile or in a slot moves, and never a correct one. An unread card is
    /// refused with the decline feedback.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        Transform parent = transform.parent;
        _dragged = false;
        if (parent == null || (parent.GetComponent<CardPile>() == null && parent.GetComponent<CardSlot>() == null) || Correctness == CardCorrectness.Correct)
        {
            return;
        }
        if (!InfoWasOpened)
        {
            PopupManager.PlayDecline();
            return;
        }
        _dragged = true;
        _startPosition = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_dragged)
        {
            transform.position = eventData.position;
        }
    }

    /// <summary>
    /// Drops the card on the nearest slot of its type, sending a card already there back to the
    /// pile; with no slot it goes back where it was. The last card of the pile opens the end menu.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_dragged)
        {
            return;
        }
        _dragged = false;
        CardSlot slot = GameManager.Instance.GetNearestSlot(Type, transform.position);
        if (slot == null)
        {
            transform.position = _startPosition;
            return;
        }
        CardPile pile = CardPile.Instance;
        CardSlot formerSlot = transform.parent.GetComponent<CardSlot>();
        if (formerSlot != null)
        {
            formerSlot.containedCard = null;
        }
        if (slot.containedCard != null && slot.containedCard != this)
        {
            pile.AddCard(slot.containedCard);
        }
        pile.RemoveCard(this);
        slot.containedCard = this;
        transform.SetParent(slot.transform, false);
        transform.localPosition = Vector3.zero;
        Correctness = CardCorrectness.Unchecked;
        PopupManager.PlayValidate();
        if (pile.IsEmpty)
        {
            GameManager.Instance.OnLastCard();
        }
    }
    #endregion Listeners
}
