using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Scores both hands, runs the dealer's draw-to-17 turn and settles the round through the betting
/// controller.
/// </summary>
public class ScoringController : MonoBehaviour
{
    [SerializeField] private Ease scoreEase = Ease.Linear;
    
    // For analysing
    public CardController cc;
    public BettingController bc;

    // To hold data on tallys
    public int yourScoreInt;
    public int dealerScoreInt;
    
    // references to text boxes
    public Text yourScore;
    public Text dealerScore;
    public bool youBust;
    public bool dealerBust;
    public bool gameOver;
    public Text win;

    public bool playerTurnOver;
    public bool dealerHasAce;
    
    // If YOU have an ace
    public bool youHaveAce;

    // If yourScoreInt has 10 added to it
    public bool youSoft;

    // if dealerScoreInt has 10 added to it
    public bool dealerSoft;

    // If you are soft after drawing your second card, but not at the very start
    public bool softAfterTurn;

    public GameObject hitButtonGO;
    public GameObject stickButtonGO;
    public GameObject doubleButtonGO;
    public Button hitButton;
    public Button stickButton;
    public Button doubleButton;

    public GameObject scoreWinPanel;
    public Text scoreWinText;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Both hands are recounted from zero on every call. The ace and soft flags are not cleared
    /// here, so they carry over between calls.
    /// </summary>
    public void AddUpTotals()
    {
        // Resets the score as each time it would re add them up
        yourScoreInt = 0;
        dealerScoreInt = 0;

        AddUpTotal(true);
        AddUpTotal(false);

        if (youSoft == true && gameOver == false)
        {
            // While the round is in play, a soft hand shows both counts, e.g. ace and six reads "7
            // / 17".
            yourScore.text = yourScoreInt.ToString() + " / " + (yourScoreInt + 10).ToString();
        }

        if (youSoft == false || gameOver == true)
        {
            yourScore.text = yourScoreInt.ToString();
        }
        
        // Once the game is over, a soft hand that fits within 21 scores the ace as 11, so ace and
        // six settles as 17.
        if(youSoft == true && gameOver == true && HandTotal(cc.yourHand) + 10 <= 21)
        {
            yourScoreInt = HandTotal(cc.yourHand) + 10;
            yourScore.text = (HandTotal(cc.yourHand) + 10).ToString();
        }
        
        if(softAfterTurn == true)
        {
            yourScore.text = (HandTotal(cc.yourHand) + 10).ToString();
        }

        dealerScore.text = dealerScoreInt.ToString();
    }
    private void AddUpTotal(bool you)
    {
        // if you are adding up your hand
        if(you == true)
        {
            // Checks if you have 2 aces and makes sure the "ace" counts as 1 rather than 11
            // Also checks if you have an ace at all
 
            foreach(CardData card in cc.yourHand)
            {
                // Cards numbered 10 to 13 count as 10 and aces count as 1 here. The optional
                // extra 10 for an ace comes from the soft flags.
                if(card.number >= 10)
                {
                    yourScoreInt += 10;
                }
                else if(card.number == 1 && youHaveAce == true)
                {
                    yourScoreInt += card.number;
                }
                else if(card.number == 1 && youHaveAce == false)
                {
                    youHaveAce = true;
                    yourScoreInt += card.number;
                }

                else
                {
                    yourScoreInt += card.number;
                }
            }

            // This checks for if you have soft hand, only counts it if it wont bust
            if(HandTotal(cc.yourHand) + 10 > 21 && youHaveAce == true)
            {
                youSoft = false;
            }

            if(HandTotal(cc.yourHand) + 10 <= 21 && youHaveAce == true)
            {
                youSoft = true;
            }

            // After sticking on a soft hand, the extra 10 goes into the score used for
            // comparison, e.g. ace and seven becomes 18.
            if(softAfterTurn == true)
            {
                yourScoreInt += 10;
            }
        }

        // if youre adding up the dealers hand
        else if(you == false)
        {
            // if your turn is over and hand is revealed
            if(playerTurnOver == true)
            {
                foreach(CardData card in cc.dealerHand)
                {
                    if(card.number >= 10)
                    {
                        dealerScoreInt += 10;
                    }
                    else if(card.number == 1 && dealerHasAce == true)
                    {
                        dealerScoreInt += card.number;
                    }
                    else if(card.number == 1 && dealerHasAce == false)
                    {
                        dealerHasAce = true;
                        dealerScoreInt += card.number;
                    }
                    else
                    {
                        dealerScoreInt += card.number;
                    }
                }
            }
            // if your turn is not over, so only dealers first card
            else if(playerTurnOver == false)
            {
                // Before the player's turn ends, only the dealer's first card is counted. An ace
                // counts as 1 and dealerHasAce is not set.
                if(cc.dealerHand[0].number >= 10)
                {
                    dealerScoreInt += 10;
                }
                else
                {
                    dealerScoreInt += cc.dealerHand[0].number;
                }
            }

            // This checks for if the dealer has soft hand, only counts it if it wont bust
            if(HandTotal(cc.dealerHand) + 10 > 21 && dealerHasAce == true)
            {
                dealerSoft = false;
            } 
            if(HandTotal(cc.dealerHand) + 10 <= 21 && dealerHasAce == true)
            {
                dealerSoft = true;
                dealerScoreInt += 10;
            }
        }
        

        // This runs after each hand, so the bust and game-over flags are raised as soon as a total
        // passes 21.
        CheckForBust();
    }


    /// <summary>
    /// Gives the hard total, with every ace as 1 and 10 to 13 as 10, e.g. ace, king and five gives
    /// 16.
    /// </summary>
    public int HandTotal(List<CardData> hand)
    {
        int total = 0;

        foreach(CardData card in hand)
        {
            if(card.number >= 10)
            {
                total += 10;
            }
            else
            {
                total += card.number;
            }
        }

        return total;
    }
    
    public void ClearScores()
    {
        yourScore.text = "";
        dealerScore.text = "";

        yourScoreInt = 0;
        dealerScoreInt = 0;
    }
    
    
    
    /// <summary>
    /// Once the game is over the round is settled at once. Otherwise the dealer takes another
    /// delayed step.
    /// </summary>
    public void MakeAIDecision()
    {
        
        if(gameOver == true)
        {
            DealerStick();
        }
        
        else if(gameOver == false)
        {
            StartCoroutine(AIDecide());
        }

    }



    // Stops the game for 1 sec for the AI to think
    public IEnumerator AIDecide()
    {
        yield return new WaitForSeconds(1);
        


        // IF the dealer has less than 17 they are FORCED to draw another card until they have a total of 17 or more
        // can use while rather than if, but not really needed so better that its memory is freed asap
        if (dealerScoreInt < 17)
        {
            cc.AddACardData(1);
            CheckForBust();
            // Each step draws one card and comes back through MakeAIDecision, so the step repeats
            // while the score stays under 17 and the game is not over.
            MakeAIDecision();
        }
        // If dealer has a good score then they stick
        else if(dealerScoreInt >= 17 && dealerScoreInt <= 21)
        {
            DealerStick();
            gameOver = true;
        }
        else if(dealerScoreInt > 21)
        {
            gameOver = true;
        }
    }

    public void DealerStick()
    {
        // gameOver is set before recounting so that AddUpTotals applies the final soft-hand
        // scoring.
        gameOver = true;
        AddUpTotals();
        DecideWinner();
    }

    public void DecideWinner()
    {
        // Checks whoever has more than the other, or if they bust either inculding the other busting but also under 21
        if((dealerBust == true) || (yourScoreInt > dealerScoreInt && yourScoreInt <= 21))
        {
            int betMoney = bc.yourBet;
            
            Debug.Log("bet " + betMoney);
            
            win.text = "you win";
            StartCoroutine(AnimateWin());

            scoreWinPanel.SetActive(true);
            scoreWinText.text = "+ " + betMoney.ToString();
            // A doubled bet shows twice the stake, e.g. a bet of 50 reads "+ 100".
            if(bc.doubleBet == true)
            {
                scoreWinText.text = "+ " + (betMoney * 2).ToString();
            }
            // The scale is zeroed first so the panel grows in from nothing on every win.
            scoreWinPanel.transform.localScale = new Vector3(0, 0, 0);
            scoreWinPanel.transform.DOScale(new Vector3(1, 1, 1), 1).SetEase(scoreEase);

            bc.WinPayout();
            

            cc.dealButtonGO.SetActive(true);
            hitButtonGO.SetActive(false);
            stickButtonGO.SetActive(false);
            doubleButtonGO.SetActive(false);

            StartCoroutine(bc.MoneyMainScreenCountUpdater());
        }

        else if((youBust == true) || (yourScoreInt < dealerScoreInt && dealerScoreInt <= 21))
        {
            win.text = "you lose";
            StartCoroutine(AnimateWin());

            bc.LosePayout();

            cc.dealButtonGO.SetActive(true);
            hitButtonGO.SetActive(false);
            stickButtonGO.SetActive(false);
            doubleButtonGO.SetActive(false);

            bc.UpdateMainScreenDisplay();
        }

        else if(yourScoreInt == dealerScoreInt && dealerBust == false && youBust == false)
        {
            win.text = "it's a draw";
            StartCoroutine(AnimateWin());

            bc.DrawPayout();

            cc.dealButtonGO.SetActive(true);
            hitButtonGO.SetActive(false);
            stickButtonGO.SetActive(false);
            doubleButtonGO.SetActive(false);

            StartCoroutine(bc.MoneyMainScreenCountUpdater());

            bc.mainScreenBettingText.text = bc.yourBet.ToString();
        }
    }

    // This is used to stop the game if someone is over 21
    public void CheckForBust()
    {
        // This method only ever sets these flags and never clears them.
        if(dealerScoreInt > 21)
        {
            dealerBust = true;
            gameOver = true;
        }

        if(yourScoreInt > 21)
        {
            youBust = true;
            gameOver = true;
        }
    }

    /// <summary>
    /// Only the first two cards are read, so the hand must hold at least two or the indexing
    /// throws.
    /// </summary>
    public bool CheckForBlackJack(List<CardData> hand)
    {
        if(
            ((hand[0].number == 1) && (hand[1].number == 10 || hand[1].number == 11 || hand[1].number == 12 || hand[1].number == 13)) ||
            ((hand[1].number == 1) && (hand[0].number == 10 || hand[0].number == 11 || hand[0].number == 12 || hand[0].number == 13))
            )
        {
            // Can have blackjack if you have an Ace (1) and a face card (10, 11, 12, 13)
            return true;
        }
        else
        {
            return false;
        }
    }
    
    public void StickButton()
    {
        Vibration.Vibrate(80);

        cc.duic.RevealDealerCard();
        // This is marked before recounting so the dealer's whole revealed hand is totalled, not
        // just the first card.
        playerTurnOver = true;
        AddUpTotals();

        if(youSoft == true && HandTotal(cc.yourHand) + 10 <= 21)
        {
            softAfterTurn = true;
            yourScore.text = (HandTotal(cc.yourHand) + 10).ToString();
        }

        MakeAIDecision();
    }

    /// <summary>
    /// Pulses the result text up to 1.5 times its size and back over half a second.
    /// </summary>
    public IEnumerator AnimateWin()
    {
        win.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.25f);
        yield return new WaitForSeconds(0.25f);
        win.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f);
    }



}
