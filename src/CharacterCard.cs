using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card for one character; the shown data comes from the Character assigned in Hydrate.
/// </summary>
public class CharacterCard : Card
{
    #region Editor Properties
    [Header("Character")]
    [SerializeField] private Text _name;
    [SerializeField] private Image _thumbnail;
    #endregion Editor Properties

    #region Access
    [field: SerializeField]
    public Character Character { get; private set; }

    /// <summary>
    /// With help disabled every card counts as already read.
    /// </summary>
    public override bool InfoWasOpened
    {
        get
        {
            return Character.IsOpened || GameManager.helpDisabled;
        }
    }
    #endregion Access

    #region Internal Methods

    public void Hydrate( Character character )
    {
        _name.text = character.Name;
        _thumbnail.sprite = character.Thumbnail;

        Character = character;
    }
    #endregion Internal Methods

    #region Listeners
    public void OnHelp ()
    {
        Character.DisplayPopup();
    }
    #endregion Listeners

    public override void SetName()
    {
        name = Character.Id;
    }
}
