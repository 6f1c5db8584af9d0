using System.Collections.Generic;

/// <summary>
/// The secondary themes chosen for a round, and its main theme.
/// </summary>
public class AssociationSettings
{
    public bool Character;
    public bool Craft;
    public bool Invention;
    public bool Period;

    public CardType Theme;

    /// <summary>
    /// The selected types in character, craft, invention, period order, less the excluded one.
    /// </summary>
    public CardType[] SelectedTypes(CardType? excluded = null)
    {
        List<CardType> types = new List<CardType>();
        if (Character && excluded != CardType.character)
        {
            types.Add(CardType.character);
        }
        if (Craft && excluded != CardType.craft)
        {
            types.Add(CardType.craft);
        }
        if (Invention && excluded != CardType.invention)
        {
            types.Add(CardType.invention);
        }
        if (Period && excluded != CardType.period)
        {
            types.Add(CardType.period);
        }
        return types.ToArray();
    }
}
