/*
 * Tests levelHandler through the start's own Setup. Each test stores the level in the encrypted
 * prefs, optionally rewires the handler, switches the level object on, and then checks the scene,
 * Global and the prefs. xUnit builds a new instance per test, so the constructor resets the prefs
 * and the start flag. Other Global fields and the static Google banner carry over between tests,
 * so tests that depend on them set them first.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of levelHandler, each through the start's own scene setup.
/// </summary>
public class LevelTests
{
    public LevelTests()
    {
        // This empties only the prefs held in memory; PlayerPrefs.txt stays on disk.
        PlayerPrefs.DeleteAll();
        Global.isGameStart = false;
    }

    static levelHandler Enable(int level, Action<levelHandler> wire = null)
    {
        SecurePlayerPrefs.SetString("selectedLevel", level.ToString(), Global.PASSWORD);
        levelHandler handler = Program.Setup();
        // The hook runs after Setup but before OnEnable is sent, which lets a test swap objects
        // the level script will see.
        wire?.Invoke(handler);
        handler.gameObject.SetActive(true);
        return handler;
    }

    static void AssertPlayerAt(Transform spawn, float yaw)
    {
        Transform player = GameObject.FindWithTag("Player").transform;
        // Vector3 equality compares its fields exactly, so the player must stand precisely on the
        // spawn.
        Assert.Equal(spawn.position, player.position);
        Assert.Equal(yaw, player.rotation.eulerAngles.y);
    }

    static string Pref(string key) => SecurePlayerPrefs.GetString(key, "unset", Global.PASSWORD);

    static string MissionText() => GameObject.Find("GameOn(Clone)").GetComponent<Text>().text;

    /// <summary>
    /// Rows give level and expected scenery index, pairing levels 4 and 5 and levels 12 and 13. For
    /// example, scenery 1 is expected at (100, 0, 0) with yaw 90.
    /// </summary>
    [Theory]
    [InlineData(4, 0)]
    [InlineData(5, 1)]
    [InlineData(12, 2)]
    [InlineData(13, 3)]
    public void LevelInstantiatesItsScenery(int level, int scenery)
    {
        levelHandler handler = Enable(level);
        Transform clone = GameObject.Find(handler.scens[scenery].name + "(Clone)").transform;
        Assert.Equal(handler.scenPositions[scenery].position, clone.position);
        Assert.Equal(handler.sceneRotaion[scenery], clone.rotation.eulerAngles);
    }

    [Fact]
    public void LevelAbove16GetsNoSceneryAndLevel16sSetup()
    {
        // Level 20 is expected to get no scenery but level 16's spawn at yaw 100, its objects, a
        // kill target of 8, a rate of 6 and 120 seconds.
        levelHandler handler = Enable(20);
        Assert.DoesNotContain(GameObject.scene, obj => obj.name.StartsWith("Scenery") && obj.name.EndsWith("(Clone)"));
        AssertPlayerAt(handler.PlayerPosition16, 100);
        Assert.True(handler.ObjectsShowInLevel16[0].activeSelf);
        Assert.Equal(8, Global.targetKill);
        Assert.Equal(6f, Global.playerHealthDecRatio);
        Assert.Equal(120f, handler.timer.targetTime);
    }

    [Fact]
    public void PlayerSpawnsAndLevelObjectsSwitch()
    {
        levelHandler handler = Enable(1);
        AssertPlayerAt(handler.PlyerGenPos, 10);
        Assert.True(handler.ObjectsShowInLevel1[0].activeSelf);

        // Level 1's object is switched on before enabling level 2, to show that the level switches
        // it back off.
        handler = Enable(2, h => h.ObjectsShowInLevel1[0].SetActive(true));
        AssertPlayerAt(handler.PlayerPosition2, 40);
        Assert.False(handler.ObjectsShowInLevel1[0].activeSelf);
        Assert.True(handler.ObjectsShowInLevel2[0].activeSelf);
    }

    /// <summary>
    /// Rows give level, seconds, kill target and damage rate. Level 5 has 0 seconds, so the timer
    /// is expected to be off.
    /// </summary>
    [Theory]
    [InlineData(8, 120, 6, 1)]
    [InlineData(15, 70, 9, 3)]
    [InlineData(5, 0, 6, 1)]
    public void LevelSetsItsRules(int level, float time, int kill, float ratio)
    {
        // The timer flag and health are preset to values the level must overwrite; health is
        // expected to become 100.
        Global.useTimer = true;
        Global.playerHealth = 5;
        levelHandler handler = Enable(level);
        Assert.Equal(time > 0, Global.useTimer);
        Assert.Equal(time, handler.timer.targetTime);
        Assert.Equal(kill, Global.targetKill);
        Assert.Equal(ratio, Global.playerHealthDecRatio);
        Assert.Equal(100f, Global.playerHealth);
    }

    [Fact]
    public void PlayerWithoutTimerLeavesTimerOff()
    {
        Enable(4, h =>
        {
            // The bare replacement has no Timer and sits under the same inactive parent, and with
            // it the timer is expected to stay off.
            GameObject bare = new GameObject("Bare") { tag = "Player" };
            bare.transform.SetParent(h.Player.transform.parent, false);
            h.Player = bare;
        });
        Assert.False(Global.useTimer);
    }

    [Fact]
    public void BonusStepsAtLevel3ThenLevel7AndIsSaved()
    {
        File.Delete("PlayerPrefs.txt");
        Enable(7);
        // Level 7 is expected to change nothing while the count is unset. Level 3 then sets the
        // count to 2 with the bonus shown, repeating level 3 changes neither value, and level 7
        // then steps the count to 3.
        Assert.Equal("unset", Pref("showBonusCount"));

        Enable(3);
        Assert.Equal("2", Pref("showBonusCount"));
        Assert.Equal("true", Pref("showBonus"));
        Assert.Contains("showBonusCount", File.ReadAllText("PlayerPrefs.txt"));

        SecurePlayerPrefs.SetString("showBonus", "false", Global.PASSWORD);
        Enable(3);
        Assert.Equal("2", Pref("showBonusCount"));
        Assert.Equal("false", Pref("showBonus"));

        Enable(7);
        Assert.Equal("3", Pref("showBonusCount"));
        Assert.Equal("true", Pref("showBonus"));
    }

    [Fact]
    public void MissionMenuShowsTheObjective()
    {
        levelHandler handler = Enable(9);
        Assert.Same(handler.parentObject, GameObject.Find("GameOn(Clone)").transform.parent);
        Assert.Equal("Kill 8 enemies in 120 seconds", MissionText());
        Assert.True(handler.healtbar.activeSelf);

        // Level 1 has no timer, so the objective is expected to omit the seconds; health bar null
        // must not stop the text.
        Enable(1, h => h.healtbar = null);
        Assert.Equal("Kill 6 enemies", MissionText());
    }

    /// <summary>
    /// Only the exact string False mutes. An absent or lowercase value is expected to raise the
    /// preset 0.5 volume back to 1.
    /// </summary>
    [Theory]
    [InlineData(null, 1)]
    [InlineData("False", 0)]
    [InlineData("false", 1)]
    public void MusicOnFalseMutes(string musicOn, float volume)
    {
        if (musicOn != null)
        {
            SecurePlayerPrefs.SetString("MusicOn", musicOn, Global.PASSWORD);
        }
        AudioListener.volume = 0.5f;
        Enable(1);
        Assert.Equal(volume, AudioListener.volume);
    }

    [Fact]
    public void AdsAndAnalyticsStart()
    {
        StringWriter output = new StringWriter();
        // Captures the stubs' printed calls so the test can check which ad and analytics calls
        // ran.
        Console.SetOut(output);
        Global.ismainMenu = true;
        Screen.sleepTimeout = 0;
        levelHandler handler = Enable(6);
        foreach (string call in new[] { "StartApp: loadAd", "Google: RequestInterstitial", "Chartboost: cacheMoreApps", "StartLevel_6" })
        {
            Assert.Contains(call, output.ToString());
        }
        Assert.True(GoogleMobileAdsScript.bannerView.isShowingBanner);
        Assert.False(handler.startAppAds.isShowingBanner);
        Assert.False(Global.ismainMenu);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        // With StartApp's banner already showing, the Google banner is expected to stay hidden
        // while StartApp adds its banner.
        Enable(6, h => h.startAppAds.isShowingBanner = true);
        Assert.False(GoogleMobileAdsScript.bannerView.isShowingBanner);
        Assert.Contains("StartApp: addBanner", output.ToString());
    }

    [Fact]
    public void PlayerMayMoveOnlyOutsideTheListedLevels()
    {
        Assert.False(Enable(3).AllowToMovePlayer());
        Assert.True(Enable(2).AllowToMovePlayer());
    }

    [Fact]
    public void TapOnTheTutorialStartsTheGame()
    {
        levelHandler handler = Enable(1);
        Program.Frame();
        Assert.Contains(handler.txtTutorial, GUI.drawn);
        Assert.False(Global.isGameStart);

        // The tap at (10, 10) is expected to hit the tutorial's button. The next frame starts the
        // game, and on the frame after that nothing is drawn.
        GUI.tap = new Vector3(10, 10, 0);
        Program.Frame();
        Assert.True(Global.isGameStart);
        Program.Frame();
        Assert.Empty(GUI.drawn);
    }
}
