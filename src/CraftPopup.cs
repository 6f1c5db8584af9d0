/*
 * Fills a craft popup by replacing placeholders such as <Name> in the prefab's prewritten Text
 * contents. It shows the first image and adds one image block per extra sprite beside the
 * description. Legends from the craft's '|'-separated list go to the main image first, then to the
 * added blocks in order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraftPopup : MonoBehaviour
{
    #region Editor Properties
    [SerializeField] private Text _title = null;
    [SerializeField] private Text _summary = null;
    [SerializeField] private Text _description = null;
    [SerializeField] private Image _image = null;
    [SerializeField] private Text _legend = null;
    [SerializeField] private GameObject _imagePrefab = null;
    #endregion Editor Properties

    #region Internal Methods

    public void Hydrate( Craft craft )
    {
        // Replacement works on the template text, so Hydrate takes effect once per instance; a
        // second call finds no placeholders left.
        _title.text = _title.text.Replace( "<Name>", craft.Name )
                                 .Replace( "<CompleteName>", craft.CompleteName );
        _summary.text = _summary.text.Replace( "<Location>", craft.Location )
                                     .Replace( "<BuildDate>", craft.BuildDate )
                                     .Replace( "<Materials>", craft.Materials )
                                     .Replace( "<Size>", craft.Size );
        _description.text = _description.text.Replace( "<Description>", craft.Description );

        // Index 0 exists because Craft.OnDeserialize always adds the base slot, though its sprite
        // may be null.
        _image.sprite = craft.Images[ 0 ];

        // Legend targets line up with images: entry 0 is the main image's legend, and entry i
        // belongs to the block for Images[i].
        List<Text> legends = new List<Text> { _legend };

        if ( craft.Images.Length > 1 )
        {
            for ( int i = 1 ; i < craft.Images.Length ; i++ )
            {
                GameObject imageGO = Instantiate ( _imagePrefab );
                // Parented with worldPositionStays false under the description's parent, so the
                // block joins that layout as its last child.
                imageGO.transform.SetParent ( _description.transform.parent , false );

                Image image = imageGO.GetComponentInChildren<Image>();

                image.sprite = craft.Images[ i ];

                legends.Add( imageGO.GetComponentInChildren<Text>() );
            }
        }

        if ( string.IsNullOrEmpty( craft.Legends ) == false )
        {
            string[] legendsTexts = craft.GetLegends();

            for ( int i = 0 ; i < legendsTexts.Length ; i++ )
            {
                // "##" becomes a newline here, so "Front##1920" shows on two lines.
                legends[ i ].text = legendsTexts[ i ].Replace("##", System.Environment.NewLine);
            }
        }
    }

    #endregion Internal Methods
}
