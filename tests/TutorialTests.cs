/*
 * Checks the tutorial controller's flow. Choosing a vehicle sets up its camera, input and hint
 * panel, and the first use of each machine control moves the hint highlight forward. Tutorial
 * builds the objects the controller is wired to and keeps the controller in t and the orbit rig in
 * rig. Machine controllers are made with Make and driven by press and release pairs. Shown counts
 * how many of a panel's first four hints are active. The last tests leave for another level and
 * then build a fresh tutorial to check it still returns to its list.
 */
using RCC;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class TutorialTests : Scene
{
    /// <summary>
    /// Set by Tutorial; every test builds its own, after the Scene constructor has reset the
    /// engine.
    /// </summary>
    tutorialController t;
    GameObject rig;

    /// <summary>
    /// Creates a named object, parented when asked and with its own active flag set; tests read
    /// activeSelf, so a parent's state does not change what they see.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    static GameObject Part()
    {
        GameObject part = Go("Part");
        part.AddComponent<MeshRenderer>().material = new Material();
        return part;
    }

    /// <summary>
    /// Creates the component on an object named after T and lets set fill its fields inside the
    /// same Build call.
    /// </summary>
    static T Make<T>(System.Action<T> set) where T : MonoBehaviour
    {
        T c = null;
        EngineHost.Build(() => set(c = Go(typeof(T).Name).AddComponent<T>()));
        return c;
    }

    /// <summary>
    /// Builds a list panel with nine entries, an inactive RCC button panel, and vehicles 0 to 6,
    /// each inactive with a hint panel of seven Image children. It also adds an orbit component one
    /// level below rig, an inactive mixer view two levels below the normal camera, and inactive
    /// instruction objects.
    /// </summary>
    void Tutorial()
    {
        EngineHost.Build(() =>
        {
            rig = Go("Orbit Rig");
            Go("Orbit", rig.transform).AddComponent<bl_CameraOrbit>();
            t = Go("Tutorial").AddComponent<tutorialController>();
            t.rccCanvas = Go("RCC Canvas");
            t.rccCanvas.AddComponent<RCC_MobileButtons>();
            t.controllerListPanel = Go("List");
            for (int i = 0; i < 9; i++) Go("Entry", t.controllerListPanel.transform);
            t.rccControllerButtonPanel = Go("RCC Buttons", null, false);
            t.controllers = new GameObject[7];
            t.controllerPanel = new GameObject[7];
            for (int n = 0; n < 7; n++)
            {
                t.controllers[n] = Go("Vehicle " + n, null, false);
                t.controllers[n].AddComponent<RCC_CarControllerV3>();
                t.controllerPanel[n] = Go("Panel " + n, null, false);
                for (int i = 0; i < 7; i++) Go("Hint " + i, t.controllerPanel[n].transform).AddComponent<Image>();
            }
            t.normalCamera = Go("Normal Camera");
            t.normalCamera.AddComponent<SmoothFollow>();
            Go("Mixer View", Go("View Rig", t.normalCamera.transform).transform, false);
            t.mixerCameraTransform = Go("Mixer Camera");
            // Pose the mixer selection is expected to copy onto the normal camera.
            t.mixerCameraTransform.transform.position = new Vector3(1, 2, 3);
            t.mixerCameraTransform.transform.eulerAngles = new Vector3(10, 20, 0);
            t.swipeInstruction = Go("Swipe", null, false);
            t.zoomInstruction = Go("Zoom", null, false);
        });
    }

    /// <summary>
    /// Child i of vehicle n's hint panel: children 0 to 3 are the stepwise hints, and child 6 is
    /// the one deactivateTutorialSummary and activateControllerPanel switch.
    /// </summary>
    Transform Hint(int n, int i) { return t.controllerPanel[n].transform.GetChild(i); }

    /// <summary>
    /// Counts only the first four hints, so 1 means only the opening hint shows and 4 means all of
    /// them do.
    /// </summary>
    int Shown(int n)
    {
        int k = 0;
        for (int i = 0; i < 4; i++) if (Hint(n, i).gameObject.activeSelf) k++;
        return k;
    }

    GameObject MixerView { get { return t.normalCamera.transform.GetChild(0).GetChild(0).gameObject; } }

    /// <summary>
    /// A bulldozer whose player is vehicle 0, so its button releases drive vehicle 0's hints.
    /// </summary>
    bullDozerController Dozer()
    {
        return Make<bullDozerController>(d =>
        {
            d.toBeChangeWith = new Material();
            d.bullDozerArm = Part();
            d.bullDozerCup = Part();
            d.player = t.controllers[0];
        });
    }

    /// <summary>
    /// Press then release, the pair that counts as one use of a button.
    /// </summary>
    static void Release(bullDozerController d, int button) { d.startRotating(button); d.stopRotating(); }

    [Fact]
    public void SelectingTheBulldozerShowsItWithItsFirstHintOrbitCameraAndInstructions()
    {
        Tutorial();
        // The rig is switched off and the accelerometer on first, so the asserts show selection
        // turning the rig on and the accelerometer off.
        rig.SetActive(false);
        RCC_Settings.Instance.useAccelerometerForSteering = true;
        t.controllerSelection(0);
        GameObject car = t.controllers[0];
        bl_CameraOrbit orbit = rig.GetComponentInChildren<bl_CameraOrbit>();

        Assert.True(car.activeSelf && t.controllerPanel[0].activeSelf);
        Assert.False(t.controllerListPanel.activeSelf || t.rccControllerButtonPanel.activeSelf);
        Assert.Equal(1, Shown(0));
        Assert.True(Hint(0, 0).gameObject.activeSelf);
        // The current hint is highlighted cyan at scale 1.2.
        Assert.Equal(Color.cyan, Hint(0, 0).GetComponent<Image>().color);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), Hint(0, 0).localScale);
        // The mobile buttons end up bound to exactly this vehicle's controller.
        Assert.Same(car.GetComponent<RCC_CarControllerV3>(), Assert.Single(t.rccCanvas.GetComponent<RCC_MobileButtons>().carControllers));
        Assert.True(rig.activeSelf);
        Assert.False(t.normalCamera.activeSelf);
        Assert.Same(car.transform, orbit.Target);
        // The bulldozer's orbit distance is clamped to 13..24.
        Assert.Equal(new Vector2(13, 24), orbit.DistanceClamp);
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.True(t.swipeInstruction.activeSelf);
        // The engine starts after a delay: off at selection, running by 1.1 s.
        Assert.False(car.GetComponent<RCC_CarControllerV3>().engineRunning);
        EngineHost.Run(1.1f);
        Assert.True(car.GetComponent<RCC_CarControllerV3>().engineRunning);
        Assert.True(t.swipeInstruction.activeSelf);
        // Swipe stays until some point between 1.1 s and 4.1 s and is then replaced by zoom, which
        // is gone by 8.1 s.
        EngineHost.Run(3f);
        Assert.False(t.swipeInstruction.activeSelf);
        Assert.True(t.zoomInstruction.activeSelf);
        EngineHost.Run(4f);
        Assert.False(t.zoomInstruction.activeSelf);
    }

    /// <summary>
    /// Near and far orbit distances for vehicles 1, 3, 4 and 6; of these, only vehicle 6 also shows
    /// the RCC button panel.
    /// </summary>
    [Theory]
    [InlineData(1, 16, 30)]
    [InlineData(3, 18, 40)]
    [InlineData(4, 8, 18)]
    [InlineData(6, 10, 18)]
    public void EachOrbitVehicleGetsItsDistanceClampAndOnlyItsFirstHint(int n, float near, float far)
    {
        Tutorial();
        t.controllerSelection(n);

        Assert.Equal(new Vector2(near, far), rig.GetComponentInChildren<bl_CameraOrbit>().DistanceClamp);
        Assert.Equal(1, Shown(n));
        Assert.True(Hint(n, 0).gameObject.activeSelf);
        Assert.Equal(n == 6, t.rccControllerButtonPanel.activeSelf);
    }

    [Fact]
    public void MixerAndWheelBarrowUseTheNormalCamera()
    {
        Tutorial();
        // Steering wheel input is switched on first so selecting vehicle 2 can be seen to turn it
        // off.
        RCC_Settings.Instance.useSteeringWheelForSteering = true;
        RCC_MobileButtons buttons = t.rccCanvas.GetComponent<RCC_MobileButtons>();
        SmoothFollow follow = t.normalCamera.GetComponent<SmoothFollow>();
        // Vehicle 5 uses the normal camera at the mixer camera's pose, (1,2,3) with 20 degree yaw,
        // with SmoothFollow off and no car controller bound to the buttons.
        t.controllerSelection(5);

        Assert.True(t.controllers[5].activeSelf && t.normalCamera.activeSelf && MixerView.activeSelf);
        Assert.False(follow.enabled || rig.activeSelf || t.swipeInstruction.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), t.normalCamera.transform.position);
        Assert.Equal(20f, t.normalCamera.transform.eulerAngles.y, 3);
        Assert.Empty(buttons.carControllers);

        // Switching straight to vehicle 2 turns follow on at distance 2.36 and height 1.26. It
        // swaps the steering wheel for the accelerometer and shows all four of its hints at once.
        t.controllerSelection(2);
        Assert.True(follow.enabled);
        Assert.Equal(2.36f, follow.distance);
        Assert.Equal(1.26f, follow.height);
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.Same(t.controllers[2].GetComponent<RCC_CarControllerV3>(), buttons.carControllers[0]);
        Assert.Equal(4, Shown(2));
        Assert.False(rig.activeSelf);
    }

    [Fact]
    public void EachFirstReleaseOfABulldozerButtonMovesTheHighlightToTheNextHint()
    {
        Tutorial();
        t.controllerSelection(0);
        bullDozerController dozer = Dozer();
        var plain = Make<bullDozerControllerWithoutPhysics>(d =>
        {
            d.toBeChangeWith = new Material();
            d.bullDozerArm = Part();
        });

        // First release of button 1: hint 1 appears and takes the cyan 1.2 highlight, while hint 0
        // returns to white at scale 1.
        Release(dozer, 1);
        Assert.Equal(2, Shown(0));
        Assert.Equal(Color.white, Hint(0, 0).GetComponent<Image>().color);
        Assert.Equal(Vector3.one, Hint(0, 0).localScale);
        Assert.Equal(Color.cyan, Hint(0, 1).GetComponent<Image>().color);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), Hint(0, 1).localScale);
        // A second release of the same button on the same controller adds nothing.
        Release(dozer, 1);
        Assert.Equal(2, Shown(0));
        // The physics-free bulldozer's first use of button 1 counts on its own, reaching three
        // hints.
        plain.startRotating(1);
        plain.stopRotating();
        Assert.Equal(3, Shown(0));
        // Button 2 on both variants brings the count to four.
        plain.startRotating(2);
        plain.stopRotating();
        Release(dozer, 2);
        Assert.Equal(4, Shown(0));
    }

    [Fact]
    public void ExcavatorHintsAdvanceFromThePhysicsWithoutPhysicsAndScrapYardExcavators()
    {
        Tutorial();
        t.controllerSelection(1);
        GameObject body = null;
        // All three excavator variants share one body part.
        var dig = Make<excavatorControllerScript>(e => { e.toBeChangeWith = new Material(); e.excavatorBody = body = Part(); });
        var plain = Make<excavatorControllerWithoutPhysics>(e => { e.toBeChangeWith = new Material(); e.excavatorBody = body; });
        var scrap = Make<excavatorScrapYardController>(e => { e.toBeChangeWith = new Material(); e.excavatorBody = body; });

        // Two uses of button 1 on one excavator count once; each other variant's first button 1
        // adds one more, giving 2, 3 and then 4.
        dig.startRotating(1);
        dig.stopRotating();
        dig.startRotating(1);
        dig.stopRotating();
        Assert.Equal(2, Shown(1));
        plain.startRotating(1);
        plain.stopRotating();
        Assert.Equal(3, Shown(1));
        scrap.startRotating(1);
        scrap.stopRotating();
        Assert.Equal(4, Shown(1));
    }

    [Fact]
    public void CraneHintsAdvanceFromThePhysicsAndWithoutPhysicsCranes()
    {
        Tutorial();
        t.controllerSelection(3);
        // The crane needs rope and hook objects; button 9 is used on both crane variants.
        var crane = Make<craneControllerScript>(c => { c.materialToBeChangeWith = new Material(); c.rope = Go("Rope"); c.hook = Part(); });
        var plain = Make<craneControllerWithoutPhysics>(c => c.materialToBeChangeWith = new Material());

        // Repeated button 9 on the physics crane counts once; the physics-free crane's first use
        // brings the count to three.
        crane.startOperating(9);
        crane.stopOperating();
        crane.startOperating(9);
        crane.stopOperating();
        Assert.Equal(2, Shown(3));
        plain.startOperating(9);
        plain.stopOperating();
        Assert.Equal(3, Shown(3));
    }

    [Fact]
    public void ForkLiftAndDumpTruckHintsAdvanceOnFirstUseOnly()
    {
        Tutorial();
        t.controllerSelection(4);
        var fork = Make<forkLiftControllerScript>(f => { });
        // Lifting with button 1 twice counts once, and button 2 adds the third hint.
        fork.liftForK(1);
        fork.stopForkLift();
        fork.liftForK(1);
        fork.stopForkLift();
        Assert.Equal(2, Shown(4));
        fork.liftForK(2);
        fork.stopForkLift();
        Assert.Equal(3, Shown(4));

        // Vehicle 6 is selected without going back to the list, and the dump truck is made after
        // it.
        t.controllerSelection(6);
        var dump = Make<dumpTruckControllerScript>(d => { d.truckPlatform = Go("Platform"); d.truckPlatformDoor = Go("Door"); });
        // Moving the platform up, down and up again advances the hints only once.
        dump.rotateUp();
        dump.rotateDown();
        dump.rotateUp();
        Assert.Equal(2, Shown(6));
    }

    /// <summary>
    /// A mixer with a Rigidbody drum wheel and an RPM slider on its own object.
    /// </summary>
    mixerControllerScript Mixer()
    {
        return Make<mixerControllerScript>(m =>
        {
            m.steeringWheel = Go("Drum Wheel");
            m.steeringWheel.AddComponent<Rigidbody>();
            m.mixerRPMSlider = m.gameObject.AddComponent<Slider>();
        });
    }

    [Fact]
    public void BackToTheListResetsHintsMixerAndSummaries()
    {
        Tutorial();
        t.controllerSelection(0);
        bullDozerController dozer = Dozer();
        mixerControllerScript mixer = Mixer();
        // Puts the mixer, mixer view, bulldozer hints and vehicle 6's child 6 into non-default
        // states, so the return to the list has something to reset.
        mixer.mixerRPMSlider.value = 3f;
        mixer.startCheckingRPMValue = true;
        MixerView.SetActive(true);
        Release(dozer, 1);
        t.deactivateTutorialSummary(6);
        Assert.False(Hint(6, 6).gameObject.activeSelf);

        // Returning to the list must undo all of it. The list shows, the panels and vehicle hide,
        // and the mixer view turns off. Every panel's child 6 comes back, the slider returns to 0
        // and RPM checking stops.
        t.activateControllerPanel();
        Assert.True(t.controllerListPanel.activeSelf);
        Assert.False(t.rccControllerButtonPanel.activeSelf || t.controllers[0].activeSelf || t.controllerPanel[0].activeSelf);
        Assert.False(MixerView.activeSelf);
        for (int n = 0; n < 7; n++) Assert.True(Hint(n, 6).gameObject.activeSelf);
        Assert.Equal(0f, mixer.mixerRPMSlider.value);
        Assert.False(mixer.startCheckingRPMValue);
        // Reselecting starts over at one hint, and the bulldozer's first release counts again.
        t.controllerSelection(0);
        Assert.Equal(1, Shown(0));
        Assert.True(Hint(0, 0).gameObject.activeSelf);
        Release(dozer, 1);
        Assert.Equal(2, Shown(0));
    }

    [Fact]
    public void MainMenuDetachesTheTutorialsListenersAndLoadsTheMenu()
    {
        // Registers the example scenes so that loading level 0 gives a scene holding a
        // mainMenuController.
        ExampleScenes.Register();
        Tutorial();
        t.controllerSelection(0);
        Dozer();
        Mixer();
        // The menu load takes effect on the next step.
        t.mainMenu();
        EngineHost.Step();
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(Object.FindObjectOfType<mainMenuController>());

        // A second tutorial built after the menu load must still advance hints and return to its
        // list as the first one did.
        Tutorial();
        t.controllerSelection(0);
        Release(Dozer(), 1);
        Assert.Equal(2, Shown(0));
        t.activateControllerPanel();
        Assert.True(t.controllerListPanel.activeSelf);
    }

    [Fact]
    public void LeavingALevelWithTheMixerDetachesItFromTheTutorial()
    {
        // Level 5 of the example, left through levelClearMenu(0); after 2 s the menu level is
        // loaded.
        Level(5).levelClearMenu(0);
        EngineHost.Run(2f);
        Assert.Equal(ExampleScenes.MenuIndex, Application.loadedLevel);
        // A tutorial built afterwards must still go back to its list and hide vehicle 0.
        Tutorial();
        t.controllerSelection(0);
        t.activateControllerPanel();
        Assert.True(t.controllerListPanel.activeSelf);
        Assert.False(t.controllers[0].activeSelf);
    }
}
