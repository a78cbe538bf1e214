/*
 * Plays the table scene through the Play helpers and checks the blackjack rules the scripts keep:
 * a 52-card deck, betting with chips and the minimum-bet slider, the deal with the dealer's second
 * card face down, hits, busts, sticking, doubling, payouts, running out of money, and the options
 * and quit panels. Play.Deal stacks the deck, so each case below can be traced by hand. A 1 counts
 * as an ace and a 13 as ten. Each test starts with Play.Table, from a reset engine.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TableTests
{
    static readonly string[] chips = { "fiveChipButton", "tenChipButton", "fiftyChipButton", "oneHundredChipButton", "fiveHundredChipButton" };

    [Fact]
    public void DeckHoldsFiftyTwoDifferentCards()
    {
        Play.Table();
        var cards = Play.Cards.allCards;
        Assert.Equal(52, cards.Count);
        // Distinct pairs of number and suit show that no card is repeated.
        Assert.Equal(52, cards.Select(c => (c.number, c.suit)).Distinct().Count());
        Assert.All(cards, c => Assert.True(c.number >= 1 && c.number <= 13 && c.suit >= 0 && c.suit <= 3));
    }

    [Fact]
    public void NewHandOpensTheBettingScreen()
    {
        Play.Table();
        Play.Press("dealButton");
        Assert.True(Play.Shown("bettingScreen"));
        Assert.Equal("minimum bet\n$25", Play.Text("minimumBetText"));
        Assert.Equal("0", Play.Text("bettingScreenBetText"));
        Assert.Equal("500", Play.Text("bettingScreenMoneyText"));
        Assert.All(chips, chip => Assert.True(Play.Get<Button>(chip).interactable));
    }

    [Fact]
    public void ChipsMoveMoneyToTheBet()
    {
        Play.Table();
        Play.Press("dealButton");
        Play.Press("tenChipButton");
        // A bet of 10 is below the minimum of 25, so OK stays off.
        Assert.False(Play.Get<Button>("bettingOKButton").interactable);
        // After 0.1 s the money has already dropped by 50 to 440, while the shown bet has not yet
        // reached 60.
        Play.Press("fiftyChipButton", 0.1);
        Assert.Equal("440", Play.Text("bettingScreenMoneyText"));
        Assert.NotEqual("60", Play.Text("bettingScreenBetText"));
        Engine.Run(20);
        Assert.Equal("60", Play.Text("bettingScreenBetText"));
        Assert.True(Play.Get<Button>("bettingOKButton").interactable);
        Assert.True(Play.Get<Button>("oneHundredChipButton").interactable);
        // The 440 left covers a 100 chip but not a 500 one.
        Assert.False(Play.Get<Button>("fiveHundredChipButton").interactable);
        Play.Press("ClearBet");
        Assert.Equal(500, Play.Bets.yourMoney);
        Assert.Equal("0", Play.Text("bettingScreenBetText"));
        Assert.Equal("500", Play.Text("bettingScreenMoneyText"));
        // Earlier presses leave no count running, so the same press counts as fast again.
        Play.Press("fiftyChipButton", 0.1);
        string counted = Play.Text("bettingScreenBetText");
        Play.Press("ClearBet");
        Play.Press("fiftyChipButton", 0.1);
        Assert.Equal(counted, Play.Text("bettingScreenBetText"));
    }

    [Fact]
    public void MinimumBetSliderPreviewsAndOkSetsIt()
    {
        Play.Table();
        Play.Press("dealButton");
        Play.Press("SetMinimumBetButton");
        Assert.Equal("25", Play.Text("mimimumBetAmountText"));
        // Moving the slider to 8 previews 40 without changing minimumBet; Back drops it, and only
        // OK sets it.
        Assert.True(Engine.Slide("betSlider", 8));
        Assert.Equal("40", Play.Text("mimimumBetAmountText"));
        Play.Press("MinimumBetBackButton");
        Assert.False(Play.Shown("minimumBetPanel"));
        Assert.Equal(25, Play.Bets.minimumBet);
        Play.Press("SetMinimumBetButton");
        Engine.Slide("betSlider", 8);
        Play.Press("MinimumBetOKButton");
        Assert.Equal(40, Play.Bets.minimumBet);
        Assert.Equal("minimum bet\n$40", Play.Text("minimumBetText"));
    }

    [Fact]
    public void DealGivesTwoCardsEachWithTheDealersSecondFaceDown()
    {
        Play.Table();
        // You hold 1 and 6, the ace giving 7 or 17; the dealer shows only the 10, and the 50 stake
        // leaves 450.
        Play.Deal("fiftyChipButton", 1, 10, 6, 9);
        CardController cc = Play.Cards;
        Assert.Equal(2, cc.yourHand.Count);
        Assert.Equal(2, cc.dealerHand.Count);
        Assert.False(cc.dealerCardList[0].cardBack.activeSelf);
        Assert.True(cc.dealerCardList[1].cardBack.activeSelf);
        Assert.Equal("7 / 17", Play.Text("yourScore"));
        Assert.Equal("10", Play.Text("dealerScore"));
        Assert.Equal("450", Play.Text("mainScreenMoneyText"));
        Assert.True(Play.Get<Button>("hitButton").interactable);
    }

    [Theory]
    [InlineData(new[] { 1, 5, 13, 7 }, "you got blackjack!", 600)]
    [InlineData(new[] { 5, 1, 7, 13 }, "dealer got blackjack you lose.", 450)]
    [InlineData(new[] { 1, 1, 13, 13 }, "2 blackjacks! very cool", 500)]
    public void BlackjackAtTheDealEndsTheHand(int[] deck, string result, int money)
    {
        Play.Table();
        Play.Deal("fiftyChipButton", deck);
        Assert.Equal(result, Play.Text("win"));
        Assert.Equal(money, Play.Bets.yourMoney);
        Assert.Equal(money.ToString(), Play.Text("mainScreenMoneyText"));
        Assert.False(Play.Cards.dealerCardList[1].cardBack.activeSelf);
        Assert.True(Play.Shown("dealButton"));
        Assert.False(Play.Shown("hitButton"));
    }

    [Fact]
    public void HitGivesACardAndABustLosesAtOnce()
    {
        Play.Table();
        // You hold 10 and 2 (12); the hits give 3 (15), then 10 (25), a bust settled at once
        // without the dealer drawing.
        Play.Deal("fiftyChipButton", 10, 5, 2, 7, 3, 10);
        Play.Press("hitButton");
        Assert.Equal(3, Play.Cards.yourHand.Count);
        Assert.Equal("15", Play.Text("yourScore"));
        Assert.True(Play.Shown("hitButton"));
        // Pressed with no time run, so the loss shows straight from the handler.
        Play.Press("hitButton", 0);
        Assert.Equal("you lose", Play.Text("win"));
        Assert.Equal(450, Play.Bets.yourMoney);
        Assert.Equal(2, Play.Cards.dealerHand.Count);
        Assert.False(Play.Shown("hitButton"));
        Assert.True(Play.Shown("dealButton"));
    }

    [Theory]
    [InlineData(new[] { 10, 10, 10, 2, 5 }, "you win", 550)]
    [InlineData(new[] { 10, 10, 7, 2, 6 }, "you lose", 450)]
    [InlineData(new[] { 10, 10, 8, 2, 6 }, "it's a draw", 500)]
    [InlineData(new[] { 10, 1, 8, 2, 4, 1, 10 }, "you win", 550)]
    public void StickRevealsAndTheDealerDrawsTo17(int[] deck, string result, int money)
    {
        Play.Table();
        Play.Deal("fiftyChipButton", deck);
        Play.Press("stickButton");
        Assert.False(Play.Cards.dealerCardList[1].cardBack.activeSelf);
        Assert.Equal(3, Play.Cards.dealerHand.Count);
        Assert.Equal(result, Play.Text("win"));
        Assert.Equal(money, Play.Bets.yourMoney);
        Assert.Equal(money.ToString(), Play.Text("mainScreenMoneyText"));
    }

    [Fact]
    public void DoubledWinPaysWhatTheWinPanelSays()
    {
        Play.Table();
        // You hold 5 and 6 (11), the dealer 10 and 7 (17); doubling draws the 10 for 21 and stakes
        // 100, so the win adds 100 to 500.
        Play.Deal("fiftyChipButton", 5, 10, 6, 7, 10);
        Play.Press("doubleButton");
        Assert.Equal(3, Play.Cards.yourHand.Count);
        Assert.Equal("you win", Play.Text("win"));
        Assert.Equal("+ 100", Play.Text("scoreWinText"));
        Assert.Equal(500 + 100, Play.Bets.yourMoney);
        Assert.Equal("600", Play.Text("mainScreenMoneyText"));
        // Staking 500 of the 600 leaves too little to double with.
        Play.Deal("fiveHundredChipButton", 10, 5, 6, 7);
        Assert.False(Play.Get<Button>("doubleButton").interactable);
    }

    [Fact]
    public void OutOfMoneyKeepPlayingGivesAFresh500()
    {
        Play.Table();
        // You hold 10 and 6 (16) with all 500 staked; the hit draws 10 for 26, leaving nothing.
        Play.Deal("fiveHundredChipButton", 10, 5, 6, 7, 10);
        Play.Press("hitButton");
        Assert.Equal(0, Play.Bets.yourMoney);
        Play.Press("dealButton");
        Assert.True(Play.Shown("outOfMoneyPanel"));
        Play.Press("KeepPlayingButton");
        Assert.False(Play.Shown("outOfMoneyPanel"));
        Assert.True(Play.Shown("bettingScreen"));
        Assert.Equal("500", Play.Text("bettingScreenMoneyText"));
        Assert.True(Play.Get<Button>("fiveHundredChipButton").interactable);
    }

    [Fact]
    public void OptionsSwitchTheMusicAndVibrate()
    {
        Play.Table();
        Play.Press("OptionsButton");
        Assert.Equal("turn music off", Play.Text("musicButtonText"));
        Play.Press("MusicButton");
        Assert.Equal(0, Play.Get<AudioSource>("music").volume);
        Assert.Equal("turn music on", Play.Text("musicButtonText"));
        Play.Press("MusicButton");
        Assert.Equal(0.25f, Play.Get<AudioSource>("music").volume);
        Assert.Equal("turn music off", Play.Text("musicButtonText"));
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // Debug.Log writes to Console.Out here, so the log is caught by swapping the writer;
            // finally puts it back even if the press fails.
            Play.Press("VibrateButton");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("vibrate 80 ms", log.ToString());
        Play.Press("BackToGame");
        Assert.False(Play.Shown("optionsPanel"));
    }

    [Fact]
    public void QuitGoesBackToTheMenuKeepingTheOptions()
    {
        Play.Table();
        Play.Press("QuitButton");
        Assert.True(Play.Shown("quitPanel"));
        Play.Press("QuitButtonNo");
        Assert.False(Play.Shown("quitPanel"));
        Play.Press("OptionsButton");
        Play.Press("MusicButton");
        Play.Press("BackToGame");
        Play.Press("QuitButton");
        Play.Press("quitYesButton");
        // Only one OptionsData may be left after the menu is rebuilt: the one kept from the table,
        // with the music off, and the menu controller must hold it.
        var options = Engine.Scene().Select(g => g.GetComponent<OptionsData>()).Where(o => o != null).ToList();
        OptionsData kept = Assert.Single(options);
        Assert.False(kept.musicOn);
        Assert.Same(kept, Play.Get<MainMenuController>("MainMenuController").od);
    }

    [Fact]
    public void TestHandlersFlipTheDealerAndAddACard()
    {
        Play.Table();
        // The 5th number, 3, is the next card after the deal, and TestCreateCard gives it to you
        // as a third child of yourHandParent.
        Play.Deal("fiftyChipButton", 10, 5, 6, 7, 3);
        Play.Press("TestFlip");
        Assert.All(Play.Cards.dealerCardList, card => Assert.False(card.cardBack.activeSelf));
        Play.Press("TestCreateCard");
        Assert.Equal(3, Play.Cards.yourHand.Count);
        Assert.Same(Play.Cards.allCards[4], Play.Cards.yourHand[2]);
        Assert.Equal(3, Engine.Find("yourHandParent").transform.Cast<Transform>().Count());
    }

    // The rules the jobs rest on.

    [Fact]
    public void SoftHandSettlesAceHighAfterSticking()
    {
        Play.Table();
        // Ace and 7 show 8 or 18; after sticking only the high 18 counts, beating the dealer's 10
        // and 7.
        Play.Deal("fiftyChipButton", 1, 10, 7, 7);
        Assert.Equal("8 / 18", Play.Text("yourScore"));
        Play.Press("stickButton");
        Assert.Equal("18", Play.Text("yourScore"));
        Assert.Equal("you win", Play.Text("win"));
        Assert.Equal(550, Play.Bets.yourMoney);
    }

    [Fact]
    public void DealerBustPaysAWin()
    {
        Play.Table();
        // You stick on 13; the dealer's 10 and 2 draw the 10 and reach 22.
        Play.Deal("fiftyChipButton", 10, 10, 3, 2, 10);
        Play.Press("stickButton");
        Assert.True(Play.Get<ScoringController>("sc").dealerBust);
        Assert.Equal("you win", Play.Text("win"));
        Assert.Equal(550, Play.Bets.yourMoney);
    }

    [Fact]
    public void DoubledDrawGivesBothStakesBack()
    {
        Play.Table();
        // You hold 11 and the dealer 18; doubling draws the 7 for 18, a draw that returns the
        // whole 100 staked.
        Play.Deal("fiftyChipButton", 5, 10, 6, 8, 7);
        Play.Press("doubleButton");
        Assert.Equal("it's a draw", Play.Text("win"));
        Assert.Equal(500, Play.Bets.yourMoney);
    }
}
