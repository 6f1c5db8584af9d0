/*
 * Drives the menu flow as a state machine over fading panels. SetState shows the new state's panel
 * and does its entry work, then hides the old panel and does its exit work, and records the new
 * state last. ChooseCardNumber and ChooseTheme store the player's choices on GameManager around a
 * state change, and Back maps each state to the one before it. The discovery states share one
 * panel and deal or withdraw all cards of one type, and entering the game hands the chosen
 * secondary themes to GameManager.
 */
using SwissArmyKnife;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : Singleton<MenuManager>
{
    #region Properties
    public MenuState State { get; private set; }
    #endregion

    #region Editor
    [Header("Menus")]
    [SerializeField]
    private AlphaAnimation _playOrDiscover;

    [SerializeField]
    private AlphaAnimation _discover;

    [SerializeField]
    private AlphaAnimation _presentationDeck;

    [SerializeField]
    private AlphaAnimation _chooseCardNumber;

    [SerializeField]
    private AlphaAnimation _chooseTheme;

    [SerializeField]
    private AlphaAnimation _chooseSecondaryTheme;

    [SerializeField]
    private AlphaAnimation _associationsCanvas;

    [SerializeField]
    private AlphaAnimation _timeline;

    [Header("Secondary themes")]
    [SerializeField]
    private SelectAnimation _selectableInvention;

    [SerializeField]
    private SelectAnimation _selectableCraft;

    [SerializeField]
    private SelectAnimation _selectableCharacter;

    [SerializeField]
    private SecondaryThemeSelectorSecurity _selectorSecurity;
    #endregion
    
    #region Methods
	/// <summary>
	/// Only the first panel starts shown.
	/// </summary>
	public void Start()
    {
        _playOrDiscover.InstantDisplay();
        _discover.InstantHide();
        _presentationDeck.InstantHide();
        _chooseCardNumber.InstantHide();
        _chooseTheme.InstantHide();
        _chooseSecondaryTheme.InstantHide();
        _associationsCanvas.InstantHide();
        _timeline.InstantHide();
    }

    /// <summary>
    /// Switches instantly with no animation.
    /// </summary>
    public void SetMenu(MenuState state)
    {
        // Unlike SetState, it leaves State unchanged and does no entry or exit work; the three
        // discovery states share the presentation panel.
        _playOrDiscover.InstantSet(state == MenuState.PlayOrDiscover);
        _discover.InstantSet(state == MenuState.Discover);
        _presentationDeck.InstantSet(state == MenuState.DiscoverInventions || state == MenuState.DiscoverCraft || state == MenuState.DiscoverCharacters);
        _chooseCardNumber.InstantSet(state == MenuState.ChooseCardNumber);
        _chooseTheme.InstantSet(state == MenuState.ChooseTheme);
        _chooseSecondaryTheme.InstantSet(state == MenuState.ChooseSecondaryTheme);
        _associationsCanvas.InstantSet(state == MenuState.Game);
        _timeline.InstantSet(state == MenuState.Timeline);
    }

    public bool SetState(MenuState state)
    {
        // Refusing the current state gives false, which callers use to skip their own work and the
        // button pulse.
        if (state == State)
        {
            return false;
        }

        //Activate next scene
        switch (state)
        {
            case MenuState.PlayOrDiscover:
                _playOrDiscover.Display();
                break;
            case MenuState.Discover:
                _discover.Display();
                break;
            case MenuState.DiscoverInventions:
                _presentationDeck.Display();
                Croupier.Instance.DistributeEveryInvention();
                break;
            case MenuState.DiscoverCraft:
                _presentationDeck.Display();
                Croupier.Instance.DistributeEveryCraft();
                break;
            case MenuState.DiscoverCharacters:
                _presentationDeck.Display();
                Croupier.Instance.DistributeEveryCharacter();
                break;
            case MenuState.ChooseCardNumber:
                _chooseCardNumber.Display();
                break;
            case MenuState.ChooseTheme:
                _chooseTheme.Display();
                break;
            case MenuState.ChooseSecondaryTheme:
                // The heading depends on the main theme, so MainTheme must be set before entering
                // this state.
                _chooseSecondaryTheme.GetComponentInChildren<Text>().text = GameManager.Instance.MainTheme == CardType.period
                    ? "Choisir un thème secondaire"
                    : "Choisir 1 ou 2 autres thèmes à associer";
                _selectableCharacter.InstantSetSelected(false);
                _selectableCraft.InstantSetSelected(false);
                _selectableInvention.InstantSetSelected(false);
                // Told of the change only after all three selections are cleared.
                _selectorSecurity.OnChange();
                _chooseSecondaryTheme.Display();
                break;
            case MenuState.Game:
                _associationsCanvas.Display();
                // Only the three selectable flags are set here; SetSecondaryThemes adds the main
                // theme.
                GameManager.Instance.SetSecondaryThemes(new AssociationSettings()
                {
                    Character = _selectableCharacter.Selected,
                    Craft = _selectableCraft.Selected,
                    Invention = _selectableInvention.Selected
                });
                break;
            case MenuState.Timeline:
                _timeline.Display();
                break;
        }
        //Disable current scene
        switch (State)
        {
            case MenuState.PlayOrDiscover:
                _playOrDiscover.Hide();
                break;
            case MenuState.Discover:
                _discover.Hide();
                break;
            case MenuState.DiscoverInventions:
                _presentationDeck.Hide();
                Croupier.Instance.WithdrawCards();
                break;
            case MenuState.DiscoverCraft:
                _presentationDeck.Hide();
                Croupier.Instance.WithdrawCards();
                break;
            case MenuState.DiscoverCharacters:
                _presentationDeck.Hide();
                Croupier.Instance.WithdrawCards();
                break;
            case MenuState.ChooseCardNumber:
                _chooseCardNumber.Hide();
                break;
            case MenuState.ChooseTheme:
                _chooseTheme.Hide();
                break;
            case MenuState.ChooseSecondaryTheme:
                _chooseSecondaryTheme.Hide();
                break;
            case MenuState.Game:
                // Leaving the game clears the dealt cards.
                CardPile.Instance.ResetCards();
                _associationsCanvas.Hide();
                break;
            case MenuState.Timeline:
                _timeline.Hide();
                break;
        }
        // Written only after both switches, so the exit switch still saw the old state.
        State = state;
        return true;
    }

    /// <summary>
    /// The count is stored only if the menu moved on.
    /// </summary>
    public bool ChooseCardNumber(int cardNumber)
    {
        bool success = SetState(MenuState.ChooseTheme);
        if (success)
        {
            GameManager.Instance.CardNumber = cardNumber;
        }
        return success;
    }

    public bool ChooseTheme(CardType theme)
    {
        // MainTheme is written before the state change because entering ChooseSecondaryTheme reads
        // it for the heading; on refusal the previous theme is restored.
        CardType previous = GameManager.Instance.MainTheme;
        GameManager.Instance.MainTheme = theme;
        bool success = SetState(MenuState.ChooseSecondaryTheme);
        if(success)
        {
            SetState(MenuState.ChooseSecondaryTheme);
            // Hides the selector for the main theme's own type, so it cannot also be picked as a
            // secondary theme.
            _selectableCharacter.gameObject.SetActive(theme != CardType.character);
            _selectableCraft.gameObject.SetActive(theme != CardType.craft);
            _selectableInvention.gameObject.SetActive(theme != CardType.invention);
        }
        else
        {
            GameManager.Instance.MainTheme = previous;
        }
        return success;
    }

    /// <summary>
    /// From the first menu, Back loads the scene named Menu; game and timeline return to the first
    /// menu rather than one step back.
    /// </summary>
    public void Back()
    {
        switch (State)
        {
            case MenuState.PlayOrDiscover:
                SceneManager.LoadScene("Menu");
                break;
            case MenuState.Discover:
                SetState(MenuState.PlayOrDiscover);
                break;
            case MenuState.DiscoverInventions:
                SetState(MenuState.Discover);
                break;
            case MenuState.DiscoverCraft:
                SetState(MenuState.Discover);
                break;
            case MenuState.DiscoverCharacters:
                SetState(MenuState.Discover);
                break;
            case MenuState.ChooseCardNumber:
                SetState(MenuState.PlayOrDiscover);
                break;
            case MenuState.ChooseTheme:
                SetState(MenuState.ChooseCardNumber);
                break;
            case MenuState.ChooseSecondaryTheme:
                SetState(MenuState.ChooseTheme);
                break;
            case MenuState.Game:
                SetState(MenuState.PlayOrDiscover);
                break;
            case MenuState.Timeline:
                SetState(MenuState.PlayOrDiscover);
                break;
        }
    }
    #endregion
}
