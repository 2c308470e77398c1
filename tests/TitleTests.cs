/*
 * Drives the title screen through typed commands. It checks the music, that Game Information
 * exists once, the Load button following the save file, and the new-game confirmation over an
 * existing save. It also covers tutorial paging, quitting versus saving on program end, credits
 * scrolling limits, the music toggle across scenes, and the ad scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TitlePlaysItsMusicMakesGameInformationOnceAndEnablesLoadOnlyForASave()
    {
        using (Harness run = new Harness())
        {
            string title = run.Do("show");
            Assert.Contains("music: titleScreenMusic", title);
            Assert.Contains("button Load: off", title);
            run.Do("click Tutorial", "click Back");
            // Returning to the title does not add a second Game Information object.
            Assert.Single(GameObject.FindGameObjectsWithTag("Game Information"));
            Assert.Contains("music: titleScreenMusic", run.Do("show"));
        }
        using (Harness run = new Harness(start: false))
        {
            Directory.CreateDirectory(run.SaveFolder);
            // A one-byte save leaves Load off and a two-byte save turns it on. The new file shows
            // once the title is entered again through Ad and Back.
            File.WriteAllBytes(run.SavePath, new byte[1]);
            run.Host.Start();
            Assert.Contains("button Load: off", run.Do("show"));
            File.WriteAllBytes(run.SavePath, new byte[2]);
            Assert.Contains("button Load: on", run.Do("click Ad", "click Back", "show"));
        }
    }

    [Fact]
    public void NewGameAsksBeforeReplacingASaveAndStartsTheTownAtLevelOne()
    {
        using Harness run = new Harness();
        Assert.Contains("scene: Opening Scene", run.Do("click Start", "show"));
        run.Do("click Continue", "click Add Gold", "quit");

        using Harness again = new Harness(saveFolder: run.SaveFolder);
        Assert.Contains("text Confirm Panel/Confirm Text", again.Do("click Start", "show"));
        Assert.DoesNotContain("Confirm Panel", again.Do("click No", "show"));
        string town = again.Do("click Start", "click Yes", "click Continue", "show");
        Assert.Contains("scene: town", town);
        // Yes starts over, so the gold added before quitting is gone and every hero is back at
        // level 1.
        Assert.Contains("text Gold Text: 0 g", town);
        Assert.Equal(new[] { "Bol", "Tom", "Valla", "Daisy" }, again.Party.ConvertAll(c => c.CharacterName));
        Assert.All(again.Party, c => Assert.True(c.CharacterLevel == 1 && c.CurrentHealth == c.Health));
    }

    [Fact]
    public void TutorialPagesThroughThreeScreensThenCloses()
    {
        using Harness run = new Harness();
        Assert.Contains("text Tutorial Panel/Tutorial Screen 1", run.Do("click Tutorial", "show"));
        Assert.Contains("text Tutorial Panel/Tutorial Screen 2", run.Do("click Next", "show"));
        Assert.Contains("text Tutorial Panel/Tutorial Screen 3", run.Do("click Next", "show"));
        Assert.DoesNotContain("Tutorial Panel", run.Do("click Next", "show"));
        Assert.Contains("scene: title", run.Do("click Back", "show"));
    }

    [Fact]
    public void QuitQuitsAndEndingTheProgramSavesTheParty()
    {
        using (Harness run = new Harness())
        {
            run.Do("click Quit");
            Assert.True(Engine.HasQuit);
            // The Quit button ends the game without writing a save, while the quit command after
            // reaching the town does write one.
            Assert.False(File.Exists(run.SavePath));
        }
        using (Harness run = new Harness())
        {
            run.Do("click Start", "click Continue", "quit");
            Assert.True(File.Exists(run.SavePath));
        }
    }

    [Fact]
    public void CreditsOpenAndCloseWithTheirShadeAndScrollWithinBounds()
    {
        using Harness run = new Harness();
        run.Do("click Credits");
        Assert.NotNull(run.Host.Find("Credits Shade"));
        Transform content = run.Host.Find("Credits Content").transform;
        run.Do("drag Credits Content 900");
        // Drags move the content by their amount, clamped to 0–800. A drag of 900 stops at 800,
        // −1000 from there stops at 0, and 300 from 0 reaches 300.
        Assert.Equal(800f, content.position.y);
        run.Do("drag Credits Content -1000");
        Assert.Equal(0f, content.position.y);
        run.Do("drag Credits Content 300");
        Assert.Equal(300f, content.position.y);
        run.Do("click Credits");
        // A second Credits click removes both the shade and the content.
        Assert.Null(run.Host.Find("Credits Shade"));
        Assert.Null(run.Host.Find("Credits Content"));
    }

    [Fact]
    public void MusicToggleStopsAllMusicAndRestartsTheScenesTrack()
    {
        using Harness run = new Harness();
        string off = run.Do("click Music", "wait 1", "show");
        // The button stays enabled and shows its state by colour, and after one wait step no music
        // plays.
        Assert.Contains("button Music: on (248,105,78)", off);
        Assert.Contains("music: none", off);
        string on = run.Do("click Music", "show");
        Assert.Contains("button Music: on (78,248,128)", on);
        Assert.Contains("music: titleScreenMusic", on);

        Assert.Contains("music: townScreenMusic", run.Do("click Start", "click Continue", "click Music", "click Music", "show"));
        run.Do("click Dungeons", "click Cave of Harrowing-ness", "click Menu", "click Options Tab", "click Options Screen/Music");
        // In the battle, the toggle sits in the menu's Options tab. Turning it back on restarts
        // the battle track, not the title's.
        Assert.Contains("music: none", run.Do("click Menu", "wait 1", "show"));
        Assert.Contains("music: battleThemeMusic", run.Do("click Menu", "click Options Tab", "click Options Screen/Music", "show"));
    }

    [Fact]
    public void AdButtonOpensTheAdSceneAndBackReturns()
    {
        using Harness run = new Harness();
        // The ad scene is named MainScene.
        Assert.Contains("scene: MainScene", run.Do("click Ad", "show"));
        Assert.Contains("scene: title", run.Do("click Back", "show"));
    }
}
