/*
 * Checks the pause and result popup inside a started mission. Press calls a popupwimd method and
 * asserts the click sound started at once. It then steps, so a scene load or ad request takes
 * effect. The tests follow Time.timeScale through pause and resume, the scene and MadLevel
 * arguments each button leads to, and the completed flag and delayed load set off by OK.
 */
using System.Linq;
using MadLevelManager;
using UnityEngine;
using Xunit;

/// <summary>The pause and result popup (popupwimd) in the mission scene.</summary>
public class PopupTests : SceneTest
{
    static AudioSource Audio() { return Find("popup").GetComponent<AudioSource>(); }

    static void Press(string method)
    {
        Engine.Call(Script<popupwimd>(), method);
        Assert.True(Audio().clip.name == "click" && Audio().isPlaying);
        Engine.Step();
    }

    [Fact]
    public void EscapeOrPausedPausesAndResumeUnfreezes()
    {
        Level("M2");
        Assert.False(On("Pause"));
        Engine.Hold("Escape");
        Engine.Frame();
        // Escape pauses within the one frame.
        Assert.True(On("Pause") && Time.timeScale == 0);
        Click<popupwimd>("resume");
        Assert.True(!On("Pause") && Time.timeScale == 1);
        Press("paused");
        Assert.True(On("Pause") && Time.timeScale == 0);
    }

    [Fact]
    public void NextRestartAndMenuLoadTheirScenesWithTheClickSound()
    {
        Level("M2");
        // Time is frozen before each button, so the checks below show that every scene load
        // restores timeScale to 1.
        Time.timeScale = 0;
        Press("restart");
        Assert.True(Said("ad: AdMob interstitial asked for, none shown"));
        Assert.True(Engine.sceneName == "mission" && MadLevel.arguments == "M2" && Time.timeScale == 1);
        // Restarting M2 puts the player back at start1.
        Assert.Equal(Find("start1").transform.position, Find("player").transform.position);
        Time.timeScale = 0;
        Press("next");
        Assert.True(Said("ad: Unity Ads / Leadbolt asked for, none shown"));
        Assert.True(Engine.sceneName == "levelscreen" && Time.timeScale == 1);
        Level("M2");
        Time.timeScale = 0;
        Press("menu");
        Assert.True(Engine.sceneName == "Menu" && Time.timeScale == 1);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Level("M2");
        Press("rateUrl");
        Assert.True(Said("open URL market://details?id=" + allAds.PACKAGE_NAME));
        Seconds(0.1);
        // A tenth of a second after the click, the popup's clip is back to the level music.
        Assert.Equal("level music", Audio().clip.name);
    }

    [Fact]
    public void OkMarksTheLevelCompletedThenLoadsTheNextMissionTwoSecondsLater()
    {
        Level("M3");
        // timeScale is 0, as on a finished mission. Even so, the next mission loads between 1.9
        // and 2.1 seconds after OK.
        Time.timeScale = 0;
        Click<popupwimd>("canvasok");
        Assert.Equal(1, PlayerPrefs.GetInt("M3_completed"));
        Seconds(1.9);
        Assert.Equal("M3", MadLevel.arguments);
        Seconds(0.2);
        Assert.True(Engine.sceneName == "mission" && MadLevel.arguments == "M4");
        // M4 starts the player at start3.
        Assert.Equal(Find("start3").transform.position, Find("player").transform.position);
    }

    [Fact]
    public void OkAfterTheLastMissionGoesToTheLevelSelectScreen()
    {
        Level("M10");
        Click<popupwimd>("canvasok");
        Seconds(2.1);
        // After M10, the last mission, OK goes to the level select screen instead of a next
        // mission.
        Assert.True(Engine.sceneName == "levelscreen" && MadLevel.currentLevelName == "levelscreen");
    }

    [Fact]
    public void WithoutAnOtherLevelInTheGroupTheLevelSelectScreenIsAnError()
    {
        Level("M10");
        var levels = MadLevel.activeConfiguration.levels;
        var screen = levels.Single(l => l.type == MadLevel.Type.Other);
        // The level configuration is reached statically, so the removed screen is put back in
        // finally even if the call throws.
        levels.Remove(screen);
        try
        {
            Script<popupwimd>().LoadLevelSelectScreen();
            Engine.Step();
        }
        finally { levels.Insert(0, screen); }
        // The failure is only logged, so the scene stays on mission.
        Assert.True(Said("error: Cannot found level to get back to :-("));
        Assert.Equal("mission", Engine.sceneName);
    }
}
