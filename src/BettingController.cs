/*
 * Keeps the player's cash and stake and drives the betting-screen and main-screen money UI. Each
 * chip press moves its value from yourMoney into yourBet at once, so the stake is already out of
 * the balance before dealing. The payout methods add back a multiple of yourBet and zero it.
 * Update polls every frame. It enables the OK button only at or above minimumBet, and it disables
 * the chips and the double button once the balance can't cover them. The flow is
 * BettingScreenStart, then chip presses, then BettingOKButton handing off to
 * CardController.DealCardData, with the payout methods as the settling step.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BettingController : MonoBehaviour
{
    public CardController cc;
    public ScoringController sc;
    /// <summary>
    /// Balance without the current stake; chips are deducted here as they are placed.
    /// </summary>
    public int yourMoney;
    /// <summary>
    /// Stake in play; every payout method zeroes it and ClearBet returns it to yourMoney.
    /// </summary>
    public int yourBet;
    /// <summary>
    /// Value shown on the betting screen, counted up toward yourBet by BetCountUpdater.
    /// </summary>
    public int yourDisplayBet;
    /// <summary>
    /// Set by DoubleButton and reset by CardController.DealCardData; payouts add an extra stake
    /// when set, while yourBet itself stays at the single stake.
    /// </summary>
    public bool doubleBet;

    public int yourMoneyMainScreen;
    /// <summary>
    /// Counter shown on the main screen; DealCardData sets it to yourMoney and
    /// MoneyMainScreenCountUpdater counts it up to the settled balance.
    /// </summary>
    public int yourDisplayMoneyMainScreen;
    /// <summary>
    /// Set through the slider panel as a multiple of 5; it gates the OK button and the out-of-money
    /// panel.
    /// </summary>
    public int minimumBet;
    public Text minimumBetText;

    public GameObject bettingScreen;
    public Text bettingScreenMoneyText;
    public Text bettingScreenBetText;
    public Text mainScreenMoneyText;
    public Text mainScreenBettingText;

    public GameObject chipPrefab;
    public Transform fiveChipButton;
    public Transform tenChipButton;
    public Transform fiftyChipButton;
    public Transform oneHundredChipButton;
    public Transform fiveHundredChipButton;
    public Button fiveChipBtn;
    public Button tenChipBtn;
    public Button fiftyChipBtn;
    public Button oneHundredChipBtn;
    public Button fiveHundredChipBtn;
    public Transform chipParent;

    [SerializeField] private Ease moveEase = Ease.Linear;

    public Color chipColour;

    public Button bettingOKButton;
    public GameObject outOfMoneyPanel;

    public GameObject minimumBetPanel;
    public Slider betSlider;
    public Text mimimumBetAmountText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Together with the next check, the OK button is enabled exactly when yourBet >=
        // minimumBet, following chip presses and ClearBet without explicit calls.
        if(yourBet < minimumBet)
        {
            bettingOKButton.interactable = false;
        }
        if (yourBet >= minimumBet)
        {
            bettingOKButton.interactable = true;
        }
        // Chips are only ever disabled here; BettingScreenStart turns all back on and the next
        // frame disables the unaffordable ones again, e.g. with 40 left the 50, 100 and 500 chips
        // go grey.
        if (bettingScreen.activeSelf)
        {
            if (yourMoney - 5 < 0)
            {
                fiveChipBtn.interactable = false;
            }
            if (yourMoney - 10 < 0)
            {
                tenChipBtn.interactable = false;
            }
            if (yourMoney - 50 < 0)
            {
                fiftyChipBtn.interactable = false;
            }
            if (yourMoney - 100 < 0)
            {
                oneHundredChipBtn.interactable = false;
            }
            if (yourMoney - 500 < 0)
            {
                fiveHundredChipBtn.interactable = false;
            }
        }

        // Doubling costs another yourBet, so the button is disabled once the balance is below the
        // stake; it is not re-enabled here.
        if (yourMoney - yourBet < 0)
        {
            sc.doubleButton.interactable = false;
        }
    }

    public void BettingScreenStart()
    {
        bettingScreen.SetActive(true);
        minimumBetText.text = "minimum bet\n$" + minimumBet.ToString();
        // Any stake left from before goes back into the balance before the minimum check below.
        ClearBet();
        fiveChipBtn.interactable = true;
        tenChipBtn.interactable = true;
        fiftyChipBtn.interactable = true;
        oneHundredChipBtn.interactable = true;
        fiveHundredChipBtn.interactable = true;

        // The panel appears only when even the whole balance can't meet the minimum.
        if(yourMoney < minimumBet)
        {
            outOfMoneyPanel.SetActive(true);
        }

    }

    /// <summary>
    /// The stake was already taken from yourMoney, so two additions return it plus an equal win:
    /// money 80 with bet 20 ends at 120.
    /// </summary>
    public void WinPayout()
    {
        yourMoney += yourBet;
        yourMoney += yourBet;
        // After a double the extra stake was also deducted; it comes back with as much again, so
        // bet 20 doubled returns 80 in total.
        if (doubleBet)
            yourMoney += yourBet * 2;
        yourBet = 0;

    }

    /// <summary>
    /// The stake was removed when placed, so losing only forgets it.
    /// </summary>
    public void LosePayout()
    {
        yourBet = 0;
    }

    /// <summary>
    /// Gives back only what was deducted: the stake, plus the second stake after a double. Bet 20
    /// doubled leaves 60 and returns to 100.
    /// </summary>
    public void DrawPayout()
    {
        yourMoney += yourBet;
        if (doubleBet)
            yourMoney += yourBet;
        yourBet = 0;
    }

    /// <summary>
    /// Returns the stake plus twice it, 3x in all: money 80 and bet 20 end at 140. It ignores
    /// doubleBet; the shown caller runs it from the opening deal, before the double button is
    /// enabled.
    /// </summary>
    public void BlackjackPayout()
    {
        yourMoney += yourBet;
        yourMoney += yourBet * 2;
        yourBet = 0;

    }

    /// <summary>
    /// If the balance can't cover the amount, nothing is deducted, but the chip animation below
    /// still plays.
    /// </summary>
    public void BettingButton(int amount)
    {
        Vibration.Vibrate(80);
        if (yourMoney - amount >= 0)
        {
            yourBet += amount;
            yourMoney -= amount;
            UpdateBettingScreenDisplay();
        }

        //sort out chip colour

        Vector3 bettingButtonPos = new Vector3();

        Vector3 endPos = new Vector3(0, 150, 0);

        // Picks colour, spawn position and parent per denomination; an amount outside the five
        // cases keeps the previous chipColour and chipParent and spawns at the world origin.
        switch (amount)
        {
            case 5:
                chipColour = new Color(247 / 255f, 209 / 255f, 205 / 255f, 1);
                bettingButtonPos = fiveChipButton.position;
                chipParent = fiveChipButton;
                break;
            case 10:
                chipColour = new Color(232 / 255f, 194 / 255f, 202 / 255f, 1);
                bettingButtonPos = tenChipButton.position;
                chipParent = tenChipButton;
                break;
            case 50:
                chipColour = new Color(209 / 255f, 179 / 255f, 196 / 255f, 1);
                bettingButtonPos = fiftyChipButton.position;
                chipParent = fiftyChipButton;
                break;
            case 100:
                chipColour = new Color(179 / 255f, 146 / 255f, 172 / 255f, 1);
                bettingButtonPos = oneHundredChipButton.position;
                chipParent = oneHundredChipButton;
                break;
            case 500:
                chipColour = new Color(115 / 255f, 93 / 255f, 120 / 255f, 1);
                bettingButtonPos = fiveHundredChipButton.position;
                chipParent = fiveHundredChipButton;
                break;
            default:
                break;
        }


        //generate chip at the button position, parent it to the parent
        GameObject chip = Instantiate(chipPrefab, bettingButtonPos, Quaternion.identity);
        // SetParent keeps the world position by default, so the chip stays over its button as its
        // child; the local move then lifts it 150 units above the button.
        chip.transform.SetParent(chipParent);
        //change chip colour
        chip.GetComponent<Image>().color = chipColour;
        //move chip to end position
        chip.transform.DOLocalMove(endPos, 0.8f)
            .SetEase(moveEase);
        chip.GetComponent<Image>().DOFade(0f, 0.5f);

        // The 1 s destroy delay outlasts the 0.8 s move and 0.5 s fade, so both tweens finish
        // first.
        StartCoroutine(DestroyChip(chip));
    }

    IEnumerator DestroyChip(GameObject chip)
    {
        yield return new WaitForSeconds(1f);
        Destroy(chip);
    }

    public void UpdateBettingScreenDisplay()
    {
        UpdateMoneyText();
        UpdateBetText();
    }

    public void UpdateMoneyText()
    {
        bettingScreenMoneyText.text = yourMoney.ToString();
    }

    public void UpdateBetText()
    {

        // Each call starts another BetCountUpdater; overlapping runs share yourDisplayBet and each
        // stops once it reaches yourBet.
        StartCoroutine(BetCountUpdater());
    }

    /// <summary>
    /// Writes the bet text directly instead of counting, because the counter only counts upward and
    /// could not show the drop to 0.
    /// </summary>
    public void ClearBet()
    {
        yourMoney += yourBet;
        yourBet = 0;
        yourDisplayBet = 0;
        bettingScreenBetText.text = yourBet.ToString();
        UpdateMoneyText();
    }

    public void RecallBet(int amount)
    {

    }

    /// <summary>
    /// Shows the new balance and stake on the main screen before dealing; Update keeps this button
    /// disabled below minimumBet.
    /// </summary>
    public void BettingOKButton()
    {
        Vibration.Vibrate(80);

        bettingScreen.SetActive(false);
        UpdateMainScreenDisplay();
        //Generate 2 cards each for you and dealer
        cc.DealCardData();


    }

    public void UpdateMainScreenDisplay()
    {
        mainScreenMoneyText.text = yourMoney.ToString();
        mainScreenBettingText.text = yourBet.ToString();
    }

    /// <summary>
    /// Counts the shown bet up by one per step, about every 5 ms, until it reaches the real bet; it
    /// never counts down and ends there.
    /// </summary>
    public IEnumerator BetCountUpdater()
    {
        while (yourDisplayBet < yourBet)
        {
            if (yourDisplayBet < yourBet)
            {
                yourDisplayBet++;
                bettingScreenBetText.text = yourDisplayBet.ToString();
            }

            // WaitForSeconds resumes no sooner than the next frame, so in practice the count rises
            // about one per frame; a bet of 100 takes about 100 frames.
            yield return new WaitForSeconds(0.005f);

        }

    }

    /// <summary>
    /// Counts the main-screen money up only; after a loss the loop never runs and the text keeps
    /// its last value. Money 80, doubled to 60, then a win to 140: it counts 81 up to 140.
    /// </summary>
    public IEnumerator MoneyMainScreenCountUpdater()
    {
        while (yourDisplayMoneyMainScreen < yourMoney)
        {
            if (yourDisplayMoneyMainScreen < yourMoney)
            {
                yourDisplayMoneyMainScreen++;
                mainScreenMoneyText.text = yourDisplayMoneyMainScreen.ToString();
            }

            yield return new WaitForSeconds(0.005f);

        }

    }

    /// <summary>
    /// Takes a second stake equal to yourBet from the balance but leaves yourBet unchanged;
    /// doubleBet tells the payouts to add the extra. All three play buttons are disabled first,
    /// then exactly one card is dealt to the player before standing.
    /// </summary>
    public void DoubleButton()
    {
        Vibration.Vibrate(80);

        mainScreenBettingText.text = yourBet + " x 2";
        sc.hitButton.interactable = false;
        sc.stickButton.interactable = false;
        sc.doubleButton.interactable = false;
        doubleBet = true;
        yourMoney -= yourBet;
        mainScreenMoneyText.text = yourMoney.ToString();
        cc.AddACardData(0);
        sc.StickButton();
    }

    /// <summary>
    /// Refills the balance to 500 and reopens betting; BettingScreenStart shows the panel again if
    /// minimumBet is above 500.
    /// </summary>
    public void KeepPlayingButton()
    {
        Vibration.Vibrate(80);

        yourMoney = 500;
        outOfMoneyPanel.SetActive(false);
        BettingScreenStart();
    }

    public void SetMinimumBetButton()
    {
        minimumBetPanel.SetActive(true);
        mimimumBetAmountText.text = minimumBet.ToString();
        // The slider works in steps of 5 with integer division, so a minimum of 25 sets it to 5.
        betSlider.value = minimumBet / 5;
    }

    public void UpdateBetSlider()
    {
        mimimumBetAmountText.text = (betSlider.value * 5).ToString();
    }

    public void MinimumBetBackButton()
    {
        minimumBetPanel.SetActive(false);
    }

    /// <summary>
    /// Converts back by multiplying by 5 and rounding: slider value 7 gives a minimum of 35.
    /// </summary>
    public void MinimumBetOKButton()
    {
        minimumBet = Mathf.RoundToInt(betSlider.value * 5);
        minimumBetText.text = "minimum bet\n$" + minimumBet.ToString();
        minimumBetPanel.SetActive(false);
        UpdateBettingScreenDisplay();
    }
}
