/*
 * Builds a level each time the component is enabled. It reads the saved selected level,
 * instantiates the scene prefab for that level's band, starts ad loading and spawns the game UI.
 * Then one branch per level spawns the player at that level's spawn point, switches that level's
 * object sets on or off, and writes the kill target, health drain ratio and timer settings into
 * the static Global state. Afterwards it refreshes mission objectives, applies the music setting
 * and shows a banner. Other code can call AllowToMovePlayer to ask whether the level forbids
 * movement, while OnGUI shows a tutorial overlay until a tap sets Global.isGameStart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All level setup happens in OnEnable, so disabling and re-enabling the component runs the whole
/// sequence again, including another player instantiation.
/// </summary>
public class levelHandler : MonoBehaviour
{
    /// <summary>
    /// Spawn points for levels 2 to 16, one per level; level 1 uses PlyerGenPos instead. Only the
    /// point for the selected level is read.
    /// </summary>
    public Transform PlayerPosition2;
    public Transform PlayerPosition3;
    public Transform PlayerPosition4;
    public Transform PlayerPosition5;
    public Transform PlayerPosition6;
    public Transform PlayerPosition7;
    public Transform PlayerPosition8;
    public Transform PlayerPosition9;
    public Transform PlayerPosition10;
    public Transform PlayerPosition11;
    public Transform PlayerPosition12;
    public Transform PlayerPosition13;
    public Transform PlayerPosition14;
    public Transform PlayerPosition15;
    public Transform PlayerPosition16;

    public GameObject Player;
    public GameObject menuCam;
    public Transform PlyerGenPos;
    /// <summary>
    /// Per-level object sets. A level's branch activates its own array and, for some levels,
    /// deactivates the previous level's array.
    /// </summary>
    public GameObject[] ObjectsShowInLevel1;
    public GameObject[] ObjectsShowInLevel2;
    public GameObject[] ObjectsShowInLevel3;
    public GameObject[] ObjectsShowInLevel4;
    public GameObject[] ObjectsShowInLevel5;
    public GameObject[] ObjectsShowInLevel6;
    public GameObject[] ObjectsShowInLevel7;
    public GameObject[] ObjectsShowInLevel8;
    public GameObject[] ObjectsShowInLevel9;
    public GameObject[] ObjectsShowInLevel10;
    public GameObject[] ObjectsShowInLevel11;
    public GameObject[] ObjectsShowInLevel12;
    public GameObject[] ObjectsShowInLevel13;
    public GameObject[] ObjectsShowInLevel14;
    public GameObject[] ObjectsShowInLevel15;
    public GameObject[] ObjectsShowInLevel16;

    public RuntimeAnimatorController[] AnimControllerList;
    public GameObject OilDrumLevel1;
    public GameObject OilDrum;
    public Transform oilDrumPosLvl1;
    public Transform oilDrumPosLvl3;
    public Transform oilDrumPosLvl5;
    public Transform oilDrumPosLvl10;
    public Timer timer;
    public GameObject GameOn;
    /// <summary>
    /// Instance of the GameOn prefab, created in OnEnable and parented under parentObject.
    /// </summary>
    GameObject currentMenus;
    public Transform parentObject;
    public GameObject healtbar;
    MissonObjective missonObjective;
    Animator animator;
    bool isFirstTimeUpdate;

    /// <summary>
    /// Level number read in OnEnable; AllowToMovePlayer compares against it.
    /// </summary>
    int selectedLevel = 1;
    public string playerTag = "Player";
    public Texture txtTutorial;
    /// <summary>
    /// Captured once in OnEnable from the screen size at that moment; OnGUI reuses it for both the
    /// overlay texture and the invisible button.
    /// </summary>
    Rect rectFullScreen;
    public GUIStyle guiEmptyStyle;

    /// <summary>
    /// Levels in which AllowToMovePlayer returns false. For example, level 4 is listed so movement
    /// is refused, while level 7 is not listed so it is allowed.
    /// </summary>
    int[] levelInPlayerNotMove = new int[] { 3, 4, 5, 6, 10, 11, 12, 13, 16, 20, 21, 22, 23 };
    /// <summary>
    /// scens, scenPositions and sceneRotaion are parallel arrays indexed by level band 0 to 3, so
    /// each needs at least four entries for OnEnable's scene selection.
    /// </summary>
    public GameObject[] scens;
    public Transform[] scenPositions;
    public Vector3[] sceneRotaion;

    public StartAppAds startAppAds;

    private void OnEnable()
    {
        // Falls back to level 1 when no selectedLevel value has been stored.
        selectedLevel = SecurePlayerPrefs.GetInt("selectedLevel", "1", Global.PASSWORD);
        // Picks the scene prefab by band: levels up to 4 use index 0, 5 to 9 use 1, 10 to 12 use
        // 2, and 13 to 16 use 3. For example, level 7 gives index 1. A level above 16 matches no
        // band and instantiates no scene, although the level branch further down still runs its >=
        // 16 case.
        if (selectedLevel <= 4)
        {
            Instantiate(scens[0], scenPositions[0].position, Quaternion.Euler(sceneRotaion[0]));
        }
        else if (selectedLevel >= 5 && selectedLevel <= 9)
        {
            Instantiate(scens[1], scenPositions[1].position, Quaternion.Euler(sceneRotaion[1]));
        }
        else if (selectedLevel >= 10 && selectedLevel <= 12)
        {
            Instantiate(scens[2], scenPositions[2].position, Quaternion.Euler(sceneRotaion[2]));
        }
        else if (selectedLevel >= 13 && selectedLevel <= 16)
        {
            Instantiate(scens[3], scenPositions[3].position, Quaternion.Euler(sceneRotaion[3]));
        }
        // Full-screen rectangle and an empty style, used by OnGUI so that the tutorial button
        // draws nothing over the texture.
        rectFullScreen = new Rect(0, 0, Screen.width, Screen.height);
        guiEmptyStyle = new GUIStyle();
        Global.ismainMenu = false;
        // Starts loading the various ad SDKs up front, so BannerAd at the end of this method can
        // check whether a banner is ready.
        startAppAds.loadAd();

        GoogleMobileAdsScript.RequestInterstitial();
        GoogleMobileAdsScript.RequestBanner();
        ChartboostSDK.Chartboost.setAutoCacheAds(true);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
        // Keeps the device screen from dimming while the level runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        print(selectedLevel);


        //**** setting pre defined objective objects
        currentMenus = GameObject.Instantiate(GameOn);
        // Passing false keeps the instantiated UI's local position, rotation and scale relative to
        // parentObject instead of preserving its world placement.
        currentMenus.transform.SetParent(parentObject.transform, false);

        // Unity's null check means the health bar is shown only when one is assigned in the
        // inspector.
        if (healtbar)
        {
            healtbar.SetActive(true);
        }

        Debug.Log(selectedLevel + " level");



        // Health and the timer flag are reset on every enable. useTimer stays false unless the
        // level branch below finds a Timer and switches it on.
        Global.playerHealth = 100.0f;

        FB.AppEvents.LogEvent("fb_mobile_activate_app", null, new Dictionary<string, object>() { { "fb_description", "StartLevel_" + selectedLevel } });
        Global.useTimer = false;

        //*** genreting Level Required Objects

        #region Set Player in Level and Enimes Settings

        //*********Place Player in Side Level Preset Player Position
        if (selectedLevel == 1)
        {
            Instantiate(Player, PlyerGenPos.transform.position, Quaternion.Euler(0, 10, 0));

            if (ObjectsShowInLevel1 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel1)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            // Level 1 needs 6 kills, and health drains at ratio 0.2.
            Global.targetKill = 6;
            Global.playerHealthDecRatio = 0.2f;
        }
        else if (selectedLevel == 2)
        {

            if (ObjectsShowInLevel1 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel1)
                {

                    {


                        obj.SetActive(false);
                    }

                }
            }


            Instantiate(Player, PlayerPosition2.transform.position, Quaternion.Euler(0, 40, 0));

            if (ObjectsShowInLevel2 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel2)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }
            Global.targetKill = 8;
            Global.playerHealthDecRatio = 0.3f;
        }
        else if (selectedLevel == 3)
        {

            if (ObjectsShowInLevel2 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel2)
                {

                    {


                        obj.SetActive(false);
                    }

                }
            }


            Instantiate(Player, PlayerPosition3.transform.position, Quaternion.Euler(0, -40, 0));
            // Looks up the Timer on the object tagged Player, which can be the instance spawned on
            // the line above. The countdown is enabled only if that component exists.
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }

            if (ObjectsShowInLevel3 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel3)
                {

                    {
                        obj.SetActive(true);
                    }

                }
                // On this level the kill target is written only when ObjectsShowInLevel3 is
                // non-null; otherwise Global.targetKill keeps whatever value it already had.
                Global.targetKill = 8;
            }
            Global.playerHealthDecRatio = 0.5f;
            // A one-time bonus flag. The first entry into level 3 with a count of 1 advances the
            // count to 2 and sets showBonus, so later entries skip this block.
            if (SecurePlayerPrefs.GetInt("showBonusCount", "1", Global.PASSWORD) == 1)
            {
                SecurePlayerPrefs.SetString("showBonusCount", "2", Global.PASSWORD);
                SecurePlayerPrefs.SetString("showBonus", "true", Global.PASSWORD);
                PlayerPrefs.Save();
            }
        }
        else if (selectedLevel == 4)
        {
            if (ObjectsShowInLevel4 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel4)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }

            Instantiate(Player, PlayerPosition4.transform.position, Quaternion.Euler(0, -40, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }
            Global.targetKill = 6;
            Global.playerHealthDecRatio = 1;
        }

        else if (selectedLevel == 5)
        {



            if (ObjectsShowInLevel4 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel4)
                {

                    {


                        obj.SetActive(false);
                    }

                }
            }


            Instantiate(Player, PlayerPosition5.transform.position, Quaternion.Euler(0, 40, 0));
            // Level 5 fetches the Timer but neither enables Global.useTimer nor sets a target
            // time, so the countdown stays off for this level.
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (ObjectsShowInLevel5 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel5)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Global.playerHealthDecRatio = 1;
            Global.targetKill = 6;
        }
        else if (selectedLevel == 6)
        {
            Instantiate(Player, PlayerPosition6.transform.position, Quaternion.Euler(0, 45, 0));

            if (ObjectsShowInLevel5 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel5)
                {

                    {


                        obj.SetActive(false);
                    }

                }
            }


            if (ObjectsShowInLevel6 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel6)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }
            Global.playerHealthDecRatio = 1.6f;
            Global.targetKill = 8;



        }
        else if (selectedLevel == 7)
        {

            if (ObjectsShowInLevel6 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel6)
                {

                    {

                        obj.SetActive(false);
                    }

                }
            }



            Instantiate(Player, PlayerPosition7.transform.position, Quaternion.Euler(0, -30, 0));

            if (ObjectsShowInLevel7 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel7)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }
            Global.targetKill = 8;
            // Second step of the bonus sequence. It fires only when the count is 2, which the
            // level 3 block sets, then advances the count to 3 and raises showBonus again.
            if (SecurePlayerPrefs.GetInt("showBonusCount", "1", Global.PASSWORD) == 2)
            {
                SecurePlayerPrefs.SetString("showBonusCount", "3", Global.PASSWORD);
                SecurePlayerPrefs.SetString("showBonus", "true", Global.PASSWORD);
                PlayerPrefs.Save();
            }
            Global.playerHealthDecRatio = 1.4f;
        }


        else if (selectedLevel == 8)
        {
            if (ObjectsShowInLevel7 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel7)
                {

                    {


                        obj.SetActive(false);
                    }

                }
            }


            Instantiate(Player, PlayerPosition8.transform.position, Quaternion.Euler(0, 0, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {

                Global.useTimer = true;
                timer.targetTime = 120;
            }

            if (ObjectsShowInLevel8 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel8)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }

            Global.targetKill = 6;
            Global.playerHealthDecRatio = 1;


        }

        else if (selectedLevel == 9)
        {
            Instantiate(Player, PlayerPosition9.transform.position, Quaternion.Euler(0, -40, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }
            if (ObjectsShowInLevel9 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel9)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Global.targetKill = 8;
            Global.playerHealthDecRatio = 0.7f;

        }
        else if (selectedLevel == 10)
        {
            if (ObjectsShowInLevel10 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel10)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Instantiate(Player, PlayerPosition10.transform.position, Quaternion.Euler(0, 50, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }
            Global.targetKill = 6;
            Global.playerHealthDecRatio = 0.5f;

        }
        else if (selectedLevel == 11)
        {

            if (ObjectsShowInLevel11 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel11)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Instantiate(Player, PlayerPosition11.transform.position, Quaternion.Euler(0, -70, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }

            Global.targetKill = 10;
            Global.playerHealthDecRatio = 1.5f;
        }
        else if (selectedLevel == 12)
        {
            if (ObjectsShowInLevel12 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel12)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Instantiate(Player, PlayerPosition12.transform.position, Quaternion.Euler(0, -40, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }

            Global.targetKill = 8;
            Global.playerHealthDecRatio = 0.9f;


        }
        else if (selectedLevel == 13)
        {
            if (ObjectsShowInLevel13 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel13)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Instantiate(Player, PlayerPosition13.transform.position, Quaternion.Euler(0, -20, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }

            Global.targetKill = 8;
            Global.playerHealthDecRatio = 1.5f;

        }
        else if (selectedLevel == 14)
        {
            if (ObjectsShowInLevel14 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel14)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Instantiate(Player, PlayerPosition14.transform.position, Quaternion.Euler(0, -90, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }

            Global.targetKill = 8;
            Global.playerHealthDecRatio = 4f;

        }
        else if (selectedLevel == 15)
        {
            if (ObjectsShowInLevel15 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel15)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Instantiate(Player, PlayerPosition15.transform.position, Quaternion.Euler(0, -10, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                // Level 15 gives 70 seconds, while the other timed levels use 120.
                timer.targetTime = 70;
            }

            Global.targetKill = 9;
            Global.playerHealthDecRatio = 3;

        }
        else if (selectedLevel >= 16)
        {
            if (ObjectsShowInLevel16 != null)
            {

                foreach (GameObject obj in ObjectsShowInLevel16)
                {

                    {
                        obj.SetActive(true);
                    }

                }
            }


            Instantiate(Player, PlayerPosition16.transform.position, Quaternion.Euler(0, 100, 0));
            timer = GameObject.FindWithTag("Player").GetComponent<Timer>();
            if (timer != null)
            {
                Global.useTimer = true;
                timer.targetTime = 120;
            }

            Global.targetKill = 8;
            Global.playerHealthDecRatio = 6;

        }


        ////*** evaluating Mission objective only 
        GameObject missionObj = GameObject.Find("GameOn(Clone)");
        if (missionObj != null)
        {
            missionObj.GetComponent<MissonObjective>().UpdateMissionObjectives();
        }
        // Only the exact string "False" mutes; any other stored value, including the default
        // "True", restores full volume.
        if (SecurePlayerPrefs.GetString("MusicOn", "True", Global.PASSWORD) == "False")
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
        BannerAd();
        #endregion

    }



    /// <summary>
    /// Linear scan over levelInPlayerNotMove. It returns false on the first match with
    /// selectedLevel, and true when no entry matches.
    /// </summary>
    public bool AllowToMovePlayer()
    {
        foreach (int level in levelInPlayerNotMove)
        {
            if (selectedLevel == level)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Prefers the Google banner when it has loaded and the other SDK's banner is not already up.
    /// Otherwise, if the Google banner is not showing, it falls back to adding the other SDK's
    /// banner. If the Google banner is already showing, neither call is made.
    /// </summary>
    void BannerAd()
    {
        if (GoogleMobileAdsScript.bannerView.isLoaded && !startAppAds.isShowingBanner)
        {

            GoogleMobileAdsScript.bannerView.Show();
        }
        else if (!GoogleMobileAdsScript.bannerView.isShowingBanner)
        {
            startAppAds.addBanner();
        }
    }

    private void OnGUI()
    {

        // While the game has not started, a tutorial texture covers the screen together with an
        // invisible full-screen button. The first tap anywhere sets Global.isGameStart, and from
        // the next GUI pass onward nothing is drawn here.
        if (!Global.isGameStart)
        {

            GUI.DrawTexture(rectFullScreen, txtTutorial);
            if (GUI.Button(rectFullScreen, string.Empty, guiEmptyStyle))
            {
                Global.isGameStart = true;
            }
        }


    }
}
