/*
 * Card face for a period: it shows the period's name, and InfoWasOpened holds because periods
 * start opened or help is disabled. OnHelp and SetName need Hydrate to have set Period first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeriodCard : Card
{
    #region Editor Properties
    [Header( "Period" )]
    [SerializeField] private Text _name;
    #endregion Editor Properties

    #region Access
    [field: SerializeField]
    public Period Period { get; private set; }

    public override bool InfoWasOpened
    {
        get
        {
            return Period.IsOpened || GameManager.helpDisabled;
        }
    }
    #endregion Access

    #region Internal Methods

    public void Hydrate( Period period )
    {
        _name.text = period.Name;

        Period = period;
    }
    #endregion Internal Methods

    #region Listeners
    public void OnHelp ()
    {
        Period.DisplayPopup();
    }
    #endregion Listeners

    public override void SetName ()
    {
        name = Period.Id;
    }
}
