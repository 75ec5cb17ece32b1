using RCC;
using UnityEngine;
using Xunit;

public class LevelFlowTests : Scene
{
    [Fact]
    public void LevelStartSetsUpTheFirstVehicleAndAsksForControls()
    {
        bool environment = false;
        EngineHost.AddScene(9, "AirPortConstruction_orignal", () => environment = true);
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
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(GameControllerScript.GameState.isControlSelection, gc.currentState);
        Assert.True(gc.controlDialogue.activeSelf);
        Assert.True(gc.loadingScreen.activeSelf);
        Assert.False(gc.bgMusic.isPlaying);
        EngineHost.Run(2f);
        Assert.False(gc.loadingScreen.activeSelf);
        Assert.True(gc.bgMusic.isPlaying);
    }

    [Fact]
    public void MixerFirstGoesStraightToGameplay()
    {
        GameControllerScript gc = Level(5, 0);

        Assert.Equal(GameControllerScript.GameState.isGamePlay, gc.currentState);
        Assert.False(gc.controlDialogue.activeSelf);
        Assert.True(gc.infoPanel.activeSelf);
        Assert.True(gc.mixerAndWheelBarrowCamera.activeSelf);
    }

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

    [Fact]
    public void ToggleEngineStartsTheVehicleOnce()
    {
        GameControllerScript gc = Level();
        changePlayerObjectiveCompleted objective = null;
        EngineHost.Build(() => objective = Objective());
        gc.selectControls(0);
        gc.playTruckCutsceneAtStart = true;
        gc.toggleEngine();
        EngineHost.Run(1.1f);

        Assert.True(gc.playerRef.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.False(gc.controls[gc.engineButton].activeSelf);
        Assert.True(gc.controllerPanels[0].activeSelf);
        Assert.True(gc.infoPanel.activeSelf);
        Assert.True(gc.firstObjectiveMinimap.GetComponent<bl_MiniMapItem>().enabled);
        Assert.True(gc.heavyTruckCutscene.isPlaying);
        Assert.True(objective.GetComponent<bl_MiniMapItem>().enabled);
        Assert.Equal(GameControllerScript.GameState.isGamePlay, gc.currentState);
        gc.controls[gc.engineButton].SetActive(true);
        gc.toggleEngine();
        Assert.True(gc.controls[gc.engineButton].activeSelf);
        Assert.True(gc.mainTruck.isKinematic);
        EngineHost.Run(27f);
        Assert.False(gc.mainTruck.isKinematic);
        Assert.False(gc.trailerTruck.isKinematic);
    }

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
        Assert.Equal(3, gc.starsLevelClearCanvas.childCount);
        for (int i = 0; i < 3; i++) Assert.True(gc.starsLevelClearCanvas.GetChild(i).gameObject.activeSelf);
        gc.levelClearMenu(5);
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.constructionsimulator", EngineHost.OpenedUrls);
        gc.levelClearMenu(2);
        EngineHost.Run(2f);
        Assert.Equal(2, Application.loadedLevel);
    }

    static changePlayerObjectiveCompleted Objective()
    {
        var go = new GameObject("Parking Objective");
        go.AddComponent<bl_MiniMapItem>().enabled = false;
        return go.AddComponent<changePlayerObjectiveCompleted>();
    }

    [Fact]
    public void SceneChangeDetachesTheLevelsListeners()
    {
        GameControllerScript gc = Level();
        EngineHost.Build(() =>
        {
            Objective();
            var spot = new GameObject("Forklift Spot");
            spot.AddComponent<bl_MiniMapItem>();
            new GameObject("Forklift Objective").AddComponent<forkLiftOperation>().objectiveSpots = new[] { spot };
        });
        gc.pauseElements(1);
        EngineHost.Run(2f);
        EngineHost.Step();

        gc = Object.FindObjectOfType<GameControllerScript>();
        gc.selectControls(0);
        gc.toggleEngine();
        Assert.Equal(GameControllerScript.GameState.isGamePlay, gc.currentState);
    }
}
