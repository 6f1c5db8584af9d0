using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPopup : MonoBehaviour
{
    #region Editor Properties
    [SerializeField] private Text _title = null;
    [SerializeField] private Text _summary = null;
    [SerializeField] private Text _biography = null;
    [SerializeField] private Text _sources = null;
    [SerializeField] private Image _image = null;
    [SerializeField] private Text _legend = null;
    [SerializeField] private GameObject _imagePrefab = null;
    #endregion Editor Properties

    #region Internal Methods

    /// <summary>
    /// Placeholders are replaced in the prefab's own texts, as in the craft popup.
    /// </summary>
    public void Hydrate( Character character )
    {
        _title.text = _title.text.Replace( "<Name>", character.Name )
                                 .Replace( "<CompleteName>", character.CompleteName );
        _summary.text = _summary.text.Replace( "<CompleteJob>", character.CompleteJob )
                                     .Replace( "<Nationality>", character.Nationality )
                                     .Replace( "<Education>", character.Education )
                                     .Replace( "<Date>", character.Date );
        _biography.text = _biography.text.Replace( "<Biography>", character.Biography );
        _sources.text = _sources.text.Replace( "<Sources>", character.Sources );

        _image.sprite = character.Images[ 0 ];

        // Legend i captions image i; each extra image brings its own legend.
        List<Text> legends = new List<Text> { _legend };

        for ( int i = 1 ; i < character.Images.Length ; i++ )
        {
            GameObject imageGO = Instantiate ( _imagePrefab );
            imageGO.transform.SetParent ( _biography.transform.parent , false );

            imageGO.GetComponentInChildren<Image>().sprite = character.Images[ i ];

            legends.Add( imageGO.GetComponentInChildren<Text>() );
        }

        if ( string.IsNullOrEmpty( character.Legends ) == false )
        {
            string[] legendsTexts = character.GetLegends();

            for ( int i = 0 ; i < legendsTexts.Length ; i++ )
            {
                legends[ i ].text = legendsTexts[ i ].Replace("##", System.Environment.NewLine);
            }
        }
    }

    #endregion Internal Methods
}
