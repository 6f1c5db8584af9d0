/*
 * Craft part that, after loading, fetches its thumbnail and image sprites by Id and turns "##"
 * markers into newlines. DisplayPopup keeps at most one craft popup alive through a static
 * reference shared by all crafts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Craft : AssociationPart
{
    public string CompleteName;
    public string Location;
    public string BuildDate;
    public string Materials;
    public string Description;
    public string Size;
    [XmlIgnore]
    public Sprite Thumbnail;
    [XmlIgnore]
    public Sprite[] Images;

    /// <summary>
    /// Shared across all crafts, so opening any craft's popup removes the one opened before it.
    /// </summary>
    private static GameObject _lastPopup = null;

    public void OnDeserialize(int i)
    {
        Index = i;

        Thumbnail = Resources.Load<Sprite>( CardShop.Instance.CraftThumbnailPath + Id );

        List<Sprite> sprites = new List<Sprite>();
        string craftImagePath = CardShop.Instance.CraftImagePath + Id;
        Sprite sp = Resources.Load<Sprite>( craftImagePath );
        sprites.Add( sp );

        // Same layout as characters: Images[0] is the base sprite, possibly null, followed by
        // whichever of _1 to _9 exist.
        for ( int idx = 1 ; idx < 10 ; idx++ )
        {
            Sprite optionnalSprite = Resources.Load<Sprite>( craftImagePath + "_" + idx.ToString() );
            if ( optionnalSprite != null)
            {
                sprites.Add( optionnalSprite );
            }
        }

        Images = sprites.ToArray();

        Location = AddNewlines(Location);
        BuildDate = AddNewlines(BuildDate);
        Materials = AddNewlines(Materials);
        Description = AddNewlines(Description);
        Size = AddNewlines(Size);
        CompleteName = string.IsNullOrEmpty ( CompleteName ) ? string.Empty : " (" + CompleteName + ")";
    }
    /// <summary>
    /// Unlike the character version, this does not trim.
    /// </summary>
    private string AddNewlines(string s)
    {
        return s != null ? s.Replace("##","\n") : string.Empty;
    }

    public void DisplayPopup()
    {
        if ( _lastPopup != null )
        {
            // Destroy is deferred until the end of the frame, so the old popup still exists while
            // the new one is built.
            Object.Destroy(_lastPopup);
        }
        _lastPopup = CardShop.Instance.DisplayCraftPopup( this ).gameObject;
        IsOpened = true;
    }
}
