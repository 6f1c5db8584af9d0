/// <summary>
/// One state per menu panel; MenuManager starts in PlayOrDiscover.
/// </summary>
public enum MenuState
{
    PlayOrDiscover,
    Discover,
    DiscoverInventions,
    DiscoverCraft,
    DiscoverCharacters,
    ChooseCardNumber,
    ChooseTheme,
    ChooseSecondaryTheme,
    Game,
    Timeline
}
