/*
 * Card face for one invention: it shows the name with "##" turned into line breaks and the short
 * description, and opens the invention popup on help. InfoWasOpened is true once that popup has
 * been opened, or when GameManager.helpDisabled is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventionCard : Card
{
    #region Editor Properties
    [Header("Invention")]
    [SerializeField] private Text _name;
    [SerializeField] private Text _description;
    #endregion Editor Properties

    #region Access
    [field: SerializeField]
    public Invention Invention { get; private set; }

    public override bool InfoWasOpened
    {
        get
        {
            return Invention.IsOpened || GameManager.helpDisabled;
        }
    }
    #endregion Access

    #region Internal Methods

    public void Hydrate( Invention invention )
    {
        _name.text = invention.Name.Replace("##", System.Environment.NewLine);
        _description.text = invention.ShortDescription;

        // Invention is set only here, so InfoWasOpened, OnHelp and SetName throw until Hydrate has
        // run.
        Invention = invention;
    }
    #endregion Internal Methods

    #region Listeners
    public void OnHelp ()
    {
        Invention.DisplayPopup();
    }
    #endregion Listeners
    
    public override void SetName()
    {
        name = Invention.Id;
    }
}
