/*
 * Runs the main menu. On Start it finds the object tagged "Options Data" to reach the shared
 * OptionsData, then plays a timed DOTween intro that moves the title and subtitle into place and
 * scales up the play, options and quit buttons one after another. Each button handler vibrates,
 * then either toggles the options or quit panel or starts a coroutine. Those coroutines fade the
 * panel to opaque and shrink the pressed button before loading "Main scene" or quitting. The music
 * setting is stored on the persistent OptionsData object, not on the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    [SerializeField] private Ease moveEase = Ease.Linear;
    [SerializeField] private Ease titleEase = Ease.Linear;
    [SerializeField] private Ease subTitleEase = Ease.Linear;
    [SerializeField] private Ease outEase = Ease.Linear;

    public OptionsData od;

    // gameobjects to set active and inactive
    public GameObject optionsPanel;
    public GameObject quitPanel;

     // panel that needs to be faded in
    public Image fadePanel;

    // buttons that need to be animated
    public Transform playButton;
    public Transform optionsButton;
    public Transform quitButton;
    public Transform quitYesButton;
    public Transform title;
    public Transform subTitle;

    // text showing if music is on or off
    public Text musicButtonText;

    // Start is called before the first frame update
    public void Start()
    {
        // This runs in Start, after every Awake, so the OptionsData duplicate check has already
        // run; if nothing carries the tag, the chained GetComponent call throws on null.
        od = GameObject.FindGameObjectWithTag("Options Data").GetComponent<OptionsData>();
        StartCoroutine(BeginAnimations());
    }

    public void PlayButton()
    {
        Vibration.Vibrate(80);
        StartCoroutine(PlayButtonCO());
    }

    public IEnumerator PlayButtonCO()
    {
        fadePanel.DOFade(1, 1);
        playButton.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(outEase);
        // A 1.5 s wait outlasts both the 1 s fade and the 0.5 s shrink, so the scene switch
        // happens behind a fully opaque panel.
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Main scene");
    }

    public void QuitButton()
    {
        Vibration.Vibrate(80);
        quitPanel.SetActive(true);
    }

    public IEnumerator QuitYesButtonCO()
    {
        fadePanel.DOFade(1, 0.5f);
        quitYesButton.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(outEase);
        // The fade here is only 0.5 s, so the panel sits fully opaque for about a second before
        // quitting.
        yield return new WaitForSeconds(1.5f);
        Application.Quit();
    }

    public void QuitButtonNo()
    {
        Vibration.Vibrate(80);
        quitPanel.SetActive(false);
    }

    public IEnumerator QuitButtonNoCO()
    {
        quitButton.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(outEase);
        // Waits slightly longer than the 0.5 s shrink so the button is fully collapsed before the
        // panel is shown.
        yield return new WaitForSeconds(0.55f);
        quitPanel.SetActive(true);
    }

    public void QuitButtonYes()
    {
        Vibration.Vibrate(80);
        StartCoroutine(QuitYesButtonCO());
    }

    public void OptionsButton()
    {
        Vibration.Vibrate(80);
        optionsPanel.SetActive(true);
    }

    public void OptionsButtonBack()
    {
        Vibration.Vibrate(80);
        optionsPanel.SetActive(false);
    }

    public IEnumerator BeginAnimations()
    {
        // Waits only space out the tween starts: title 0 to 2 s, subtitle from 1 s, play from 2 s,
        // options from 2.5 s, quit from 3 s, so tweens overlap.
        title.DOLocalMove(new Vector3(0, 224, 0), 2f).SetEase(titleEase);
        yield return new WaitForSeconds(1f);
        subTitle.DOLocalMove(new Vector3(65, 186, 0), 0.5f).SetEase(subTitleEase);
        yield return new WaitForSeconds(1f);
        playButton.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(moveEase);
        yield return new WaitForSeconds(0.5f);
        optionsButton.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(moveEase);
        yield return new WaitForSeconds(0.5f);
        quitButton.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(moveEase);
    }

    public void MusicButton()
    {
        Vibration.Vibrate(80);

        // The label is set after the flip and names the next action: once musicOn becomes true,
        // the text offers "turn music off".
        od.musicOn = !od.musicOn;

        if(od.musicOn == true)
        {
            musicButtonText.text = "turn music off";
        }

        else if(od.musicOn == false)
        {
            musicButtonText.text = "turn music on";
        }
    }



}
