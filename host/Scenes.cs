// Builds the two scenes that the scripts load by name, in code: each object is named after the
// field that points at it (a button that no field names, after its handler), and one pass fills
// the scripts' fields by those names.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Object names of the scene being built; a repeated name replaces the entry, so Wire uses the
    /// object added last under it.
    /// </summary>
    static Dictionary<string, GameObject> named;
    /// <summary>
    /// Every MonoBehaviour added through Add&lt;T&gt;, in order; Text, Image, Button and Slider
    /// derive from Component here, so they are not in it.
    /// </summary>
    static List<MonoBehaviour> scripts;

    public static void Register()
    {
        // Only stored here; Engine.Load runs a builder inside Engine.Build, which holds back every
        // Awake until the builder returns, so Wire has filled the fields before any Awake or Start
        // runs.
        Engine.Register("Main Menu", MainMenu);
        Engine.Register("Main scene", MainScene);
    }

    static void MainMenu()
    {
        Begin();
        // The tag is what GameObject.FindGameObjectWithTag matches, so a script can reach this
        // object as "Options Data".
        Add<OptionsData>(null, "Options Data").gameObject.tag = "Options Data";
        var menu = Add<MainMenuController>(null, "MainMenuController");
        // The intro moves the titles in and scales the buttons up from nothing.
        Label(null, "title", "blackjack").transform.localPosition = new Vector3(0, 600, 0);
        Label(null, "subTitle", "a game of 21").transform.localPosition = new Vector3(65, 600, 0);
        Button(null, "playButton", menu.PlayButton).transform.localScale = new Vector3(0, 0, 0);
        Button(null, "optionsButton", menu.OptionsButton).transform.localScale = new Vector3(0, 0, 0);
        Button(null, "quitButton", menu.QuitButton).transform.localScale = new Vector3(0, 0, 0);
        Add<Image>(null, "fadePanel").color = new Color(0, 0, 0, 0);
        // Panels sit at the root and start inactive; what is added under them stays activeSelf but
        // is not active in the hierarchy, so it can't be pressed or printed until the panel is
        // shown.
        Transform options = Panel("optionsPanel");
        Label(Button(options, "MusicButton", menu.MusicButton).transform, "musicButtonText", "turn music off");
        Button(options, "OptionsButtonBack", menu.OptionsButtonBack);
        Transform quit = Panel("quitPanel");
        Button(quit, "quitYesButton", menu.QuitButtonYes);
        Button(quit, "QuitButtonNo", menu.QuitButtonNo);
        Wire();
    }

    static void MainScene()
    {
        Begin();
        // Named cc so that Wire fills a public field cc of type CardController with this
        // component.
        var cc = Add<CardController>(null, "cc");
        var sc = Add<ScoringController>(null, "sc");
        var bc = Add<BettingController>(null, "bc");
        var duic = Add<DealingUIController>(null, "duic");
        var gc = Add<GameController>(null, "GameController");
        // What KeepPlayingButton gives back, and the slider comment's example.
        bc.yourMoney = 500;
        bc.minimumBet = 25;
        Add<AudioSource>(null, "music");
        Label(null, "mainScreenMoneyText", "500");
        Label(null, "mainScreenBettingText", "0");
        Label(null, "dealerScore", "");
        // Empty anchors with only a Transform; Screen prints them only once something shown sits
        // under them.
        foreach (string hand in new[] { "dealerHandParent", "dealerCardTarget", "yourCardStartPosition", "yourCardTarget", "yourHandParent" })
        {
            Add(null, hand);
        }
        Label(null, "yourScore", "");
        Label(null, "win", "");
        Label(null, "pressToBeginText", "press to begin");
        Transform scoreWin = Panel("scoreWinPanel");
        Label(scoreWin, "scoreWinText", "");
        // Set by hand: no object is named newHandButton, and Wire leaves a field whose name
        // matches no object as it is.
        gc.newHandButton = Button(null, "dealButton", cc.NewHand).gameObject;
        // The hit, stick and double buttons start inactive, so Press can't reach them until a
        // script shows them.
        Button(null, "hitButton", () => cc.AddACardData(0)).gameObject.SetActive(false);
        Button(null, "stickButton", sc.StickButton).gameObject.SetActive(false);
        Button(null, "doubleButton", bc.DoubleButton).gameObject.SetActive(false);
        Button(null, "OptionsButton", cc.OptionsButton);
        Button(null, "QuitButton", cc.QuitButton);
        Button(null, "TestFlip", cc.TestFlip);
        Button(null, "TestCreateCard", duic.TestCreateCard);

        Transform betting = Panel("bettingScreen");
        Label(betting, "bettingScreenMoneyText", "");
        Label(betting, "bettingScreenBetText", "");
        Label(betting, "minimumBetText", "");
        // Each foreach pass has its own amount, so each lambda keeps its chip's value:
        // fiveChipButton bets 5, fiveHundredChipButton 500.
        foreach (var (chip, amount) in new[] { ("fiveChipButton", 5), ("tenChipButton", 10), ("fiftyChipButton", 50), ("oneHundredChipButton", 100), ("fiveHundredChipButton", 500) })
        {
            Button(betting, chip, () => bc.BettingButton(amount));
        }
        Button(betting, "ClearBet", bc.ClearBet);
        Button(betting, "bettingOKButton", bc.BettingOKButton);
        Button(betting, "SetMinimumBetButton", bc.SetMinimumBetButton);
        Transform minimumBet = Panel("minimumBetPanel");
        // The slider's value is dropped; Slider raises this only when the value changes, so moving
        // it to the value it holds calls nothing.
        Add<Slider>(minimumBet, "betSlider").onValueChanged = value => bc.UpdateBetSlider();
        Label(minimumBet, "mimimumBetAmountText", "");
        Button(minimumBet, "MinimumBetOKButton", bc.MinimumBetOKButton);
        Button(minimumBet, "MinimumBetBackButton", bc.MinimumBetBackButton);
        Button(Panel("outOfMoneyPanel"), "KeepPlayingButton", bc.KeepPlayingButton);
        Transform options = Panel("optionsPanel");
        Label(Button(options, "MusicButton", cc.MusicButton).transform, "musicButtonText", "turn music off");
        Button(options, "VibrateButton", cc.VibrateButton);
        Button(options, "BackToGame", cc.BackToGame);
        Transform quit = Panel("quitPanel");
        Button(quit, "quitYesButton", cc.QuitButtonYes);
        Button(quit, "QuitButtonNo", cc.QuitButtonNo);
        Add<Image>(null, "fadePanel").color = Color.black;

        // Art: blank placeholder sprites named after the suits.
        Transform suits = Panel("suits");
        foreach (string suit in new[] { "spades", "hearts", "diamonds", "clubs" })
        {
            Add<Image>(suits, suit).sprite = new Sprite { name = suit };
        }
        // The card's parts are children named after their fields, so Wire can fill such fields
        // with them; Engine.Clone later points those fields at the copy's own children.
        Transform card = Add<Card>(null, "cardPrefab").transform;
        Add<Image>(card, "upperSuit");
        Add<Text>(card, "upperNo");
        Add<Image>(card, "lowerSuit");
        Add<Text>(card, "lowerNo");
        Add<Image>(card, "cardBack").sprite = new Sprite { name = "card back" };
        // Out of the scene but still in named, so Wire can still put it in a field of that name.
        Engine.Prefab(card.gameObject);
        Engine.Prefab(Add<Image>(null, "chipPrefab").gameObject);
        Wire();
    }

    /// <summary>
    /// Fresh per build, so names and scripts from the previous scene are never wired into this one.
    /// </summary>
    static void Begin()
    {
        named = new Dictionary<string, GameObject>();
        scripts = new List<MonoBehaviour>();
    }

    static GameObject Add(Transform parent, string name)
    {
        var g = named[name] = new GameObject(name);
        // The constructor already put the object among the roots; a parent moves it into that
        // parent's children, and null leaves it a root.
        g.transform.SetParent(parent);
        return g;
    }

    static T Add<T>(Transform parent, string name) where T : Component, new()
    {
        T component = Add(parent, name).AddComponent<T>();
        if (component is MonoBehaviour script) scripts.Add(script);
        return component;
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    static Button Button(Transform parent, string name, Action onClick)
    {
        Button button = Add<Button>(parent, name);
        button.onClick = onClick;
        return button;
    }

    // Hidden until the scripts show it.
    static Transform Panel(string name)
    {
        GameObject panel = Add(null, name);
        panel.SetActive(false);
        return panel.transform;
    }

    // Fills each script's public fields by name: "hitButtonGO" and "fiveChipBtn" point at the
    // objects "hitButton" and "fiveChipButton"; lists start empty, as Unity's serializer leaves them.
    static void Wire()
    {
        foreach (MonoBehaviour script in scripts)
        {
            // GetFields() gives public fields only, so a private field marked SerializeField is
            // never filled here.
            foreach (FieldInfo field in script.GetType().GetFields())
            {
                string name = field.Name.Replace("Btn", "Button");
                // Replace runs first, so "hitBtnGO" becomes "hitButtonGO" and then "hitButton".
                if (name.EndsWith("GO")) name = name.Substring(0, name.Length - 2);
                // A generic field gets a new empty instance even when an object has its name,
                // discarding any value it was initialised with.
                if (field.FieldType.IsGenericType)
                {
                    field.SetValue(script, Activator.CreateInstance(field.FieldType));
                }
                else if (named.TryGetValue(name, out GameObject g))
                {
                    // GetComponent gives null when the object has no component of the field's
                    // type, so such a field ends up null.
                    field.SetValue(script, field.FieldType == typeof(GameObject) ? g : g.GetComponent(field.FieldType));
                }
            }
        }
    }
}
