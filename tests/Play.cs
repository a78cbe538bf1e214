using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scenes as the start builds them: buttons are pressed by their object names and frames run.
static class Play
{
    public static void Menu()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Load("Main Menu");
        Engine.Run(5);
    }

    public static void Table()
    {
        Menu();
        Press("playButton");
    }

    public static void Press(string name, double seconds = 20)
    {
        Assert.True(Engine.Press(name), name + " can't be pressed");
        Engine.Run(seconds);
    }

    public static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    public static string Text(string name) => Get<Text>(name).text;

    public static bool Shown(string name) => Engine.Find(name).activeInHierarchy;

    public static CardController Cards => Get<CardController>("cc");

    public static BettingController Bets => Get<BettingController>("bc");

    // Bets one chip and deals, with the deck stacked from its first card (dealt at once to you):
    // you get the 1st and 3rd numbers, the dealer the 2nd and the face-down 4th, draws the rest.
    public static void Deal(string chip, params int[] numbers)
    {
        Press("dealButton");
        Press(chip);
        Press("bettingOKButton", 0);
        for (int i = 0; i < numbers.Length; i++)
        {
            Cards.allCards[i].number = numbers[i];
        }
        Engine.Run(20);
    }
}
