/*
 * Drives whole levels of the construction game through GameControllerScript and checks what each
 * player action leaves behind: control selection, engine start, the hand-over between vehicles,
 * pausing, level clear, game over, loading, free roam, and the info, light, sound and camera
 * buttons. Each test gets a controller from Level, Playing or Awoken, whose arguments pick which
 * vehicle slots the level holds and in what order. It then calls the controller's public methods
 * in the order a player would and advances the host with Step or Run. Results are read from
 * GameObject activity, PlayerPrefs, AudioListener, Time and the loaded level index, so order
 * matters: a call made in the wrong game state is expected to be ignored.
 */
using DG.Tweening;
using RCC;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>
/// Facts share PlayerPrefs, Time.timeScale and AudioListener.volume through the engine's static
/// state, so each test sets the preferences it depends on before acting.
/// </summary>
public class LevelFlowTests : Scene
{
    /// <summary>
    /// Opening a level must run the environment scene's builder, hand control to the first vehicle,
    /// clear the Pause preference and wait in control selection behind a loading screen.
    /// </summary>
    [Fact]
    public void LevelStartSetsUpTheFirstVehicleAndAsksForControls()
    {
        // Set only by the builder registered for scene 9, so it proves that opening the level also
        // built that scene.
        bool environment = false;
        EngineHost.AddScene(9, "AirPortConstruction_orignal", () => environment = true);
        // Seeded at 1 so the later check for 0 shows that level start clears a pause left over
        // from before.
        PlayerPrefs.SetInt("Pause", 1);
        GameControllerScript gc = Level();

        Assert.True(environment);
        Assert.Same(gc.controllers[0], gc.playerRef);
        Assert.Equal("Player", gc.playerRef.tag);
        Assert.True(gc.playerRef.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.True(gc.controllersScripts[0].activeSelf);
        Assert.Same(gc.playerRef.transform, gc.cameraObj.GetComponent<RCC_Camera>().playerCar);
        Assert.Equal(gc.taskinfo[1], gc.infoPanelObjects.infoText[1].text);
        Assert.Equal(0, PlayerPrefs.GetInt("Pause"));
        // Sound has not been set here, so the volume follows the off value 0.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(GameControllerScript.GameState.isControlSelection, gc.currentState);
        Assert.True(gc.controlDialogue.activeSelf);
        Assert.True(gc.loadingScreen.activeSelf);
        Assert.False(gc.bgMusic.isPlaying);
        // The loading screen and the background music are both held until about two seconds have
        // passed, and the music starts only once the screen hides.
        EngineHost.Run(2f);
        Assert.False(gc.loadingScreen.activeSelf);
        Assert.True(gc.bgMusic.isPlaying);
    }

    /// <summary>
    /// With vehicle 5 in the first slot there is no control dialogue: the level goes straight to
    /// gameplay and uses the separate mixer and wheelbarrow camera.
    /// </summary>
    [Fact]
    public void MixerFirstGoesStraightToGameplay()
    {
        GameControllerScript gc = Level(5, 2);

        Assert.Equal(GameControllerScript.GameState.isGamePlay, gc.currentState);
        Assert.False(gc.controlDialogue.activeSelf);
        Assert.True(gc.infoPanel.activeSelf);
        Assert.True(gc.mixerAndWheelBarrowCamera.activeSelf);
        // No car controller yet: the hand-over to the wheelbarrow leaves it alone.
        gc.changingPlayer();
        Assert.Same(gc.controllers[2], gc.playerRef);
        Assert.True(gc.controllers[2].GetComponent<RCC_CarControllerV3>().enabled);
    }

    /// <summary>
    /// Slots 7 and 8 have no control panel or script, and the hand-over must step past those null
    /// entries without throwing.
    /// </summary>
    [Fact]
    public void HandOverSkipsThePanelsAndScriptsThatNumbers7And8Lack()
    {
        GameControllerScript gc = Awoken(7, 5, 8, 2);
        // A chained assignment that blanks all four entries before the next frame, so the
        // controller runs its setup with the gaps already in place.
        gc.controllerPanels[7] = gc.controllersScripts[7] = gc.controllerPanels[8] = gc.controllersScripts[8] = null;
        EngineHost.Step();
        gc.selectControls(0);
        gc.toggleEngine();
        // From slot 7 the first hand-over lands on 5; two more pass through 8 and reach 2, the
        // last slot.
        gc.changingPlayer();
        Assert.Same(gc.controllers[5], gc.playerRef);
        gc.changingPlayer();
        gc.changingPlayer();
        Assert.Same(gc.controllers[2], gc.playerRef);
    }

    /// <summary>
    /// Steering type 0 uses neither tilt nor wheel, 1 uses the on-screen wheel and 2 uses the
    /// accelerometer; in every case the state moves to waiting for the engine.
    /// </summary>
    [Theory]
    [InlineData(0, false, false)]
    [InlineData(1, false, true)]
    [InlineData(2, true, false)]
    public void SelectControlsSetsSteeringAndWaitsForTheEngine(int type, bool accelerometer, bool wheel)
    {
        GameControllerScript gc = Level();
        gc.selectControls(type);

        Assert.Equal(accelerometer, RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal(wheel, RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.All(gc.controls, c => Assert.True(c.activeSelf));
        Assert.True(gc.summaryPanels[0].activeSelf);
        Assert.False(gc.controlDialogue.activeSelf);
        Assert.Equal(GameControllerScript.GameState.isWaitForStart, gc.currentState);
    }

    /// <summary>
    /// The first toggleEngine starts the car, hides the engine button, opens gameplay and enables
    /// the minimap markers; a second call made in gameplay must change nothing.
    /// </summary>
    [Fact]
    public void ToggleEngineStartsTheVehicleOnce()
    {
        GameControllerScript gc = Level();
        changePlayerObjectiveCompleted objective = null;
        // Built through the host so the objective exists in the level before toggleEngine looks
        // for markers to enable.
        EngineHost.Build(() => objective = Objective());
        gc.selectControls(0);
        // Set before the engine starts, because toggleEngine is what checks it and starts the
        // truck cutscene.
        gc.playTruckCutsceneAtStart = true;
        gc.toggleEngine();
        // The engine is checked only after 1.1 s, so it starts after a delay rather than in the
        // same call.
        EngineHost.Run(1.1f);

        Assert.Equal(0f, AudioListener.volume); // the Sound preference is off (0)
        Assert.True(gc.playerRef.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.False(gc.controls[gc.engineButton].activeSelf);
        Assert.True(gc.controllerPanels[0].activeSelf);
        Assert.True(gc.infoPanel.activeSelf);
        Assert.True(gc.firstObjectiveMinimap.GetComponent<bl_MiniMapItem>().enabled);
        Assert.True(gc.heavyTruckCutscene.isPlaying);
        Assert.True(objective.GetComponent<bl_MiniMapItem>().enabled);
        Assert.Equal(GameControllerScript.GameState.isGamePlay, gc.currentState);
        // Showing the button again by hand checks that toggleEngine now leaves it alone; the state
        // has already left isWaitForStart.
        gc.controls[gc.engineButton].SetActive(true);
        gc.toggleEngine();
        Assert.True(gc.controls[gc.engineButton].activeSelf);
        Assert.True(gc.mainTruck.isKinematic);
        // The two cutscene trucks keep kinematic bodies while the cutscene plays and are released
        // after 27 more seconds.
        EngineHost.Run(27f);
        Assert.False(gc.mainTruck.isKinematic);
        Assert.False(gc.trailerTruck.isKinematic);
    }

    /// <summary>
    /// Two hand-overs finish this level's vehicles and clear it. Score goes from 100 to 160, Cash
    /// is asserted at the same 160, and the winning clip plays once without looping.
    /// </summary>
    [Fact]
    public void LevelClearScoresAndShowsTheDialogue()
    {
        GameControllerScript gc = Playing();
        PlayerPrefs.SetInt("Score", 100);
        gc.changingPlayer();
        gc.changingPlayer();
        EngineHost.Step();

        Assert.Equal(160, PlayerPrefs.GetInt("Score"));
        Assert.Equal(160, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsCleared"));
        Assert.Equal("160", gc.levelClearScore.text);
        Assert.Same(gc.winningSound, gc.bgMusic.clip);
        Assert.True(gc.bgMusic.isPlaying && !gc.bgMusic.loop);
        Assert.True(gc.levelClearDialogue.activeSelf);
        Assert.Equal(GameControllerScript.GameState.isLevelClear, gc.currentState);
        // All three star children of the clear canvas are shown for this clear.
        Assert.Equal(3, gc.starsLevelClearCanvas.childCount);
        for (int i = 0; i < 3; i++) Assert.True(gc.starsLevelClearCanvas.GetChild(i).gameObject.activeSelf);
        // Menu choice 5 opens the store page, and choice 2 starts a load that finishes within two
        // seconds at build index 2.
        gc.levelClearMenu(5);
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.constructionsimulator", EngineHost.OpenedUrls);
        gc.levelClearMenu(2);
        EngineHost.Run(2f);
        Assert.Equal(2, Application.loadedLevel);
    }

    /// <summary>
    /// Builds an objective whose minimap marker starts disabled, so a test can see toggleEngine
    /// switch it on.
    /// </summary>
    static changePlayerObjectiveCompleted Objective()
    {
        var go = new GameObject("Parking Objective");
        go.AddComponent<bl_MiniMapItem>().enabled = false;
        return go.AddComponent<changePlayerObjectiveCompleted>();
    }

    /// <summary>
    /// Restarting through pause menu choice 1 reloads the level, and the controller must be looked
    /// up again because the old instance went with the unloaded scene.
    /// </summary>
    [Fact]
    public void SceneChangeDetachesTheLevelsListeners()
    {
        GameControllerScript gc = Level();
        // Places an objective and a forklift objective with one spot, so the first level has
        // objects with their own minimap markers when the restart happens.
        EngineHost.Build(() =>
        {
            Objective();
            var spot = new GameObject("Forklift Spot");
            spot.AddComponent<bl_MiniMapItem>();
            new GameObject("Forklift Objective").AddComponent<forkLiftOperation>().objectiveSpots = new[] { spot };
        });
        gc.pauseElements(1);
        EngineHost.Run(2f);
        // One frame past the two-second load, so the reloaded controller has finished its setup
        // before it is driven.
        EngineHost.Step();

        gc = Object.FindObjectOfType<GameControllerScript>();
        gc.selectControls(0);
        gc.toggleEngine();
        Assert.Equal(GameControllerScript.GameState.isGamePlay, gc.currentState);
    }

    /// <summary>
    /// Turns an array into its activeSelf flags so a whole panel row can be compared in one
    /// assertion.
    /// </summary>
    static bool[] Shown(GameObject[] objects)
    {
        return System.Array.ConvertAll(objects, o => o.activeSelf);
    }

    /// <summary>
    /// A speed of 42.9 shows as "42", because the value is cut to a whole number and not rounded.
    /// </summary>
    [Fact]
    public void SpeedShowsTheCurrentCarsWholeKmH()
    {
        GameControllerScript gc = Playing();
        gc.playerRef.GetComponent<RCC_CarControllerV3>().speed = 42.9f;
        EngineHost.Step();

        Assert.Equal("42", gc.vehicleSpeedText.text);
    }

    /// <summary>
    /// After steering type 2 and one hand-over the player drives slot 6, so the pause menu shows
    /// image 6 with its parent, marks the accelerometer, hides every control and that vehicle's
    /// panel, mutes the sound, and stops time.
    /// </summary>
    [Fact]
    public void PauseShowsTheCurrentVehicleAndSteeringAndMutes()
    {
        GameControllerScript gc = Level();
        gc.selectControls(2);
        gc.toggleEngine();
        gc.changingPlayer();
        gc.pauseGame();

        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, gc.adcaller.pauseAdCount);
        Assert.True(gc.pauseDialogue.activeSelf);
        Assert.Equal(new[] { false, false, false, false, false, false, true, false, false }, Shown(gc.controllerImagesPauseMenu));
        Assert.True(gc.controllerImagesPauseMenu[6].transform.parent.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, true }, Shown(gc.rccControlsPauseMenu));
        Assert.All(gc.controls, c => Assert.False(c.activeSelf));
        Assert.False(gc.controllerPanels[6].activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("Pause"));
        Assert.Equal(GameControllerScript.GameState.isPause, gc.currentState);
    }

    /// <summary>
    /// The map button first makes the minimap full screen, and the pause follows between 0.68 s and
    /// 0.72 s later.
    /// </summary>
    [Fact]
    public void MapButtonEnlargesTheMapThenPauses()
    {
        GameControllerScript gc = Playing();
        gc.changeMapSize();

        Assert.True(gc.controls[9].GetComponentInChildren<bl_MiniMap>().isFullScreen);
        EngineHost.Run(0.68f);
        Assert.False(gc.pauseDialogue.activeSelf);
        EngineHost.Run(0.04f);
        Assert.Equal(GameControllerScript.GameState.isPause, gc.currentState);
    }

    /// <summary>
    /// The pause ad is requested even while the level waits for the engine, though the dialogue
    /// stays shut; once AdsRemoved is 1 the count stays at 1 and the pause opens.
    /// </summary>
    [Fact]
    public void PauseIsRefusedWhileWaitingForTheEngineYetTheAdIsAskedFor()
    {
        GameControllerScript gc = Level();
        gc.selectControls(0);
        gc.pauseGame();

        Assert.Equal(1, gc.adcaller.pauseAdCount);
        Assert.False(gc.pauseDialogue.activeSelf);
        Assert.Equal(GameControllerScript.GameState.isWaitForStart, gc.currentState);
        PlayerPrefs.SetInt("AdsRemoved", 1);
        gc.toggleEngine();
        gc.pauseGame();
        Assert.Equal(1, gc.adcaller.pauseAdCount);
        Assert.True(gc.pauseDialogue.activeSelf);
    }

    /// <summary>
    /// Resuming with choice 2 shows every control except index 0, the engine button, and restores
    /// the volume from Sound. Choice 3 flips Sound between 1 and 0 and swaps the two sound icons.
    /// </summary>
    [Fact]
    public void ResumeKeepsTheEngineButtonHiddenAndAppliesTheSoundToggle()
    {
        GameControllerScript gc = Playing();
        PlayerPrefs.SetInt("Sound", 1);
        gc.pauseGame();
        Assert.Equal(new[] { true, false }, Shown(gc.soundSettingPauseMenu));
        gc.pauseElements(2);

        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(new[] { false, true, true, true, true, true, true, true, true, true }, Shown(gc.controls));
        Assert.True(gc.controllerPanels[0].activeSelf);
        Assert.False(gc.pauseDialogue.activeSelf);
        Assert.False(gc.controllerImagesPauseMenu[0].transform.parent.gameObject.activeSelf);
        Assert.Equal(GameControllerScript.GameState.isGamePlay, gc.currentState);
        gc.pauseGame();
        gc.pauseElements(3);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(new[] { false, true }, Shown(gc.soundSettingPauseMenu));
        gc.pauseElements(3);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(new[] { true, false }, Shown(gc.soundSettingPauseMenu));
        // Flipping Sound to 0 while paused means the next resume mutes.
        gc.pauseElements(3);
        gc.pauseElements(2);
        Assert.Equal(0f, AudioListener.volume);
    }

    /// <summary>
    /// Starting from type 0, each press of pause choice 4 moves to the wheel (1), then the
    /// accelerometer (2), then neither (0), with one menu icon shown per mode.
    /// </summary>
    [Fact]
    public void SteeringButtonCyclesWheelThenAccelerometerThenNeither()
    {
        GameControllerScript gc = Playing();
        gc.pauseGame();
        foreach (int mode in new[] { 1, 2, 0 })
        {
            gc.pauseElements(4);
            Assert.Equal(new[] { mode == 0, mode == 1, mode == 2 }, Shown(gc.rccControlsPauseMenu));
            Assert.Equal(mode == 1, RCC_Settings.Instance.useSteeringWheelForSteering);
            Assert.Equal(mode == 2, RCC_Settings.Instance.useAccelerometerForSteering);
        }
    }

    /// <summary>
    /// Adds a one-vehicle level at the given build index, loads it, lets two frames run, and clears
    /// it with a single hand-over.
    /// </summary>
    static int LevelsClearedAfterClearing(int index)
    {
        EngineHost.AddScene(index, "Level " + index, () => ExampleScenes.Level(new[] { 0 }));
        Application.LoadLevel(index);
        EngineHost.Step(2);
        Object.FindObjectOfType<GameControllerScript>().changingPlayer();
        return PlayerPrefs.GetInt("LevelsCleared");
    }

    /// <summary>
    /// Starting from 14, clearing index 15 or 3 leaves the count alone, while clearing index 14,
    /// equal to the count, raises it to 15.
    /// </summary>
    [Fact]
    public void LevelsClearedAdvancesOnlyForANewLevelBelow16()
    {
        PlayerPrefs.SetInt("LevelsCleared", 14);

        Assert.Equal(14, LevelsClearedAfterClearing(15));
        Assert.Equal(15, LevelsClearedAfterClearing(14));
        Assert.Equal(15, LevelsClearedAfterClearing(3));
    }

    /// <summary>
    /// Pause choice 0 goes to the main menu. It raises the static detach event and the loading
    /// event, restores time and volume, and shows the loading bar.
    /// </summary>
    [Fact]
    public void LoadingRaisesItsEventsAndActivatesOnceTheBarPasses80()
    {
        GameControllerScript gc = Playing();
        bool detached = false, loading = false;
        GameControllerScript.deactivateAllDelegatesEventPublisher += () => detached = true;
        gc._LoadingEvent.RegisterListener(() => loading = true);
        // Waits out the level's opening loading screen so the pause is taken from normal play.
        EngineHost.Run(2f);
        gc.pauseGame();
        gc.pauseElements(0);

        Assert.Equal(1f, Time.timeScale);
        Assert.True(detached && loading);
        Assert.True(gc.loadingScreen.activeSelf);
        Assert.Equal(1f, AudioListener.volume);
        // After 31 frames the bar stands at 0.6; after 70 it is still under 0.8 and level 1
        // remains loaded, and the menu scene at index 0 loads on the 71st frame.
        EngineHost.Step(31);
        Assert.Equal(0.6f, gc.loadingImage.fillAmount, 4);
        EngineHost.Step(39);
        Assert.True(gc.loadingImage.fillAmount < 0.8f);
        Assert.Equal(1, Application.loadedLevel);
        EngineHost.Step();
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(Object.FindObjectOfType<mainMenuController>());
    }

    /// <summary>
    /// The same menu load also starts from scaled time: at a time scale of 10, index 0 loads on the
    /// 51st frame while the bar is still under 0.8.
    /// </summary>
    [Fact]
    public void LoadingActivatesAfter10ScaledSecondsWhenTheBarLags()
    {
        GameControllerScript gc = Playing();
        gc.gameOver();
        Time.timeScale = 10; // scaled seconds outrun the bar, which counts frames
        gc.gameOverMenu(0);
        EngineHost.Step(50);

        Assert.Equal(1, Application.loadedLevel);
        Assert.True(gc.loadingImage.fillAmount < 0.8f);
        EngineHost.Step();
        Assert.Equal(0, Application.loadedLevel);
    }

    /// <summary>
    /// One hand-over moves the Player tag, the non-kinematic body, the engine and the camera from
    /// the dozer in slot 0 to the truck in slot 6. It also sets the camera distance to 14 and marks
    /// the first task as no longer incomplete.
    /// </summary>
    [Fact]
    public void HandOverMovesControlToTheNextVehicle()
    {
        GameControllerScript gc = Playing();
        GameObject dozer = gc.playerRef, truck = gc.controllers[6];
        RCC_Camera cam = gc.cameraObj.GetComponent<RCC_Camera>();
        gc.changingPlayer();
        EngineHost.Run(1.1f);

        Assert.Same(truck, gc.playerRef);
        Assert.True(truck.activeSelf);
        Assert.Equal("Player", truck.tag);
        Assert.Equal("Untagged", dozer.tag);
        Assert.True(dozer.GetComponent<Rigidbody>().isKinematic);
        Assert.False(truck.GetComponent<Rigidbody>().isKinematic);
        Assert.False(dozer.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.True(truck.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.False(gc.controllersScripts[0].activeSelf || gc.controllerPanels[0].activeSelf);
        Assert.True(gc.controllersScripts[6].activeSelf && gc.controllerPanels[6].activeSelf && gc.summaryPanels[6].activeSelf);
        Assert.Same(truck.transform, cam.playerCar);
        Assert.Equal(14f, cam.TPSDistance);
        Assert.False(gc.infoPanelObjects.gameIncompleteImages[0].activeSelf);
    }

    /// <summary>
    /// Slots 2 and 5 use the separate camera: the RCC camera is put back to TPS with its orbit rig
    /// hidden, and SmoothFollow trails the wheelbarrow at distance 2.2.
    /// </summary>
    [Fact]
    public void HandOverToWheelbarrowAndMixerUsesTheirOwnCamera()
    {
        GameControllerScript gc = Playing(0, 2, 5, 6);
        RCC_Camera cam = gc.cameraObj.GetComponent<RCC_Camera>();
        SmoothFollow follow = gc.mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>();
        // Preset so that a single ChangeCamera reaches the orbit view, letting the test check that
        // the hand-over resets it.
        cam.cameraSwitchCount = 5;
        gc.ChangeCamera();
        gc.changingPlayer();

        Assert.Equal(RCC_Camera.CameraMode.TPS, cam.cameraMode);
        Assert.False(cam.orbitCamera.gameObject.activeSelf);
        Assert.Same(gc.controllers[2], gc.playerRef);
        Assert.False(gc.controllers[0].GetComponent<RCC_CarControllerV3>().enabled);
        Assert.False(gc.controllersScripts[0].activeSelf);
        Assert.True(gc.controllersScripts[2].activeSelf);
        Assert.False(gc.cameraObj.activeSelf);
        Assert.True(gc.mixerAndWheelBarrowCamera.activeSelf && follow.enabled);
        Assert.Equal(2.2f, follow.distance);
        // Controls 5, 7 and 9 stay hidden for the wheelbarrow, and a pause and resume must not
        // bring them back.
        Assert.False(gc.controls[5].activeSelf || gc.controls[7].activeSelf || gc.controls[9].activeSelf);
        gc.pauseGame();
        gc.pauseElements(2);
        Assert.False(gc.controls[5].activeSelf || gc.controls[7].activeSelf || gc.controls[9].activeSelf);

        gc.changingPlayer();
        mixerControllerScript mixer = gc.controllersScripts[5].GetComponent<mixerControllerScript>();
        Assert.Same(gc.controllers[5], gc.playerRef);
        Assert.False(gc.controllers[2].GetComponent<RCC_CarControllerV3>().enabled);
        Assert.False(gc.controllersScripts[2].activeSelf);
        Assert.True(mixer.enabled && gc.mixerSteeringWheel.activeSelf);
        Assert.False(follow.enabled);
        // For the mixer, SmoothFollow is switched off and the camera is pinned to the mixer's
        // camera point while the mixer script and its steering wheel take over.
        Assert.Equal(gc.mixerCameraTransform.transform.position, gc.mixerAndWheelBarrowCamera.transform.position);

        // Leaving the mixer for slot 6 turns the RCC camera back on and disables the mixer script,
        // while its script object stays active.
        gc.changingPlayer();
        Assert.Same(gc.controllers[6], gc.playerRef);
        Assert.False(mixer.enabled);
        Assert.True(gc.controllersScripts[5].activeSelf);
        Assert.True(gc.cameraObj.activeSelf);
        Assert.False(gc.mixerAndWheelBarrowCamera.activeSelf);
    }

    /// <summary>
    /// Water contact with the player ends the game: the last score is shown, all controls hide,
    /// images 0 and 8 of the pause row show, GameOver is stored, one game-over ad is asked for, and
    /// choice 1 loads a fresh controller.
    /// </summary>
    [Fact]
    public void FallingInTheWaterEndsTheGame()
    {
        GameControllerScript gc = Playing();
        PlayerPrefs.SetInt("Score", 70);
        waterCollider water = null;
        EngineHost.Build(() => water = new GameObject("Water").AddComponent<waterCollider>());
        EngineHost.Step();
        // A Collider is added to the player car so the water trigger receives the car itself.
        water.SendMessage("OnTriggerEnter", gc.playerRef.AddComponent<Collider>());

        Assert.Equal(GameControllerScript.GameState.isGameOver, gc.currentState);
        Assert.True(gc.gameOverDialogue.activeSelf);
        Assert.Equal("70", gc.gameOverScore.text);
        Assert.All(gc.controls, c => Assert.False(c.activeSelf));
        Assert.Equal(new[] { true, false, false, false, false, false, false, false, true }, Shown(gc.controllerImagesPauseMenu));
        Assert.Equal(1, PlayerPrefs.GetInt("GameOver"));
        Assert.Equal(1, gc.adcaller.gameOverAdCount);
        gc.gameOverMenu(1);
        EngineHost.Run(2f);
        Assert.NotSame(gc, Object.FindObjectOfType<GameControllerScript>());
    }

    /// <summary>
    /// Water ignores an untagged object and reacts to one tagged playerCollider. Game-over choice 2
    /// then asks for build index 21, which no scene was added for, so the load is logged and level
    /// 1 stays loaded.
    /// </summary>
    [Fact]
    public void WaterTakesOnlyThePlayerAndGameOverNextAsksForUnbuiltIndex21()
    {
        GameControllerScript gc = Playing();
        waterCollider water = null;
        GameObject rock = null, body = null;
        EngineHost.Build(() =>
        {
            water = new GameObject("Water").AddComponent<waterCollider>();
            rock = new GameObject("Rock");
            body = new GameObject("Body") { tag = "playerCollider" };
        });
        EngineHost.Step();
        water.SendMessage("OnTriggerEnter", rock.AddComponent<Collider>());
        Assert.False(gc.gameOverDialogue.activeSelf);
        water.SendMessage("OnTriggerEnter", body.AddComponent<Collider>());
        Assert.True(gc.gameOverDialogue.activeSelf);

        gc.gameOverMenu(2);
        EngineHost.Run(2f);
        Assert.Contains(EngineHost.Log, l => l.Contains("build index 21"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void FreeRoamPicksAVehicleThenSwapsToAnother()
    {
        GameControllerScript gc = Awoken(0, 1);
        // Set after Awoken but before the next frame, so setup opens the vehicle selection panel
        // and not the control dialogue.
        gc.isFreeRoam = true;
        EngineHost.Step();
        Assert.True(gc.vehicleSelectionPanel.activeSelf);
        GameObject first = gc.controllers[0], second = gc.controllers[1];
        // The minimap under control 9 is read here so the test can check that its target follows
        // each vehicle chosen.
        bl_MiniMap map = gc.controls[9].transform.GetChild(0).GetComponent<bl_MiniMap>();
        gc.freeRoamPlayerSelection(0);
        EngineHost.Run(1.1f);

        Assert.Same(first, gc.playerRef);
        Assert.Equal("Player", first.tag);
        Assert.False(first.GetComponent<Rigidbody>().isKinematic);
        Assert.True(first.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.True(gc.controllersScripts[0].activeSelf);
        Assert.Same(first.transform, map.m_Target);
        Assert.Same(first.transform, gc.cameraObj.GetComponent<RCC_Camera>().playerCar);
        Assert.False(gc.vehicleSelectionPanel.activeSelf);
        gc.activateVehicleSelectionPanel();
        Assert.True(gc.vehicleSelectionPanel.activeSelf);
        // Picking a second vehicle parks the first one: its tag is cleared, its body turns
        // kinematic, and its controller, script and panel are disabled.
        gc.freeRoamPlayerSelection(1);
        Assert.Equal("Untagged", first.tag);
        Assert.True(first.GetComponent<Rigidbody>().isKinematic);
        Assert.False(first.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.False(gc.controllersScripts[0].activeSelf || gc.controllerPanels[0].activeSelf);
        Assert.True(gc.controllersScripts[1].activeSelf && gc.controllerPanels[1].activeSelf);
        Assert.Same(second.transform, map.m_Target);
        Assert.Same(second.transform, gc.cameraObj.GetComponent<RCC_Camera>().playerCar);
        Assert.False(gc.vehicleSelectionPanel.activeSelf);
    }

    /// <summary>
    /// The info button reverses the panel tween, tints its icon cyan and disables its button;
    /// pressing again undoes all three. A completed objective opens the panel for about 3 s before
    /// closing it.
    /// </summary>
    [Fact]
    public void InfoButtonTogglesThePanelAndACompletedObjectivePopsItFor3s()
    {
        GameControllerScript gc = Playing();
        DOTweenAnimation tween = gc.infoPanel.GetComponent<DOTweenAnimation>();
        Image tint = gc.controls[8].transform.GetChild(3).GetComponent<Image>();
        Button button = gc.controls[8].transform.GetChild(0).GetComponent<Button>();
        Assert.False(tween.isBackwards);
        gc.infoPanelFunction();
        Assert.True(tween.isBackwards);
        Assert.Equal(Color.cyan, tint.color);
        Assert.False(button.enabled);
        gc.infoPanelFunction();
        Assert.False(tween.isBackwards);
        Assert.Equal(Color.white, tint.color);
        Assert.True(button.enabled);

        gc.infoPanelActivationObjectiveComplete();
        Assert.True(tween.isBackwards && !button.enabled);
        EngineHost.Run(2.9f);
        Assert.True(tween.isBackwards);
        EngineHost.Run(0.2f);
        Assert.False(tween.isBackwards);
        Assert.True(button.enabled);
    }

    /// <summary>
    /// The skip button starts on task 0; after updateInfoPanel marks task 1 as incomplete,
    /// updateSkipButtonActivation moves the skip offer to task 1.
    /// </summary>
    [Fact]
    public void InfoPanelMarksAndOffersToSkipTheFirstOpenTask()
    {
        GameControllerScript gc = Playing();
        GameControllerScript.info tasks = gc.infoPanelObjects;
        Assert.Equal(new[] { true, false }, Shown(tasks.skipTaskButton));
        gc.updateInfoPanel();
        Assert.Equal(new[] { false, true }, Shown(tasks.gameIncompleteImages));
        gc.updateSkipButtonActivation();
        Assert.Equal(new[] { false, true }, Shown(tasks.skipTaskButton));
        gc.deactivateSummary(0);
        Assert.False(gc.summaryPanels[0].activeSelf);
    }

    /// <summary>
    /// Light buttons reach the current car's LightController. playSound indexes 0 to 4 play
    /// reverse, brake, wiper, horn and radio, and an index out of range only logs an error.
    /// </summary>
    [Fact]
    public void LightAndSoundButtonsReachTheCurrentVehicle()
    {
        GameControllerScript gc = Playing();
        LightController lights = gc.playerRef.GetComponent<LightController>();
        gc.leftInd();
        Assert.True(lights.leftIndicator.activeSelf);
        gc.rightInd();
        Assert.True(lights.rightIndicator.activeSelf && !lights.leftIndicator.activeSelf);
        gc.doubleInd();
        Assert.True(lights.rightIndicator.activeSelf && lights.leftIndicator.activeSelf);
        gc.frontLights();
        Assert.True(lights.frontLights.activeSelf);
        AudioSource[] sounds = { lights.reverseSound, lights.brakeSound, lights.wiperSound, lights.hornSound, lights.radioChatter };
        for (int i = 0; i < sounds.Length; i++)
        {
            Assert.False(sounds[i].isPlaying);
            gc.playSound(i);
            Assert.True(sounds[i].isPlaying);
        }
        gc.playSound(9);
        Assert.Contains("Wrong entry in playSound", EngineHost.Log);

        // After a hand-over the same buttons must reach the new car's LightController, not the old
        // one.
        gc.changingPlayer();
        gc.frontLights();
        Assert.True(gc.playerRef.GetComponent<LightController>().frontLights.activeSelf);
    }

    /// <summary>
    /// The first press gives the FPS view, and the sixth press reaches the orbit view, whose name
    /// stays on screen for 3 s.
    /// </summary>
    [Fact]
    public void CameraButtonStepsTheRccCameraAndNamesTheOrbitViewFor3s()
    {
        GameControllerScript gc = Playing();
        RCC_Camera cam = gc.cameraObj.GetComponent<RCC_Camera>();
        gc.ChangeCamera();
        Assert.Equal(RCC_Camera.CameraMode.FPS, cam.cameraMode);
        Assert.False(gc.cameraNameText.activeSelf);
        for (int i = 0; i < 5; i++) gc.ChangeCamera();

        Assert.Equal(RCC_Camera.CameraMode.ORBIT, cam.cameraMode);
        Assert.True(gc.cameraNameText.activeSelf);
        EngineHost.Run(2.9f);
        Assert.True(gc.cameraNameText.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(gc.cameraNameText.activeSelf);
    }

    /// <summary>
    /// The next camera press hides the orbit name at once. Pausing the app sets time scale to 0 and
    /// holds the 3 s timer, which runs out only after play resumes.
    /// </summary>
    [Fact]
    public void CameraNameHidesOnTheNextViewAndItsTimerWaitsWhileTheAppIsAway()
    {
        GameControllerScript gc = Playing();
        gc.cameraObj.GetComponent<RCC_Camera>().cameraSwitchCount = 5;
        gc.ChangeCamera();
        gc.ChangeCamera();
        Assert.False(gc.cameraNameText.activeSelf);

        gc.cameraObj.GetComponent<RCC_Camera>().cameraSwitchCount = 5;
        gc.ChangeCamera();
        gc.SendMessage("OnApplicationPause", true);
        Assert.Equal(0f, Time.timeScale);
        EngineHost.Run(5f);
        Assert.True(gc.cameraNameText.activeSelf);
        gc.SendMessage("OnApplicationPause", false);
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Run(3.1f);
        Assert.False(gc.cameraNameText.activeSelf);
    }

    /// <summary>
    /// Skipping the cutscene opens control selection only before controls are chosen; once the
    /// level waits for the engine, the skip changes nothing.
    /// </summary>
    [Fact]
    public void SkipCutsceneOpensControlSelectionOnlyBeforeTheLevelHasStarted()
    {
        GameControllerScript gc = Awoken(0, 6);
        gc.skipCutScene();
        Assert.True(gc.controlDialogue.activeSelf);
        Assert.Equal(GameControllerScript.GameState.isControlSelection, gc.currentState);
        EngineHost.Step();
        gc.selectControls(0);
        gc.skipCutScene();
        Assert.False(gc.controlDialogue.activeSelf);
        Assert.Equal(GameControllerScript.GameState.isWaitForStart, gc.currentState);
    }
}
