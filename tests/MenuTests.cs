/*
 * Runs the game from the start menu through the intro, both as a scripted console session and step
 * by step through `Game`. `Run` feeds `Game.Main` commands on standard input and returns what it
 * printed. The other tests step `Game` directly and check the music, the intro texts and the
 * active scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    static string Run(string input)
    {
        // The console streams are restored in `finally`, so a throwing run doesn't leave later
        // tests reading from or writing to the script.
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        var output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        try
        {
            Game.Main();
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    /// <summary>
    /// `FindObjectsOfType` returns only active objects, so this lists the names of the texts
    /// currently shown.
    /// </summary>
    static string[] ActiveTexts() => Object.FindObjectsOfType<TMP_Text>().Select(t => t.gameObject.name).ToArray();

    [Fact]
    public void StartGoesThroughTheIntroIntoTheFightAndQuitEndsTheGame()
    {
        string played = Run("click Start\nesc\n");
        Assert.Contains("[Intro]", played);
        Assert.Contains("[Main]", played);
        // One line is printed for each dealt card, so the hand must have 5 cards.
        Assert.Equal(5, played.Split('\n').Count(line => line.StartsWith("card in Slot")));

        string quit = Run("click Quit\nclick Start\n");
        Assert.True(Engine.quit);
        // After Quit the game takes no more commands, so the later Start never reaches the intro.
        Assert.DoesNotContain("[Intro]", quit);
    }

    [Fact]
    public void MusicPlaysThroughMenuAndIntroAndStopsInTheFight()
    {
        Game.Start();
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        Game.Click("Start");
        Game.Wait(1);
        Assert.Same(music.gameObject, GameObject.Find("Music"));
        Assert.True(music.isPlaying);

        Game.Escape();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        // The music object survives into the fight scene and only stops playing.
        Assert.True(music != null);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void IntroShowsItsTextsInTurnThenTheFightAndEscapeSkipsIt()
    {
        Game.Start();
        Game.Click("Start");
        Game.Wait(1);
        // The texts change at about 1, 5 and 10 seconds, and the fight loads by 13.5 seconds.
        Assert.Equal(new[] { "Text1" }, ActiveTexts());
        Game.Wait(4);
        Assert.Equal(new[] { "Text2" }, ActiveTexts());
        Game.Wait(5);
        Assert.Equal(new[] { "Text3" }, ActiveTexts());
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Game.Wait(3.5f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);

        Game.Start();
        Game.Click("Start");
        Game.Escape();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }
}
