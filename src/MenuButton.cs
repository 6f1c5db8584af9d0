/*
 * Routes a menu button's click to the menu or game manager according to Type, reading only the
 * parameter field that belongs to that type. The manager call reports success, and only then does
 * the button's ButtonAnimation play its click pulse.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuButton : MonoBehaviour
{
    public enum MenuType
    {
        ChangeMenu,
        SelectCard,
        SelectTheme,
        RestartGame,
        Validate
    }

    public MenuType Type;

    [Header("ChangeMenu params")]
    public MenuState Action;

    [Header("SelectCard params")]
    public int NumberCard;

    [Header("SelectTheme params")]
    public CardType Theme;

    private ButtonAnimation _animation;

    public void Awake()
    {
        // May be null: the animation component is optional, and the check in OnClick skips it.
        _animation = GetComponent<ButtonAnimation>();
    }

    public void OnClick()
    {
        bool success = false;
        switch (Type)
        {
            case MenuType.ChangeMenu:
                success = MenuManager.Instance.SetState(Action);
                break;
            case MenuType.SelectCard:
                success = MenuManager.Instance.ChooseCardNumber(NumberCard);
                break;
            case MenuType.SelectTheme:
                success = MenuManager.Instance.ChooseTheme(Theme);
                break;
            case MenuType.RestartGame:
                success = GameManager.Instance.OnRestart();
                break;
            case MenuType.Validate:
                success = GameManager.Instance.OnValidateClick();
                break;
        }

        // A refused action, such as choosing the menu already shown, plays no pulse.
        if (success && _animation)
        {
            _animation.OnClick();
        }
    }
}
