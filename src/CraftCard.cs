using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card for one craft; the shown data comes from the Craft assigned in Hydrate.
/// </summary>
public class CraftCard : Card
{
    #region Editor Properties
    [Header("Craft")]
    [SerializeField] private Text _name;
    [SerializeField] private Image _thumbnail;
    #endregion Editor Properties

    #region Access
    [field: SerializeField]
    public Craft Craft { get; private set; }

    /// <summary>
    /// With help disabled every card counts as already read.
    /// </summary>
    public override bool InfoWasOpened
    {
        get
        {
            return Craft.IsOpened || GameManager.helpDisabled;
        }
    }
    #endregion Access

    #region Internal Methods

    public void Hydrate( Craft craft )
    {
        _name.text = craft.Name;
        _thumbnail.sprite = craft.Thumbnail;

        Craft = craft;
    }
    #endregion Internal Methods

    #region Listeners
    public void OnHelp ()
    {
        Craft.DisplayPopup();
    }
    #endregion Listeners

    public override void SetName()
    {
        name = Craft.Id;
    }
}
