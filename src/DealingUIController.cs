/*
 * Turns CardData into card visuals. SetupCard fills a Card's suit sprites, rank text and colour.
 * CreateAndMoveCard spawns a card at the start position, fills it and tweens it to the player or
 * dealer target in 0.1 s. It then reparents the card under the hand and turns it face-up, except
 * for a dealer card dealt hidden. Dealer Card components go into CardController.dealerCardList in
 * deal order, which RevealDealerCard uses to find the hidden second card.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DealingUIController : MonoBehaviour
{
    //this script is ONLY to control the ui of the cards 

    public CardController cc;

    public Image spades, hearts, diamonds, clubs;

    /// <summary>
    /// Holds the chosen suit image between the two switches in SetupCard.
    /// </summary>
    public Image tempImage;

    public GameObject cardPrefab;

    public Transform yourHandParent;
    public Transform dealerHandParent;

    public Transform yourCardStartPosition;
    public Transform dealerCardTarget;
    public Transform yourCardTarget;


    public void SetupCard(CardData cardData, Card card)
    {
        tempImage = null;
        // Suits 0 to 3 pick spades, hearts, diamonds and clubs, with red text for hearts and
        // diamonds; any other suit leaves tempImage null and the sprite line below throws.
        switch (cardData.suit)
        {
            case 0:
                tempImage = spades;
                card.upperNo.color = Color.black;
                card.lowerNo.color = Color.black;
                break;
            case 1:
                tempImage = hearts;
                card.upperNo.color = Color.red;
                card.lowerNo.color = Color.red;
                break;
            case 2:
                tempImage = diamonds;
                card.upperNo.color = Color.red;
                card.lowerNo.color = Color.red;
                break;
            case 3:
                tempImage = clubs;
                card.upperNo.color = Color.black;
                card.lowerNo.color = Color.black;
                break;
            default:
                break;
        }

        card.upperSuit.sprite = tempImage.sprite;
        card.lowerSuit.sprite = tempImage.sprite;
        card.upperNo.text = cardData.number.ToString();
        card.lowerNo.text = cardData.number.ToString();

        // Ranks 2 to 10 keep their digits; 1, 11, 12 and 13 become A, J, Q and K.
        switch(cardData.number)
        {
            case 1:
                card.upperNo.text = "A";
                card.lowerNo.text = "A";
                break;
            case 11:
                card.upperNo.text = "J";
                card.lowerNo.text = "J";
                break;
            case 12:
                card.upperNo.text = "Q";
                card.lowerNo.text = "Q";
                break;
            case 13:
                card.upperNo.text = "K";
                card.lowerNo.text = "K";
                break;

        }


    }

    /// <summary>
    /// Player cards always get a face; a dealer card gets one only when showFace is set, and only
    /// dealer cards are tracked in dealerCardList.
    /// </summary>
    public void CreateCard(bool you, int cardNo, bool showFace)
    {
        if (you)
        {
            GameObject newCard = Instantiate(cardPrefab, yourHandParent);
            SetupCard(cc.yourHand[cardNo], newCard.GetComponent<Card>());
        }
        if (!you)
        {
            GameObject newCard = Instantiate(cardPrefab, dealerHandParent);
            if (showFace)
            {
                SetupCard(cc.dealerHand[cardNo], newCard.GetComponent<Card>());
                
            }
            cc.dealerCardList.Add(newCard.GetComponent<Card>());

        }




    }

    /// <summary>
    /// Index 1 is the dealer's second card, the one DealFirstCards leaves unturned; it is filled
    /// again and then turned.
    /// </summary>
    public void RevealDealerCard()
    {
        SetupCard(cc.dealerHand[1], cc.dealerCardList[1]);
        cc.dealerCardList[1].TurnCard(cc.dealerCardList[1].gameObject);
    }


    /// <summary>
    /// Draws the next card straight into the player's hand and moves it 150 units left of the start
    /// position.
    /// </summary>
    public void TestCreateCard()
    {
        cc.yourHand.Add(cc.allCards[cc.dealingCounter]);


        GameObject newCard = Instantiate(cardPrefab, yourCardStartPosition);
        SetupCard(cc.yourHand[cc.yourHand.IndexOf(cc.allCards[cc.dealingCounter])], newCard.GetComponent<Card>());

        cc.dealingCounter++;

        newCard.transform.DOLocalMove(new Vector3(-150f, 0, 0), 0.1f);
        StartCoroutine(ChangeParent(true, newCard.transform));
    }

    /// <summary>
    /// Finds the card as allCards[cc.dealingCounter] in the hand, so it must run after the card is
    /// added and before dealingCounter advances.
    /// </summary>
    public void CreateAndMoveCard(bool you, int cardNo, bool showFace)
    {
        //create a card at start position

        Quaternion startRot = new Quaternion(0, 180, 0, 0);

        if (you)
        {
            GameObject newCard = Instantiate(cardPrefab, yourCardStartPosition.transform.position, startRot, yourCardStartPosition);
            SetupCard(cc.yourHand[cc.yourHand.IndexOf(cc.allCards[cc.dealingCounter])], newCard.GetComponent<Card>());
            newCard.transform.DOMove(yourCardTarget.position, 0.1f);
            StartCoroutine(ChangeParent(true, newCard.transform));
            StartCoroutine(WaitAndThenTurnCard(newCard));
        }
        if (!you)
        {
            GameObject newCard = Instantiate(cardPrefab, yourCardStartPosition.transform.position, startRot, yourCardStartPosition);
            SetupCard(cc.dealerHand[cc.dealerHand.IndexOf(cc.allCards[cc.dealingCounter])], newCard.GetComponent<Card>());
            // A hidden dealer card is still filled but not turned here, so its face stays hidden
            // until RevealDealerCard.
            if (showFace)
            {
                StartCoroutine(WaitAndThenTurnCard(newCard));
            }
                

            cc.dealerCardList.Add(newCard.GetComponent<Card>());

            
            newCard.transform.DOMove(dealerCardTarget.position, 0.1f);
            StartCoroutine(ChangeParent(false, newCard.transform));

        }


    }

    /// <summary>
    /// Waits out the 0.1 s move so the flip starts when the card arrives.
    /// </summary>
    IEnumerator WaitAndThenTurnCard(GameObject cardGO)
    {
        yield return new WaitForSeconds(0.1f);
        cardGO.GetComponent<Card>().TurnCard(cardGO);
    }

    /// <summary>
    /// Reparents after the 0.1 s move; SetParent keeps the world position by default, so the card
    /// stays where it landed.
    /// </summary>
    IEnumerator ChangeParent(bool you, Transform card)
    {
        yield return new WaitForSeconds(0.1f);
        if (you) { card.SetParent(yourHandParent); }
        if (!you) { card.SetParent(dealerHandParent); }
    }

}
