using UnityEngine;

/// <summary>
/// Plain data: number runs 1 to 13 with 1 as ace, suit 0 to 3.
/// </summary>
[System.Serializable]
public class CardData
{
    //this script contains the data for each individual card (not the ui)
    public int number;
    public int suit;

}
