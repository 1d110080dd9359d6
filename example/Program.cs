/*
 * Runs one level's scene without an engine. It stores the level number and an optional music flag
 * in the encrypted prefs, builds the scene with Setup, and switches the level object on. It then
 * prints what the level produced: scenery, player, the level objects that are switched on, mission
 * text, rules, ads and bonus prefs. Finally it plays GUI frames around a tap. The Level object
 * starts inactive, so the SetActive(true) call is what sends OnEnable to its script, and the prefs
 * must already be written at that point.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for the level's scene. It stores the chosen level, lays out the
/// scene as the inspector would, enables the level, runs its GUI frames around a tap and prints
/// what a player would see.
/// </summary>
public static class Program
{
    /// <summary>
    /// The first argument, the level, is required; the second, stored as MusicOn exactly as given,
    /// is optional.
    /// </summary>
    static void Main(string[] args)
    {
        SecurePlayerPrefs.SetString("selectedLevel", args[0], Global.PASSWORD);
        if (args.Length > 1)
        {
            SecurePlayerPrefs.SetString("MusicOn", args[1], Global.PASSWORD);
        }
        levelHandler level = Setup();
        level.gameObject.SetActive(true);

        // Clones are named "NAME(Clone)", and Find skips objects that are not active in the
        // hierarchy, so the prefabs under the inactive Prefabs parent never match. This yields
        // null when no scenery was cloned, as the tests expect above level 16.
        GameObject scenery = level.scens.Select(prefab => GameObject.Find(prefab.name + "(Clone)")).FirstOrDefault(clone => clone != null);
        // The Player prefab sits under the inactive Prefabs parent, so this finds the clone, which
        // keeps the tag copied from the prefab.
        GameObject player = GameObject.FindWithTag("Player");
        GameObject menu = GameObject.Find("GameOn(Clone)");
        Console.WriteLine("Scenery: " + (scenery ? Describe(scenery) : "none"));
        Console.WriteLine("Player: " + Describe(player));
        // Setup creates every ObjectsShowInLevel object switched off, so any name listed here was
        // turned on after enabling.
        Console.WriteLine("Level objects on: " + string.Join(", ", GameObject.scene.Where(obj => obj.activeSelf && obj.name.StartsWith("ObjectsShowInLevel")).Select(obj => obj.name)));
        // The tests expect this parent to be the Canvas that Setup stores as parentObject.
        Console.WriteLine("Mission under " + menu.transform.parent.gameObject.name + ": " + menu.GetComponent<Text>().text + "; health bar shown: " + level.healtbar.activeSelf);
        Console.WriteLine("Rules: kill " + Global.targetKill + ", damage rate " + Global.playerHealthDecRatio + ", health " + Global.playerHealth + ", timer " + (Global.useTimer ? level.timer.targetTime + " s" : "off"));
        // bannerView is set only by RequestBanner, so this line needs that call to have run during
        // enabling.
        Console.WriteLine("Volume: " + AudioListener.volume + "; banner: " + (GoogleMobileAdsScript.bannerView.isShowingBanner ? "Google" : level.startAppAds.isShowingBanner ? "StartApp" : "none"));
        Console.WriteLine("Main menu: " + Global.ismainMenu + "; screen sleep timeout: " + Screen.sleepTimeout);
        Console.WriteLine("Bonus: showBonusCount " + SecurePlayerPrefs.GetString("showBonusCount", "unset", Global.PASSWORD) + ", showBonus " + SecurePlayerPrefs.GetString("showBonus", "unset", Global.PASSWORD));
        Console.WriteLine("Player may move: " + level.AllowToMovePlayer());

        // This first frame draws the tutorial. The tap is set afterwards so that a button can take
        // it during the next frame.
        Frame();
        Console.WriteLine("Frame 1: tutorial drawn " + GUI.drawn.Contains(level.txtTutorial) + ", game started " + Global.isGameStart);
        // With the 1280 by 720 screen, this taps at (640, 360).
        GUI.tap = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Frame();
        Frame();
        Console.WriteLine("Tap, frame 3: tutorial drawn " + GUI.drawn.Contains(level.txtTutorial) + ", game started " + Global.isGameStart);
    }

    /// <summary>
    /// Lays out the level's scene as the inspector would and returns its script, whose object is
    /// not active yet.
    /// </summary>
    public static levelHandler Setup()
    {
        // Clearing the scene lets Setup run repeatedly, as the tests do, but Global's static
        // fields and the prefs keep their values.
        GameObject.scene.Clear();
        // Being inactive keeps the prefab originals out of Find, FindWithTag and Frame. Their own
        // activeSelf stays true, so clones copy it as active.
        Transform prefabs = Make("Prefabs", false, null).transform;
        levelHandler level = Make("Level", false, null).AddComponent<levelHandler>();
        level.scens = new GameObject[4];
        level.scenPositions = new Transform[4];
        level.sceneRotaion = new Vector3[4];
        // Scenery i is placed at (i*100, 0, 0) with yaw i*90; for example, index 2 sits at (200,
        // 0, 0) facing 180.
        for (int i = 0; i < 4; i++)
        {
            level.scens[i] = Make("Scenery" + (i + 1), true, prefabs);
            level.scenPositions[i] = Make("SceneryPosition" + (i + 1), true, null).transform;
            level.scenPositions[i].position = new Vector3(i * 100, 0, 0);
            level.sceneRotaion[i] = new Vector3(0, i * 90, 0);
        }
        level.Player = Make("Player", true, prefabs);
        level.Player.tag = "Player";
        level.Player.AddComponent<Timer>();
        level.GameOn = Make("GameOn", true, prefabs);
        level.GameOn.AddComponent<Text>();
        level.GameOn.AddComponent<MissonObjective>();
        level.parentObject = Make("Canvas", true, null).transform;
        for (int n = 1; n <= 16; n++)
        {
            // Spawn n is placed at (n, 0, 10n); PlayerPosition16, for example, is at (16, 0, 160).
            Transform spawn = Make("PlayerPosition" + n, true, null).transform;
            spawn.position = new Vector3(n, 0, n * 10);
            // Fields are set by name through reflection, so renaming any of them makes GetField
            // return null. Spawn 1 goes into PlyerGenPos.
            typeof(levelHandler).GetField(n == 1 ? "PlyerGenPos" : "PlayerPosition" + n).SetValue(level, spawn);
            typeof(levelHandler).GetField("ObjectsShowInLevel" + n).SetValue(level, new[] { Make("ObjectsShowInLevel" + n, false, null) });
        }
        level.healtbar = Make("HealthBar", false, null);
        level.startAppAds = Make("StartApp", true, null).AddComponent<StartAppAds>();
        // The texture carries only a name; tests find it in GUI.drawn by reference.
        level.txtTutorial = new Texture { name = "Tutorial" };
        return level;
    }

    /// <summary>
    /// Runs one GUI frame: OnGUI of every active object in the scene.
    /// </summary>
    public static void Frame()
    {
        // Clearing drawn first means it holds only this frame's textures.
        GUI.drawn.Clear();
        foreach (GameObject obj in GameObject.scene.Where(obj => obj.activeInHierarchy))
        {
            obj.SendMessage("OnGUI");
        }
    }

    /// <summary>
    /// A new object already has activeSelf true, so SetActive(true) here sends no OnEnable; only
    /// the later switch of the inactive Level object does.
    /// </summary>
    static GameObject Make(string name, bool active, Transform parent)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(active);
        obj.transform.SetParent(parent, false);
        return obj;
    }

    static string Describe(GameObject obj) => obj.name + " at " + obj.transform.position + " facing yaw " + obj.transform.rotation.eulerAngles.y;
}
