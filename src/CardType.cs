/// <summary>
/// The four kinds of card; a theme is one of them.
/// </summary>
public enum CardType
{
    character,
    craft,
    invention,
    period
}
