/*
 * Runs the card side of a blackjack round. Start reads the music setting from the object tagged
 * Options Data, fades the screen in and builds a shuffled 52-card deck. DealCardData resets
 * ScoringController's flags and both hands, shuffles a fresh deck and starts DealFirstCards. That
 * coroutine deals player, dealer, player, dealer half a second apart with the last dealer card
 * hidden, then settles any opening blackjack. Later cards come through AddACardData, with
 * dealingCounter indexing the next card in allCards. The remaining methods handle quit, options
 * and music buttons.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CardController : MonoBehaviour
{
    public DealingUIController duic;
    public ScoringController sc;
    public BettingController bc;

    public OptionsData od;

    public List<CardData> yourHand;
    public List<CardData> dealerHand;

    /// <summary>
    /// The deck in deal order, rebuilt and reshuffled on each deal; both hands hold references into
    /// it.
    /// </summary>
    public List<CardData> allCards;
    public AudioSource music;

    /// <summary>
    /// Dealer Card components in deal order, filled by DealingUIController; index 1 is the card
    /// dealt face down.
    /// </summary>
    public List<Card> dealerCardList;

    /// <summary>
    /// Index of the next card to draw from allCards; reset to 0 on each deal.
    /// </summary>
    public int dealingCounter;
    public GameObject dealButtonGO;

    public Vector3 yourHandOffset;
    public Vector3 dealerHandOffset;

    [SerializeField] private Ease outEase = Ease.Linear;
    public GameObject quitPanel;

    public GameObject pressToBeginText;

    public GameObject optionsPanel;
    public Image fadePanel;
    public Transform quitYesButton;
    public Text musicButtonText;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged Options Data with an OptionsData component in the scene; music
        // plays at 0.25 volume when on and 0 when off.
        od = GameObject.FindGameObjectWithTag("Options Data").GetComponent<OptionsData>();
        if (od.musicOn)
        {
            music.volume = 0.25f;
        }
        if (!od.musicOn)
        {
           music.volume = 0f;
        }

        BeginOpeningAnimations();


        //Generate all 52 cards with data
        SetUpCards();
        

        pressToBeginText.SetActive(true);



        
    }

    public void SetUpCards()
    {
        allCards = new List<CardData>();
        // Card i gets number i % 13 + 1 and a suit by block of 13: i = 27 gives number 2, suit 2.
        for (int i = 0; i < 52; i++)
        {
            CardData newCard = new CardData();
            newCard.number = (i % 13) + 1;
            if (i < 13)
                newCard.suit = 0;
            if (i >= 13 && i < 26)
                newCard.suit = 1;
            if (i >=26 && i < 39)
                newCard.suit = 2;
            if (i >= 39)
                newCard.suit = 3;
            allCards.Add(newCard);
        }

        allCards = Shuffle(allCards);

    }



    /// <summary>
    /// Each step draws a random remaining card and removes it from the working copy, so every order
    /// is equally likely and the input list is unchanged. Integer Random.Range excludes its upper
    /// bound, so the index is always valid.
    /// </summary>
    public List<CardData> Shuffle(List<CardData> cards)
    {
        List<CardData> inputCards = new List<CardData>(cards); // Copy our list into another.

        List<CardData> outputCards = new List<CardData>(); // We output into this list.

        for (int i = 0; i < cards.Count; i++)
        {
            int randomIndex = Random.Range(0, inputCards.Count);
            outputCards.Add(inputCards[randomIndex]);
            inputCards.Remove(inputCards[randomIndex]);
        }
        return outputCards;
    }

    public void DealCardData()
    {

        //Turn off new hand button
        dealButtonGO.SetActive(false);
        sc.hitButtonGO.SetActive(true);
        sc.doubleButtonGO.SetActive(true);
        sc.stickButtonGO.SetActive(true);

        sc.hitButton.interactable = false;
        sc.doubleButton.interactable = false;
        sc.stickButton.interactable = false;

        // Every per-hand flag is reset here, before the old cards are destroyed and a fresh deck
        // is built for DealFirstCards.
        yourHand.Clear();
        dealerHand.Clear();
        sc.ClearScores();
        sc.youBust = false;
        sc.dealerBust = false;
        sc.gameOver = false;
        sc.win.text = "";

        sc.scoreWinPanel.SetActive(false);

        sc.playerTurnOver = false;
        dealerCardList.Clear();
        sc.dealerHasAce = false;
        sc.youHaveAce = false;
        sc.dealerSoft = false;
        sc.youSoft = false;
        sc.softAfterTurn = false;
        // Starts the main-screen count from the balance after the stake was taken, so the count-up
        // after settling shows only what comes back.
        bc.yourDisplayMoneyMainScreen = bc.yourMoney;
        bc.doubleBet = false;

        pressToBeginText.SetActive(false);

        // Destroys last hand's card objects, then builds a fresh shuffled deck so each hand draws
        // from all 52 cards.
        ClearCards();
        SetUpCards();

        dealingCounter = 0;
        yourHand = new List<CardData>();
        dealerHand = new List<CardData>();

        StartCoroutine(DealFirstCards());
    }

    /// <summary>
    /// receiver 0 is the player, 1 the dealer. The card joins the hand before DealingUIController
    /// looks it up by allCards[dealingCounter], so the counter advances only after the visual is
    /// made. Any other receiver adds no card but still advances the counter.
    /// </summary>
    public void AddACardData(int receiver)
    {
        switch(receiver)
        {
            case 0:
                yourHand.Add(allCards[dealingCounter]);
                    duic.CreateAndMoveCard(true, yourHand.IndexOf(allCards[dealingCounter]), true);
                break;
            case 1:
                dealerHand.Add(allCards[dealingCounter]);
                duic.CreateAndMoveCard(false, yourHand.IndexOf(allCards[dealingCounter]), true);
                break;
            default:
                break;
        }
        dealingCounter++;
        sc.AddUpTotals();
        sc.CheckForBust();
       
        // A dealer draw never calls DecideWinner here.
        if(receiver == 0 && sc.gameOver == true)
        {
            sc.DecideWinner();
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children being iterated stay in place
    /// during the loops.
    /// </summary>
    public void ClearCards()
    {
        foreach (Transform child in duic.yourHandParent)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in duic.dealerHandParent)
        {
            Destroy(child.gameObject);
        }

    }

    public void NewHand()
    {
        bc.BettingScreenStart();
    }

    /// <summary>
    /// Each card is added to its hand before its visual is created, and the counter advances after,
    /// the order CreateAndMoveCard relies on; the 0.5 s waits space out the deal.
    /// </summary>
    public IEnumerator DealFirstCards()
    {
        yourHand.Add(allCards[dealingCounter]);
        duic.CreateAndMoveCard(true, yourHand.IndexOf(allCards[dealingCounter]), true);
        dealingCounter++;
        yield return new WaitForSeconds(0.5f);

        dealerHand.Add(allCards[dealingCounter]);
        duic.CreateAndMoveCard(false, yourHand.IndexOf(allCards[dealingCounter]), true);
        dealingCounter++;
        yield return new WaitForSeconds(0.5f);

        yourHand.Add(allCards[dealingCounter]);
        duic.CreateAndMoveCard(true, yourHand.IndexOf(allCards[dealingCounter]), true);
        dealingCounter++;
        yield return new WaitForSeconds(0.5f);

        dealerHand.Add(allCards[dealingCounter]);
        // The dealer's second card is created without turning, so it stays hidden until
        // RevealDealerCard.
        duic.CreateAndMoveCard(false, yourHand.IndexOf(allCards[dealingCounter]), false);
        dealingCounter++;

        sc.AddUpTotals();

        CheckBlackJacks();

        //Re-enable hit button etc
        
        sc.hitButton.interactable = true;
        // Buttons become usable only after the blackjack check; when that check settled the hand,
        // their objects are already hidden.
        sc.doubleButton.interactable = true;
        sc.stickButton.interactable = true;


    }

    /// <summary>
    /// Settles naturals from the first two cards: player only pays blackjack, dealer only loses the
    /// stake, both push with the stake returned. Each case reveals the dealer card, swaps the play
    /// buttons for the deal button and counts the money up; with neither, nothing changes and play
    /// continues.
    /// </summary>
    public void CheckBlackJacks()
    {
        //if your hand automatically wins
        if(sc.CheckForBlackJack(yourHand) && !sc.CheckForBlackJack(dealerHand))
        {
            sc.gameOver = true;
            sc.win.text = "you got blackjack!";
            duic.RevealDealerCard();
            sc.yourScore.text = "21";

            bc.BlackjackPayout();
            dealButtonGO.SetActive(true);
            sc.hitButtonGO.SetActive(false);
            sc.stickButtonGO.SetActive(false);
            sc.doubleButtonGO.SetActive(false);

            StartCoroutine(bc.MoneyMainScreenCountUpdater());
            // The payout has zeroed yourBet, so this shows 0.
            bc.mainScreenBettingText.text = bc.yourBet.ToString();

            
        }
        //if their hand automatically wins
        else if (sc.CheckForBlackJack(dealerHand) && !sc.CheckForBlackJack(yourHand))
        {
            sc.gameOver = true;
            sc.win.text = "dealer got blackjack you lose.";
            duic.RevealDealerCard();
            sc.dealerScore.text = "21";

            bc.LosePayout();
            dealButtonGO.SetActive(true);
            sc.hitButtonGO.SetActive(false);
            sc.stickButtonGO.SetActive(false);
            sc.doubleButtonGO.SetActive(false);

            StartCoroutine(bc.MoneyMainScreenCountUpdater());
            bc.mainScreenBettingText.text = bc.yourBet.ToString();


        }
        //if both hands win (push)
        else if (sc.CheckForBlackJack(dealerHand) && sc.CheckForBlackJack(yourHand))
        {
            sc.gameOver = true;
            sc.win.text = "2 blackjacks! very cool";
            duic.RevealDealerCard();
            sc.yourScore.text = "21";
            sc.dealerScore.text = "21";

            bc.DrawPayout();
            dealButtonGO.SetActive(true);
            sc.hitButtonGO.SetActive(false);
            sc.stickButtonGO.SetActive(false);
            sc.doubleButtonGO.SetActive(false);

            StartCoroutine(bc.MoneyMainScreenCountUpdater());
            bc.mainScreenBettingText.text = bc.yourBet.ToString();
        }

    }

    public void TestFlip()
    {

        foreach(Card card in dealerCardList)
        {
            card.TurnCard(card.transform.gameObject);
        }
        

    }

    public void QuitButton()
    {
        Vibration.Vibrate(80);

        quitPanel.SetActive(true);
    }

    public void QuitButtonYes()
    {
        Vibration.Vibrate(80);
        StartCoroutine(QuitButtonYesCO());
    }

    public IEnumerator QuitButtonYesCO()
    {
        // Fades to opaque over 0.5 s and waits 1.5 s so both tweens finish; the loaded scene name
        // must match a scene in the build.
        fadePanel.DOFade(1f, 0.5f);
        quitYesButton.DOScale(new Vector3(0,0,0), 0.5f)
            .SetEase(outEase);
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Main Menu");
    }

    public void QuitButtonNo()
    {
        Vibration.Vibrate(80);

        quitPanel.SetActive(false);
    }

    public void BackToGame()
    {
        Vibration.Vibrate(80);

        optionsPanel.SetActive(false);
    }

    public void VibrateButton()
    {
        Vibration.Vibrate(80);
    }

    public void BeginOpeningAnimations()
    {
        fadePanel.DOFade(0f, 2f);
    }

    /// <summary>
    /// The label names the action the next press of the music button will take.
    /// </summary>
    public void OptionsButton()
    {
        optionsPanel.SetActive(true);

        if (od.musicOn)
        {
            musicButtonText.text = "turn music off";
        }
        if(!od.musicOn)
        {
            musicButtonText.text = "turn music on";
        }


    }

    public void MusicButton()
    {
        Vibration.Vibrate(80);

        // Changes the flag on the shared OptionsData object that Start read, then sets the label
        // and volume to match.
        od.musicOn = !od.musicOn;

        if (od.musicOn)
        {
            musicButtonText.text = "turn music off";
            music.volume = 0.25f;
        }
        if (!od.musicOn)
        {
            musicButtonText.text = "turn music on";
            music.volume = 0f;
        }


    }
}
