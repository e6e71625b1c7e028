/*
 * Runs one gameplay session: Start finds the scene's UI, sound, fade and cash services, reads the
 * level index saved under "LevelToLoad", and configures that level's reward cash, time limit, kill
 * target, wolf spawn and follow camera. Each kill reported to enemyDeadCountCheck is compared
 * against per-level thresholds that open further portals and finally activate the level's
 * completion spawner. The Timing coroutine counts timeAmount down once per second and fails the
 * level when it runs out, while ArrowPointing aims the guide arrow every frame. Both are started
 * and stopped by string name, so those names must match the method names. Completion and failure
 * change Time.timeScale, update PlayerPrefs counters and hand off to UiManager panels, and the
 * transform coroutines swap the player between wolf and helicopter behind fades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVP;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public UiManager uimanager;
    public VehicleCameraController vehicelCam;
    public SoundController soundcontroller;
    public PlayerHealth playerHealth;
    CashManager cashManager;
    FadeInOut fade;
    /// <summary>
    /// levelmanaging activates gameLevels[levelNo] for indices 0 through 9, so the array needs ten
    /// entries for every level to load.
    /// </summary>
    public GameObject[] gameLevels; //0 IS THE FIRST LEVEL OBJECT
    /// <summary>
    /// Zero-based index read from PlayerPrefs in Start; analytics and the unlock logic report it as
    /// currentlevel + 1.
    /// </summary>
    public int currentlevel;

    public Text timeText;
    /// <summary>
    /// timefail is set by Timing when the countdown passes zero.
    /// </summary>
    public bool timefail, hitfail;
    public Text turnAlertText,stationAlertText;
    /// <summary>
    /// Seconds left on the level clock. Timing decrements it, and on completion the remaining value
    /// is passed to cashManager.GoForReward together with levelCash.
    /// </summary>
    public int timeAmount;
    /// <summary>
    /// Derived from timeAmount each tick as timeAmount / 60 and timeAmount % 60; they are only used
    /// to build the clock text.
    /// </summary>
    int minutes, seconds;
    /// <summary>
    /// ArrowPointing turns vehicleArrow toward targetPositionForArrow every frame until completion
    /// or failure stops it.
    /// </summary>
    public  GameObject vehicleArrow, targetPositionForArrow;
        public GameObject animCam;

    [Header("Game Variables")]
    public GameObject wolf;
    public GameObject helicopter;
    public GameObject bumbleBeeEnemy;
    public GameObject assualtMechRobotEnemy;
    public GameObject tranformationModel;
    /// <summary>
    /// The object AI enemies chase. levelmanaging sets it to the wolf only for level 0; the swap
    /// coroutines set it to the helicopter or wolf on each transformation.
    /// </summary>
    public GameObject currentPlayer;
    public GameObject shootButton;
    public int levelCash;
    /// <summary>
    /// Cumulative kills for the whole level, never reset here, so enemyDeadCountCheck's thresholds
    /// are running totals (for example 3, 6, 9), not per-wave counts.
    /// </summary>
    public int enemiesDeadCount;

    [Header("Level 1 Objects")]
    public GameObject level1WolfSpwanPoint;
    public GameObject[] level1EnemiesSpwanPoints;
    public GameObject level1EnmiesOpenPortal,level1CompleteSpwaner;

    [Header("Level 2 Objects")]
    public GameObject level2WolfSpwanPoint;
    public GameObject[] level2EnemiesSpwanPoints;
    public GameObject level2EnmiesOpenPortal, level2CompleteSpwaner;

    [Header("Level 3 Objects")]
    public GameObject level3WolfSpwanPoint;
    public GameObject[] level3EnemiesSpwanPoints;
    public GameObject level3EnmiesOpenPortal1, level3EnmiesOpenPortal2, level3EnmiesOpenPortal3,level3CompleteSpwaner;

    [Header("Level 4 Objects")]
    public GameObject level4WolfSpwanPoint;
    public GameObject[] level4EnemiesSpwanPoints;
    public GameObject level4EnmiesOpenPortal1, level4EnmiesOpenPortal2,level4CompleteSpwaner;
    
    [Header("Level 5 Objects")]
    public GameObject level5WolfSpwanPoint;
    public GameObject[] level5EnemiesSpwanPoints;
    public GameObject level5EnmiesOpenPortal1, level5EnmiesOpenPortal2, level5CompleteSpwaner;

    [Header("Level 6 Objects")]
    public GameObject level6WolfSpwanPoint;
    public GameObject[] level6EnemiesSpwanPoints;
    public GameObject level6EnmiesOpenPortal1, level6EnmiesOpenPortal2,level6CompleteSpwaner;
    
    [Header("Level 7 Objects")]
    public GameObject level7WolfSpwanPoint;
    public GameObject[] level7EnemiesSpwanPoints;
    public GameObject level7EnmiesOpenPortal1, level7EnmiesOpenPortal2, level7EnmiesOpenPortal3,level7CompleteSpwaner;

    [Header("Level 8 Objects")]
    public GameObject level8WolfSpwanPoint;
    public GameObject[] level8EnemiesSpwanPoints;
    public GameObject level8EnmiesOpenPortal1, level8EnmiesOpenPortal2,level8CompleteSpwaner;

    [Header("Level 9 Objects")]
    public GameObject level9WolfSpwanPoint;
    public GameObject[] level9EnemiesSpwanPoints;
    public GameObject level9EnmiesOpenPortal1, level9EnmiesOpenPortal2,level9CompleteSpwaner;

    [Header("Level 10 Objects")]
    public GameObject level10WolfSpwanPoint;
    public GameObject[] level10EnemiesSpwanPoints;
    public GameObject level10EnmiesOpenPortal1, level10EnmiesOpenPortal2, level10CompleteSpwaner;
   
    bool afterObjective;
    /// <summary>
    /// enemyShowCount is the per-wave kill count shown in the objective text and is reset to 0 at
    /// each threshold; totalCount is the per-wave target set by levelmanaging.
    /// </summary>
    public int enemyShowCount,totalCount;
    /// <summary>
    /// Local copy of the "RateUS" completion counter that decides when the rating prompt appears.
    /// </summary>
    int checkforRateUS;
    public bool ratepanel;
    public bool ispausednow;
    public bool havetoUseCar;
    public GameObject tutorialImg;
    public GameObject carFuel;
    public float fuelPalenty,fuelAmount;
    //Mini objective
    public GameObject miniObj;
    public Text miniObjText;
   
    /// <summary>
    /// Time.timeScale is global and survives scene loads, and the pause, reward and fail paths set
    /// it to 0, so it is restored before anything in this scene runs.
    /// </summary>
    void  Awake() {
        Time.timeScale = 1;
    }

    void Start()
    {
        // These lookups run before levelmanaging, which needs the scene services in place;
        // FindObjectOfType returns only active objects, so any of these comes back null if its
        // object is inactive.
        uimanager = FindObjectOfType(typeof(UiManager)) as UiManager;
        soundcontroller = FindObjectOfType(typeof(SoundController)) as SoundController;
        fade = FindObjectOfType(typeof(FadeInOut)) as FadeInOut;
        cashManager = FindObjectOfType(typeof(CashManager)) as CashManager;
        // GetInt returns 0 when the key was never written, so a fresh install starts at the first
        // level.
        currentlevel = PlayerPrefs.GetInt("LevelToLoad");
        levelmanaging(currentlevel);
         GA_Analytics.LogScreen("Gameplay Level"+(currentlevel+1)+"Screen");
         GA_Analytics.GamePlayStart(currentlevel+1);
         // Started with a string so the fail and completion paths can stop it with
         // StopCoroutine("ArrowPointing"). The level clock is not started here; HitOkay or
         // StartTestTime starts it later.
         StartCoroutine("ArrowPointing");
    }

    /// <summary>
    /// Sets the reward, time limit and per-wave kill target for the chosen level, points the camera
    /// at the wolf, places the wolf at that level's spawn point and enables the level object. An
    /// index outside 0–9 matches no case and configures nothing.
    /// </summary>
    public void levelmanaging(int levelNo)
    {
        switch (levelNo)
        {
            case 0:
                {
                    levelCash = 200;
                    timeAmount = 200;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    // This first text is not zero-padded: for 200 seconds it reads " 3:20", and
                    // for 300 it reads " 5:0" until Timing redraws it as " 05:00".
                    timeText.text = " " + minutes + ":" + seconds;
                    // totalCount equals the gap between kill thresholds in enemyDeadCountCheck, so
                    // the "Kill x/y" text fills exactly at each threshold; for level 2 the target
                    // is 2 and the thresholds are 2, 4 and 6.
                    totalCount = 2;
                   
                    currentPlayer = wolf;
                    // The camera target and follow settings are assigned before the camera object
                    // is enabled, so its first active frame already follows the wolf.
                    VehicleCameraControl(0);
                    vehicelCam.gameObject.SetActive(true);
                    // The wolf is moved to the spawn point while it is still inactive and only
                    // then enabled.
                    wolf.transform.SetPositionAndRotation(level1WolfSpwanPoint.transform.position, level1WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[0].SetActive(true);
                    break;
                }

            case 1:
                {
                    levelCash = 300;
                    timeAmount = 300;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    VehicleCameraControl(0);
                    totalCount = 4;
                    vehicelCam.gameObject.SetActive(true);
                    wolf.transform.SetPositionAndRotation(level2WolfSpwanPoint.transform.position, level2WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true); 
                    gameLevels[1].SetActive(true);
                    break;
                }
            case 2:
                {
                    levelCash = 450;
                    timeAmount = 450;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    VehicleCameraControl(0);
                    totalCount = 2;
                    vehicelCam.gameObject.SetActive(true);
                    wolf.transform.SetPositionAndRotation(level3WolfSpwanPoint.transform.position, level3WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[2].SetActive(true);
                    break;
                }
            case 3:
                {
                    levelCash = 450;
                    timeAmount = 450;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    totalCount = 3;
                    vehicelCam.gameObject.SetActive(true);
                    VehicleCameraControl(0);
                    vehicelCam.gameObject.SetActive(true);
                    wolf.transform.SetPositionAndRotation(level4WolfSpwanPoint.transform.position, level4WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[3].SetActive(true);
                    break;
                }
            case 4:
                {
                    levelCash = 500;
                    timeAmount = 500;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    totalCount = 4;
                    VehicleCameraControl(0);
                    vehicelCam.gameObject.SetActive(true);
                    wolf.transform.SetPositionAndRotation(level5WolfSpwanPoint.transform.position, level5WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[4].SetActive(true);
                    break;
                }
            case 5:
                {
                    levelCash = 540;
                    timeAmount = 540;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    totalCount = 5;
                    VehicleCameraControl(0);
                    vehicelCam.gameObject.SetActive(true); wolf.transform.SetPositionAndRotation(level6WolfSpwanPoint.transform.position, level6WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[5].SetActive(true);
                    break;
                }
            case 6:
                {
                    levelCash = 540;
                    timeAmount = 540;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    totalCount = 3;
                    VehicleCameraControl(0);
                    vehicelCam.gameObject.SetActive(true);
                    wolf.transform.SetPositionAndRotation(level7WolfSpwanPoint.transform.position, level7WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[6].SetActive(true);
                    break;
                }
            case 7:
                {
                    levelCash = 540;
                    timeAmount = 540;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    totalCount = 5;
                    VehicleCameraControl(0);
                    vehicelCam.gameObject.SetActive(true); wolf.transform.SetPositionAndRotation(level8WolfSpwanPoint.transform.position, level8WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[7].SetActive(true);
                    break;
                }
            case 8:
                {
                    levelCash = 540;
                    timeAmount = 540;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    totalCount = 6;
                    VehicleCameraControl(0);
                    vehicelCam.gameObject.SetActive(true);
                    wolf.transform.SetPositionAndRotation(level9WolfSpwanPoint.transform.position, level9WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[8].SetActive(true);
                    break;
                }
            case 9:
                {
                    levelCash = 540;
                    timeAmount = 540;
                    minutes = timeAmount / 60;
                    seconds = timeAmount % 60;
                    timeText.text = " " + minutes + ":" + seconds;
                    totalCount = 6;
                    VehicleCameraControl(0);
                    vehicelCam.gameObject.SetActive(true);
                    wolf.transform.SetPositionAndRotation(level10WolfSpwanPoint.transform.position, level10WolfSpwanPoint.transform.rotation);
                    wolf.SetActive(true);
                    gameLevels[9].SetActive(true);
                    break;
                }
          
        }
    }

    /// <summary>
    /// Called once per enemy kill. It raises both counters, updates the objective text, then
    /// compares the cumulative total with the current level's thresholds. For level 6 with
    /// totalCount 3, kills 1–3 show "Kill 1/3" to "Kill 3/3"; at kill 3 the wave counter resets,
    /// the second portal opens and the text changes half a second later; kill 6 opens the third
    /// portal, and kill 9 activates the completion spawner. The checks use ==, so kills past the
    /// last threshold change only the counters and text.
    /// </summary>
    public void enemyDeadCountCheck()
{
    enemiesDeadCount++; 
    enemyShowCount++;
    // The text is written before the threshold check, so a wave's last kill briefly shows the full
    // count before showMiniObjectiveText replaces it.
    miniObjText.text = "Kill " + enemyShowCount + "/" + totalCount + " Enemies.";
    switch (currentlevel)   
    {
        case 0:
            {
                if (enemiesDeadCount == 2)
                {
                        // Argument 0 selects the "reach the destination" text and 2 selects "move
                        // to the next portal"; it is the final threshold of each level that passes
                        // 0.
                        StartCoroutine(showMiniObjectiveText(0));
                        // Resetting the wave counter makes the next kill read "Kill 1/…" again
                        // while enemiesDeadCount keeps its running total.
                        enemyShowCount = 0;
                        level1CompleteSpwaner.SetActive(true);
                        
                    }
                break;
            }
        case 1:
            {
                if (enemiesDeadCount == 4)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        level2CompleteSpwaner.SetActive(true);
                    }
                break;
            }
        case 2:
            {
                if (enemiesDeadCount == 2)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level3EnmiesOpenPortal2.SetActive(true);
                    }
                else if (enemiesDeadCount == 4)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level3EnmiesOpenPortal3.SetActive(true);
                    }
                else if (enemiesDeadCount == 6)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        level3CompleteSpwaner.SetActive(true);
                    }
                break;
            }
        case 3:
            {
                if (enemiesDeadCount == 3)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level4EnmiesOpenPortal2.SetActive(true);
                        
                    }

                else if (enemiesDeadCount == 6)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        level4CompleteSpwaner.SetActive(true);

                    }

                break;
            }
        case 4:
            {
               if (enemiesDeadCount == 4)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level5EnmiesOpenPortal2.SetActive(true);
                       
                    }
                else if (enemiesDeadCount == 8)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        level5CompleteSpwaner.SetActive(true);

                    }
                break;
            }
        case 5:
            {
                if (enemiesDeadCount == 5)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level6EnmiesOpenPortal2.SetActive(true);
                        
                    }
                else if (enemiesDeadCount == 10)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        level6CompleteSpwaner.SetActive(true);
                       
                    }
                break;
            }
        case 6:
            {
                if (enemiesDeadCount == 3)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level7EnmiesOpenPortal2.SetActive(true);
                        
                    }
                else if (enemiesDeadCount == 6)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level7EnmiesOpenPortal3.SetActive(true);

                    }
                else if (enemiesDeadCount == 9)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        level7CompleteSpwaner.SetActive(true);
                       
                    }
                break;
            }
        case 7:
            {
                if (enemiesDeadCount == 5)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level8EnmiesOpenPortal2.SetActive(true);
                        
                    }

                else if (enemiesDeadCount == 10)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        level8CompleteSpwaner.SetActive(true);
                       
                    }

                break;
            }
        case 8:
            {
                if (enemiesDeadCount == 6)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level9EnmiesOpenPortal2.SetActive(true);
                       
                    }
                else if (enemiesDeadCount == 12)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        level9CompleteSpwaner.SetActive(true);
                       
                    }

                break;
            }
        case 9:
            {
                if (enemiesDeadCount == 6)
                {
                        StartCoroutine(showMiniObjectiveText(2));
                        enemyShowCount = 0;
                        level10EnmiesOpenPortal2.SetActive(true);
                        
                    }
                else if (enemiesDeadCount == 12)
                {
                        StartCoroutine(showMiniObjectiveText(0));
                        enemyShowCount = 0;
                        
                        level10CompleteSpwaner.SetActive(true);
                       
                    }
                break;
            }
    
    }
}

    /// <summary>
    /// Configures the follow camera for the given body: 0 targets the wolf and 1 the helicopter,
    /// both in SmoothFollow mode; any other number changes nothing. The helicopter case does not
    /// set the orbit angle limits, so it keeps whatever values the wolf case set.
    /// </summary>
    public void VehicleCameraControl(int no)
    {
        switch (no)
        {
            case 0:
                {
                    vehicelCam.target = wolf.transform;
                    vehicelCam.mode = VehicleCameraController.Mode.SmoothFollow;
                    vehicelCam.smoothFollowSettings.distance = 7.95f;
                    vehicelCam.smoothFollowSettings.height = 5.7f;
                    vehicelCam.smoothFollowSettings.viewHeightRatio = 0.48f;
                    vehicelCam.orbitSettings.distance = 10.7f;
                    vehicelCam.orbitSettings.minVerticalAngle =8f;
                    vehicelCam.orbitSettings.maxVerticalAngle = 42.13f;                 
                    break;
                }
            case 1:
                {
                    vehicelCam.target = helicopter.transform;
                    vehicelCam.mode = VehicleCameraController.Mode.SmoothFollow;
                    vehicelCam.smoothFollowSettings.distance = 5.85f;
                    vehicelCam.smoothFollowSettings.height = 2.73f;
                    vehicelCam.smoothFollowSettings.viewHeightRatio = 0.17f;
                    vehicelCam.orbitSettings.distance = 16.5f;
                    
                    break;
                }
        }
    }

    public void playBlastShot()
    {        
        soundcontroller.onBlast();
    }

    /// <summary>
    /// ReSpwanGyro calls DoRespwan before its first yield, and StartCoroutine runs a coroutine up
    /// to its first yield at once, so the health reset happens immediately rather than a frame
    /// later.
    /// </summary>
    public void playerrespwan()
    {
        soundcontroller.ResumeSound();
        StartCoroutine("ReSpwanGyro");
    }

    /// <summary>
    /// Both outcomes lead straight to levelFail; the reward panel is reached only through
    /// forFailOrReward.
    /// </summary>
    public void checkforFailOrReward()
    {
        levelFail();
    }

    /// <summary>
    /// Freezes the game while the reward panel is shown; OnNothanks is the path that clears it.
    /// </summary>
    public void forFailOrReward()
    {
        Time.timeScale = 0;
        uimanager.ChangeUiState(UiManager.UiStates.reward);       
    }

    /// <summary>
    /// Time must be running again before levelFail, because its delayed fail coroutine waits on
    /// scaled time and would never finish at timeScale 0.
    /// </summary>
    public void OnNothanks()
    {
        Time.timeScale = 1;
        uimanager.ChangeUiState(UiManager.UiStates.nothing);
        levelFail();
    }

    

    /// <summary>
    /// Immediate failure without the two-second delay or the analytics events that levelFail sends.
    /// </summary>
    public void levelFail2()
    {
        StopCoroutine("Timing");
        StartCoroutine("fail2");
        StopCoroutine("ArrowPointing");

    }

    /// <summary>
    /// Stopping "fail" cancels a delayed failure that levelFail may have started, which would
    /// otherwise call FailPannel again after its wait.
    /// </summary>
    IEnumerator fail2()
    {
        Time.timeScale = 0;      
        uimanager.FailPannel();
        soundcontroller.StopSound();
        soundcontroller.LevelFailSound();
        StopCoroutine("fail");
        yield return null;

    }

    /// <summary>
    /// Stops the clock first so timeAmount holds the seconds left for the reward, then starts the
    /// delayed completion sequence and unlocks the next level. Completing index 3 with unlocklevel
    /// 3 stores 4; replaying index 1 with unlocklevel 4 leaves it alone; index 9 never writes
    /// because no level follows it.
    /// </summary>
    public void levelComplete()
    {
        StopCoroutine("Timing");
        StopCoroutine("ArrowPointing");
        StartCoroutine("forlevelcomplete");
        if (currentlevel < 9)
        {
            if (currentlevel >= PlayerPrefs.GetInt("unlocklevel"))
            {
                PlayerPrefs.SetInt("unlocklevel", (currentlevel + 1));
            }
        }
        GA_Analytics.LogScreen("Gameplay Level "+(currentlevel+1) +" Complete Screen");
        GA_Analytics.GamePlayComplete(currentlevel+1);

    }

    /// <summary>
    /// After a two-second scaled wait it plays the completion sound, clears the UI, counts this
    /// completion, and then shows the completion panel and pays the reward.
    /// </summary>
    IEnumerator forlevelcomplete()
    {
        yield return new WaitForSeconds(2);
        soundcontroller.StopSound();
        soundcontroller.LevelCompleteSound();
        uimanager.ChangeUiState(UiManager.UiStates.nothing);


        checkforRateUS = PlayerPrefs.GetInt("RateUS");
        // The counter rises on every completion, so the rating prompt is considered on every
        // second one: counts 2, 4, 6 and so on.
        checkforRateUS++;
        PlayerPrefs.SetInt("RateUS", checkforRateUS);
        PlayerPrefs.Save();

        if (checkforRateUS % 2 == 0)
        {

            // OnRateUs writes "Rated" as 1, which permanently suppresses this enjoying panel.
            if (PlayerPrefs.GetInt("Rated").Equals(0)) {
                ratepanel = true;
                uimanager.enjoyingPanel.SetActive(true);
            }
                
           
        }




        uimanager.CompletePannel();
        // The reward uses levelCash and whatever seconds were left when levelComplete stopped the
        // clock.
        cashManager.GoForReward(levelCash, timeAmount);
        StopCoroutine("forlevelcomplete");
    }

    /// <summary>
    /// Sets timeScale to 1 first so the two-second wait in fail can elapse even if the game was
    /// frozen when this was called; fail then freezes time itself once the fail panel is due.
    /// </summary>
    public void levelFail()
    {
        Time.timeScale = 1;
        StopCoroutine("Timing");
        StartCoroutine("fail");
        StopCoroutine("ArrowPointing");
        GA_Analytics.LogScreen("Gameplay Level "+(currentlevel +1) +" Failed Screen");
        GA_Analytics.GamePlayFail(currentlevel+1);
    }

    IEnumerator fail()
    {
        yield return new WaitForSeconds(2f);
        soundcontroller.StopSound();
        soundcontroller.LevelFailSound();
        uimanager.ChangeUiState(UiManager.UiStates.nothing);
        Time.timeScale = 0;
        uimanager.FailPannel();
        StopCoroutine("fail");
        yield return null;

    }

    /// <summary>
    /// Stopping Timing halts the countdown, and timeAmount keeps its value for OnResume.
    /// Time.timeScale is not changed here, so ArrowPointing keeps running.
    /// </summary>
    public void onPause()
    {
        StopCoroutine("Timing");
        ispausednow = true; 
        soundcontroller.StopSound();
        uimanager.OnPausePannel();
    }

    public void onRestart()
    {
        uimanager.OnRestart();
    }
    public void OnMainMenu()
    {
        uimanager.MainMenu();
    }

    public void OnNext()
    {
        uimanager.onLevelSelection();
    }
    
    /// <summary>
    /// Restarting Timing continues from the stored timeAmount, since the coroutine reads the field
    /// rather than keeping its own count.
    /// </summary>
    public void OnResume()
    {
        ispausednow = false;
        uimanager.OnResume();
        StartCoroutine("Timing");
        soundcontroller.ResumeSound();
    }

     /// <summary>
     /// Closing the tutorial goes through HitOkay, which is where the level clock actually starts.
     /// </summary>
     public void onTutorailCross()
    {
        tutorialImg.SetActive(false);
        HitOkay();
    }

    /// <summary>
    /// Starts the level clock, shows the first objective, and after one second plays the objective
    /// panel animation; the Invoke string must match the method name playMiniObjectiveAnimation.
    /// </summary>
    public void HitOkay()
    {
       StartCoroutine("Timing");
        miniObjText.text = "Move to the portal opening";
        Invoke("playMiniObjectiveAnimation", 1);
       uimanager.onOK();
       uimanager.ChangeUiState(UiManager.UiStates.wolfControls);
       Debug.Log("here");
        
    }

    public void warning()
    {
        uimanager.planewarning();
    }

    public void OnEnjoyingYes()
    {
        uimanager.OnEnjoyingYes();
    }

    /// <summary>
    /// Saved immediately so the opt-out persists even if the app is closed before the next
    /// automatic PlayerPrefs save.
    /// </summary>
    public void OnRateUs()
    {
        PlayerPrefs.SetInt("Rated", 1);
        PlayerPrefs.Save();
        uimanager.OnRateUs();
    }

    public void OnRateUsNoThanks()
    {
        uimanager.OnRatingNoThanks();
    }

    public void OnEnjoyingRateUsNoThanks()
    {
        uimanager.OnEnjoyingNoThanks();
    }

    public void OnFeedbackRateUsNoThanks()
    {
        uimanager.OnFeedbackNoThanks();
    }

    /// <summary>
    /// Delays the health reset by one second through Invoke, unlike playerrespwan, which resets at
    /// once.
    /// </summary>
    public void respwan()
    {
        Invoke("DoRespwan", 1f);
    }

    public void DoRespwan()
    {
        playerHealth.reset();
    }

    IEnumerator ReSpwanGyro()
    {
        DoRespwan();
        yield return null;
    }

    /// <summary>
    /// A second entry point that starts the clock without the tutorial and objective steps of
    /// HitOkay.
    /// </summary>
    public void StartTestTime()
    {

        StartCoroutine("Timing");

    }

    /// <summary>
    /// Redraws the clock, takes one second off timeAmount, then waits a second. The four branches
    /// zero-pad each part below 10: 65 gives " 01:05", 600 gives " 10:00" and 9 gives " 00:09".
    /// When timeAmount is 0 the clock shows " 00:00", the value becomes -1, and the level fails one
    /// second later. WaitForSeconds uses scaled time, so the countdown also stops whenever
    /// timeScale is 0.
    /// </summary>
    IEnumerator Timing()
    {
        
        while (true)
        {
            minutes = timeAmount / 60;
            seconds = timeAmount % 60;
            if (minutes < 10 && seconds < 10)
            {
                timeText.text = " 0" + minutes + ":" + "0" + seconds;
            }
            else if (minutes < 10)
            {
                timeText.text = " 0" + minutes + ":" + seconds;
            }
            else if (seconds < 10)
            {
                timeText.text = " " + minutes + ":" + "0" + seconds;
            }
            else
            {
                timeText.text = " " + minutes + ":" + seconds;
            }

            timeAmount -= 1;
            yield return new WaitForSeconds(1f);

            if (timeAmount==-1)
            {
                timefail = true;
                levelFail();
                StopCoroutine("ArrowPointing");
                StopCoroutine("Timing");
            }

            yield return null;
        }

    }   
   
  /// <summary>
  /// Re-aims the arrow every frame for as long as it runs; the loop ends only when another method
  /// stops it by name.
  /// </summary>
  IEnumerator ArrowPointing()
    {
        Debug.Log("just started");
        while(true)
        {           
            vehicleArrow.transform.LookAt(targetPositionForArrow.transform);
            yield return null;
        }
    }

    /// <summary>
    /// The alert text's parent object is toggled, so the whole alert panel appears for three
    /// seconds and is hidden by TurnAlertOFF through Invoke.
    /// </summary>
    public void TurnAlert()
    {
        turnAlertText.transform.parent.gameObject.SetActive(true);
        Invoke("TurnAlertOFF", 3);
    }

    public void TurnAlertOFF()
    {
        turnAlertText.transform.parent.gameObject.SetActive(false);
    }

    public void StationAlert()
    {
        stationAlertText.transform.parent.gameObject.SetActive(true);
        Invoke("StationAlertOFF", 3);
    }
    public void StationAlertOFF()
    {
        stationAlertText.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// The wolf joystick object must carry a CnControls SimpleJoystick component, or GetComponent
    /// returns null and the call throws.
    /// </summary>
    public void ResetJoySticks()
    {

        uimanager.wolfJoyStick.GetComponent<CnControls.SimpleJoystick>().ResetJoyStick();
    }

    /// <summary>
    /// All three Euler angles are overwritten, so any x or y rotation on carFuel is discarded.
    /// </summary>
    public void resetRotation()
    {
        carFuel.transform.eulerAngles = new Vector3(0, 0, 76);
    }
      //Transforming

    public void TransformToHeliCopter()
    {
        StartCoroutine("GoToHeli");
    }

    /// <summary>
    /// Timeline of the switch to the helicopter: fade, after 0.5 s the transformation model
    /// replaces the wolf and the camera is hidden, after 1 s more the animation trigger and sound
    /// play, and after 2 s more ReplaceHeli takes over.
    /// </summary>
    IEnumerator GoToHeli()
    {
        uimanager.StartFade();
        yield return new WaitForSeconds(0.5f);
        // The model copies the wolf's transform before the wolf is deactivated, so it appears
        // exactly where the wolf stood.
        tranformationModel.transform.SetPositionAndRotation(wolf.transform.position, wolf.transform.rotation);
        wolf.SetActive(false);
        vehicelCam.gameObject.SetActive(false);
        tranformationModel.SetActive(true);
        uimanager.ChangeUiState(UiManager.UiStates.pauseOnly);
        yield return new WaitForSeconds(1f);
        tranformationModel.GetComponentInChildren<Animator>().SetTrigger("ToHelicoptor");
        soundcontroller.PlayTranformationSound();
        yield return new WaitForSeconds(2f);
        ReplaceHeli();
        StopCoroutine("GoToHeli");
        yield return null;

    }

    public void ReplaceHeli()
    {
        StartCoroutine("ForReplaceHeli");
    }

    /// <summary>
    /// Enemies are retargeted first, while the helicopter is still inactive, and the visible swap
    /// happens 1.5 seconds later behind a second fade. FindObjectsOfType returns only active AI
    /// objects, so inactive ones keep their old target.
    /// </summary>
    IEnumerator ForReplaceHeli()
    {
        AI[] aiObj = FindObjectsOfType<AI>();
        currentPlayer = helicopter;

        foreach (AI a in aiObj)
        {
            a.ReAssignTarget(currentPlayer.transform);
        }

        yield return new WaitForSeconds(1);
       

        uimanager.StartFade();
        yield return new WaitForSeconds(0.5f);
        tranformationModel.SetActive(false);
        vehicelCam.gameObject.SetActive(true);
        // The wolf is inactive but keeps its last transform, so the helicopter spawns where the
        // wolf was hidden.
        helicopter.transform.SetPositionAndRotation(wolf.transform.position, wolf.transform.rotation);
        helicopter.SetActive(true);        
        uimanager.ChangeUiState(UiManager.UiStates.heliControls);
        // The camera object is re-enabled just above, and this call then retargets it to the
        // helicopter with its own follow distances.
        VehicleCameraControl(1);
        yield return null;
        StopCoroutine("ForReplaceHeli");

    }

    public void TransformToWolf()
    {
        StartCoroutine("GoToWolf");
    }

    /// <summary>
    /// The same sequence as GoToHeli in reverse: fade, swap the helicopter for the transformation
    /// model, play the "ToWolf" trigger and sound, then hand off to ReplaceWolf.
    /// </summary>
    IEnumerator GoToWolf()
    {
        uimanager.StartFade();
        yield return new WaitForSeconds(0.5f);
        // The offset is added in world axes, not relative to the helicopter's rotation, so the
        // model shifts 0.1 down and 0.5 along world z whatever way the helicopter faces.
        tranformationModel.transform.SetPositionAndRotation(helicopter.transform.position+new Vector3(0,-0.1f,0.5f), helicopter.transform.rotation);
        helicopter.SetActive(false);
        tranformationModel.SetActive(true);
        vehicelCam.gameObject.SetActive(false);   
        uimanager.ChangeUiState(UiManager.UiStates.pauseOnly);
        yield return new WaitForSeconds(1f);
        tranformationModel.GetComponentInChildren<Animator>().SetTrigger("ToWolf");
        soundcontroller.PlayTranformationSound();
        yield return new WaitForSeconds(2f);
        ReplaceWolf();
        StopCoroutine("GoToWolf");
        yield return null;

    }

    public void ReplaceWolf()
    {
        StartCoroutine("ForReplaceWolf");
    }
   
    /// <summary>
    /// Enemies are pointed back at the wolf before it reappears. The wolf is then placed at the
    /// helicopter's last transform, and the wolf controls and camera settings are restored.
    /// </summary>
    IEnumerator ForReplaceWolf()
    {
        AI[] aiObj = FindObjectsOfType<AI>();
        currentPlayer = wolf;
        foreach (AI a in aiObj)
        {
            a.ReAssignTarget(currentPlayer.transform);

        }        
        yield return new WaitForSeconds(1);
        uimanager.StartFade();
        yield return new WaitForSeconds(0.5f);
        tranformationModel.SetActive(false);
        vehicelCam.gameObject.SetActive(true);
        wolf.transform.SetPositionAndRotation(helicopter.transform.position, helicopter.transform.rotation);
        wolf.SetActive(true);       
        uimanager.ChangeUiState(UiManager.UiStates.wolfControls);
        VehicleCameraControl(0);
        yield return null;
        StopCoroutine("ForReplaceHeli");

    }


    /// <summary>
    /// miniObj must carry a legacy Animation component with a clip named "MiniObjective". HitOkay
    /// calls this method by name through Invoke.
    /// </summary>
    public void playMiniObjectiveAnimation()
    {
        miniObj.GetComponent<Animation>().Play("MiniObjective");
    }

    public void PlayMiniObjectiveCloseAnimation()
    {
        miniObj.GetComponent<Animation>().Play("MiniObjectiveClose");
    }

    /// <summary>
    /// After half a second it replays the objective panel animation and sets the text for the given
    /// case. Only 0 and 2 are passed in this class; any other value leaves the text unchanged.
    /// </summary>
    IEnumerator showMiniObjectiveText(int no)
    {
        yield return new WaitForSeconds(0.5f);
       
        playMiniObjectiveAnimation();
        switch (no)
        {
            case 0:
                miniObjText.text = "Reach to the destination for task Completion.";
                break;
            case 1:
                miniObjText.text = "Kill " + enemyShowCount + "/" + totalCount + " Enemies.";
                break;
            case 2:
                miniObjText.text = "Move to the next portal opening.";
                break;
        }

    }
    
}
