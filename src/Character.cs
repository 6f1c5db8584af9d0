/*
 * Character part whose text fields are read from XML. OnDeserialize, called by CardShop with the
 * list position, loads its sprites and turns the raw "##" and "{{ }}" markup into display text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Character : AssociationPart
{
    public string Job;
    public string Nationality;
    public string Education;
    public string Biography;
    public string Sources;
    public string Date;
    public string CompleteJob;
    public string CompleteName;

    [XmlIgnore]
    public Sprite Thumbnail;
    [XmlIgnore]
    public Sprite[] Images;

    public void OnDeserialize(int i)
    {
        Index = i;
        
        // Resources.Load gives null when no thumbnail exists at CharacterThumbnailPath + Id.
        Thumbnail = Resources.Load<Sprite>( CardShop.Instance.CharacterThumbnailPath + Id );

        // Images[0] is always the base slot, even if null. Extras use suffixes _1 to _9 and are
        // kept only when found, so gaps close up: with _1 and _3 present, Images has three
        // entries.
        List<Sprite> sprites = new List<Sprite>();
        string characterImagePath = CardShop.Instance.CharacterImagePath + Id;
        Sprite sp = Resources.Load<Sprite>( characterImagePath );
        sprites.Add( sp );

        for ( int idx = 1 ; idx < 10 ; idx++ )
        {
            Sprite optionnalSprite = Resources.Load<Sprite>( characterImagePath + "_" + idx.ToString() );
            if ( optionnalSprite != null)
            {
                sprites.Add( optionnalSprite );
            }
        }

        Images = sprites.ToArray();

        Job = AddNewlines(Job);
        Nationality = AddNewlines(Nationality);
        Education = AddNewlines(Education);
        // Double braces mark headings as rich text: "{{Youth}}text" becomes
        // "<size=20>Youth</size>\ntext".
        Biography = AddNewlines(Biography).Replace("{{","<size=20>").Replace("}}","</size>\n");
        Sources = AddNewlines(Sources).Replace("{{","<size=20>").Replace("}}","</size>\n");
        CompleteJob = AddNewlines(CompleteJob);
        CompleteName = AddNewlines(CompleteName);

        // An empty CompleteJob falls back to Job, which has already been converted.
        if ( string.IsNullOrEmpty ( CompleteJob ) )
        {
            CompleteJob = Job;
        }
        // Stored with a leading space and parentheses, so "Ada" becomes " (Ada)". OnDeserialize
        // must run only once, since a second call would wrap it again.
        CompleteName = string.IsNullOrEmpty ( CompleteName ) ? string.Empty : " ("+CompleteName+")";
    }
    
    private string AddNewlines(string s)
    {
        // Trims, then turns each "##" into a newline; null becomes an empty string, so the fields
        // are never null after OnDeserialize.
        return s != null ? s.Trim().Replace("##","\n") : string.Empty;
    }

    /// <summary>
    /// Opens a new popup on each call, and sets IsOpened even when the popup could not be created.
    /// </summary>
    public void DisplayPopup()
    {
        CardShop.Instance.DisplayCharacterPopup( this );

        IsOpened = true;
    }
}
