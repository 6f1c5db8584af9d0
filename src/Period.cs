/*
 * Time period derived from a part's dates that counts as opened from loading on; DisplayPopup only
 * sets the flag again.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class Period :AssociationPart
{
    public void OnDeserialize(int i)
    {
        Index = i;

        IsOpened = true;
    }

    public void DisplayPopup()
    {
        IsOpened = true;
    }
}
