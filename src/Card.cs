/*
 * Shows or hides a card's back by its rotation each frame, and turns a card face-up with a rotate
 * tween and a scale tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    public Image upperSuit, lowerSuit;
    public Text upperNo, lowerNo;
    public bool faceDown;
    public GameObject cardBack;


    public void Update()
    {
        // rotation.y is the quaternion component, sin of half the Y angle, so 0.7 is crossed near
        // 89 degrees.
        if (transform.rotation.y > 0.7f)
        {
            cardBack.SetActive(true);
        }
        if (transform.rotation.y <= 0.7f)
        {
            cardBack.SetActive(false);
        }
    }


    public void TurnCard(GameObject card)
    {
        card.transform.DORotate(new Vector3(0, 0, 0), 0.5f);

        card.transform.DOScale(new Vector3(2, 2, 2), 0.25f);
        card.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
    }






}
