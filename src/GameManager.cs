/*
 * Builds and scores a round of the matching game. SetSecondaryThemes draws random associations for
 * the main theme, creates one slot row per association and deals the matching cards into the
 * shared pile, retrying when no card could be dealt; the card number chosen in the menu caps how
 * many associations are drawn. GetNearestSlot serves card drops, and OnValidateClick tests every
 * row, shows the score and on success passes the associations to the timeline. _slots,
 * _associations and _associationParts hold the round between these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SwissArmyKnife;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
    #region Editor

	[Header("Special rules")]
    public static bool helpDisabled = false;

    /// <summary>
    /// Flips the shared static flag and shows a notice naming the new state.
    /// </summary>
    public void ToggleHelp()
	{
		helpDisabled = !helpDisabled;
		string help = !helpDisabled ? "Les aides sont activées" : "Les aides sont désactivées";
		PopupManager.NoticeScreenshotSetup(help);
	}

	[Header("State")]
	[SerializeField]
	private int _cardNumber;

	[SerializeField]
	private CardType _mainTheme;

	public int CardNumber
	{
		get { return _cardNumber; }
		set { _cardNumber = value; }
	}

	public CardType MainTheme
	{
		get { return _mainTheme; }
		set { _mainTheme = value; }
	}

	/// <summary>
	/// _setting must be stored before the loop, since ProcessAssociationsFromList reads it. Each of
	/// up to 10 attempts clears the slots and pile and, when asked, draws new associations; a zero
	/// card count leads to another attempt. With resetSelectedAssociations false the same
	/// associations are dealt again. If every attempt deals nothing, the end menu opens at once.
	/// </summary>
	public void SetSecondaryThemes(AssociationSettings setting, bool resetSelectedAssociations = true)
	{
        _endMenu.InstantHide();
        _score.InstantHide();
        // Cleared once only: parts are recorded only when a card is dealt, so a failed attempt
        // leaves the set empty.
        _associationParts.Clear();
	    setting.Theme = _mainTheme;
		_setting = setting;
        int cardCount;
        int attempts = 10;
		do
		{
			ResetSlots();
            CardPile.Instance.ResetCards();
			if (resetSelectedAssociations)
			{
				SelectAssociations(setting);
			}
			cardCount = 0;
			for (int index = 0; index < _associations.Count; index++)
			{
				DisplayAssociation(_associations[index], setting, index, ref cardCount);
			}
            attempts--;
		} while (cardCount == 0 && attempts > 0);
        if (cardCount == 0)
        {
            OnLastCard();
        }
	}

	/// <summary>
	/// For character, craft or invention, draws from the full list of that type. For period, it
	/// gathers the period of every association reached from each selected secondary type, so the
	/// drawn periods belong to themes the player chose.
	/// </summary>
	private void SelectAssociations(AssociationSettings settings)
	{
	    CardShop cardShop = CardShop.Instance;
		_associations.Clear();
		switch (_mainTheme)
		{
			case CardType.character:
				ProcessAssociationsFromList(cardShop.AllCharacters);
				break;
			case CardType.craft:
				ProcessAssociationsFromList(cardShop.AllCrafts);
				break;
			case CardType.invention:
				ProcessAssociationsFromList(cardShop.AllInventions);
				break;
			case CardType.period:
			    CardType[] selectedThemes = settings.SelectedTypes();
			    List<Period> possibleAssociation = new List<Period>();
                foreach(CardType cardType in selectedThemes)
			    {
                    if(cardType != _mainTheme && cardType != CardType.period)
			        {
			            switch (cardType)
			            {
                            case CardType.character:
			                    foreach (Character c in cardShop.AllCharacters)
			                    {
                                    if(c.Association != null)
			                        {
			                            possibleAssociation.Add(c.Association.PeriodCharacter);
			                        }
			                    }
                                break;
                            case CardType.craft:
                                foreach (Craft c in cardShop.AllCrafts)
                                {
                                    if (c.Association != null)
                                    {
                                        possibleAssociation.Add(c.Association.PeriodCraft);
                                    }
                                }
			                    break;
                            case CardType.invention:
                                foreach (Invention i in cardShop.AllInventions)
                                {
                                    if (i.Association != null)
                                    {
                                        possibleAssociation.Add(i.Association.PeriodInvention);
                                    }
                                }
			                    break;
			            }
			        }
			    }
                ProcessAssociationsFromList(possibleAssociation);
				break;
		}
	}

	/// <summary>
	/// Shuffles a copy so the shop's list keeps its order, then keeps the first min(count,
	/// CardNumber) associations; 12 items with CardNumber 5 yield 5. The result is sorted by the
	/// main theme's order, or by the period date of the first selected type when the theme is
	/// period.
	/// </summary>
	private void ProcessAssociationsFromList<T>(List<T> dataList) where T : AssociationPart
	{
		List<T> temporaryList = new List<T>();
		temporaryList.AddRange(dataList);
		temporaryList.Shuffle();
		int count = Math.Min(temporaryList.Count, _cardNumber);
		for (int i = 0; i < count; i++)
		{
			_associations.Add(temporaryList[i].Association);
		}
        // With an invention theme whose only selected type is craft, the last association whose
        // invention name contains a fixed text is removed, and the association of every character
        // whose name contains another fixed text is added.
        if (_mainTheme == CardType.invention && _setting.SelectedTypes().Length == 1 && _setting.SelectedTypes()[0] == CardType.craft)
		{
			Association toRemove = null;
            foreach(Association a in _associations)
			{
                if (a.Invention.Name.ToLower().Contains("bfup"))
				{
					toRemove = a;
				}
			}
			if (toRemove != null)
			{
				_associations.Remove(toRemove);
			    foreach (Character c in CardShop.Instance.AllCharacters)
			    {
                    if(c.Name.ToLower().Contains("ricciotti"))
			        {
			            _associations.Add(c.Association);
			        }
			    }
			}
		}
        //For period only, to get a timeline
        if (_mainTheme != CardType.period)
        {
            _associations = _associations.OrderBy(item => item.GetOrder(_mainTheme)).ToList();
        }
        else
        {
            _associations = _associations.OrderBy(item => item.GetPeriod(_setting.SelectedTypes()[0]).UsedDate).ToList();
        }
	}

    //Prevent duplicates when applicable
    private bool CanAddCardFor(AssociationPart part)
    {
        // A part already dealt this round gets no second card, even when another association
        // shares it.
        return !_associationParts.Contains(part);
    }

    //Prevent duplicates when applicable
    private void AddCardFor(AssociationPart part)
    {
        _associationParts.Add(part);
    }

	/// <summary>
	/// Creates one slot row for the association, then deals a card for each enabled type. A card
	/// counts only if its part is new this round and the pile accepts it, and only then is the part
	/// recorded. cardCount is passed by reference so SetSecondaryThemes sees the total over all
	/// rows.
	/// </summary>
	private void DisplayAssociation(Association association, AssociationSettings setting, int i, ref int cardCount)
	{
		AssociationSlots instance = Instantiate(_associationPrefab);
		instance.name = "association" + (i + 1);
		Transform instanceTransform = instance.transform;
		// false keeps the prefab's local layout under the new parent; position and scale are then
		// reset.
		instanceTransform.SetParent(_associationParent, false);
		instanceTransform.localPosition = Vector3.zero;
		instanceTransform.localScale = Vector3.one;
		instance.Init(association, setting);
		_slots.Add(instance);
        CardShop cardShop = CardShop.Instance;
        CardPile cardPile = CardPile.Instance;
		if (setting.Character && CanAddCardFor(association.Character) && cardPile.AddCard(cardShop.GetCharacterCard(association.Character)))
		{
			AddCardFor(association.Character);
			cardCount++;
		}
		if (setting.Craft && CanAddCardFor(association.Craft) && cardPile.AddCard(cardShop.GetCraftCard(association.Craft)))
		{
			AddCardFor(association.Craft);
			cardCount++;
		}
		if (setting.Invention)
		{
			// With a character theme and a single selected type, the invention of a character
			// whose name contains a fixed text is dealt only when some drawn association has a
			// character whose name contains another fixed text.
			if (_mainTheme == CardType.character && setting.SelectedTypes().Length == 1 && association.Character.Name.ToLower().Contains("ricciotti"))
			{
				bool hasAssocWithRichard = false;
			    foreach (Association a in _associations)
			    {
                    if (a.Character.Name.ToLower().Contains("richard"))
			        {
			            hasAssocWithRichard = true;
			        }
			    }
                if (hasAssocWithRichard && CanAddCardFor(association.Invention) && cardPile.AddCard(cardShop.GetInventionCard(association.Invention)))
				{
					AddCardFor(association.Invention);
					cardCount++;
				}
			}
            else if (CanAddCardFor(association.Invention) && cardPile.AddCard(cardShop.GetInventionCard(association.Invention)))
			{
				AddCardFor(association.Invention);
				cardCount++;
			}
		}
		if (setting.Period)
        {
            // Taken from the character when characters are selected, otherwise from the craft.
            Period period = setting.Character ? association.PeriodCharacter : association.PeriodCraft;
            if (CanAddCardFor(period) && cardPile.AddCard(cardShop.GetPeriodCard(period)))
            {
                AddCardFor(period);
                cardCount++;
            }
		}
	    // Shuffled after every row, so the pile order does not follow the association order.
	    cardPile.Shuffle();
	}

	/// <summary>
	/// Returns the closest slot of the given type, comparing only x and y since the points become
	/// Vector2. Slots holding a Correct card are skipped, and with requireEmpty any occupied slot
	/// is too. -1 marks that nothing was found yet; null comes back when no slot qualifies.
	/// </summary>
	internal CardSlot GetNearestSlot(CardType type, Vector3 position, bool requireEmpty = false)
	{
		CardSlot res = null;
		float resDistance = -1.0f;
		for (int index = 0; index < _slots.Count; index++)
		{
			AssociationSlots slot = _slots[index];
			CardSlot slotForCardType = slot.GetSlot(type);
			if (slotForCardType != null)
			{
				Card fetched = slotForCardType.containedCard;
			    if (requireEmpty && fetched != null)
			    {
			        continue;
			    }
                if (fetched != null && fetched.Correctness == CardCorrectness.Correct)
                {
                    continue;
                }
                float distance = Vector2.Distance(position, slotForCardType.transform.position);
				if (resDistance < 0 || distance < resDistance)
				{
					res = slotForCardType;
					resDistance = distance;
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Destroys every slot row object and empties the list; the pile is left as is.
	/// </summary>
	public void ResetSlots()
	{
		for (int i = 0; i < _slots.Count; i++)
		{
			Destroy(_slots[i].gameObject);
		}
		_slots.Clear();
	}
    #endregion

    #region Properties
    private AssociationSettings _setting;
    #endregion

    #region CachedData
    private List<AssociationSlots> _slots = new List<AssociationSlots>(8);
	private List<Association> _associations = new List<Association>(8);
    private HashSet<AssociationPart> _associationParts = new HashSet<AssociationPart>();
    #endregion

    #region ComponentReferences
    [SerializeField]
	private AssociationSlots _associationPrefab;

	[SerializeField]
	private RectTransform _associationParent;

    [SerializeField]
    private AlphaAnimation _endMenu;

    [SerializeField]
    private AlphaAnimation _score;

    [SerializeField]
    private Text _scoreCorrect;

    [SerializeField]
    private Text _scoreIncorrect;

    [SerializeField]
    private Button _validateButton;

    [SerializeField]
    private Button _continueButton;
    #endregion

    #region Methods
    /// <summary>
    /// Opens the end menu with only validation enabled.
    /// </summary>
    public void OnLastCard()
    {
        _validateButton.interactable = true;
        _continueButton.interactable = false;
        _endMenu.Display();
    }

    /// <summary>
    /// Redeals the current associations with the settings of the last round, so SetSecondaryThemes
    /// must have run before. Returns true so the button plays its click pulse.
    /// </summary>
    public bool OnRestart()
    {
        SetSecondaryThemes(_setting, false);
        return true;
    }

    /// <summary>
    /// Each row adds its results to the two counters. A round passes only with at least one correct
    /// and no incorrect card: 3 and 0 pass, 0 and 0 do not. Passing disables validation and enables
    /// continue. In the editor the timeline gets the associations even on failure.
    /// </summary>
    public bool OnValidateClick()
    {
        int correct, incorrect;
        correct = incorrect = 0;
        for (int i = 0; i < _slots.Count; i++)
        {
            _slots[i].TestAssociation(ref correct, ref incorrect);
        }
        bool validated = correct > 0 && incorrect == 0;
        _validateButton.interactable = !validated;
        _continueButton.interactable = validated;
        _scoreCorrect.text = correct.ToString();
        _scoreIncorrect.text = incorrect.ToString();
        _score.Display();
        if (validated || Application.isEditor)
        {
            TimelineManager.Instance.SetAssociations(_setting, _associations);
        }
        return true;
    }
    #endregion

}
