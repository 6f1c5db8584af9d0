/*
 * Singleton that, in AwakeSingleton, loads the XML data file from Resources and indexes every
 * character, craft, invention and derived period by id. Afterwards it serves lookups and newly
 * instantiated cards and popups. Hydrate runs in a fixed order: first the parts, then the periods
 * generated from them, then the associations. The associations resolve their ids through the
 * dictionaries filled in the earlier steps. Lookups return null for empty or unknown ids, and the
 * card and popup factories pass that null on without instantiating anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardShop : SwissArmyKnife.SingletonPersistent<CardShop>
{
    #region Editor Properties

    [Header("Paths")]
    public string DataFilePath;

    /// <summary>
    /// Each part's sprites load from one of these prefixes plus its Id, so a prefix must carry its
    /// own trailing separator.
    /// </summary>
    public string CharacterThumbnailPath;
    public string CharacterImagePath;

    public string CraftThumbnailPath;
    public string CraftImagePath;

    public string InventionImagePath;

    [Header( "Prefabs" )]
    public CharacterCard _prefabCharacterCard;
    public CraftCard _prefabCraftCard;
    public InventionCard _prefabInventionCard;
    public PeriodCard _prefabPeriodCard;
    public Card _prefabEmptyCard;

    [Space( 5f )]
    public CharacterPopup _prefabCharacterPopup;
    public CraftPopup _prefabCraftPopup;
    public InventionPopup _prefabInventionPopup;
    #endregion Editor Properties

    #region Internal Properties
    /// <summary>
    /// Replaced wholesale by Hydrate. Its Periods list ends up holding only the generated periods,
    /// not any read from XML.
    /// </summary>
    [Space(10f)]
    [SerializeField]
    private DataFile _data;

    private Dictionary<string, Invention> _inventions;
    private Dictionary<string, Character> _characters;
    private Dictionary<string, Craft> _crafts;
    /// <summary>
    /// Id-keyed indexes built by Hydrate. They stay null until then, so any Get call made before
    /// AwakeSingleton throws.
    /// </summary>
    private Dictionary<string, Period> _periods;

    #endregion Internal Properties

    #region Access
    /// <summary>
    /// These return the data file's own lists, not copies, so changes made by a caller alter the
    /// shop's data.
    /// </summary>
    public List<Character> AllCharacters
    {
        get
        {
            return _data.Characters;
        }
    }
    public List<Craft> AllCrafts
    {
        get
        {
            return _data.Crafts;
        }
    }
    public List<Invention> AllInventions
    {
        get
        {
            return _data.Inventions;
        }
    }
    public List<Period> AllPeriods
    {
        get
        {
            return _data.Periods;
        }
    }
    #endregion Access

    #region Singleton
    public override void AwakeSingleton()
    {
        Hydrate();
    }
    #endregion Singleton

    #region Internal Methods

    private void Hydrate()
    {
        TextAsset text = Resources.Load<TextAsset>(DataFilePath);

        if(text == null )
        {
            // Empty data
        }

        // Data Hydratation
        _data = DataFile.LoadFromText(text.text);

        _characters = new Dictionary<string, Character>();
        _inventions = new Dictionary<string, Invention>();
        _crafts = new Dictionary<string, Craft>();
        _periods = new Dictionary<string, Period>();
        // Collects crafts, then characters, then inventions, so one pass can generate every
        // period. A period's Index is its position in this combined list: with 3 crafts, the first
        // character's period gets Index 3.
        List<AssociationPart> parts = new List<AssociationPart>();

        for ( int i = 0 ; i < _data.Crafts.Count ; i++ )
        {
            Craft c = _data.Crafts[ i ];
            c.OnDeserialize( i );
            // Dictionary.Add throws on a duplicate key, so ids must be unique within each part
            // type.
            _crafts.Add( c.Id , c );

            parts.Add( c );
        }
        for ( int i = 0 ; i < _data.Characters.Count ; i++ )
        {
            Character c = _data.Characters[ i ];
            c.OnDeserialize( i );
            _characters.Add( c.Id , c );

            parts.Add( c );
        }
        for ( int i = 0 ; i < _data.Inventions.Count ; i++ )
        {
            Invention c = _data.Inventions[ i ];
            c.OnDeserialize( i );
            _inventions.Add( c.Id , c );

            parts.Add( c );
        }
        // Periods must exist before associations run, because Association.OnDeserialize looks them
        // up by Id + "_Period". A craft and a character with the same Id would produce the same
        // period id, and Add would throw.
        for ( int i = 0 ; i < parts.Count ; i++ )
        {
            Period p = parts[ i ].GeneratePeriod();
            p.OnDeserialize( i );
            _periods.Add( p.Id , p );
        }

        // Runs last so each association's lookups can find parts and periods. The loop index
        // becomes the Index that associations sort by.
        for ( int i = 0 ; i < _data.Associations.Count ; i++ )
        {
            _data.Associations[ i ].OnDeserialize(i);
        }

        // Periods
        _data.Periods = new List<Period>(_periods.Values);
    }
    #endregion Internal Methods

    /// <summary>
    /// A null or empty id returns null before the dictionary is touched; an unknown id also gives
    /// null through TryGetValue.
    /// </summary>
    internal Craft GetCraft ( string craftId )
    {
        if ( string.IsNullOrEmpty( craftId ) )
        {
            return null;
        }
        Craft craft = null;

        _crafts.TryGetValue( craftId , out craft );

        return craft;
    }
    public Card GetEmptyCard()
    {
        return Instantiate<Card>(_prefabEmptyCard);
    }
    /// <summary>
    /// Returns null for an unknown id without instantiating a card.
    /// </summary>
    public CraftCard GetCraftCard( string id )
    {
        return GetCraftCard( GetCraft( id ) );
    }
    public CraftCard GetCraftCard( Craft craft )
    {
        if(craft == null )
        {
            return null;
        }

        CraftCard card = Instantiate(_prefabCraftCard);
        card.Hydrate( craft );

        return card;
    }
    /// <summary>
    /// Needs a scene object tagged CraftPopupParent; without one it logs an error and returns null.
    /// The popup is parented with worldPositionStays false, and zero offsets make its rect match
    /// its anchors inside the parent.
    /// </summary>
    internal CraftPopup DisplayCraftPopup ( Craft craft )
    {
        if(craft == null )
        {
            return null;
        }

        GameObject parentGO = GameObject.FindWithTag("CraftPopupParent");

        if(!parentGO )
        {
            Debug.LogError( "No CraftPopupParent for the " + craft.Id + "'s popup" );
            return null;
        }

        CraftPopup popup = Instantiate<CraftPopup>( _prefabCraftPopup );

        RectTransform rtransform = popup.transform as RectTransform;
        rtransform.SetParent ( parentGO.transform,false );

        rtransform.offsetMin = new Vector2( 0 , 0 );
        rtransform.offsetMax = new Vector2( 0 , 0 );

        popup.Hydrate( craft );

        return popup;
    }
    /// <summary>
    /// Same null rules as GetCraft.
    /// </summary>
    internal Character GetCharacter ( string characterId )
    {
        if(string.IsNullOrEmpty(characterId ))
        {
            return null;
        }

        Character character = null;
        _characters.TryGetValue( characterId , out character );

        return character;
    }

    public CharacterCard GetCharacterCard( string id )
    {
        return GetCharacterCard( GetCharacter( id ) );
    }

    public CharacterCard GetCharacterCard( Character character )
    {
        if(character == null )
        {
            return null;
        }

        CharacterCard card = Instantiate(_prefabCharacterCard);
        card.Hydrate( character );

        return card;
    }
    /// <summary>
    /// Same flow as DisplayCraftPopup, using the CharacterPopupParent tag.
    /// </summary>
    internal CharacterPopup DisplayCharacterPopup ( Character character )
    {
        if(character == null )
        {
            return null;
        }

        GameObject parentGO = GameObject.FindWithTag("CharacterPopupParent");

        if(!parentGO )
        {
            Debug.LogError( "No CharacterPopupParent for the " + character.Id + "'s popup" );
            return null;
        }

        CharacterPopup popup = Instantiate<CharacterPopup>( _prefabCharacterPopup );

        RectTransform rtransform = popup.transform as RectTransform;
        rtransform.SetParent ( parentGO.transform,false );

        rtransform.offsetMin = new Vector2( 0 , 0 );
        rtransform.offsetMax = new Vector2( 0 , 0 );

        popup.Hydrate( character );

        return popup;
    }
    internal Invention GetInvention ( string inventionId )
    {
        if(string.IsNullOrEmpty(inventionId ))
        {
            return null;
        }

        Invention invention = null;
        _inventions.TryGetValue( inventionId , out invention );

        return invention;
    }

    public InventionCard GetInventionCard( string id )
    {
        return GetInventionCard( GetInvention( id ) );
    }

    public InventionCard GetInventionCard( Invention invention )
    {
        if(invention == null )
        {
            return null;
        }

        InventionCard card = Instantiate(_prefabInventionCard);
        card.Hydrate( invention );

        return card;
    }
    /// <summary>
    /// Same flow as DisplayCraftPopup, using the InventionPopupParent tag.
    /// </summary>
    internal InventionPopup DisplayInventionPopup ( Invention invention )
    {
        if(invention == null )
        {
            return null;
        }

        GameObject parentGO = GameObject.FindWithTag("InventionPopupParent");

        if(!parentGO )
        {
            Debug.LogError( "No InventionPopupParent for the " + invention.Id + "'s popup" );
            return null;
        }

        InventionPopup popup = Instantiate<InventionPopup>( _prefabInventionPopup );

        RectTransform rtransform = popup.transform as RectTransform;
        rtransform.SetParent ( parentGO.transform,false );

        rtransform.offsetMin = new Vector2( 0 , 0 );
        rtransform.offsetMax = new Vector2( 0 , 0 );

        popup.Hydrate( invention );

        return popup;
    }
    /// <summary>
    /// Period ids are a part Id plus "_Period", so a craft "c1" is found with
    /// GetPeriod("c1_Period").
    /// </summary>
    internal Period GetPeriod ( string periodId )
    {
        if(string.IsNullOrEmpty(periodId ))
        {
            return null;
        }

        Period period = null;
        _periods.TryGetValue( periodId , out period );

        return period;
    }

    public PeriodCard GetPeriodCard( string id )
    {
        return GetPeriodCard( GetPeriod( id ) );
    }

    public PeriodCard GetPeriodCard( Period period )
    {
        if(period == null )
        {
            return null;
        }

        PeriodCard card = Instantiate(_prefabPeriodCard);
        card.Hydrate( period );

        return card;
    }
}
