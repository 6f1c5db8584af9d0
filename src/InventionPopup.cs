/*
 * Fills an invention popup from its prefab template text and adds extra image blocks with legends.
 * Hydrate starts a coroutine that sets the text and images at once. It then waits until the end of
 * the frame before reading the title's size and resizing the main image to fit. OnExit destroys
 * the popup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InventionPopup : MonoBehaviour
{
    #region Editor Properties
    [SerializeField] private Text _title = null;
    [SerializeField] private Text _description = null;
    [SerializeField] private Image _image = null;
    [SerializeField] private Text _legend = null;
    [SerializeField] private GameObject _imagePrefab = null;
    #endregion Editor Properties

    #region Internal Methods
    public void Hydrate( Invention invention )
    {
        StartCoroutine ( Hydrate_Routine( invention ) );
    }

    IEnumerator Hydrate_Routine( Invention invention )
    {
        // A name containing "##" shows only its first non-empty piece, so "Steam##engine" gives
        // "Steam". Otherwise any "##" left in the title becomes a newline.
        if ( invention.Name.Contains ( "##" ) )
        {
            _title.text = _title.text.Replace( "<Name>" , invention.Name.Split ( new string[] { "##" } , System.StringSplitOptions.RemoveEmptyEntries )[0] )
                                     .Replace( "<CompleteName>" , invention.CompleteName );
        }
        else
        {
            _title.text = _title.text.Replace( "<Name>" , invention.Name )
                                     .Replace( "<CompleteName>" , invention.CompleteName )
                                     .Replace( "##" , System.Environment.NewLine );
        }
        _description.text = _description.text.Replace( "<Description>" , invention.CompleteDescription )
                                             .Replace( "##" , System.Environment.NewLine );
        // Index 0 exists because Invention.OnDeserialize always adds the base slot, even when it
        // is null.
        _image.sprite = invention.Images[0];

        List<Text> legends = new List<Text> { _legend };

        if ( invention.Images.Length > 1 )
        {
            for ( int i = 1 ; i < invention.Images.Length ; i++ )
            {
                GameObject imageGO = Instantiate ( _imagePrefab );
                imageGO.transform.SetParent ( _description.transform.parent , false );

                Image image = imageGO.GetComponentInChildren<Image>();
                image.sprite = invention.Images[ i ];
                Text imageLegend = imageGO.GetComponentInChildren<Text>();
                // Added blocks start with empty legends, so images beyond the legend count show no
                // caption.
                imageLegend.text = string.Empty;

                legends.Add( imageLegend );
            }
        }

        if (string.IsNullOrEmpty(invention.Legends) == false)
        {
            string[] legendsTexts = invention.GetLegends();

            for ( int i = 0 ; i < legendsTexts.Length ; i++ )
            {
                // Here a literal backslash followed by n, not "##", becomes a newline.
                legends[ i ].text = legendsTexts[ i ].Replace("\\n",System.Environment.NewLine);
            }
        }

        // Waits until the end of the frame so the sizes read below reflect this frame's layout.
        yield return new WaitForEndOfFrame();
        // Requires a LayoutElement on the image object; its width starts as the sprite's pixel
        // width.
        LayoutElement lElement = _image.GetComponent <LayoutElement>();
        lElement.preferredWidth = _image.sprite.rect.width;
        float desiredWidth = Mathf.Min ( _title.rectTransform.sizeDelta.x , lElement.preferredWidth );
        // Keeps the aspect ratio: a 800x600 sprite in a 400-wide title gives width 400, height
        // 600*(400/800)=300.
        lElement.preferredHeight = _image.sprite.rect.height * ( desiredWidth / lElement.preferredWidth);
        // Width is set last because the height above divides by the old preferredWidth.
        lElement.preferredWidth = desiredWidth;
    }
    #endregion Internal Methods

    #region Listeners
    /// <summary>
    /// Unity's null check then treats the destroyed popup as null, so Invention's static reference
    /// does not trigger a second Destroy.
    /// </summary>
    public void OnExit()
    {
        Destroy(gameObject);
    }
    #endregion Listeners
}
