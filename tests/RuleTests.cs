/*
 * Checks the rules behind the game one at a time, often by going past the menus. Tests set
 * GameManager and MenuManager state directly, and they call OnValidateClick, GetNearestSlot,
 * SetAssociations or SetState themselves. Private fields are read through Field. Rows gives the
 * dealt associations in row order, and Deal builds an eight-card round with chosen secondary
 * themes. Program.Start() begins a second scenario within one test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: choosing and checking associations, the special cases, the
/// timeline's layout, the data's periods and texts, the menus' states, the code and the interpolators.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Reads each row's private _association in the order the rows sit under Rows, so results can
    /// be compared against row order.
    /// </summary>
    private static List<Association> Rows()
    {
        return Obj("Rows").GetComponentsInChildren<AssociationSlots>().Select(r => Field<Association>(r, "_association")).ToList();
    }

    /// <summary>A round of up to eight cards with the given theme and secondary themes, dealt by the game.</summary>
    private static void Deal(CardType theme, AssociationSettings setting)
    {
        // The menu is walked to build the scene, then CardNumber and MainTheme are overwritten so
        // the round uses 8 cards and the given theme. SetSecondaryThemes runs once the Game menu
        // is shown, and the 0.1 s wait lets the deal happen before anything is inspected.
        Do("click Start", "click Play", "click Cards6");
        GameManager.Instance.CardNumber = 8;
        GameManager.Instance.MainTheme = theme;
        MenuManager.Instance.SetMenu(MenuState.Game);
        GameManager.Instance.SetSecondaryThemes(setting);
        Do("wait 0.1");
    }

    [Fact]
    public void Associations_FollowTheCardCount_SortedByOrderOrPeriod()
    {
        // Four rows hold four different characters, in ascending Character.Order.
        StartRound(4, CardType.character, "Craft");
        List<Association> rows = Rows();
        Assert.Equal(4, rows.Select(a => a.Character).Distinct().Count());
        Assert.Equal(rows.Select(a => a.Character.Order).OrderBy(o => o), rows.Select(a => a.Character.Order));

        Program.Start();
        // In the period theme the row heads are PeriodCards named after their period and sorted by
        // UsedDate.
        StartRound(6, CardType.period, "Character");
        Card[] heads = Obj("Rows").GetComponentsInChildren<AssociationSlots>().Select(r => r.GetComponentInChildren<PeriodCard>()).ToArray();
        Assert.Equal(6, heads.Length);
        Assert.Equal(heads.Select(h => ((PeriodCard)h).Period.UsedDate).OrderBy(d => d), heads.Select(h => ((PeriodCard)h).Period.UsedDate));
        Assert.All(heads, h => Assert.EndsWith("_Period", h.name));
    }

    [Fact]
    public void InventionThemeWithCraftsOnly_SwapsTheBfupRowForRicciottis()
    {
        // With crafts as the only secondary theme, the ricciotti row takes the last place instead
        // of the richard row, whose association owns bfup. Adding characters brings richard back.
        StartRound(6, CardType.invention, "Craft");
        Assert.Equal("ricciotti", Rows().Last().Character.Id);
        Assert.DoesNotContain(Rows(), a => a.Character.Id == "richard");

        Program.Start();
        StartRound(6, CardType.invention, "Craft", "Character");
        Assert.Equal("richard", Rows().Last().Character.Id);
    }

    [Fact]
    public void RicciottisInvention_IsDealtOnlyBesideRichard_AndEachPartOnce()
    {
        // All six inventions appear once each, and bfup is included because the richard row can
        // carry it.
        Deal(CardType.character, new AssociationSettings { Invention = true });
        Assert.Equal(new[] { "beton_arme", "bfup", "ciment_arme", "modulor", "precontrainte", "soufflerie" }, Children("Pile").OrderBy(n => n));

        Program.Start();
        Do("click Start");
        // Removing richard from the shop's own list before dealing leaves 5 inventions, since bfup
        // is not dealt beside ricciotti alone.
        CardShop.Instance.AllCharacters.RemoveAll(c => c.Id == "richard");
        Deal(CardType.character, new AssociationSettings { Invention = true });
        Assert.Equal(5, Children("Pile").Length);
        Assert.DoesNotContain("bfup", Children("Pile"));
    }

    [Fact]
    public void TimelineInPeriodTheme_DropsRicciottisInventionWithoutRichard_AndShowsAnInventionOnce()
    {
        Do("click Start");
        CardShop shop = CardShop.Instance;
        GameManager.Instance.MainTheme = CardType.period;
        MenuManager.Instance.SetMenu(MenuState.Timeline);
        AssociationSettings setting = new AssociationSettings { Invention = true, Theme = CardType.period };
        Association monier = shop.GetCharacter("monier").Association, ricciotti = shop.GetCharacter("ricciotti").Association;
        // With only monier and ricciotti, the main period row has no Block and monier's
        // ciment_arme gets the only band. Ricciotti's place in the deck is an EmptyCard, because
        // bfup is dropped without richard.
        TimelineManager.Instance.SetAssociations(setting, new List<Association> { monier, ricciotti });
        Do("wait 0.1");
        Assert.Null(Obj("Row1/Block"));
        Assert.Equal(new[] { "timeband_invention_ciment_arme" }, Children("Row2/Block"));
        Assert.Equal(new[] { "ciment_arme", "EmptyCard(Clone)" }, Children("Row2/Deck"));

        // With richard between them, bfup is shown once, on richard's row, and ricciotti's place
        // is still an EmptyCard.
        TimelineManager.Instance.SetAssociations(setting, new List<Association> { monier, shop.GetCharacter("richard").Association, ricciotti });
        Do("wait 0.1");
        Assert.Equal(new[] { "timeband_invention_ciment_arme", "timeband_invention_bfup" }, Children("Row2/Block"));
        Assert.Equal(new[] { "ciment_arme", "bfup", "EmptyCard(Clone)" }, Children("Row2/Deck"));
    }

    [Fact]
    public void Timeline_GivesTheMainThemeTheFirstRow_AndTheOthersTheNextOnes()
    {
        GameManager.helpDisabled = true;
        StartRound(4, CardType.character, "Craft", "Invention");
        List<Association> rows = Rows();
        MenuManager.Instance.SetMenu(MenuState.Timeline);
        // The main theme takes Row1's deck and each secondary theme follows in its own row: crafts
        // in Row2, invention bands in Row3.
        TimelineManager.Instance.SetAssociations(new AssociationSettings { Theme = CardType.character, Craft = true, Invention = true }, rows);
        Do("wait 0.1");
        Assert.Equal(rows.Select(a => a.Character.Id), Children("Row1/Deck"));
        Assert.Equal(rows.Select(a => a.Craft.Id), Children("Row2/Deck"));
        Assert.NotEmpty(Children("Row3/Block"));
        Assert.All(Children("Row3/Block"), n => Assert.StartsWith("timeband_invention", n));

        // With craft as the main theme and only characters added, crafts move to Row1 and Row2
        // holds only character bands, with no Row3.
        TimelineManager.Instance.SetAssociations(new AssociationSettings { Theme = CardType.craft, Character = true }, rows);
        Do("wait 0.1");
        Assert.Equal(rows.Select(a => a.Craft.Id), Children("Row1/Deck"));
        Assert.All(Children("Row2/Block"), n => Assert.StartsWith("timeband_character", n));
        Assert.Null(Obj("Row3"));
    }

    [Fact]
    public void Validation_CountsPlacedCardsOnly_AndWinsOnlyWithoutMistakes()
    {
        GameManager.helpDisabled = true;
        StartRound(6, CardType.invention, "Craft");
        UnityEngine.UI.Button next = Field<UnityEngine.UI.Button>(GameManager.Instance, "_continueButton");
        // Validating with nothing placed gives 0 correct and leaves Continue off.
        GameManager.Instance.OnValidateClick();
        Assert.Equal("0", Text("Score/Correct"));
        Assert.False(next.interactable);

        // chazelet is right for association1 and chatellerault wrong for association3. The four
        // cards left in the pile count as neither, so the score is 1 and 1.
        Do("drag chazelet association1/CraftSlot", "drag chatellerault association3/CraftSlot");
        GameManager.Instance.OnValidateClick();
        Do("wait 0.1");
        Assert.Equal("1", Text("Score/Correct"));
        Assert.Equal("1", Text("Score/Incorrect"));
        Assert.Equal(CardCorrectness.Correct, Comp<Card>("chazelet").Correctness);
        Assert.Equal(CardCorrectness.Incorrect, Comp<Card>("chatellerault").Correctness);
        Assert.False(next.interactable);
    }

    [Fact]
    public void PeriodCards_AreTheCharactersPeriods_AndCheckedInThePeriodSlot()
    {
        Deal(CardType.craft, new AssociationSettings { Character = true, Period = true });
        GameManager.helpDisabled = true;
        Association first = Rows()[0];
        // The period card is picked by the row's PeriodCharacterId and dropped on the PeriodSlot.
        // Placed with its character, both count, giving 2 correct.
        Do("drag " + first.PeriodCharacterId + " association1/PeriodSlot", "drag " + first.Character.Id + " association1/CharacterSlot");
        GameManager.Instance.OnValidateClick();
        Assert.Equal("2", Text("Score/Correct"));
    }

    [Fact]
    public void NearestSlot_SkipsCorrectCards_AndOccupiedSlotsWhenAskedEmpty()
    {
        GameManager.helpDisabled = true;
        StartRound(6, CardType.invention, "Craft");
        Do("drag chazelet association1/CraftSlot");
        GameManager.Instance.OnValidateClick();
        CardSlot first = Comp<CardSlot>("association1/CraftSlot"), second = Comp<CardSlot>("association2/CraftSlot");
        // chazelet is locked as correct in association1, so the nearest craft slot to that spot is
        // association2.
        Assert.Same(second, GameManager.Instance.GetNearestSlot(CardType.craft, first.transform.position));

        Do("drag tour_eiffel association2/CraftSlot");
        // An occupied slot is still returned as nearest unless empty slots are asked for with
        // true.
        Assert.Same(second, GameManager.Instance.GetNearestSlot(CardType.craft, second.transform.position));
        Assert.NotSame(second, GameManager.Instance.GetNearestSlot(CardType.craft, second.transform.position, true));
        // Dropping chatellerault on the taken slot sends tour_eiffel back to the pile. Moving
        // chatellerault on then leaves association2 empty.
        Do("drag chatellerault association2/CraftSlot");
        Assert.Contains("tour_eiffel", Children("Pile"));
        Do("drag chatellerault association3/CraftSlot");
        Assert.Null(second.containedCard);
    }

    [Fact]
    public void CardShop_MakesOnePeriodPerPart_AndTheFirstAssociationWins()
    {
        Do("click Start");
        CardShop shop = CardShop.Instance;
        // bfup and mucem each keep the first association that names them, richard's and
        // ricciotti's.
        Assert.Equal("richard", shop.GetInvention("bfup").Association.Character.Id);
        Assert.Equal("ricciotti", shop.GetCraft("mucem").Association.Character.Id);
        Assert.Equal("1952", shop.GetPeriod("ricciotti_Period").Name);
        Assert.Equal("1995", shop.GetPeriod("richard_Period").Name);
        Assert.Equal("1832 - 1923", shop.GetPeriod("eiffel_Period").Name);
        Assert.Equal("1889", shop.GetPeriod("tour_eiffel_Period").Name);
        // virlogeux's association has no invention period, so PeriodInvention stays null.
        Assert.Null(shop.GetCharacter("virlogeux").Association.PeriodInvention);
        Assert.True(shop.GetPeriod("bfup_Period").IsOpened);
    }

    [Fact]
    public void Texts_AreMendedForDisplay()
    {
        Do("click Start");
        CardShop shop = CardShop.Instance;
        Character eiffel = shop.GetCharacter("eiffel"), hennebique = shop.GetCharacter("hennebique");
        // CompleteJob gets a line break, and hennebique, with nothing extra, gets an empty
        // CompleteName.
        Assert.Equal("Ingénieur\net industriel", eiffel.CompleteJob);
        Assert.Equal("Entrepreneur", hennebique.CompleteJob);
        Assert.Equal("", hennebique.CompleteName);
        Assert.StartsWith("<size=20>Le constructeur</size>\nPonts", eiffel.Biography);
        // CompleteName carries its own leading space and parentheses, ready to be appended to a
        // name.
        Assert.Equal(" (Pont Albert-Louppe)", shop.GetCraft("plougastel").CompleteName);
        Assert.Equal(" (BFUP)", shop.GetInvention("bfup").CompleteName);

        Do("click Discover", "click Inventions");
        // The name label shows the line break as Environment.NewLine, while the popup title keeps
        // only the first line, Béton.
        Assert.Equal("Béton\nprécontraint".Replace("\n", System.Environment.NewLine), Text("precontrainte/Name"));
        Do("click precontrainte/Help");
        Assert.Equal("Béton", Text("InventionPopup(Clone)/Title"));
        Do("click Back", "click Crafts", "click mucem/Help");
        Assert.Equal("La résille" + System.Environment.NewLine + "côté mer", Text("CraftPopup(Clone)/Content/Legend"));
        Assert.Equal("Le J4", Text("CraftPopup(Clone)/Content/ExtraImage(Clone)/Legend"));
    }

    [Fact]
    public void MenuManager_RefusesTheCurrentState_AndGoesBackOneMenu()
    {
        Do("click Start");
        // SetState returns false for the state already shown.
        Assert.False(MenuManager.Instance.SetState(MenuState.PlayOrDiscover));
        MenuManager.Instance.SetMenu(MenuState.DiscoverCraft);
        Assert.NotNull(Obj("Presentation"));
        MenuManager.Instance.SetMenu(MenuState.PlayOrDiscover);
        Do("click Play", "click Cards4", "click Themecraft");
        // Once craft is the main theme, ChooseTheme refuses another theme, and craft is not
        // offered as a secondary choice.
        Assert.False(MenuManager.Instance.ChooseTheme(CardType.invention));
        Assert.Equal(CardType.craft, GameManager.Instance.MainTheme);
        Assert.Null(Obj("SelectCraft"));

        Do("click Back");
        Assert.Equal(MenuState.ChooseTheme, MenuManager.Instance.State);
        Program.Start();
        // From a Discover list, Back returns to Discover and then to PlayOrDiscover.
        Do("click Start", "click Discover", "click Characters", "click Back");
        Assert.Equal(MenuState.Discover, MenuManager.Instance.State);
        Do("click Back");
        Assert.Equal(MenuState.PlayOrDiscover, MenuManager.Instance.State);
    }

    [Fact]
    public void KonamiCode_RestartsOnAWrongKey_FromTheFirstLetterWhenItIsOne()
    {
        // The x breaks the code, so matching starts over and the rest of the typing does not
        // complete it.
        Do("click Start", "type difxficile");
        Assert.False(GameManager.helpDisabled);
        // Worked case: the second d fails where i is expected, but d is the code's first letter.
        // Matching therefore resumes after it, and ifficile completes the code.
        Do("type ddifficile");
        Assert.True(GameManager.helpDisabled);
    }

    [Fact]
    public void Interpolators_EndOnTheirTarget()
    {
        Do("click Start");
        // A copy of the fade starting at 2 and aimed at 1 is exactly 1 and reports Ended after 0.1
        // s.
        FloatInterpolator fade = new FloatInterpolator(Field<FloatInterpolator>(Comp<AlphaAnimation>("PlayOrDiscover"), "_animation")) { Value = 2 };
        fade.NextValue = 1;
        Do("wait 0.1");
        Assert.Equal(1, fade.Update());
        Assert.True(fade.Ended);

        FloatOscillator oscillator = new FloatOscillator { Average = 1 };
        SetField(oscillator, "_curve", AnimationCurve.EaseInOut(0, 0, 1, 1));
        oscillator.Reset();
        // After eleven updates on the clamped curve, the oscillator has ended on 2.
        for (int i = 0; i < 11; i++)
        {
            oscillator.Update();
        }
        Assert.True(oscillator.Ended);
        Assert.Equal(2, oscillator.Value);
        // With the curve set to loop, the oscillator is still Active after 30 updates.
        Field<AnimationCurve>(oscillator, "_curve").postWrapMode = WrapMode.Loop;
        oscillator.Reset();
        for (int i = 0; i < 30; i++)
        {
            oscillator.Update();
        }
        Assert.True(oscillator.Active);
    }
}
