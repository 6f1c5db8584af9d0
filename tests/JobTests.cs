/*
 * Plays the game end to end through GameTest's helpers. Each test sends user-like commands through
 * Do, such as clicks, drags, key presses, typed text, pointer enter and exit, and waits, and those
 * commands run in the order given. It then checks the scene by object name or path, by component
 * state and displayed text, and by the data CardShop loads. Program.Start() is called inside a
 * test where it goes on from a fresh title screen. GameManager.helpDisabled is set directly where
 * cards are placed without their help being opened first.
 */
using System;
using System.IO;
using System.Linq;
using DorleRen.FileBrowser;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the host program as a user would.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// On the title, the editor-only note is absent and Start opens build index 1 with the
    /// PlayOrDiscover menu. Quit is observed only through Host.QuitRequested.
    /// </summary>
    [Fact]
    public void Title_StartLoadsTheGame_QuitEnds_EditorOnlyHides()
    {
        Assert.Null(Obj("EditorNote"));
        Do("click Start");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Obj("PlayOrDiscover"));
        Program.Start();
        Do("click Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void CardData_LoadsEntriesImagesPeriodsAndLinks_AndSavesToDisk()
    {
        Do("click Start");
        CardShop shop = CardShop.Instance;
        // The 22 periods are one per loaded entry: 8 characters + 8 crafts + 6 inventions.
        Assert.Equal(8, shop.AllCharacters.Count);
        Assert.Equal(8, shop.AllCrafts.Count);
        Assert.Equal(6, shop.AllInventions.Count);
        Assert.Equal(22, shop.AllPeriods.Count);
        Character eiffel = shop.GetCharacter("eiffel");
        Assert.Equal("tour_eiffel", eiffel.Association.Craft.Id);
        Assert.Same(shop.GetPeriod("eiffel_Period"), eiffel.Association.PeriodCharacter);
        Assert.NotNull(eiffel.Thumbnail);
        Assert.Equal(2, eiffel.Images.Length);
        Assert.Equal(80, shop.GetInvention("bfup").Images[0].rect.width);

        // Round-trips data.xml, from the Resources folder beside the test binaries, through a temp
        // file. The file is deleted before the asserts, so it is removed even when they fail.
        string path = Path.GetTempFileName();
        DataFile.LoadFromText(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "data.xml"))).Save(path);
        DataFile saved = DataFile.Load(path);
        File.Delete(path);
        Assert.Equal("François Hennebique", saved.Characters[1].Name);
        Assert.Equal("bfup", saved.Associations[7].InventionId);

        // A read of Instance before the shop's own Awake keeps that shop, which then loads its data.
        Program.Start();
        // The EarlyRead builder reads Instance as soon as Scenes.Game() has built the objects, and
        // Host.Open(2) is then used to open it.
        Host.RegisterScene("EarlyRead", () => { Scenes.Game(); Assert.NotNull(CardShop.Instance); });
        Host.Open(2);
        Assert.Equal(8, CardShop.Instance.AllCharacters.Count);
    }

    /// <summary>
    /// Each menu change removes the old menu and fades the new one in to alpha 1.
    /// </summary>
    [Fact]
    public void Menus_ChangeFadeAndGoBack_ButtonsAnimate()
    {
        Do("click Start", "click Play");
        Assert.Equal(MenuState.ChooseCardNumber, MenuManager.Instance.State);
        Assert.Null(Obj("PlayOrDiscover"));
        Assert.Equal(1, Comp<CanvasGroup>("ChooseCardNumber").alpha);
        Do("click Cards6", "click Themecraft");
        Assert.Equal(6, GameManager.Instance.CardNumber);
        Assert.Equal(CardType.craft, GameManager.Instance.MainTheme);

        // Pointer enter grows the card above scale 1 within 0.5 s. Exit brings it back to 1, which
        // is compared to two decimal places.
        Do("enter SelectCharacter", "wait 0.5");
        Assert.True(Obj("SelectCharacter").transform.localScale.x > 1);
        Do("exit SelectCharacter", "wait 0.5");
        Assert.Equal(1, Obj("SelectCharacter").transform.localScale.x, 2);

        // Three Backs step from ChooseSecondaryTheme to ChooseTheme, then ChooseCardNumber, then
        // PlayOrDiscover. The fourth Back leaves for the title at build index 0.
        Do("click Back", "click Back", "click Back");
        Assert.Equal(MenuState.PlayOrDiscover, MenuManager.Instance.State);
        CardShop shop = CardShop.Instance;
        Do("click Back");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Do("click Start");
        // The same CardShop object after the trip to the title shows that the shop survives the
        // scene change rather than being rebuilt.
        Assert.Same(shop, CardShop.Instance);
    }

    [Fact]
    public void Discover_DealsEveryEntry_AndWithdrawsOnBack()
    {
        Do("click Start", "click Discover", "click Inventions");
        Assert.Equal(new[] { "ciment_arme", "beton_arme", "soufflerie", "precontrainte", "modulor", "bfup" }, Children("Deck"));
        Do("click Back", "click Crafts");
        Assert.Equal(8, Children("Deck").Length);
        // The Transform is held before Back, because the check is that this same deck gets
        // emptied.
        Transform deck = Obj("Deck").transform;
        Do("click Back");
        Assert.Equal(0, deck.childCount);
    }

    [Fact]
    public void InfoPopups_OpenFilled_AndCloseOnEscapeOrExit()
    {
        // The popup title is the name followed by the complete name in parentheses. Each content
        // piece is found by its child name under Content.
        Do("click Start", "click Discover", "click Characters", "click eiffel/Help");
        Assert.Equal("Gustave Eiffel (Alexandre Gustave Bönickhausen dit Eiffel)", Text("CharacterPopup(Clone)/Title"));
        Assert.Contains("Ingénieur\net industriel - Française", Text("CharacterPopup(Clone)/Content/summary"));
        Assert.StartsWith("<size=20>Le constructeur", Text("CharacterPopup(Clone)/Content/biography"));
        Assert.Equal("Le laboratoire\nd'Auteuil", Text("CharacterPopup(Clone)/Content/ExtraImage(Clone)/Legend"));
        Do("key escape");
        Assert.Null(Obj("CharacterPopup(Clone)"));
        // Single() fails unless exactly one clip, named close, was played on the SoundController's
        // AudioSource.
        Assert.Equal("close", Host.Played(Comp<AudioSource>("SoundController")).Single().name);

        // A title narrower than the 80x60 image scales the image down whole.
        CardShop.Instance._prefabInventionPopup.GetComponentInChildren<UnityEngine.UI.Text>().rectTransform.sizeDelta = new Vector2(40, 20);
        Do("click Back", "click Inventions", "click bfup/Help");
        Assert.Equal("Béton fibré ultra-performant (BFUP) (BFUP)", Text("InventionPopup(Clone)/Title"));
        Assert.Equal("Fibres\nmétalliques", Text("InventionPopup(Clone)/Content/ExtraImage(Clone)/Legend"));
        // Worked case: the 80x60 bfup image fitted to the 40-wide title keeps its ratio. 80 / 40 =
        // 2, so the height is 60 / 2 = 30.
        Assert.Equal(40, Comp<LayoutElement>("InventionPopup(Clone)/Content/Image").preferredWidth);
        Assert.Equal(30, Comp<LayoutElement>("InventionPopup(Clone)/Content/Image").preferredHeight);
        Assert.Equal(Obj("InventionPopupParent").transform, Obj("InventionPopup(Clone)").transform.parent);
        Do("click InventionPopup(Clone)/Exit");
        Assert.Null(Obj("InventionPopup(Clone)"));
    }

    /// <summary>
    /// In the period theme only one secondary theme stays selected. Choosing Craft drops Character,
    /// and clicking Craft again leaves none, which disables StartGame.
    /// </summary>
    [Fact]
    public void RoundSetUp_StartsOnlyWithASecondaryTheme_AndPeriodKeepsOne()
    {
        Do("click Start", "click Play", "click Cards4", "click Themeperiod");
        Assert.Equal("Choisir un thème secondaire", Text("ChooseSecondaryTheme/Heading"));
        Assert.False(Comp<Button>("StartGame").interactable);
        Do("click StartGame");
        Assert.Equal(MenuState.ChooseSecondaryTheme, MenuManager.Instance.State);
        Do("click SelectCharacter", "click SelectCraft");
        Assert.False(Comp<SelectAnimation>("SelectCharacter").Selected);
        Assert.True(Comp<SelectAnimation>("SelectCraft").Selected);
        Assert.True(Comp<Button>("StartGame").interactable);
        Do("click SelectCraft");
        Assert.False(Comp<Button>("StartGame").interactable);
    }

    [Fact]
    public void Round_DealsTheBoard_RefusesUnreadCards_AndTheLastCardOpensTheEndMenu()
    {
        StartRound(6, CardType.invention, "Craft");
        Assert.Equal(6, Children("Rows").Length);
        Assert.Equal(Crafts.OrderBy(c => c), Children("Pile").OrderBy(c => c));
        // Help is on and chazelet's help was never opened, so the drag is refused: the card
        // returns to the pile and DeclineFeedback fires once.
        Do("drag chazelet association1/CraftSlot");
        Assert.Contains("chazelet", Children("Pile"));
        Assert.Equal(1, Triggers("DeclineFeedback"));

        // Opening every craft's help marks each card as read. Escape then closes the popup left
        // open, and after that all six can be placed.
        Do(Crafts.Select(c => "click " + c + "/Help").Append("key escape").ToArray());
        PlaceCrafts(Crafts);
        Assert.Empty(Children("Pile"));
        Assert.Equal(6, Triggers("ValidateFeedback"));
        // Placing the last card opens the end menu, but Continue stays off until a validation
        // finds every card correct.
        Assert.NotNull(Obj("EndMenu"));
        Assert.True(Comp<Button>("Validate").interactable);
        Assert.False(Comp<Button>("Continue").interactable);
    }

    [Fact]
    public void ValidateAndRestart_CountsCards_LocksTheCorrectOnes_AndDealsTheSameRowsAgain()
    {
        GameManager.helpDisabled = true;
        StartRound(6, CardType.invention, "Craft");
        // chatellerault and chazelet are placed swapped against their rows, so validation counts 4
        // correct and 2 incorrect.
        PlaceCrafts("chatellerault", "chazelet", "tour_eiffel", "plougastel", "unite_habitation", "mucem");
        Do("click Validate");
        Assert.Equal("4", Text("Score/Correct"));
        Assert.Equal("2", Text("Score/Incorrect"));
        Assert.False(Comp<Button>("Continue").interactable);

        // tour_eiffel was counted correct, so it stays locked in association3 and the drag does
        // not move it.
        Do("drag tour_eiffel association1/CraftSlot");
        Assert.Equal("tour_eiffel", Children("association3/CraftSlot").Single());
        PlaceCrafts("chazelet", "chatellerault");
        Do("click Validate");
        Assert.Equal("6", Text("Score/Correct"));
        Assert.True(Comp<Button>("Continue").interactable);

        // The head of each of the six rows is recorded to show that Restart deals the same rows
        // again, with all six cards back in the pile.
        string[] heads = Enumerable.Range(1, 6).Select(i => Children("association" + i + "/Head").Single()).ToArray();
        Do("click Restart");
        Assert.Equal(heads, Enumerable.Range(1, 6).Select(i => Children("association" + i + "/Head").Single()));
        Assert.Equal(6, Children("Pile").Length);
        Assert.Null(Obj("EndMenu"));
    }

    [Fact]
    public void Timeline_FillsDecksAndBands_AndHoverLinksThem()
    {
        GameManager.helpDisabled = true;
        StartRound(6, CardType.invention, "Craft");
        PlaceCrafts(Crafts);
        Do("click Validate", "click Continue");
        Assert.Equal(MenuState.Timeline, MenuManager.Instance.State);
        // Row1 holds the main theme's six inventions and Row2 the crafts in row order. No Row3
        // exists with a single secondary theme.
        Assert.Equal(6, Children("Row1/Deck").Length);
        Assert.Equal(Crafts, Children("Row2/Deck"));
        Assert.Null(Obj("Row3"));
        Assert.Equal(6, Children("Row2/Block").Length);

        // Hovering an invention's band grows its card in Row1's deck. The show command's output
        // reports whether the band is lit, and entering a deck card lights that card's band as
        // well.
        Do("enter Row1/Block/timeband_invention_bfup/Band", "wait 0.5");
        Assert.True(Obj("Row1/Deck/bfup").transform.localScale.x > 1);
        Assert.Contains("Band lit", Do("show Row1/Block/timeband_invention_bfup"));
        Do("exit Row1/Block/timeband_invention_bfup/Band", "enter Row2/Deck/mucem");
        Assert.Contains("Band lit", Do("show Row2/Block/timeband_craft_mucem"));
    }

    [Fact]
    public void HelpToggle_TypingTheCodeTurnsHelpOffAndOn_WithItsNotice()
    {
        // Each time the code difficile is typed, the static helpDisabled flips and the matching
        // notice is shown.
        Do("click Start", "type difficile");
        Assert.True(GameManager.helpDisabled);
        Assert.Equal("Les aides sont désactivées", Text("Notice/Text"));
        Do("type difficile");
        Assert.False(GameManager.helpDisabled);
        Assert.Equal("Les aides sont activées", Text("Notice/Text"));
    }

    [Fact]
    public void Frieze_HidesTheGraphics_AndCentresTheDiscardPile()
    {
        Do("click Start");
        MenuManager.Instance.SetMenu(MenuState.Timeline);
        // The pile is moved off centre first, so the check sees Frise put it back to (0, 0) with
        // centred anchors and its grid layout enabled.
        Comp<RectTransform>("DiscardPile").anchoredPosition = new Vector2(300, 200);
        Do("click Frise");
        Assert.Null(Obj("Graphics"));
        RectTransform pile = CardDiscardPile.Instance.rectTransform;
        Assert.Equal(Vector2.zero, pile.anchoredPosition);
        Assert.Equal(new Vector2(0.5f, 0.5f), pile.anchorMin);
        Assert.True(pile.GetComponent<GridLayoutGroup>().enabled);
    }

    [Fact]
    public void InfoButton_OpensItsPopup()
    {
        Do("click Start", "click Info");
        Assert.NotNull(Obj("InfoPopup"));
    }

    [Fact]
    public void FileBrowser_OverlayHides_WindowDragsInsideTheCanvas_AndCloses()
    {
        Do("click Start", "click Overlay");
        Assert.Null(Obj("FileBrowser/Overlay"));
        Do("drag FileBrowser 1000 600");
        Assert.Equal(new Vector2(40, 60), Comp<RectTransform>("FileBrowser").anchoredPosition);
        // Both drags end at (40, 60): the window stops at the canvas limit instead of following
        // the pointer further.
        Do("drag FileBrowser 3000 600");
        Assert.Equal(new Vector2(40, 60), Comp<RectTransform>("FileBrowser").anchoredPosition);
        Do("click Close");
        Assert.Null(Obj("FileBrowser"));
    }

    [Fact]
    public void Interpolators_MoveTheirValueOverTime()
    {
        Do("click Start");
        Host.Frame(0.02f);
        // A copy of the PlayOrDiscover fade is made from its private _animation field and aimed at
        // 1. After the 0.02 s frame, one Update lands partway, between 0.01 and 0.99.
        FloatInterpolator fade = new FloatInterpolator(Field<FloatInterpolator>(Comp<AlphaAnimation>("PlayOrDiscover"), "_animation")) { NextValue = 1 };
        Assert.InRange(fade.Update(), 0.01f, 0.99f);
        // An oscillator around Average 2 with an ease-in-out curve sits just above 2 after Reset
        // and one Update.
        FloatOscillator oscillator = new FloatOscillator { Average = 2 };
        SetField(oscillator, "_curve", AnimationCurve.EaseInOut(0, 0, 1, 1));
        oscillator.Reset();
        Assert.InRange(oscillator.Update(), 2.0001f, 2.1f);
        Vector3Interpolator move = new Vector3Interpolator { NextValue = Vector3.one };
        Assert.InRange(move.Update().x, 0.01f, 0.99f);
    }
}
