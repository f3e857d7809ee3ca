/*
 * Drives the main menu scene through the stub engine: each test loads the scene, then calls a
 * mainmenu method directly or through Click and checks the result. The results checked are the
 * popups and main buttons that get switched, the prefs saved, the clip on the menu's AudioSource,
 * the URLs and ads the stubs report, and the scene loaded. Where a step's effect is deferred, Step
 * or Seconds advances the engine before the assertion. PlayerPrefs and Time.timeScale are static,
 * so a test that depends on them sets them before Load.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The "mainMenu" scene (mainmenu) and its popups.</summary>
public class MainMenuSceneTests : SceneTest
{
    static void ClickMenu(string method) { Click<mainmenu>(method); }
    static bool MainButtonsOn() { return On("playbtn") && On("morebtn") && On("ratebtn") && On("exitbtn"); }
    /// <summary>
    /// Not the negation of MainButtonsOn: all four must be off, so a single button left on fails
    /// it.
    /// </summary>
    static bool MainButtonsOff() { return !On("playbtn") && !On("morebtn") && !On("ratebtn") && !On("exitbtn"); }

    [Fact]
    public void StartShowsTheSavedTotalScoreUnfreezesTimeAndClosesThePopups()
    {
        PlayerPrefs.SetInt("TotalScore", 700);
        // Both are set before Load, so the assertions below pass only if the scene's start
        // overwrites the score text and restores timeScale to 1.
        Time.timeScale = 0;
        Load("mainMenu");
        Assert.Equal("700", Find("score").GetComponent<Text>().text);
        Assert.Equal(1, Time.timeScale);
        Assert.False(On("exitwind") || On("ratewind"));
    }

    [Fact]
    public void PlayShowsAnAdClicksAndLoadsTheDogShop()
    {
        Load("mainMenu");
        var audio = Find("mainmenu").GetComponent<AudioSource>();
        Engine.Call(Script<mainmenu>(), "play");
        // The click sound starts inside the call itself, before any frame runs.
        Assert.True(audio.isPlaying && audio.clip.name == "click");
        // The ad request and the scene change only show after a step, because the stub's LoadLevel
        // waits for the end of the frame.
        Engine.Step();
        Assert.True(Said("ad: AdMob interstitial asked for, none shown"));
        Assert.Equal("InAppPurchase", Engine.sceneName);
        // InAppPurchase is not a scene here, so the engine loads an empty one and reports that.
        Assert.True(Said("scene InAppPurchase is not in this project: loaded empty"));
    }

    [Fact]
    public void RatePopupOpensTheStorePageAndLaterOpensTheExitPopup()
    {
        Load("mainMenu");
        ClickMenu("ratewind1");
        Assert.True(On("ratewind") && MainButtonsOff());
        ClickMenu("rateUrl");
        Assert.True(Said("open URL market://details?id=" + allAds.PACKAGE_NAME));
        // Later does more than close the rate popup: it also opens the exit popup.
        ClickMenu("later");
        Assert.True(!On("ratewind") && On("exitwind"));
    }

    [Fact]
    public void TheClickSoundGivesWayToTheLoopingMusicAfterATenthOfASecond()
    {
        Load("mainMenu");
        var audio = Find("mainmenu").GetComponent<AudioSource>();
        ClickMenu("moregames");
        Assert.Equal("click", audio.clip.name);
        // The click clip is swapped for the looping menu music once a tenth of a second of game
        // time has passed.
        Seconds(0.1);
        Assert.True(audio.clip.name == "menu music" && audio.loop && audio.isPlaying);
    }

    [Fact]
    public void MoreGamesAndFacebookOpenTheirPages()
    {
        Load("mainMenu");
        ClickMenu("moregames");
        ClickMenu("fbLink");
        Assert.True(Said("open URL " + allAds.MORE_APPS_URL));
        Assert.True(Said("open URL https://www.facebook.com/examplegamestudio"));
    }

    [Fact]
    public void ExitPopupNoClosesItAndYesFreezesTimeAndQuits()
    {
        Load("mainMenu");
        ClickMenu("exit");
        Assert.True(On("exitwind") && MainButtonsOff());
        ClickMenu("Nopressed");
        Assert.True(!On("exitwind") && MainButtonsOn());
        Assert.False(Engine.quit);
        ClickMenu("yespressed");
        Assert.True(Engine.quit && Time.timeScale == 0);
    }

    [Fact]
    public void SettingsSaveTheSteeringAndBackReloadsTheMenu()
    {
        Load("mainMenu");
        ClickMenu("settingWindow");
        Assert.True(MainButtonsOff());
        ClickMenu("optTilt");
        Assert.Equal("Tilt", PlayerPrefs.GetString("optSteering"));
        Assert.True(MainButtonsOn());
        ClickMenu("optSteer");
        Assert.Equal("Steer", PlayerPrefs.GetString("optSteering"));
        // The text is overwritten by hand, so seeing a number there again after back shows the
        // scene was loaded afresh, not just redisplayed.
        Find("score").GetComponent<Text>().text = "changed";
        ClickMenu("back");
        Assert.Equal("mainMenu", Engine.sceneName);
        Assert.Equal("0", Find("score").GetComponent<Text>().text);
    }

    [Fact]
    public void TheSoundButtonMutesAndUnmutesWithItsSprite()
    {
        Load("mainMenu");
        var image = Find("volumeBtn").GetComponent<Image>();
        ClickMenu("triggerAudio");
        Assert.True(AudioListener.volume == 0 && image.sprite.name == "off");
        ClickMenu("triggerAudio");
        Assert.True(AudioListener.volume == 1 && image.sprite.name == "on");
    }

    [Fact]
    public void HoldingEscapeShowsTheRatePopupAndReleasingItTheExitPopup()
    {
        Load("mainMenu");
        // Escape is held across two frames. While it is held, the rate popup opens and the exit
        // popup stays closed.
        Engine.Hold("Escape");
        Engine.Frame();
        Engine.Frame();
        Assert.True(On("ratewind") && MainButtonsOff());
        Assert.False(On("exitwind"));
        // The exit popup opens only after the key is released and one more frame runs.
        Engine.Release("Escape");
        Engine.Frame();
        Assert.True(On("exitwind"));
    }
}
