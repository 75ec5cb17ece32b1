// Plays the example level as a player would, doing the engine's part: loads scene 1, presses
// the buttons in order and prints the game's log and the dialogs that show after each step.
using UnityEngine;

public static class Program
{
    /// <summary>The game's log lines come out as they are written; this adds the step and what
    /// shows after it.</summary>
    static void Show(string step)
    {
        GameControllerScript gc = Object.FindObjectOfType<GameControllerScript>();
        if (gc == null)
        {
            System.Console.WriteLine("== " + step + "\n   scene " + Application.loadedLevel + ": " + (Object.FindObjectOfType<mainMenuController>() != null ? "main menu" : "?"));
            return;
        }
        string shown = "";
        foreach (GameObject d in new[] { gc.loadingScreen, gc.controlDialogue, gc.pauseDialogue, gc.infoPanel, gc.levelClearDialogue, gc.gameOverDialogue })
            if (d.activeSelf) shown += (shown == "" ? "" : ", ") + d.name;
        System.Console.WriteLine("== " + step + "\n   scene " + Application.loadedLevel + ", state " + gc.currentState + ", player " + gc.playerRef.name
            + ", showing: " + (shown == "" ? "no dialog" : shown));
    }

    public static void Main()
    {
        EngineHost.Reset();
        ExampleScenes.Register();
        Application.LoadLevel(ExampleScenes.LevelIndex);
        EngineHost.Step(2);
        GameControllerScript gc = Object.FindObjectOfType<GameControllerScript>();
        Show("level 1 loaded and started");

        EngineHost.Run(2.1f);
        Show("after 2 s");
        gc.selectControls(0);
        Show("selectControls(0)");
        gc.toggleEngine();
        EngineHost.Run(1.1f);
        Show("toggleEngine");
        bullDozerController dozer = Object.FindObjectOfType<bullDozerController>();
        dozer.startRotating(1);
        EngineHost.Run(1f);
        dozer.stopRotating();
        Show("bulldozer arm button held 1 s and released, arm at " + dozer.bullDozerArm.transform.localEulerAngles);
        gc.pauseGame();
        Show("pauseGame");
        gc.pauseElements(2);
        Show("pauseElements(2)");
        gc.changingPlayer();
        EngineHost.Run(1.1f);
        Show("changingPlayer");
        gc.changingPlayer();
        EngineHost.Step();
        Show("changingPlayer (last vehicle)");
        gc.levelClearMenu(0);
        EngineHost.Step();
        Show("levelClearMenu(0)");
        EngineHost.Run(2f);
        Show("menu scene loaded");
    }
}
