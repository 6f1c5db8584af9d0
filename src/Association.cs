/*
 * Links one character, one craft and one invention by the ids read from XML. After loading, it
 * resolves those ids, and the period ids derived from them, into live objects through CardShop.
 * OnDeserialize must run after CardShop has filled its lookup tables. Each part whose Association
 * is still null gets this association as its back-reference, so the first association that reaches
 * a shared part keeps it. GetOrder and GetPeriod then read data for one card type from the
 * resolved references.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class Association :IComparable<Association>
{
    [XmlAttribute("character")]
    public string CharacterId;
    [XmlAttribute ( "craft" )]
    public string CraftId;
    [XmlAttribute( "invention" )]
    public string InventionId;

    /// <summary>
    /// These are not XML attributes, and OnDeserialize overwrites them from the part ids, so any
    /// value read into them is replaced.
    /// </summary>
    public string PeriodCharacterId;
    public string PeriodCraftId;
    public string PeriodInventionId;

    [XmlIgnore]
    public bool IsOpened;
    /// <summary>
    /// Filled only by OnDeserialize and excluded from both Unity and XML serialization, so they are
    /// null until it runs.
    /// </summary>
    [NonSerialized, XmlIgnore, HideInInspector]
    public Character Character;
    [NonSerialized, XmlIgnore, HideInInspector]
    public Craft Craft;
    [NonSerialized, XmlIgnore, HideInInspector]
    public Invention Invention;
    [NonSerialized, XmlIgnore, HideInInspector]
    public Period PeriodCraft;
    [NonSerialized, XmlIgnore, HideInInspector]
    public Period PeriodCharacter;
    [NonSerialized, XmlIgnore, HideInInspector]
    public Period PeriodInvention;

    /// <summary>
    /// Position in the data file's association list, set by OnDeserialize; CompareTo orders
    /// associations by it.
    /// </summary>
    [XmlIgnore]
    public int Index;

    public void OnDeserialize(int i)
    {
        Index = i;
        CardShop cs = CardShop.Instance;

        Character = cs.GetCharacter( CharacterId );
        Craft = cs.GetCraft( CraftId );
        Invention = cs.GetInvention( InventionId );

        // Uses the same "_Period" suffix as AssociationPart.GeneratePeriod, so craft id "c1" finds
        // the period CardShop stored under "c1_Period".
        PeriodCraftId = CraftId + "_Period";
        PeriodCharacterId = CharacterId + "_Period";
        PeriodInventionId = InventionId + "_Period";

        PeriodCraft = cs.GetPeriod( PeriodCraftId );
        PeriodCharacter = cs.GetPeriod( PeriodCharacterId );
        PeriodInvention = cs.GetPeriod( PeriodInventionId );

        // A later association that lists the same part leaves the first one's back-reference in
        // place.
        if(Character != null && Character.Association == null )
        {
            Character.Association = this;
        }
        if(Craft != null && Craft.Association == null )
        {
            Craft.Association = this;
        }
        if(Invention != null && Invention.Association == null )
        {
            Invention.Association = this;
        }

        if(PeriodCraft != null && PeriodCraft.Association == null )
        {
            PeriodCraft.Association = this;
        }
        if(PeriodCharacter != null && PeriodCharacter.Association == null )
        {
            PeriodCharacter.Association = this;
            
            // When To is 2018 the name drops the range: From 1950, To 2018 gives "1950" instead of
            // the "1950 - 2018" built by GeneratePeriod.
            if(PeriodCharacter.To == 2018)
            {
                PeriodCharacter.Name = PeriodCharacter.From.ToString();
            }
        }
        if(PeriodInvention != null && PeriodInvention.Association == null )
        {
            PeriodInvention.Association = this;
        }
    }

    /// <summary>
    /// Explicit implementation, so it is reached only through IComparable&lt;Association&gt;, as
    /// when a list is sorted. A null other throws NullReferenceException.
    /// </summary>
    int IComparable<Association>.CompareTo ( Association other )
    {
        return Index.CompareTo(other.Index);
    }

    /// <summary>
    /// Returns the Order of the requested part when that part resolved. An absent part, or a type
    /// other than the three handled, logs a warning and gives -1.
    /// </summary>
    public int GetOrder( CardType _type )
    {
        switch ( _type )
        {
            case CardType.character:
                if(Character != null )
                    return Character.Order;
                break;
            case CardType.craft:
                if(Craft != null )
                    return Craft.Order;
                break;
            case CardType.invention:
                if(Invention != null )
                    return Invention.Order;
                break;
        }

        Debug.LogWarning( "No order found when asked. This shouldn't happen." );

        return -1;
    }

    /// <summary>
    /// Prefers the period of the requested type, but only if that type's part resolved. Otherwise
    /// it falls back to character, then craft, then invention. Asking for craft when CraftId
    /// matched nothing gives PeriodCharacter if the character exists. It returns null when no part
    /// resolved.
    /// </summary>
    public Period GetPeriod ( CardType _type )
    {
        switch ( _type )
        {
            case CardType.character:
                if(Character != null )
                    return PeriodCharacter;
                break;
            case CardType.craft:
                if(Craft != null )
                    return PeriodCraft;
                break;
            case CardType.invention:
                if(Invention != null )
                    return PeriodInvention;
                break;
        }

        if(Character != null )
            return PeriodCharacter;
        if(Craft != null )
            return PeriodCraft;
        if(Invention != null )
            return PeriodInvention;


        return null;
    }
}
