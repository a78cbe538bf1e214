/*
 * Plays the main menu through the Play helpers and checks what its scripts do. The tests cover
 * where the intro leaves the titles and buttons, the music switch on the options panel, the quit
 * prompt with its delayed end, and the table loaded with the chosen music volume. Each test begins
 * with Play.Menu, which resets the shared engine and runs five seconds, so no test rests on an
 * earlier one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void IntroBringsTheTitlesAndButtonsIn()
    {
        Play.Menu();
        Assert.Equal(224, Engine.Find("title").transform.localPosition.y);
        Assert.Equal(186, Engine.Find("subTitle").transform.localPosition.y);
        foreach (string button in new[] { "playButton", "optionsButton", "quitButton" })
        {
            Assert.Equal(1, Engine.Find(button).transform.localScale.x);
        }
    }

    [Fact]
    public void OptionsMusicSwitchFlipsItsLabel()
    {
        Play.Menu();
        Play.Press("optionsButton");
        Assert.True(Play.Shown("optionsPanel"));
        Play.Press("MusicButton");
        Assert.Equal("turn music on", Play.Text("musicButtonText"));
        Assert.False(Play.Get<OptionsData>("Options Data").musicOn);
        Play.Press("MusicButton");
        Assert.Equal("turn music off", Play.Text("musicButtonText"));
        Play.Press("OptionsButtonBack");
        Assert.False(Play.Shown("optionsPanel"));
    }

    [Fact]
    public void QuitAsksThenFadesAndEnds()
    {
        Play.Menu();
        Play.Press("quitButton");
        Assert.True(Play.Shown("quitPanel"));
        Play.Press("QuitButtonNo");
        Assert.False(Play.Shown("quitPanel"));
        Play.Press("quitButton");
        // Only one second runs after this press: the stubbed fade is already full, but
        // Application.Quit comes only in the following second.
        Play.Press("quitYesButton", 1);
        Assert.Equal(1, Play.Get<Image>("fadePanel").color.a);
        Assert.False(Engine.quit);
        Engine.Run(1);
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// Music left on plays at 0.25; switched off, at 0.
    /// </summary>
    [Theory]
    [InlineData(false, 0.25f)]
    [InlineData(true, 0f)]
    public void PlayLoadsTheTableWithTheMusicSetting(bool switchedOff, float volume)
    {
        Play.Menu();
        if (switchedOff)
        {
            Play.Press("optionsButton");
            Play.Press("MusicButton");
            Play.Press("OptionsButtonBack");
        }
        Play.Press("playButton");
        Assert.Null(Engine.Find("MainMenuController"));
        Assert.Equal(volume, Play.Get<AudioSource>("music").volume);
        Assert.True(Play.Shown("pressToBeginText"));
    }
}
