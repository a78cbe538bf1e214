using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds references to the other controllers and the new-hand button.
/// </summary>
public class GameController : MonoBehaviour
{
    public BettingController bc;
    public ScoringController sc;
    public CardController cc;

    public GameObject newHandButton;

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
