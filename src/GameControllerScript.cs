/*
 * Runs one level of a Unity vehicle game. It picks and switches the vehicle the player drives and
 * shows the control, info, pause, level-clear and game-over panels. It also saves progress in
 * PlayerPrefs and loads the next scene behind a progress bar. currentState carries the flow,
 * normally from isObjective through isControlSelection and isWaitForStart into isGamePlay, and
 * several button handlers check it so a press in the wrong phase does nothing. controllerCounter
 * walks controllersNumbers, and the vehicle number found there indexes the parallel arrays
 * controllers, controllersScripts, controllerPanels, summaryPanels and controllerImagesPauseMenu,
 * while playerRef, rcc_CarControllerV3 and playerLights are reassigned together whenever the
 * vehicle changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CinemaDirector;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityStandardAssets.Utility;

/// <summary>
/// Most public arrays here are filled in the Inspector and read at fixed indices (vehicle numbers,
/// or control slots 5, 7, 8 and 9), so their order in the scene matters as much as their contents.
/// </summary>
public class GameControllerScript : MonoBehaviour
{

    //ads
    public AdsManager adcaller;



    [Header(" -------- Star Sytem ------ ")]
    public Transform starsLevelClearCanvas;
    Transform[] starsLevelClearCanvasArray;
    /// <summary>
    /// Number of stars shown, set by starsCalculate to the number of children it found.
    /// </summary>
    int stars;


    //Event Activation
    public GameEvent _LoadingEvent;

    /// <summary>
    /// Floored and added to the saved Score in LevelClear, e.g. 12.7 adds 12.
    /// </summary>
    private float gameScore;

    /// <summary>
    /// HideInInspector only hides the field; Unity still serializes it because it is public. Start
    /// sets isObjective for normal levels.
    /// </summary>
    [HideInInspector] public GameState currentState;
    /// <summary>
    /// The vehicle being driven now. Switching methods give it the Player tag, and changingPlayer
    /// and freeRoamPlayerSelection untag the vehicle they leave, so one vehicle carries the tag at
    /// a time.
    /// </summary>
    public GameObject playerRef;
    /// <summary>
    /// Used by the indicator, light and playSound handlers. The number-5 branches of instPlayer and
    /// changingPlayer don't reassign it.
    /// </summary>
    private LightController playerLights;


    [Header(" ------- Level Elements ----- ")]

    public GameObject cameraObj;
    /// <summary>
    /// Optional; when set, toggleEngine enables its bl_MiniMapItem component once the engine
    /// starts.
    /// </summary>
    public GameObject firstObjectiveMinimap;

    [Header(" ------ Canvas Elements ----- ")]

    public GameObject[] controls;
    /// <summary>
    /// Only element 3 is read: controlSelectionFunction destroys it when leaving isObjective, so
    /// the array needs at least four entries.
    /// </summary>
    public GameObject[] objectiveElements;
    public GameObject pauseDialogue;
    public GameObject controlDialogue;
    public GameObject levelClearDialogue;
    public GameObject gameOverDialogue;
    public Text levelClearScore;
    public Text gameOverScore;
    /// <summary>
    /// Rewritten every frame in Update from the current car controller.
    /// </summary>
    public Text vehicleSpeedText;
    /// <summary>
    /// Shown by changeCameraText for three seconds when the camera event reports 6.
    /// </summary>
    public GameObject cameraNameText;
    public int cutSceneSubsTime;
    /// <summary>
    /// Turned on at pause, level clear, game over and on every vehicle switch.
    /// </summary>
    public GameObject fadeInOutImage;
    [Header(" --------- Button Index ------- ")]
    public int engineButton;






    private int typeOfControl;//0 buttons, 1 steering wheel, 2 accelerometer

    [Header(" -------- Sound/Music --------- ")]

    public AudioSource bgMusic;
    /// <summary>
    /// Played once, without looping, through bgMusic in LevelClear.
    /// </summary>
    public AudioClip winningSound;

    /// <summary>
    /// Read by PlayMusic when the two-second Invoke from BgMusic fires.
    /// </summary>
    private bool activate_bgMusic;
    public GameObject loadingScreen;
    /// <summary>
    /// Found in Start on the control tagged MiniMap. The free-roam branch of Start skips that
    /// search.
    /// </summary>
    private bl_MiniMap miniMapScript;
    /// <summary>
    /// The control tagged MiniMap; restarting from the pause menu hides it.
    /// </summary>
    private GameObject miniMapObject;
    /// <summary>
    /// Car controller of the vehicle in use; steering-mode changes and engine starts go through it.
    /// While number 5 is in use it is either null (level started with 5) or still names the vehicle
    /// used before.
    /// </summary>
    RCC_CarControllerV3 rcc_CarControllerV3;

    [Header(" --- Sound Images Pause Menu --- ")]
    public GameObject[] soundSettingPauseMenu;
    [Header(" --- RCC Controls Pause Menu ----")]
    public GameObject[] rccControlsPauseMenu;
    [Header(" - Controller Images Pause Menu -")]
    public GameObject[] controllerImagesPauseMenu;

    [Header(" -------- Controllers ---------- ")]
    public GameObject[] controllers;

    [Header(" ----- Controllers Scripts ----- ")]
    public GameObject[] controllersScripts;

    [Header(" ------ Controller Panels ------ ")]
    public GameObject[] controllerPanels;

    [Header(" ------- Summary Panels -------- ")]
    public GameObject[] summaryPanels;

    [Header(" ------ Controller Needed ------ ")]
    public int[] controllersNumbers;

    /// <summary>
    /// Position in controllersNumbers; starts at 0 and only changingPlayer increments it.
    /// </summary>
    int controllerCounter;

    [Header(" ---------- Task info ---------- ")]
    public string[] taskinfo;
    /// <summary>
    /// Every DOTweenAnimation component on infoPanel, collected at the end of Start.
    /// </summary>
    DOTweenAnimation[] infoPanelDoTweenAnimations;
    [Header(" ---- Info Panel Objects ------ ")]
    public info infoPanelObjects;

    /// <summary>
    /// Starts true, so the first infoPanelFunction call flips it to false and plays the panel tween
    /// forward.
    /// </summary>
    private bool toggleInfoPanel = true;
    [Header(" --------- Info Panel ---------- ")]
    public GameObject infoPanel;
    int infoPanelTaskCounter;

    [Header(" --Mixer And WheelBarrow Camera- ")]
    public GameObject mixerAndWheelBarrowCamera;
    /// <summary>
    /// Fixed position and rotation copied onto mixerAndWheelBarrowCamera when number 5 is driven.
    /// </summary>
    public GameObject mixerCameraTransform;
    /// <summary>
    /// Hidden for numbers 2 and 5, which don't use RCC_Camera.
    /// </summary>
    public GameObject cameraButton;

    [Header(" ---- Mixer Steering Wheel ----- ")]
    public GameObject mixerSteeringWheel;

    [Header(" ---- Free Roam ---- ")]
    public bool isFreeRoam;
    public GameObject vehicleSelectionPanel;
    /// <summary>
    /// True until the first vehicle is picked, when there is no previous vehicle to switch off.
    /// </summary>
    bool freeRoamActivateFirstTime = true;
    /// <summary>
    /// Vehicle number picked last time; the next pick turns off its panel and script object.
    /// </summary>
    int previousVehicleNumber;
    int vehicleNumberFreeRoam;

    [Header(" --- Loading Screen --- ")]
    public GameObject loadingInfoPanel;
    public Image loadingImage;
    public GameObject loadingPlayButton;

    [Header(" --- Cutscene --- ")]
    public bool playTruckCutsceneAtStart;
    public bool playTruckCutsceneAtCustomTime;
    public Cutscene heavyTruckCutscene;
    public Rigidbody mainTruck, trailerTruck;

    /// <summary>
    /// Async load started by Load_Level. showProgress, loadingLevelActivation and
    /// forceSceneActivation all read it, so none of them can run before Load_Level.
    /// </summary>
    private AsyncOperation loadingProgress;
    /// <summary>
    /// Displayed loading percentage from 0 to 100, advanced by showProgress on its own schedule.
    /// </summary>
    private float counter;

    /// <summary>
    /// Static, so it keeps its value across scene loads; Awake resets it to false for each level.
    /// </summary>
    public static bool stateIsChanged;
    private bool activateOnce = true;

    /// <summary>
    /// Raised by Load_Level before a scene starts loading. Because the event is static, its
    /// subscriber list outlives any single scene.
    /// </summary>
    public static event deactivateAllDelegatesHandler deactivateAllDelegatesEventPublisher;
    /// <summary>
    /// Raised by toggleEngine when the engine is started from isWaitForStart.
    /// </summary>
    public static event engineHasStartedHandler engineHasStartedPublisher;

    void Awake()
    {
        // Loads the named scene additively, so its contents join this level instead of replacing
        // it.
        Application.LoadLevelAdditive("AirPortConstruction_orignal");
        // Load_Level removes this handler again. The event is static and would otherwise still
        // reference this object after the scene changes.
        RCC_Camera.changeCameraEventPublisher += changeCameraText;

        stateIsChanged = false;


    }
    void Start()
    {

        // Free roam only opens vehicleSelectionPanel here. The vehicle is placed when the player
        // picks one in freeRoamPlayerSelection.
        if (isFreeRoam)
        {
            vehicleSelectionPanel.SetActive(true);
            Invoke("controlSelectionFunction", 0.0f);


        }
        else
        {
            // Keeps the loading screen up for two more seconds.
            Invoke("disableLoadingScreen", 2.0f);
            //Enable controls for player
            Time.timeScale = 1f;
            // Invoke defers the call until after Start returns, so instPlayer below has already
            // placed the vehicle and currentState is already isObjective when it runs.
            Invoke("controlSelectionFunction", 0.0f);
            currentState = GameState.isObjective;

            //Disable error icons in pause menu
            PlayerPrefs.SetInt("Pause", 0);
            // Clears the GameOver and LevelClear flags that an earlier level may have left at 1.
            PlayerPrefs.SetInt("GameOver", 0);
            PlayerPrefs.SetInt("LevelClear", 0);
            if (PlayerPrefs.GetInt("Sound") == 0)
            {
                AudioListener.volume = 0.0f;
            }
            else
            {
                AudioListener.volume = 1.0f;
            }
            AudioListener.volume = 0.0f;
            // Starts the background music two seconds from now.
            BgMusic();
            // Places the first vehicle of the sequence, since controllerCounter is still 0 here.
            instPlayer(controllersNumbers[controllerCounter]);

            // Null when the first vehicle is number 5. Otherwise steering starts in button mode,
            // matching typeOfControl's default of 0.
            if (rcc_CarControllerV3 != null)
            {
                rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
            }


            // Finds the minimap control by tag; if several carry MiniMap, the last one in the
            // array wins.
            foreach (GameObject control in controls)
            {
                if (control.tag == "MiniMap")
                {
                    miniMapScript = control.GetComponentInChildren<bl_MiniMap>();
                    miniMapObject = control;
                }
            }

            // Only as many task rows as there are taskinfo entries are shown and filled; any
            // further rows keep their scene state.
            for (int i = 0, j = taskinfo.Length; i < j; i++)
            {

                infoPanelObjects.tasks[i].SetActive(true);
                infoPanelObjects.infoText[i].text = taskinfo[i];
            }
            infoPanelDoTweenAnimations = infoPanel.GetComponents<DOTweenAnimation>();



        }









    }
    void Update()
    {
        if (rcc_CarControllerV3 != null)
        {
            // The cast truncates toward zero, e.g. 37.8 shows 37 and -2.6 shows -2.
            vehicleSpeedText.text = ((int)rcc_CarControllerV3.speed).ToString();
        }
    }



    //          CONTROL FUNCTIONS 


    public void changeMapSize()
    {
        // pauseGame runs 0.7 seconds after the map is told to change size. The delay counts scaled
        // time, which is still running at this point.
        miniMapScript.ChangeMapSize(true);
        Invoke("pauseGame", .7f);
    }
    public void pauseGame()
    {

        // The ad request comes before the state check, so it is made even when the pause itself is
        // refused.
        if(PlayerPrefs.GetInt("AdsRemoved") == 0)
        {
            adcaller.callPauseAd();
        }

        print("in pause game method");
        // Pausing is refused while the level waits for the engine to start.
        if (currentState != GameState.isWaitForStart)
        {

            PlayerPrefs.SetInt("Pause", 1);
            if (isFreeRoam)
            {
                // In free roam the picture index goes through controllersNumbers, while the panel
                // index below uses the picked vehicle number directly.
                for (int i = 0, j = controllerImagesPauseMenu.Length; i < j; i++)
                {
                    if (i == controllersNumbers[vehicleNumberFreeRoam])
                    {
                        controllerImagesPauseMenu[i].SetActive(true);
                        controllerImagesPauseMenu[i].transform.parent.gameObject.SetActive(true);

                    }
                    else
                    {
                        controllerImagesPauseMenu[i].SetActive(false);
                    }



                }
                // Vehicle 5 has no panel of its own to hide.
                if (vehicleNumberFreeRoam != 5)
                {
                    controllerPanels[vehicleNumberFreeRoam].SetActive(false);
                }
            }
            else
            {
                for (int i = 0, j = controllerImagesPauseMenu.Length; i < j; i++)
                {
                    if (i == controllersNumbers[controllerCounter])
                    {
                        controllerImagesPauseMenu[i].SetActive(true);
                        controllerImagesPauseMenu[i].transform.parent.gameObject.SetActive(true);

                    }
                    else
                    {
                        controllerImagesPauseMenu[i].SetActive(false);
                    }



                }
                // Numbers 7 and 8 have no control panel.
                if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter]].SetActive(false);
                }
            }

            // Shows the icon for the current steering mode and hides the others;
            // rccControlsPauseMenu needs three entries.
            for (int i = 0; i < 3; i++)
            {
                if (i == typeOfControl)
                {
                    print("over here");
                    rccControlsPauseMenu[i].SetActive(true);
                }
                else
                {
                    rccControlsPauseMenu[i].SetActive(false);
                }
            }


            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                soundSettingPauseMenu[0].SetActive(true);
                soundSettingPauseMenu[1].SetActive(false);
            }
            else
            {
                soundSettingPauseMenu[0].SetActive(false);
                soundSettingPauseMenu[1].SetActive(true);
            }
            //Enabling Fade Image

            fadeInOutImage.SetActive(true);

            pauseDialogue.SetActive(true);
            currentState = GameState.isPause;
            // Stops vehicles, physics and timers until resume (or leaving the level) sets it back to 1.
            Time.timeScale = 0;

            // All on-screen controls are hidden while the pause dialogue is up. Resume turns them
            // back on.
            foreach (GameObject control in controls)
            {

                control.SetActive(false);
            }


            // Muted while paused; resume restores the volume from the Sound preference.
            AudioListener.volume = 0.0f;
        }
    }

    /// <summary>
    /// Draws loadingImage from counter, not from the real load progress. It adds 2 per frame below
    /// 60 (30 frames), 0.5 below 80 (40 frames), then 0.05 (400 frames to reach 100), so the bar
    /// speed depends on frame rate. Only the last stage may allow activation, once real progress
    /// passes 0.89. Unity holds progress at 0.9 while allowSceneActivation is false, so that test
    /// means loading has finished.
    /// </summary>
    IEnumerator showProgress()
    {

        // isDone turns true only after activation has been allowed, so the loop runs until the new
        // scene takes over.
        while (!loadingProgress.isDone)
        {
            loadingImage.fillAmount = counter / 100;



            if (counter < 60)
            {
                counter += 2;
            }
            else if (counter < 80)
            {
                counter += .5f;
            }
            else if (counter < 100)
            {
                counter += .05f;
                if (activateOnce)
                    if (loadingProgress.progress > 0.89f)

                        loadingProgress.allowSceneActivation = true;


            }
            yield return null;
        }
        counter = 100;

    }
    /// <summary>
    /// Lets the waiting scene activate at once. It needs Load_Level to have created loadingProgress
    /// first.
    /// </summary>
    public void loadingLevelActivation()
    {

        loadingProgress.allowSceneActivation = true;

    }
    /// <summary>
    /// Notifies subscribers, drops the camera handler, shows the loading screen, then starts
    /// loading with activation held back. The bar and a timer later decide when the scene switches.
    /// </summary>
    void Load_Level(int number)
    {

        // Null when nothing has subscribed.
        if (deactivateAllDelegatesEventPublisher != null)
        {
            deactivateAllDelegatesEventPublisher();

        }

        RCC_Camera.changeCameraEventPublisher -= changeCameraText;
        loadingScreen.SetActive(true);
        _LoadingEvent.Raise();

        // number is a build index. allowSceneActivation = false lets loading run in the background
        // without switching scenes until showProgress, loadingLevelActivation or the timer below
        // allows it.
        loadingProgress = Application.LoadLevelAsync(number);
        loadingProgress.allowSceneActivation = false;

        StartCoroutine(showProgress());
        // After 10 seconds of scaled time the scene may activate even if the bar hasn't reached
        // its last stage.
        Invoke("forceSceneActivation", 10);

    }
    void forceSceneActivation()
    {
        loadingProgress.allowSceneActivation = true;
    }
    public void pauseElements(int action)
    {

        switch (action)
        {
            case 0://Button Level Select
                Load_Level(0);
                // Volume and time scale are reset in the same call as Load_Level, before any frame
                // passes, so the forceSceneActivation timer counts at normal speed.
                AudioListener.volume = 1.0f;
                Time.timeScale = 1;
                break;
            case 1://Restart Level

                // Application.loadedLevel is the current build index, so this reloads the same
                // level.
                Load_Level(Application.loadedLevel);
                AudioListener.volume = 1.0f;
                Time.timeScale = 1;
                miniMapObject.SetActive(false);
                break;
            case 2://Resume Level
                Time.timeScale = 1;
                // Resume always returns to isGamePlay, whichever phase the game was paused from.
                currentState = GameState.isGamePlay;
                pauseDialogue.SetActive(false);

                AudioListener.volume = 1.0f;
                //Enable Controls
                foreach (GameObject control in controls)
                {
                    // Pausing is refused before the engine starts, so the engine button stays
                    // hidden when play resumes.
                    if (control.name != "Engine ON/OFF")
                    {
                        control.SetActive(true);
                    }


                }

                if (isFreeRoam)
                {
                    if (vehicleNumberFreeRoam != 5)
                    {
                        controllerPanels[vehicleNumberFreeRoam].SetActive(true);
                    }
                    // Hides the pause-menu vehicle picture container that pauseGame showed.
                    controllerImagesPauseMenu[0].transform.parent.gameObject.SetActive(false);
                    // The loop above turned every control on; this hides controls 5, 7 and 9 again
                    // for vehicle number 2.
                    if (controllersNumbers[vehicleNumberFreeRoam] == 2)
                    {
                        controls[7].SetActive(false);
                        controls[5].SetActive(false);
                        controls[9].SetActive(false);


                    }


                }
                else
                {
                    if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                    {
                        controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
                    }

                    controllerImagesPauseMenu[0].transform.parent.gameObject.SetActive(false);
                    // Numbers 5 and 2 get the same re-hiding of controls 5, 7 and 9 in a level.
                    if (controllersNumbers[controllerCounter] == 5 || controllersNumbers[controllerCounter] == 2)
                    {
                        controls[7].SetActive(false);
                        controls[5].SetActive(false);
                        controls[9].SetActive(false);


                    }

                }
                // Volume was set to 1 above and goes back to 0 here when the Sound preference is
                // 0.
                if (PlayerPrefs.GetInt("Sound") == 0)
                {
                    AudioListener.volume = 0.0f;
                }



                break;
            case 3://Sound On Off
                // Only the preference and icons change. The game is paused at volume 0, and resume
                // applies the new preference.
                if (PlayerPrefs.GetInt("Sound") == 1)
                {
                    PlayerPrefs.SetInt("Sound", 0);
                    soundSettingPauseMenu[0].SetActive(false);
                    soundSettingPauseMenu[1].SetActive(true);
                }
                else
                {
                    soundSettingPauseMenu[0].SetActive(true);
                    soundSettingPauseMenu[1].SetActive(false);
                    PlayerPrefs.SetInt("Sound", 1);
                }
                break;
            case 4:
                // Cycles 0 to 1 to 2 to 0, e.g. 2 goes back to 0 with both accelerometer and
                // steering wheel off. This needs rcc_CarControllerV3 to be set, which instPlayer
                // does not do for number 5, so a level that starts with number 5 keeps its mode.
                if (rcc_CarControllerV3 == null)
                {
                    break;
                }
                switch (typeOfControl)
                {
                    case 0:
                        typeOfControl = 1;
                        for (int i = 0; i < 3; i++)
                        {
                            if (i == typeOfControl)
                            {
                                rccControlsPauseMenu[i].SetActive(true);
                            }
                            else
                            {
                                rccControlsPauseMenu[i].SetActive(false);
                            }
                        }
                        rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                        rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = true;
                        break;
                    case 1:
                        typeOfControl = 2;
                        for (int i = 0; i < 3; i++)
                        {
                            if (i == typeOfControl)
                            {
                                rccControlsPauseMenu[i].SetActive(true);
                            }
                            else
                            {
                                rccControlsPauseMenu[i].SetActive(false);
                            }
                        }
                        rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = true;
                        rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
                        break;
                    case 2:
                        typeOfControl = 0;
                        for (int i = 0; i < 3; i++)
                        {
                            if (i == typeOfControl)
                            {
                                rccControlsPauseMenu[i].SetActive(true);
                            }
                            else
                            {
                                rccControlsPauseMenu[i].SetActive(false);
                            }
                        }
                        rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                        rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
                        break;
                    // typeOfControl can hold any value selectControls stored; a value outside 0 to
                    // 2 turns both steering modes off and stays as it is.
                    default:
                        rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                        rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
                        break;
                }

                break;

        }


    }
    public void levelClearMenu(int action)
    {

        switch (action)
        {
            case 0://Button Level Select
                Load_Level(0);
                break;
            case 1://Restart Level
                Load_Level(Application.loadedLevel);
                break;
            case 2://LoadLevel -> Hardcoded
                // Next build index, e.g. from index 4 to 5.
                Load_Level(Application.loadedLevel + 1);
                break;

            case 3://Share
                break;
            case 4://Rate
                Application.OpenURL("");

                break;
            case 5://More Games
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.constructionsimulator");
                break;
            case 6://Facebook
                Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
                break;
        }
    }
    /// <summary>
    /// Game-over buttons: 0 loads build index 0, 1 reloads the current level, 2 loads build index
    /// 21.
    /// </summary>
    public void gameOverMenu(int action)
    {

        switch (action)
        {
            case 0://Button Level Select
                Load_Level(0);
                break;
            case 1://Restart Level
                Load_Level(Application.loadedLevel);
                break;
            case 2:
                Load_Level(21);
                break;
        }
    }
    //        GAME OVER STATE
    public void gameOver()
    {
        currentState = GameState.isGameOver;

        if (PlayerPrefs.GetInt("AdsRemoved") == 0)
        {
            adcaller.callGameOverAd();
        }

            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score"));

        bgMusic.clip = null;
        foreach (GameObject control in controls)
        {

            control.SetActive(false);
        }

        PlayerPrefs.SetInt("GameOver", 1);
        fadeInOutImage.SetActive(true);
        gameOverDialogue.SetActive(true);

        // Hides the parent of controllerPanels[0], which takes every panel under that parent off
        // screen.
        controllerPanels[0].transform.parent.gameObject.SetActive(false);

        // Shows the picture for the level's current vehicle and hides the rest, as pauseGame does.
        for (int i = 0, j = controllerImagesPauseMenu.Length; i < j; i++)
        {
            if (i == controllersNumbers[controllerCounter])
            {
                controllerImagesPauseMenu[i].SetActive(true);
                controllerImagesPauseMenu[i].transform.parent.gameObject.SetActive(true);

            }
            else
            {
                controllerImagesPauseMenu[i].SetActive(false);
            }



        }
        // The last picture is turned on whichever vehicle is in use, so it shows alongside the
        // current vehicle's picture.
        controllerImagesPauseMenu[(controllerImagesPauseMenu.Length - 1)].SetActive(true);

        gameOverScore.text = PlayerPrefs.GetInt("Score").ToString();

    }

    /// <summary>
    /// controlSelectionFunction acts only in isObjective, so skipping after control selection has
    /// begun does nothing.
    /// </summary>
    public void skipCutScene()
    {
        controlSelectionFunction();
    }
    //  light controller methods

    public void leftInd()
    {
        // These handlers forward canvas buttons to playerLights for the vehicle in use.
        playerLights.leftIndOn();
    }
    public void rightInd()
    {
        playerLights.rightIndOn();
    }
    public void doubleInd()
    {
        playerLights.doubleIndicators();
    }
    public void frontLights()
    {
        playerLights.frontLightsToggle();

    }
    public void playSound(int soundToPlay)
    {
        // 0 reverse, 1 brake, 2 wiper, 3 horn, 4 radio chatter; any other value only logs.
        switch (soundToPlay)
        {
            case 0:
                playerLights.playReverseSound();
                break;
            case 1:
                playerLights.playBrakeSound();
                break;
            case 2:
                playerLights.playWiperSound();
                break;
            case 3:
                playerLights.playHornSound();
                break;
            case 4:
                playerLights.playRadioChatter();
                break;
            default:
                Debug.Log("Wrong entry in playSound");
                break;


        }
    }



    //             LEVEL CLEAR STATE 

    public void LevelClear()
    {
        if (PlayerPrefs.GetInt("AdsRemoved") == 0)
        {
            adcaller.callLevelClearAd();
        }

        // Invoke defers starsCalculate until after this method has finished.
        Invoke("starsCalculate", 0.0f);
        PlayerPrefs.SetInt("LevelClear", 1);
        currentState = GameState.isLevelClear;

        bgMusic.clip = winningSound;


        // With looping off, the winning clip plays once and stops.
        bgMusic.loop = false;

        bgMusic.Play();


        foreach (GameObject control in controls)
        {

            control.SetActive(false);
        }
        //Enabling Fade Image

        fadeInOutImage.SetActive(true);
        //enabling dialogue for the next level info
        levelClearDialogue.SetActive(true);


        // Adds 30 per level number plus the floored gameScore. For example, build index 3, saved
        // Score 500 and gameScore 12.7 give 500 + 4 * 30 + 12 = 632.
        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + (Application.loadedLevel + 1) * 30 + Mathf.FloorToInt(gameScore));
        // Cash is set to the new Score total, not increased by this level's earnings.
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Score"));
        levelClearScore.text = PlayerPrefs.GetInt("Score").ToString();



        controllerPanels[0].transform.parent.gameObject.SetActive(false);


        // Raises LevelsCleared by one when this level's number (index + 1) is above it and below
        // 16. For example, index 4 with LevelsCleared 3 stores 4, and replaying an earlier level
        // leaves it unchanged.
        if ((Application.loadedLevel + 1) > PlayerPrefs.GetInt("LevelsCleared") && (Application.loadedLevel + 1) < 16)
        {
            PlayerPrefs.SetInt("LevelsCleared", (PlayerPrefs.GetInt("LevelsCleared") + 1));
        }

    }
    /// <summary>
    /// Takes the star images (the children of starsLevelClearCanvas) and shows as many as the
    /// cleared level earns. Nothing takes a star away, so every level earns all of them.
    /// </summary>
    void starsCalculate()
    {
        // The array is rebuilt from the current children on each call.
        starsLevelClearCanvasArray = new Transform[starsLevelClearCanvas.childCount];
        for (int i = 0, j = starsLevelClearCanvasArray.Length; i < j; i++)
        {
            starsLevelClearCanvasArray[i] = starsLevelClearCanvas.GetChild(i);
        }
        stars = starsLevelClearCanvasArray.Length;
        for (int i = 0; i < stars; i++)
        {
            starsLevelClearCanvasArray[i].gameObject.SetActive(true);
        }
    }
    public void selectControls(int controlsType)
    {

        // Stored before switchToPlayMode reads it to set the steering flags.
        typeOfControl = controlsType;
        switchToPlayMode();
        controlDialogue.SetActive(false);

        print("------- in select controls region -----------");
        // Vehicles 7 and 8 have no summary panel to show.
        if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
        {
            summaryPanels[controllersNumbers[controllerCounter]].SetActive(true);

        }


    }
    private void switchToPlayMode()
    {
        // Acts only in isControlSelection, so a second press after the choice is ignored.
        if (currentState == GameState.isControlSelection)
        {
            controlDialogue.SetActive(false);

            // Turns on every control, including the engine button, which toggleEngine hides again.
            foreach (GameObject control in controls)
            {

                control.SetActive(true);
            }

            // Number 5 leaves isControlSelection within controlSelectionFunction, so this code
            // only runs for vehicles that set rcc_CarControllerV3.
            switch (typeOfControl)
            {
                case 0:
                    rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                    rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;

                    break;
                case 1:
                    rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                    rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = true;
                    break;
                case 2:
                    rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = true;
                    rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
                    break;
                default:
                    rcc_CarControllerV3.RCCSettingsInstance.useAccelerometerForSteering = false;
                    rcc_CarControllerV3.RCCSettingsInstance.useSteeringWheelForSteering = false;
                    break;


            }


            // The next step is the engine button, which toggleEngine accepts only in this state.
            currentState = GameState.isWaitForStart;
        }

    }
    public void controlSelectionFunction()
    {
        if (currentState == GameState.isObjective)
        {
            currentState = GameState.isControlSelection;

            // The state check above means this Destroy runs at most once per level.
            Destroy(objectiveElements[3]);
            // Number 5 skips both the control choice and the engine step and goes straight into
            // play with the info panel open.
            if (controllersNumbers[controllerCounter] == 5)
            {
                currentState = GameState.isGamePlay;
                infoPanel.SetActive(true);
                infoPanelFunction();

                // Shows control slot 8 and hides slot 9 for number 5.
                controls[8].SetActive(true);
                controls[9].SetActive(false);
            }
            else
            {
                controlDialogue.SetActive(true);
            }

        }



    }
    public void toggleEngine()
    {
        // Runs once per level, right after the control choice; free roam never enters this state.
        if (currentState == GameState.isWaitForStart)
        {
            // StartEngineDelayed is a coroutine of the car controller, run on this object.
            StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());
            if (engineHasStartedPublisher != null)
            {
                engineHasStartedPublisher();
            }

            AudioListener.volume = 1.0f;
            // As on resume, the Sound preference can bring it back to 0.
            if (PlayerPrefs.GetInt("Sound") == 0)
            {
                AudioListener.volume = 0.0f;
            }
            // The engine button is hidden for the rest of the level, including after resume.
            controls[engineButton].SetActive(false);


            if (isFreeRoam)
            {
                if (vehicleNumberFreeRoam != 5)
                {
                    controllerPanels[vehicleNumberFreeRoam].SetActive(true);
                }
                // Number 3 hides only control 7; number 2 hides controls 5, 7 and 9.
                if (controllersNumbers[vehicleNumberFreeRoam] == 3)
                {
                    controls[7].SetActive(false);

                }
                else if (controllersNumbers[vehicleNumberFreeRoam] == 2)
                {
                    controls[7].SetActive(false);
                    controls[5].SetActive(false);
                    controls[9].SetActive(false);


                }
            }
            else
            {
                if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
                }

                if (controllersNumbers[controllerCounter] == 3)
                {
                    controls[7].SetActive(false);

                }
                else if (controllersNumbers[controllerCounter] == 5 || controllersNumbers[controllerCounter] == 2)
                {
                    controls[7].SetActive(false);
                    controls[5].SetActive(false);
                    controls[9].SetActive(false);


                }

                // In a level, the info panel opens and its tween plays forward with the first
                // toggle.
                infoPanel.SetActive(true);
                infoPanelFunction();
            }





            if (firstObjectiveMinimap != null)
            {
                firstObjectiveMinimap.GetComponent<bl_MiniMapItem>().enabled = true;
            }
            // Delay counts scaled time, so pausing pushes the truck release back.
            if (playTruckCutsceneAtStart)
            {
                heavyTruckCutscene.Play();
                Invoke("disableIskinematics", 28.0f);
            }
            // Set last, so every step above runs while the state is still isWaitForStart.
            currentState = GameState.isGamePlay;
        }

    }

    /// <summary>
    /// Hands both trucks back to physics at the end of the cutscene delay.
    /// </summary>
    void disableIskinematics()
    {
        mainTruck.isKinematic = false;
        trailerTruck.isKinematic = false;

    }

    /* AUDIO FUNCTIONS */
    void BgMusic()
    {
        // The flag is set before the Invoke so PlayMusic sees it when it fires two seconds later.
        activate_bgMusic = true;
        Invoke("PlayMusic", 2.0f);
    }

    //function for playing music


    void PlayMusic()
    {


        if (activate_bgMusic)
        {
            bgMusic.Play();
        }
    }

    void disableLoadingScreen()
    {
        loadingScreen.SetActive(false);
    }
    /// <summary>
    /// Three setups by vehicle number: 2 and 5 use mixerAndWheelBarrowCamera, and every other
    /// number uses RCC_Camera. Only the RCC_Camera and number-2 setups cache rcc_CarControllerV3
    /// and playerLights.
    /// </summary>
    public void instPlayer(int index)
    {
        // Vehicles other than 2 and 5 get the RCC_Camera chase view and the camera button.
        if (index != 2 && index != 5)
        {
            cameraButton.SetActive(true);

            playerRef = controllers[index];
            playerRef.tag = "Player";
            // Numbers 7 and 8 have no script object to switch on.
            if (index != 7 && index != 8)
            {
                controllersScripts[index].SetActive(true);

            }
            playerLights = playerRef.GetComponent<LightController>();
            playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;
            rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();
            // Points the chase camera at the new vehicle before it is activated.
            cameraObj.GetComponent<RCC_Camera>().playerCar = playerRef.transform;
            cameraObj.SetActive(true);
            mixerAndWheelBarrowCamera.SetActive(false);
            mixerSteeringWheel.SetActive(false);
            // Controls 5 and 9 are turned on explicitly because they are hidden for numbers 2 and
            // 5.
            controls[5].SetActive(true);
            controls[9].SetActive(true);

        }
        else if (index == 2)
        {
            // Number 2 drives through RCC_CarControllerV3 but uses the smooth-follow camera, so
            // the camera button is hidden.
            cameraButton.SetActive(false);
            mixerSteeringWheel.SetActive(false);

            playerRef = controllers[index];
            playerRef.tag = "Player";
            controllersScripts[index].SetActive(true);
            playerLights = playerRef.GetComponent<LightController>();
            playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;
            rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();
            cameraObj.SetActive(false);
            mixerAndWheelBarrowCamera.SetActive(true);
            // Follows at 2.2 units behind and 1.25 units up.
            mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = true;
            mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().distance = 2.2f;
            mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().height = 1.25f;
        }
        else if (index == 5)
        {
            cameraButton.SetActive(false);
            mixerSteeringWheel.SetActive(true);

            playerRef = controllers[index];
            playerRef.tag = "Player";
            // Number 5 is driven by mixerControllerScript; no RCC_CarControllerV3 or
            // LightController is looked up for it.
            controllersScripts[index].GetComponent<mixerControllerScript>().enabled = true;
            cameraObj.SetActive(false);
            mixerAndWheelBarrowCamera.SetActive(true);
            // SmoothFollow is disabled so the camera stays at the pose copied from
            // mixerCameraTransform.
            mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = false;
            mixerAndWheelBarrowCamera.transform.position = mixerCameraTransform.transform.position;
            mixerAndWheelBarrowCamera.transform.eulerAngles = mixerCameraTransform.transform.eulerAngles;
            // Indexes with controllersNumbers[controllerCounter] rather than index; when called
            // from Start both give the same number.
            controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
        }
    }

    /// <summary>
    /// Moves to the next vehicle in controllersNumbers, or clears the level when the current one is
    /// the last. The outgoing vehicle is untagged, made kinematic and its controls and panels
    /// turned off before the incoming one is set up by the branch for its number. With {0, 2, 5},
    /// three calls switch to 2, then 5, then call LevelClear.
    /// </summary>
    public void changingPlayer()
    {
        // With controllerCounter at the last index, the else branch calls LevelClear instead of
        // switching.
        if (controllerCounter < (controllersNumbers.Length - 1))
        {
            if (controllerCounter < infoPanel.transform.childCount)
            {
                // Hides the incomplete marker of the task that belongs to the vehicle being left.
                infoPanelObjects.gameIncompleteImages[controllerCounter].SetActive(false);
            }
            controllerCounter++;

            // The incoming vehicle's object is turned on before any branch configures it.
            controllers[controllersNumbers[controllerCounter]].SetActive(true);

            playerRef.tag = "Untagged";
            if (controllersNumbers[controllerCounter] != 2 && controllersNumbers[controllerCounter] != 5)
            {

                cameraButton.SetActive(true);
                // Making the outgoing vehicle kinematic keeps it parked where it stopped.
                playerRef.GetComponent<Rigidbody>().isKinematic = true;
                // A previous number 5 has no car controller of its own, so rcc_CarControllerV3
                // still names an older vehicle and is left alone.
                if (controllersNumbers[controllerCounter - 1] != 5)
                {
                    rcc_CarControllerV3.canControl = false;
                    rcc_CarControllerV3.speed = 0;
                    playerRef.GetComponent<RCC_CarControllerV3>().enabled = false;
                }

                playerRef = controllers[controllersNumbers[controllerCounter]];
                playerRef.tag = "Player";
                playerRef.GetComponent<Rigidbody>().isKinematic = false;

                // Old panels and scripts are turned off before the new ones are turned on, so if
                // two consecutive entries share a number, its panel ends up on.
                if (controllersNumbers[controllerCounter - 1] != 7 && controllersNumbers[controllerCounter - 1] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter - 1]].SetActive(false);

                    if (controllersNumbers[controllerCounter - 1] == 5)
                    {
                        controllersScripts[controllersNumbers[controllerCounter - 1]].GetComponent<mixerControllerScript>().enabled = false;
                    }
                    else
                    {
                        controllersScripts[controllersNumbers[controllerCounter - 1]].SetActive(false);
                    }
                }
                if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
                    controllersScripts[controllersNumbers[controllerCounter]].SetActive(true);
                    summaryPanels[controllersNumbers[controllerCounter]].SetActive(true);
                }
                fadeInOutImage.SetActive(true);
                playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;
                rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();
                rcc_CarControllerV3.canControl = true;
                // The incoming vehicle's engine starts on its own; there is no engine-button step
                // after a switch.
                StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());
                playerLights = playerRef.GetComponent<LightController>();
                cameraObj.GetComponent<RCC_Camera>().playerCar = playerRef.transform;
                cameraObj.GetComponent<RCC_Camera>().playerRigid = playerRef.GetComponent<Rigidbody>();



                // Chase distance and height come from the new vehicle's RCC_CameraConfig.
                cameraObj.GetComponent<RCC_Camera>().TPSDistance = playerRef.GetComponent<RCC_CameraConfig>().distance;
                cameraObj.GetComponent<RCC_Camera>().TPSHeight = playerRef.GetComponent<RCC_CameraConfig>().height;
                cameraObj.GetComponent<RCC_Camera>().SetPlayerCar(playerRef);
                cameraObj.SetActive(true);
                mixerAndWheelBarrowCamera.SetActive(false);
                mixerSteeringWheel.SetActive(false);

                // Number 3 hides control 7, as in toggleEngine; any other number here shows it.
                if (controllersNumbers[controllerCounter] == 3)
                {
                    controls[7].SetActive(false);

                }
                else
                {
                    controls[7].SetActive(true);
                }
                controls[5].SetActive(true);
                controls[9].SetActive(true);
                print("reached here ------------ ");

            }
            else if (controllersNumbers[controllerCounter] == 2)
            {
                print(" ---------- in wheel Barrow Region ----------- ");
                cameraButton.SetActive(false);

                if (controllersNumbers[controllerCounter] != 7 && controllersNumbers[controllerCounter] != 8)
                {

                    summaryPanels[controllersNumbers[controllerCounter]].SetActive(true);
                }
                mixerSteeringWheel.SetActive(false);

                // As above, number 5 has no rcc_CarControllerV3 of its own to switch off.
                if (controllersNumbers[controllerCounter - 1] != 5)
                {
                    rcc_CarControllerV3.canControl = false;
                    rcc_CarControllerV3.speed = 0;
                    playerRef.GetComponent<RCC_CarControllerV3>().enabled = false;
                }

                if (controllersNumbers[controllerCounter - 1] != 7 && controllersNumbers[controllerCounter - 1] != 8)
                {
                    if (controllersNumbers[controllerCounter - 1] == 5)
                    {
                        controllersScripts[controllersNumbers[controllerCounter - 1]].GetComponent<mixerControllerScript>().enabled = false;
                    }
                    else
                    {
                        controllersScripts[controllersNumbers[controllerCounter - 1]].SetActive(false);
                    }
                    controllerPanels[controllersNumbers[controllerCounter - 1]].SetActive(false);
                }
                // The outgoing vehicle is made kinematic after its controller is disabled.
                playerRef.GetComponent<Rigidbody>().isKinematic = true;

                playerRef = controllers[controllersNumbers[controllerCounter]];
                playerRef.tag = "Player";
                controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
                controllersScripts[controllersNumbers[controllerCounter]].SetActive(true);
                playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;
                rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();
                // Number 2's engine starts on its own, like the other RCC vehicles.
                StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());
                cameraObj.SetActive(false);
                mixerAndWheelBarrowCamera.SetActive(true);
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = true;
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().distance = 2.2f;
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().height = 1.25f;

                // Controls 5, 7 and 9 are hidden for number 2.
                controls[5].SetActive(false);
                controls[7].SetActive(false);
                controls[9].SetActive(false);
            }
            else if (controllersNumbers[controllerCounter] == 5)
            {

                cameraButton.SetActive(false);

                summaryPanels[controllersNumbers[controllerCounter]].SetActive(true);
                mixerSteeringWheel.SetActive(true);

                // Disables the outgoing vehicle's car controller; rcc_CarControllerV3 keeps naming
                // it while number 5 is driven.
                rcc_CarControllerV3.canControl = false;
                rcc_CarControllerV3.speed = 0;
                playerRef.GetComponent<RCC_CarControllerV3>().enabled = false;
                if (controllersNumbers[controllerCounter - 1] != 7 && controllersNumbers[controllerCounter - 1] != 8)
                {
                    controllerPanels[controllersNumbers[controllerCounter - 1]].SetActive(false);
                    controllersScripts[controllersNumbers[controllerCounter - 1]].SetActive(false);
                }

                playerRef = controllers[controllersNumbers[controllerCounter]];
                playerRef.tag = "Player";
                controllerPanels[controllersNumbers[controllerCounter]].SetActive(true);
                // Only the mixerControllerScript component is enabled; the script object itself is
                // not toggled.
                controllersScripts[controllersNumbers[controllerCounter]].GetComponent<mixerControllerScript>().enabled = true;
                cameraObj.SetActive(false);
                mixerAndWheelBarrowCamera.SetActive(true);
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = false;
                mixerAndWheelBarrowCamera.transform.position = mixerCameraTransform.transform.position;
                mixerAndWheelBarrowCamera.transform.eulerAngles = mixerCameraTransform.transform.eulerAngles;
                controls[5].SetActive(false);
                controls[7].SetActive(false);
                controls[9].SetActive(false);

                print(" ----------------- over here just deactivated rcc controls ------------------- ");


            }
            // Switching away from orbit mode and hiding the orbit camera makes the new vehicle
            // start in another camera view.
            if (cameraObj.GetComponent<RCC_Camera>().cameraMode == RCC_Camera.CameraMode.ORBIT)
            {
                cameraObj.GetComponent<RCC_Camera>().ChangeCamera();
                cameraObj.GetComponent<RCC_Camera>().orbitCamera.gameObject.SetActive(false);
            }

        }
        else
        {


            LevelClear();
        }

    }

    /// <summary>
    /// Places the picked free-roam vehicle. The first pick only sets up the new vehicle, while
    /// later picks first stop, park and untag the previous one and swap its panels and scripts for
    /// the new ones. vehicleNumber indexes controllers, panels and scripts directly, but control
    /// hiding looks it up through controllersNumbers.
    /// </summary>
    public void freeRoamPlayerSelection(int vehicleNumber)
    {
        vehicleNumberFreeRoam = vehicleNumber;

        if (freeRoamActivateFirstTime)
        {
            // Number 2 uses the smooth-follow camera, so the camera button is hidden.
            if (vehicleNumber == 2)
            {
                cameraButton.SetActive(false);
            }

            playerRef = controllers[vehicleNumber];
            playerRef.tag = "Player";
            playerRef.GetComponent<Rigidbody>().isKinematic = false;
            // Number 5 has no script object to switch on here.
            if (vehicleNumber != 5)
            {
                controllersScripts[vehicleNumber].SetActive(true);
            }




            fadeInOutImage.SetActive(true);
            // Every picked vehicle is expected to carry an RCC_CarControllerV3, since it is read
            // for any number here.
            playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;
            rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();
            rcc_CarControllerV3.canControl = true;
            StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());
            playerLights = playerRef.GetComponent<LightController>();

            if (vehicleNumber == 2)
            {
                cameraObj.SetActive(false);
                mixerAndWheelBarrowCamera.SetActive(true);
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = true;
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().distance = 2.2f;
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().height = 1.25f;

            }
            else
            {
                cameraObj.GetComponent<RCC_Camera>().playerCar = playerRef.transform;
                cameraObj.GetComponent<RCC_Camera>().playerRigid = playerRef.GetComponent<Rigidbody>();

                cameraObj.GetComponent<RCC_Camera>().TPSDistance = playerRef.GetComponent<RCC_CameraConfig>().distance;
                cameraObj.GetComponent<RCC_Camera>().TPSHeight = playerRef.GetComponent<RCC_CameraConfig>().height;
                cameraObj.SetActive(true);
                print("-------- over here ------- ");

            }


            // The selection panel closes and later picks take the switching branch.
            vehicleSelectionPanel.SetActive(false);
            freeRoamActivateFirstTime = false;

        }
        else
        {
            // Stops and parks the previous vehicle before playerRef moves to the new one.
            playerRef.tag = "Untagged";
            rcc_CarControllerV3.canControl = false;
            rcc_CarControllerV3.speed = 0;
            playerRef.GetComponent<Rigidbody>().isKinematic = true;
            playerRef.GetComponent<RCC_CarControllerV3>().enabled = false;
            if (vehicleNumber == 2)
            {
                cameraButton.SetActive(false);
            }
            else
            {
                cameraButton.SetActive(true);
            }
            playerRef = controllers[vehicleNumber];
            playerRef.tag = "Player";
            playerRef.GetComponent<Rigidbody>().isKinematic = false;
            //activeatePanels
            if (previousVehicleNumber != 5)
            {
                // Number 5 has no panel or script object to switch.
                controllerPanels[previousVehicleNumber].SetActive(false);
                controllersScripts[previousVehicleNumber].SetActive(false);
            }
            if (vehicleNumber != 5)
            {
                controllerPanels[vehicleNumber].SetActive(true);
                controllersScripts[vehicleNumber].SetActive(true);
            }




            fadeInOutImage.SetActive(true);
            playerRef.GetComponent<RCC_CarControllerV3>().enabled = true;
            rcc_CarControllerV3 = playerRef.GetComponent<RCC_CarControllerV3>();
            rcc_CarControllerV3.canControl = true;
            StartCoroutine(rcc_CarControllerV3.StartEngineDelayed());
            playerLights = playerRef.GetComponent<LightController>();

            if (vehicleNumber == 2)
            {
                cameraObj.SetActive(false);
                mixerAndWheelBarrowCamera.SetActive(true);
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().enabled = true;
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().distance = 2.2f;
                mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>().height = 1.25f;

            }
            else
            {
                mixerAndWheelBarrowCamera.SetActive(false);
                cameraObj.GetComponent<RCC_Camera>().playerCar = playerRef.transform;
                cameraObj.GetComponent<RCC_Camera>().playerRigid = playerRef.GetComponent<Rigidbody>();
                cameraObj.SetActive(true);

            }
            // Retargets the minimap in control slot 9 at the new vehicle.
            controls[9].transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = playerRef.transform;

            vehicleSelectionPanel.SetActive(false);
            // Number 3 hides control 7, number 2 hides controls 5, 7 and 9, and any other number
            // shows all three.
            if (controllersNumbers[vehicleNumberFreeRoam] == 3)
            {
                controls[7].SetActive(false);

            }
            else if (controllersNumbers[vehicleNumberFreeRoam] == 2)
            {
                controls[7].SetActive(false);
                controls[5].SetActive(false);
                controls[9].SetActive(false);


            }
            else
            {
                controls[7].SetActive(true);
                controls[5].SetActive(true);
                controls[9].SetActive(true);

            }

        }

        // Remembered so the next pick can turn this vehicle's panel and script off.
        previousVehicleNumber = vehicleNumber;
        controls[9].transform.GetChild(0).GetComponent<bl_MiniMap>().m_Target = playerRef.transform;


        // Leaves orbit mode, as changingPlayer does, so the picked vehicle starts in another
        // camera view.
        if (cameraObj.GetComponent<RCC_Camera>().cameraMode == RCC_Camera.CameraMode.ORBIT)
        {
            cameraObj.GetComponent<RCC_Camera>().ChangeCamera();
            cameraObj.GetComponent<RCC_Camera>().orbitCamera.gameObject.SetActive(false);
        }

        print("selected vehicle at start " + vehicleNumberFreeRoam);

    }

    public void deactivateSummary(int controllerValue)
    {
        // controllerValue is a vehicle number, indexing summaryPanels like the other per-vehicle
        // arrays.
        summaryPanels[controllerValue].SetActive(false);
    }
    /// <summary>
    /// Each call flips the panel between its two tween directions. Backwards tints control 8's icon
    /// cyan and disables its button, and forward tints it white and enables the button.
    /// </summary>
    public void infoPanelFunction()
    {
        // The skip button is refreshed on every toggle.
        updateSkipButtonActivation();
        toggleInfoPanel = !toggleInfoPanel;
        if (toggleInfoPanel)
        {
            infoPanel.GetComponent<DOTweenAnimation>().DOPlayBackwards();
            infoPanel.GetComponent<DOTweenAnimation>().DOPlay();
            controls[8].transform.GetChild(3).GetComponent<Image>().color = Color.cyan;
            controls[8].transform.GetChild(0).GetComponent<Button>().enabled = false;
        }
        else
        {
            infoPanel.GetComponent<DOTweenAnimation>().DOPlayForward();
            infoPanel.GetComponent<DOTweenAnimation>().DOPlay();
            controls[8].transform.GetChild(3).GetComponent<Image>().color = Color.white;
            controls[8].transform.GetChild(0).GetComponent<Button>().enabled = true;
        }

    }
    void deactivateInfoPanel()
    {
        infoPanel.SetActive(false);
    }
    /// <summary>
    /// Plays the panel backwards, then forward again after three seconds of scaled time.
    /// toggleInfoPanel is not changed, so the next toggle flips from the value it had before.
    /// </summary>
    public void infoPanelActivationObjectiveComplete()
    {
        updateSkipButtonActivation();
        infoPanel.GetComponent<DOTweenAnimation>().DOPlayBackwards();
        infoPanel.GetComponent<DOTweenAnimation>().DOPlay();
        controls[8].transform.GetChild(3).GetComponent<Image>().color = Color.cyan;
        controls[8].transform.GetChild(0).GetComponent<Button>().enabled = false;
        // Because Invoke counts scaled time, a pause during these three seconds delays the return.
        Invoke("infoPanelDeactivationObjectiveComplete", 3);
    }

    public void infoPanelDeactivationObjectiveComplete()
    {
        infoPanel.GetComponent<DOTweenAnimation>().DOPlayForward();
        infoPanel.GetComponent<DOTweenAnimation>().DOPlay();
        controls[8].transform.GetChild(3).GetComponent<Image>().color = Color.white;
        controls[8].transform.GetChild(0).GetComponent<Button>().enabled = true;
    }
    //          FUNCTION TO UPDATE THE SKIP BUTTON ACTIVATION

    public void updateSkipButtonActivation()
    {

        // tasks needs at least as many entries as skipTaskButton.
        for (int i = 0, j = infoPanelObjects.skipTaskButton.Length; i < j; i++)
        {
            if (infoPanelObjects.tasks[i].transform.GetChild(0).GetChild(0).gameObject.activeSelf)
            {
                infoPanelObjects.skipTaskButton[i].SetActive(true);
                break;

            }
            else
            {
                infoPanelObjects.skipTaskButton[i].SetActive(false);

            }
        }


    }

    /// <summary>
    /// Called through the static RCC_Camera event. A second 6 within three seconds doesn't restart
    /// the timer, so the earlier Invoke can hide the text sooner.
    /// </summary>
    public void changeCameraText(int val)
    {
        Debug.Log("Changing cam from GC " + val);
        if (val == 6)
        {
            cameraNameText.SetActive(true);

            Invoke("deactivateChangeCameraText", 3.0f);
        }
        else
        {
            cameraNameText.SetActive(false);
        }
    }
    void deactivateChangeCameraText()
    {

        cameraNameText.SetActive(false);
    }
    //          FUNCTION TO UPDATE INFOPANEL VALUES
    public void updateInfoPanel()
    {
        for (int i = 0, j = taskinfo.Length; i < j; i++)
        {
            if (infoPanelObjects.tasks[i].transform.GetChild(0).GetChild(0).gameObject.activeSelf)
            {
                infoPanelObjects.gameIncompleteImages[i].SetActive(false);
                break;
            }
        }
    }
    /// <summary>
    /// Serializable so its arrays are filled in the Inspector. The four arrays are parallel and
    /// indexed by task number.
    /// </summary>
    [System.Serializable]
    public class info
    {
        public GameObject[] tasks;
        public GameObject[] gameIncompleteImages;
        public Text[] infoText;
        public GameObject[] skipTaskButton;

    }





    public void activateVehicleSelectionPanel()
    {
        vehicleSelectionPanel.SetActive(true);
    }
    // CALL FROM BUTTON PRESS ON CANVAS
    public void ChangeCamera()
    {
        cameraObj.GetComponent<RCC_Camera>().ChangeCamera();
    }
    /// <summary>
    /// Time stops while the application is paused and runs again at scale 1 when it returns.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// currentState normally moves from isObjective through isControlSelection and isWaitForStart
    /// to isGamePlay, and may then go to isPause, isLevelClear or isGameOver.
    /// </summary>
    public enum GameState
    {
        isObjective,
        isControlSelection,
        isWaitForStart,
        isGamePlay,
        isPause,
        isLevelClear,
        isGameOver,
        isLoading

    }

    /// <summary>
    /// Signatures of the two static events above; both take no arguments.
    /// </summary>
    public delegate void deactivateAllDelegatesHandler();
    public delegate void engineHasStartedHandler();
}
