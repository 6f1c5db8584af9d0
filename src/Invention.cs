/*
 * Invention part that, after loading, gathers its image sprites by Id and turns "##" markers into
 * newlines; unlike characters and crafts, it loads no thumbnail. DisplayPopup keeps one invention
 * popup alive at a time through a static reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Invention : AssociationPart
{
    public string ShortDescription;
    public string CompleteDescription;
    public string CompleteName;

    public Sprite[] Images;

    public void OnDeserialize(int i)
    {
        Index = i;

        // Images[0] is always the base slot, possibly null, followed by whichever of _1 to _9
        // exist.
        List<Sprite> sprites = new List<Sprite>();
        string inventionImagePath = CardShop.Instance.InventionImagePath + Id;
        Sprite sp = Resources.Load<Sprite>( inventionImagePath );
        sprites.Add( sp );

        for ( int idx = 1 ; idx < 10 ; idx++ )
        {
            Sprite optionnalSprite = Resources.Load<Sprite>( inventionImagePath + "_" + idx.ToString() );
            if ( optionnalSprite != null)
            {
                sprites.Add( optionnalSprite );
            }
        }

        Images = sprites.ToArray();

        ShortDescription = AddNewlines(ShortDescription);
        CompleteDescription = AddNewlines(CompleteDescription);
        CompleteName = AddNewlines(CompleteName);
        // CompleteName becomes " (name)", or empty when missing, ready to follow Name in a title.
        CompleteName = string.IsNullOrEmpty ( CompleteName ) ? string.Empty : " ("+CompleteName+")";
    }
    private string AddNewlines(string s)
    {
        return s != null ? s.Replace("##","\n") : string.Empty;
    }

    /// <summary>
    /// Shared by all inventions, and separate from the craft popup reference.
    /// </summary>
    static GameObject _lastPopup = null;

    public void DisplayPopup()
    {
        if(_lastPopup != null )
        {
            Object.Destroy ( _lastPopup );
        }
        _lastPopup = CardShop.Instance.DisplayInventionPopup(this).gameObject;
        IsOpened = true;
    }
}
