/*
 * Builds timelines and card decks from a list of associations. TimelineManager uses the theme to
 * choose which deck and timeline slot each card type uses. It then fills the decks with shop cards
 * and asks each TimelineBlock to add a TimeBand for each association part. A band's horizontal
 * extent comes from the part's dates mapped into the block's Min..Max range. Bands and cards are
 * linked both ways: hovering a card recolours its band, and hovering a band recolours it and
 * scales up the card.
 */
using SwissArmyKnife;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// connects a highlight band component to pointer enter exit callback, for highlighting purpose
public class HighlightBand : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	/// <summary>
	/// Both colours are assigned by TimelineBlock.Add right after instantiation, and Start then
	/// applies NormalColor.
	/// </summary>
	public Color NormalColor;
	public Color HighlightedColor;

	[SerializeField] public Image _target = null;
	
	/// <summary>
	/// Set by TimelineBlock.Add only when the band has a card; otherwise it stays null, so the
	/// hover handlers test it first.
	/// </summary>
	public HighlightCardOnBandHover CardHighlight { get; internal set; }
	
	/// Provides the highlighted property.
	public bool Highlighted { set { _target.color = value ? HighlightedColor : NormalColor; } }

	// ----------------------------------
	void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
	{
		// Unlike the Highlighted setter, which card hover uses, hovering the band itself also
		// scales up the linked card.
		_target.color = HighlightedColor;
		if (CardHighlight)
			CardHighlight.Highlighted = true;
	}
		
	// ----------------------------------
	void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
	{
		_target.color = NormalColor;
		if (CardHighlight)
			CardHighlight.Highlighted = false;
	}

	
	// ----------------------------------
	void Start() 
	{
		_target.color = NormalColor;
	}
}

/// <summary>
/// Added to a card by TimelineBlock.Add. Hovering the card recolours only the linked band and does
/// not change the card's scale.
/// </summary>
public class HighlightBandOnCardHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public HighlightBand Band;

	/// <summary>
	/// Called when the mouse hovers over the GameObject.
	/// </summary>
	void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
	{
		if (Band != null) Band.Highlighted = true;
	}

	/// <summary>
	/// Called when the mouse leaves the GameObject.
	/// </summary>
	void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
	{
		if (Band != null) Band.Highlighted = false;
	}
}

// a animation component for canvas element, to offer animated (lerped) scaling, applied to the card
public class HighlightCardOnBandHover : CanvasElement
{
	/// <summary>
	/// The Animation setter builds a new FloatInterpolator from the given template, so each card
	/// holds its own instance, starting at scale 1.
	/// </summary>
	FloatInterpolator _animation;
	public float ScaleWhenHighlighted;

	public FloatInterpolator Animation { set { _animation = new FloatInterpolator(value); _animation.Value = 1; } }
	
	// -------------------------------
	public bool Highlighted
	{
		set
		{
			// Until Animation has been assigned there is nothing to drive, so highlight requests
			// are ignored.
			if (_animation == null) return;
			// Example: with ScaleWhenHighlighted 1.1, entering animates the scale from its current
			// value toward 1.1, and leaving animates it back toward 1.
			_animation.NextValue = value ? ScaleWhenHighlighted : 1;
			enabled = true;
		}
	}

	// ------------------------------------
	public void Update()
	{
		// Update runs only while enabled: the Highlighted setter enables it, and it disables
		// itself when the interpolation ends.
		float scale = _animation.Update();
		rectTransform.localScale = new Vector3(scale, scale, scale);

		if (_animation.Ended)
			enabled = false;
	}
}

/// <summary>
/// A band inside a timeline block whose horizontal span covers the fraction
/// StartPercent..EndPercent of this element's width.
/// </summary>
public class TimeBand : CanvasElement
{
	/// <summary>
	/// TimelineBlock.Add sets these fractions. A craft or invention gets equal start and end
	/// values, which makes a single point.
	/// </summary>
	[Range(0,1)] public float StartPercent;
	[Range(0,1)] public float EndPercent = 1;

	[SerializeField] RectTransform _band = null;

	CardType _type;
		
	// --------------------------
	public CardType Type
	{
		get { return _type; }
		set
		{
			_type = value;
			// Craft and invention bands show a sprite at specialBandHeight. Every other type keeps
			// a plain bar whose size and preferred layout height use normalBandHeight.
			if (value == CardType.craft || value == CardType.invention)
			{
				Image image = GetComponentInChildren<Image>();
				image.sprite = value == CardType.craft ? Singleton<TimelineManager>.Instance.craftSprite : Singleton<TimelineManager>.Instance.inventionSprite;
				image.preserveAspect = true;
				image.rectTransform.sizeDelta = new Vector2(image.rectTransform.sizeDelta.x, Singleton<TimelineManager>.Instance.specialBandHeight);

            }
			else
			{
				LayoutElement element = GetComponent<LayoutElement>();
				element.preferredHeight = Singleton<TimelineManager>.Instance.normalBandHeight;
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, Singleton<TimelineManager>.Instance.normalBandHeight);
			}
		}
	}

	// ------------------------------------
	void Start() 
	{ 
		RefreshBandSize(); 
	}
		
	// ------------------------------------
	void Update() 
	{
		// The band is recomputed every frame as well as on start and resize, so changes to
		// StartPercent, EndPercent or Type show up without further calls.
		RefreshBandSize();
	}
        	
	// ------------------------------------
	void OnRectTransformDimensionsChange()  
	{
        RefreshBandSize(); 
    }
        	
	// ------------------------------------
	void RefreshBandSize()
	{
		// Example: width 400, StartPercent 0.25 and EndPercent 0.75 give offsetMin.x 100 and
		// offsetMax.x -100. When _band stretches across this rect, it covers the middle 200 units.
		float width = rectTransform.sizeDelta.x;
		_band.offsetMin = new Vector2(StartPercent*width, _band.offsetMin.y);
		_band.offsetMax = new Vector2((EndPercent - 1) * width, _band.offsetMax.y);

		// For craft and invention, the offsets just set are then overridden. The band becomes a
		// square of specialBandHeight, with both anchors pinned to the centre of this rect.
		if(_type == CardType.craft || (_type == CardType.invention && Singleton<TimelineManager>.Instance != null))
        {
		
					_band.sizeDelta = new Vector2(Singleton<TimelineManager>.Instance.specialBandHeight, Singleton<TimelineManager>.Instance.specialBandHeight);
					_band.anchorMax = new Vector2(0.5f, 0.5f);
					_band.anchorMin = new Vector2(0.5f, 0.5f);
				
		}
		else if ( Singleton<TimelineManager>.Instance != null)
		{
			
		}
	}
}



/// <summary>
/// Owns the TimeBands of one timeline row. It instances them from a prefab and maps association
/// dates into the Min..Max time range.
/// </summary>
public class TimelineBlock : MonoBehaviour
{
	[SerializeField] TimeBand _prefab = null;

	[Header("Colors")]
	[SerializeField] Color _characterColor;
	[SerializeField] Color _craftColor;
	[SerializeField] Color _inventionColor;

    /// <summary>
    /// Template handed to each card's HighlightCardOnBandHover, which builds its own interpolator
    /// from it.
    /// </summary>
    [SerializeField] FloatInterpolator _cardHighlight = null;

    [SerializeField] Color _highligthedColor = Color.yellow;

	[Header("Time settings")]
	[SerializeField] float Min;
	[SerializeField] float Max;

	[Header("Card highlight")]
	[SerializeField] float _cardScaleHighlighted = 1.1f;

	List<TimeBand> _bands = new List<TimeBand>();

	// -------------------------------------------
	public void ResetBlock()
	{
		// Destroy is deferred to the end of the frame, so the band objects remain in the hierarchy
		// until then even though the list is already empty.
		for (int i = 0; i < _bands.Count; i++)
		{
			Destroy(_bands[i].gameObject);
		}
		_bands.Clear();
	}

	// -------------------------------------------
	public void Add(AssociationPart entity, Card card)
	{
		// A missing association part adds nothing, not even an empty band.
		if (entity == null) return;
		TimeBand instance = Instantiate<TimeBand>(_prefab);
			
		if (entity is Craft || entity is Invention)
		{
			// Example: Min 1400, Max 1600 and UsedDate 1450 give 0.25 for both ends, a point band.
			// InverseLerp clamps dates outside the range to 0 or 1.
			instance.StartPercent = Mathf.InverseLerp(Min, Max, entity.UsedDate);
			instance.EndPercent = Mathf.InverseLerp(Min, Max, entity.UsedDate);
		}
		else
		{
			instance.StartPercent = Mathf.InverseLerp(Min, Max, entity.From);
			instance.EndPercent = Mathf.InverseLerp(Min, Max, entity.To);
		}

		Transform instanceTransform = instance.transform;
		// SetParent keeps world position by default, which can leave a scale inherited from
		// elsewhere; resetting localScale to one removes it.
		instanceTransform.SetParent(transform);
		instanceTransform.localScale = Vector3.one;

		string name = "timeband_";
		Color color = Color.white;
		// Character bands become the first children and craft and invention bands the last, which
		// sets their order in the block. Any other part keeps white, a bare name and the default
		// Type.
		if (entity is Character) 
		{
			color = _characterColor;
			name += "character";
			instance.Type = CardType.character;
			instance.transform.SetAsFirstSibling();
		}
		else if (entity is Craft)
		{
			color = _craftColor;
			name += "craft";
			instance.Type = CardType.craft;
			instance.transform.SetAsLastSibling();

		}
		else if (entity is Invention) 
		{
			color = _inventionColor;
			name += "invention";
			instance.Type = CardType.invention;
			instance.transform.SetAsLastSibling();
		}

		instance.name = name + "_" + entity.Id;
		// The prefab needs a HighlightBand among its children. The colours set here take effect in
		// that band's Start.
		HighlightBand band = instance.GetComponentInChildren<HighlightBand>();
		// configurer un band, pour la faire apparaitre à une position
        band.NormalColor = color;
        band.HighlightedColor = _highligthedColor;
        _bands.Add(instance);

		// Without a card the band gets no card link, and hovering it only recolours it.
		if (card != null)
		{
			var bandHighlight = card.gameObject.AddComponent<HighlightBandOnCardHover>();
            bandHighlight.Band = band;

            var cardScaleHighlight = card.gameObject.AddComponent<HighlightCardOnBandHover>();
			cardScaleHighlight.Animation = _cardHighlight;
			cardScaleHighlight.ScaleWhenHighlighted = _cardScaleHighlighted;
			// Completes the two-way link: card hover drives the band colour, and band hover drives
			// both the band colour and the card scale.
			band.CardHighlight = cardScaleHighlight;
        }
	}
}

public class TimelineManager : Singleton<TimelineManager>
{
	[Header("Timelines")]
	[SerializeField] TimelineBlock[] _timelineBlocks = null;
	/// <summary>
	/// Indices into _timelineBlocks. The main index serves the theme's own card type;
	/// AssignTimeline fills the second and third indices in order.
	/// </summary>
	[SerializeField] int _mainTimelineIndex = 0;

	[Header("Decks")]
	[SerializeField] DeckGraphicUpdater[] _decks = null;
	[SerializeField] int _mainDeckIndex = 0;

	[Header("Band sprites")]
	public Sprite craftSprite;
	public Sprite inventionSprite;

	[SerializeField] int _secondTimelineIndex = 1;
	[SerializeField] int _thirdTimelineIndex = 2;
	[SerializeField] int _secondDeckIndex = 1;
	[SerializeField] int _thirdDeckIndex = 2;

	/// <summary>
	/// Heights in UI units read by TimeBand: the special height for craft and invention sprite
	/// squares, the normal height for bar bands.
	/// </summary>
	public float specialBandHeight = 6;
	public float normalBandHeight = 2;

	// ------------------------------------------------
	public void SetAssociations(AssociationSettings setting, List<Association> associations)
	{
		// The main timeline is shown by default and is hidden only in the period theme.
		_timelineBlocks[_mainTimelineIndex].gameObject.SetActive(true);
		// Every deck and block is cleared before rebuilding, so a later call replaces the previous
		// content rather than adding to it.
		for (int i = 0; i < _decks.Length; i++)
			_decks[i].Clear();

		// clear all layout
		for (int i = 0; i < _timelineBlocks.Length; i++)
			_timelineBlocks[i].ResetBlock();

		// A value of -1 means the card type has no deck or timeline in this call, and the loop
		// below skips it.
		int characterDeck = -1; 
		int craftDeck = -1; 
		int inventionDeck = -1;
		int characterTimeline = -1; 
		int craftTimeline = -1; 
		int inventionTimeline = -1;

		int deckCount = 0;
		int timelineCount = 0;

		// find an index for timelines and decks.
		switch (setting.Theme)
		{
		// In the period theme no type owns the main slots, so up to three enabled types compete
		// for the second and third slots. A third enabled type gets no slot, because the assign
		// helpers only handle counts 1 and 2.
		case CardType.period:
			_timelineBlocks[_mainTimelineIndex].gameObject.SetActive(false);
			AssignDeck(setting.Character, ref characterDeck, ref deckCount);
			AssignDeck(setting.Craft, ref craftDeck, ref deckCount);
			AssignDeck(setting.Invention, ref inventionDeck, ref deckCount);
			AssignTimeline(setting.Character, ref characterTimeline, ref timelineCount);
			AssignTimeline(setting.Craft, ref craftTimeline, ref timelineCount);
			AssignTimeline(setting.Invention, ref inventionTimeline, ref timelineCount);
			break;
		// In the other themes, the theme's own type takes the main deck and timeline. The other
		// two types take the second and third slots when their setting flags are true.
		case CardType.character:
			characterDeck = _mainDeckIndex;
			characterTimeline = _mainTimelineIndex;
			AssignDeck(setting.Craft, ref craftDeck, ref deckCount);
			AssignDeck(setting.Invention, ref inventionDeck, ref deckCount);
			AssignTimeline(setting.Craft, ref craftTimeline, ref timelineCount);
			AssignTimeline(setting.Invention, ref inventionTimeline, ref timelineCount);
			break;
		case CardType.craft:
			craftDeck = _mainDeckIndex;
			craftTimeline = _mainTimelineIndex;
			AssignDeck(setting.Character, ref characterDeck, ref deckCount);
			AssignDeck(setting.Invention, ref inventionDeck, ref deckCount);
			AssignTimeline(setting.Character, ref characterTimeline, ref timelineCount);
			AssignTimeline(setting.Invention, ref inventionTimeline, ref timelineCount);
			break;
		case CardType.invention:
			inventionDeck = _mainDeckIndex;
			inventionTimeline = _mainTimelineIndex;
			AssignDeck(setting.Character, ref characterDeck, ref deckCount);
			AssignDeck(setting.Craft, ref craftDeck, ref deckCount);
			AssignTimeline(setting.Character, ref characterTimeline, ref timelineCount);
			AssignTimeline(setting.Craft, ref craftTimeline, ref timelineCount);
			break;
		}

		// Example: if only Craft is enabled besides the theme type, deckCount is 1, so the second
		// deck's parent is shown and the third deck's parent is hidden.
		_decks[_thirdDeckIndex].transform.parent.gameObject.SetActive(deckCount >= 2);
		_decks[_secondDeckIndex].transform.parent.gameObject.SetActive(deckCount >= 1);
		_timelineBlocks[_thirdTimelineIndex].transform.parent.gameObject.SetActive(timelineCount >= 2);
		_timelineBlocks[_secondTimelineIndex].transform.parent.gameObject.SetActive(timelineCount >= 1);

		// Tracks inventions that have already been placed. An invention shared by several
		// associations gets a card and band only the first time; later rows get an empty card in
		// the deck.
		HashSet<AssociationPart> alreadyExisting = new HashSet<AssociationPart>();
		var shop = SwissArmyKnife.SingletonPersistent<CardShop>.Instance;

		for (int i = 0; i < associations.Count; i++)
		{
			Association association = associations[i];

			CharacterCard characterCard = null;
			if (characterDeck >= 0)
			{
				characterCard = shop.GetCharacterCard(association.Character);
				// A missing shop card is replaced with the shop's empty card, so each active deck
				// receives exactly one card per association and the rows stay aligned across
				// decks.
				_decks[characterDeck].AddCard(characterCard ?? shop.GetEmptyCard());
			}

			if (characterTimeline >= 0)
				_timelineBlocks[characterTimeline].Add(association.Character, characterCard);
			
			CraftCard craftCard = null;
			if (craftDeck >= 0)
			{
				craftCard = shop.GetCraftCard(association.Craft);
				_decks[craftDeck].AddCard(craftCard ?? shop.GetEmptyCard());
			}

			if (craftTimeline >= 0)
				_timelineBlocks[craftTimeline].Add(association.Craft, craftCard);

			InventionCard inventionCard = null;
			// DeduplicateCard records the invention as a side effect. If the override below turns
			// it off, later rows with the same invention are also left without it.
			bool deduplicateInvention = DeduplicateCard(association.Invention, ref alreadyExisting);

			// Exception : Ricciotti ne reçoit des Inventions qu'en cas d'association avec Richard
			if(deduplicateInvention && Singleton<GameManager>.Instance.MainTheme == CardType.period && association.Character.Name.ToLower().Contains("ricciotti"))
            {
				// The Richard check scans every association in the list, not just this one. The
				// override applies only when invention is the single selected type.
				bool hasAssocWithRichard = false;
				foreach(var other in associations)
                {
					if (other.Character.Name.ToLower().Contains("richard")) hasAssocWithRichard = true;
                }
				CardType[] selectedTypes = setting.SelectedTypes(null);
				if(!hasAssocWithRichard && selectedTypes.Length == 1 && selectedTypes[0] == CardType.invention)
                {
					deduplicateInvention = false;
				}
			}
				

			if (inventionDeck >= 0)
			{
				inventionCard = deduplicateInvention ? shop.GetInventionCard(association.Invention) : null;
				_decks[inventionDeck].AddCard(inventionCard ?? shop.GetEmptyCard());
			}

			if (inventionTimeline >= 0 && deduplicateInvention)
				_timelineBlocks[inventionTimeline].Add(association.Invention, inventionCard);
		}
	}

	/// <summary>
	/// Returns true and records the part the first time it is seen, and false for repeats. A null
	/// part is tracked too, so only the first null counts as new.
	/// </summary>
	private bool DeduplicateCard(AssociationPart part, ref HashSet<AssociationPart> set)
	{
		if(!set.Contains(part))
		{
			set.Add(part);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each true condition takes the next free slot: the second deck first, then the third. The
	/// count still rises past 2 while the index stays unchanged.
	/// </summary>
	void AssignDeck(bool condition, ref int index, ref int count)
	{
		if (condition)
			switch (++count)
			{
			case 1: index = _secondDeckIndex; break;
			case 2: index = _thirdDeckIndex; break;
			}
	}

	/// <summary>
	/// Applies the same slot rule as AssignDeck to timeline blocks.
	/// </summary>
	void AssignTimeline(bool condition, ref int index, ref int count)
	{
		if (condition)
			switch (++count)
			{
			case 1: index = _secondTimelineIndex; break;
			case 2: index = _thirdTimelineIndex; break;
			}
	}
}
