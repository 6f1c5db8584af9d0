/// <summary>
/// Set on a placed card by validation; a card dropped again goes back to Unchecked.
/// </summary>
public enum CardCorrectness
{
    Unchecked,
    Correct,
    Incorrect
}
