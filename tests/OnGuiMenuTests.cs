/*
 * Exercises the OnGUI menu through the GUI stub, which records what each pass draws. Gui queues a
 * labelled click and steps, so the click's effect lands, and then runs another pass to redraw.
 * Buttons reads GUI.drawn back as labels in draw order. The tests flip MainMenu's Enable flags and
 * save level prefs, then compare the buttons and text drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The OnGUI menu (MainMenu) in the "Menu" scene.</summary>
public class OnGuiMenuTests : SceneTest
{
    /// <summary>
    /// Substring(7) cuts the prefix: "button Play" becomes "Play".
    /// </summary>
    static string[] Buttons() { return GUI.drawn.Where(d => d.StartsWith("button ")).Select(d => d.Substring(7)).ToArray(); }

    /// <summary>Clicks in one OnGUI pass; the next pass draws what follows.</summary>
    static void Gui(string label)
    {
        Engine.ClickGui(label);
        Engine.Step();
        Engine.Frame();
    }

    [Fact]
    public void TheMainPageShowsTheButtonsTheFlagsAllow()
    {
        Load("Menu");
        // Each Enable flag hides its button, and one more frame redraws the page with the new
        // flags.
        Assert.Equal(new[] { "Play", "Load", "Choose Level", "Credits", "Exit" }, Buttons());
        var menu = Script<MainMenu>();
        menu.EnableSaves = false;
        Engine.Frame();
        Assert.Equal(new[] { "Play", "Choose Level", "Credits", "Exit" }, Buttons());
        menu.EnableLevelChoice = false;
        Engine.Frame();
        Assert.Equal(new[] { "Play", "Credits", "Exit" }, Buttons());
        menu.EnableSaves = true;
        menu.EnableCredits = false;
        Engine.Frame();
        Assert.Equal(new[] { "Play", "Load", "Exit" }, Buttons());
    }

    [Fact]
    public void PlayLoadsTheNextSceneInBuildOrderAndExitQuits()
    {
        Load("Menu");
        // Quitting only sets a flag here, so the same menu can still be clicked.
        Gui("Exit");
        Assert.True(Engine.quit);
        Gui("Play");
        // The next scene in build order after Menu is mission.
        Assert.Equal("mission", Engine.sceneName);
    }

    [Fact]
    public void LoadOpensTheSavedSceneElseLevelOne()
    {
        Load("Menu");
        Gui("Load");
        // With no save, Load falls back to Level 1, which this project lacks.
        Assert.True(Said("scene Level 1 is not in this project: loaded empty"));
        Load("Menu");
        PlayerPrefs.SetString("APK3D_1", "mainMenu");
        Gui("Load");
        Assert.Equal("mainMenu", Engine.sceneName);
    }

    [Fact]
    public void ChooseLevelListsTheSavedLevelsAndLoadsTheOneClicked()
    {
        // The empty entries give no buttons, so "mainMenu;;mission;" lists just mainMenu and
        // mission, followed by Return.
        PlayerPrefs.SetString("APK3D_1_lvls", "mainMenu;;mission;");
        Load("Menu");
        Gui("Choose Level");
        Assert.Equal(new[] { "mainMenu", "mission", "Return" }, Buttons());
        Gui("mission");
        Assert.Equal("mission", Engine.sceneName);
    }

    [Fact]
    public void AnEmptyLevelListShowsOnlyReturn()
    {
        Load("Menu");
        Gui("Choose Level");
        Assert.Equal(new[] { "Return" }, Buttons());
        Gui("Return");
        Assert.Contains("Play", Buttons());
    }

    [Fact]
    public void CreditsBreakLinesAtDollarSigns()
    {
        Load("Menu");
        Gui("Credits");
        // Each $ becomes a line break, and a trailing break is added. With EnableLines off, the
        // raw text with its $ is drawn instead.
        Assert.Contains("text Made by the example studio\nThanks for playing\n", GUI.drawn);
        Script<MainMenu>().EnableLines = false;
        Engine.Frame();
        Assert.Contains("text Made by the example studio$Thanks for playing", GUI.drawn);
    }
}
