/*
 * Drives the vehicle controller scripts through the test host and checks what they do to
 * transforms, rigidbodies, materials, UI buttons and published events. The scripts covered are the
 * crane with and without physics, the forklift, the dump truck, the mixer, the wheelbarrows and
 * the swipe detector. Part and Buttons build scene objects, and Crane wires a whole crane rig by
 * reflection and steps once before handing it back. Swipe feeds one touch that begins and one that
 * ends on successive steps. Each test calls a controller's start method, runs simulated time
 * through EngineHost, and asserts the outcome, taking the game controller from Level or Playing
 * when the script needs it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LiftingAndCarryingVehicleTests : Scene
{
    /// <summary>
    /// Creates a named object under parent (at root when parent is null) with a gravity-free
    /// Rigidbody, so it stays put unless a script moves it. It also gets a MeshRenderer holding a
    /// fresh material named after the object, which tests later compare by reference to see
    /// highlighting and restoring.
    /// </summary>
    static GameObject Part(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<MeshRenderer>().material = new Material(name);
        return go;
    }

    /// <summary>
    /// Returns count new objects named "Button 0" upward, all parented to parent, in creation order
    /// so index i is button i.
    /// </summary>
    static GameObject[] Buttons(int count, Transform parent)
    {
        var list = new GameObject[count];
        for (int i = 0; i < count; i++) (list[i] = new GameObject("Button " + i)).transform.parent = parent;
        return list;
    }

    // Both crane scripts name their fields alike; the feet stand at 0.3 and the boom at 55 degrees.
    static T Crane<T>(float speed) where T : MonoBehaviour
    {
        T crane = null;
        // Setup runs inside the Build callback; crane is captured from the closure so it can be
        // returned after the Step below.
        EngineHost.Build(() =>
        {
            var car = new GameObject("Crane");
            car.AddComponent<RCC_CarControllerV3>().speed = speed;
            crane = new GameObject("Crane Script").AddComponent<T>();
            crane.gameObject.AddComponent<AudioSource>();
            // Reflection lets one setup serve both crane types: GetField looks up a public field
            // by this exact name. If a type lacks the name, GetField returns null and SetValue
            // throws a NullReferenceException.
            void Set(string field, object value) => typeof(T).GetField(field).SetValue(crane, value);
            var parts = new Dictionary<string, GameObject>();
            // Each name becomes both a part under the car and the script field of the same name;
            // the dictionary keeps them for the positioning below.
            foreach (string n in new[] { "body", "arm1", "arm2", "arm3", "arm4", "feet1", "feet2", "hook", "rope", "coil" })
                Set(n, parts[n] = Part(n, car.transform));
            Set("player", car);
            Set("bodyTorqueValue", 20f);
            Set("feetAddForceValue", 10f);
            Set("materialToBeChangeWith", new Material("Highlight"));
            var canvas = new GameObject("Crane Canvas");
            // Five buttons are placed under the canvas assigned as controllerCanvas; tests later
            // read controllerCanvasButtons at indices 0 to 2.
            Buttons(5, canvas.transform);
            Set("controllerCanvas", canvas);
            // These two buttons sit at root and go straight into rccCanvasControllerButtons, which
            // the tests expect hidden while the crane is operated and shown again when driving.
            Set("rccCanvasControllerButtons", Buttons(2, null));
            Part("Link", parts["rope"].transform);
            Part("Coil Link", parts["coil"].transform);
            // The 0.3 start height is the reference for later checks: feet lowered end below 0.17
            // and feet raised end at 0.5 or more.
            parts["feet1"].transform.localPosition = parts["feet2"].transform.localPosition = new Vector3(0, 0.3f, 0);
            parts["arm1"].transform.localEulerAngles = new Vector3(0, 0, 55);
            // The rope lives on its own object. With ExtensibleLength 2 and RopeExtensionSpeed 5,
            // the rope test expects extension to go 0 → 1 after 0.2 s and to be capped at 2.
            var coil = new GameObject("Coil").AddComponent<LogicRopeWithCoil>();
            coil.Rope = coil.gameObject.AddComponent<UltimateRope>();
            coil.Rope.ExtensibleLength = 2;
            coil.RopeExtensionSpeed = 5;
        });
        // One step is taken before returning, so each test starts from a scene that has already
        // been stepped once.
        EngineHost.Step();
        return crane;
    }

    /// <summary>
    /// The touch begins at (100,100) and ends dx pixels to the side on the next step: the default
    /// 200 is a rightward swipe and a negative dx is leftward. Touches are cleared afterwards so
    /// later steps see none.
    /// </summary>
    static void Swipe(float dx = 200)
    {
        EngineHost.SetTouches(new Touch { position = new Vector2(100, 100), phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { position = new Vector2(100 + dx, 100), phase = TouchPhase.Ended });
        EngineHost.Step();
        EngineHost.SetTouches();
    }

    [Fact]
    public void CraneBodyButtonTurnsTheBodyHighlightedAndFreezesAfterRelease()
    {
        Level();
        craneControllerScript crane = Crane<craneControllerScript>(0);
        // The body's own material is kept to check that stopOperating puts this exact instance
        // back.
        Material own = crane.body.GetComponent<Renderer>().material;
        crane.startOperating(2);
        EngineHost.Run(0.5f);

        // 10 degrees equals bodyTorqueValue 20 times the 0.5 s run.
        Assert.Equal(10f, crane.body.transform.localEulerAngles.y, 0.1f);
        Assert.Same(crane.materialToBeChangeWith, crane.body.GetComponent<Renderer>().material);
        Assert.False(crane.body.GetComponent<Rigidbody>().isKinematic);
        crane.stopOperating();
        Assert.Same(own, crane.body.GetComponent<Renderer>().material);
        // Right after release the body is still non-kinematic; it is expected to freeze only once
        // another 0.6 s have passed.
        EngineHost.Run(0.6f);
        Assert.True(crane.body.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void CraneFeetDownSwitchToCraneButtonsOnlyBelowSpeedTwoAndFeetUpBackToDriving()
    {
        GameControllerScript gc = Level();
        craneControllerScript crane = Crane<craneControllerScript>(3);
        RCC_CarControllerV3 car = crane.player.GetComponent<RCC_CarControllerV3>();
        // At speed 3, button 7 (feet down) is refused: the objective message appears, the feet
        // stay at 0.3 and the car keeps control.
        crane.startOperating(7);
        EngineHost.Run(0.2f);
        crane.stopOperating();

        Assert.True(gc.objectiveElements[0].activeSelf);
        Assert.Equal("Speed Must Be Lower Than 2 km/h", gc.objectiveElements[1].GetComponent<Text>().text);
        Assert.Equal(0.3f, crane.feet1.transform.localPosition.y, 0.001f);
        Assert.True(car.canControl);

        // Dropping the speed to 1 puts the car under the 2 km/h limit, so the same button now
        // lowers the feet and hands control to the crane buttons.
        car.speed = 1;
        crane.startOperating(7);
        EngineHost.Run(0.2f);
        crane.stopOperating();
        Assert.True(crane.feet2.transform.localPosition.y < 0.17f);
        // b != controllerCanvasButtons[1] makes every crane button expected active except index 1,
        // which must be inactive.
        Assert.All(crane.controllerCanvasButtons, b => Assert.Equal(b != crane.controllerCanvasButtons[1], b.activeSelf));
        Assert.All(crane.rccCanvasControllerButtons, b => Assert.False(b.activeSelf));
        Assert.False(car.canControl);

        // Button 8 for 3 s raises the feet back to 0.5 or more and freezes them, then restores the
        // driving buttons and car control.
        crane.startOperating(8);
        EngineHost.Run(3f);
        crane.stopOperating();
        Assert.True(crane.feet1.transform.localPosition.y >= 0.5f);
        Assert.True(crane.feet1.GetComponent<Rigidbody>().isKinematic);
        Assert.All(crane.rccCanvasControllerButtons, b => Assert.True(b.activeSelf));
        Assert.False(crane.controllerCanvasButtons[0].activeSelf);
        Assert.True(crane.controllerCanvasButtons[1].activeSelf);
        Assert.True(car.canControl);
    }

    [Fact]
    public void CraneRopeButtonsExtendAndRetractTheRopeWithinItsLength()
    {
        craneControllerScript crane = Crane<craneControllerScript>(0);
        UltimateRope rope = Object.FindObjectOfType<UltimateRope>();
        crane.startOperating(9);
        EngineHost.Run(0.2f);
        // 0.2 s at speed 5 gives an extension of 1, within 0.05.
        Assert.Equal(1f, rope.m_fCurrentExtension, 0.05f);
        EngineHost.Run(1f);
        // A further second would reach 6 without a cap, but the extension is held at
        // ExtensibleLength 2.
        Assert.Equal(2f, rope.m_fCurrentExtension);
        crane.stopOperating();
        crane.startOperating(10);
        EngineHost.Run(1f);
        // Button 10 retracts at the same speed: 2 units in well under 1 s, stopping at 0 rather
        // than going negative.
        Assert.Equal(0f, rope.m_fCurrentExtension);
    }

    [Fact]
    public void CraneWithoutPhysicsMovesWithinItsLimitsAndLowersFeetBelowSpeedFour()
    {
        Level();
        // The car runs at speed 3 here, yet the feet still lower later, because this crane's
        // threshold (per the test name) is 4 rather than 2.
        craneControllerWithoutPhysics crane = Crane<craneControllerWithoutPhysics>(3);
        crane.startOperating(3);
        EngineHost.Run(1f);
        // Button 3 for one second swings the boom from its 55-degree start to about 60.
        Assert.InRange(crane.arm1.transform.localEulerAngles.z, 60f, 60.2f);
        // Both arms are placed just below the ranges asserted next, so one second of button 5 must
        // stop them there instead of letting them run on.
        crane.arm2.transform.localPosition = new Vector3(11.4f, 0, 0);
        crane.arm4.transform.localPosition = new Vector3(6.9f, 0, 0);
        crane.startOperating(5);
        EngineHost.Run(1f);
        Assert.InRange(crane.arm2.transform.localPosition.x, 11.53f, 11.545f);
        Assert.InRange(crane.arm4.transform.localPosition.x, 7f, 7.015f);
        crane.startOperating(7);
        EngineHost.Run(1f);
        crane.stopOperating();

        // Button 7 lowers the feet from 0.3 to about 0.07–0.08 in one second.
        Assert.InRange(crane.feet1.transform.localPosition.y, 0.069f, 0.08f);
        Assert.True(crane.controllerCanvasButtons[2].activeSelf);
        Assert.False(crane.rccCanvasControllerButtons[0].activeSelf);
        Assert.False(crane.player.GetComponent<RCC_CarControllerV3>().canControl);
    }

    [Fact]
    public void ForkLiftLocksTheObjectLiftedHighEnoughAndReleasesItWhenLowered()
    {
        GameControllerScript gc = Playing();
        forkLiftControllerScript fork = null;
        GameObject box = null, pad = null;
        EngineHost.Build(() =>
        {
            fork = new GameObject("Forklift Script").AddComponent<forkLiftControllerScript>();
            fork.forkLifter = Part("Fork", new GameObject("Forklift").transform);
            fork.addForceValue = 5;
            box = fork.objectToLift = Part("Box", null);
            box.tag = "objectToLift";
            pad = new GameObject("Fork Pad");
            pad.transform.parent = fork.forkLifter.transform;
            // The pad under the fork carries the attach script and points back at the forklift
            // controller's object.
            pad.AddComponent<forkLiftAttachObject>().forkLiftController = fork.gameObject;
        });
        EngineHost.Step();
        Text text = gc.objectiveElements[1].GetComponent<Text>();
        // SendMessage calls the pad's OnCollisionStay directly with a Collision around the box; a
        // touching box shows the "lift up to lock" hint.
        pad.SendMessage("OnCollisionStay", new Collision(box));
        Assert.True(gc.objectiveElements[0].activeSelf);
        Assert.Equal("Lift Up To Lock The Object", text.text);
        // Losing contact hides the hint; contact is then set again so the box counts as touching
        // before the lift.
        pad.SendMessage("OnCollisionExit", new Collision(box));
        Assert.False(gc.objectiveElements[0].activeSelf);
        pad.SendMessage("OnCollisionStay", new Collision(box));

        // liftForK(1) raises the fork, which must pass local y 0.3 in 0.5 s.
        fork.liftForK(1);
        EngineHost.Run(0.5f);
        fork.stopForkLift();
        Assert.True(fork.forkLifter.transform.localPosition.y > 0.3f);
        box.transform.position = new Vector3(0, 3.5f, 0); // carried up by the fork's contact
        // Within 3 s the box is expected to be held by a FixedJoint to the fork's rigidbody, with
        // gravity off.
        EngineHost.Run(3f);
        Assert.Same(fork.forkLifter.GetComponent<Rigidbody>(), box.GetComponent<FixedJoint>().connectedBody);
        Assert.False(box.GetComponent<Rigidbody>().useGravity);
        Assert.Equal("Object Locked, Good To Go", text.text);
        Assert.True(gc.objectiveElements[0].activeSelf);

        // liftForK(2) lowers the fork; the loop steps until it passes -0.05, capped at 500 steps
        // so the test cannot hang.
        fork.liftForK(2);
        for (int i = 0; i < 500 && fork.forkLifter.transform.localPosition.y > -0.05f; i++) EngineHost.Step();
        fork.stopForkLift();
        EngineHost.Run(1f);
        // Once the fork is low enough, the joint is gone and the box falls under gravity again.
        Assert.Null(box.GetComponent<FixedJoint>());
        Assert.True(box.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void DumpTruckTipsPlatformAndDoorUpAndBringsThemBack()
    {
        GameControllerScript gc = Playing(6);
        var dumper = gc.controllersScripts[6].GetComponent<dumpTruckControllerScript>();
        var heard = new List<bool>();
        // The event is static, so the list records every published value in order from all dumper
        // instances.
        dumpTruckControllerScript.dumperTruckFuntionalityScriptEventPublisher += heard.Add;
        dumper.rotateUp();
        EngineHost.Run(10f);

        // localEulerAngles wraps, so 312–313 means the platform is tipped roughly 47–48 degrees
        // the negative way.
        Assert.InRange(dumper.truckPlatform.transform.localEulerAngles.x, 312f, 313f);
        Assert.InRange(dumper.truckPlatformDoor.transform.localEulerAngles.x, 88.5f, 90f);
        dumper.rotateDown();
        EngineHost.Run(10f);
        float platform = dumper.truckPlatform.transform.localEulerAngles.x;
        // Back at rest the angle may read just above 0 or just below 360, so both sides of the
        // wrap are accepted.
        Assert.True(platform > 359.5f || platform < 0.5f);
        Assert.InRange(dumper.truckPlatformDoor.transform.localEulerAngles.x, 0f, 1f);
        // rotateUp publishes true and rotateDown publishes false, each exactly once.
        Assert.Equal(new[] { true, false }, heard);
    }

    // The example's mixer (number 5) first, the bulldozer next; its drum's axis lies along z.
    static mixerControllerScript Mixer(out GameControllerScript gc)
    {
        gc = Level(5, 0);
        mixerControllerScript mixer = gc.controllersScripts[5].GetComponent<mixerControllerScript>();
        mixer.transform.rotation = Quaternion.Euler(90, 0, 0);
        // The torque multiplier sets how much RPM a swipe adds; one swipe here gives about 6 RPM.
        mixer.mixerTorqueMultiplier = 300;
        return mixer;
    }

    [Fact]
    public void MixerKeptWithinItsRpmWindowCompletesTheTask()
    {
        mixerControllerScript mixer = Mixer(out GameControllerScript gc);
        mixer.activateNextObjective = true;
        mixer.nextObjective = new GameObject("Next Objective");
        mixer.nextObjective.SetActive(false);
        mixer.previousObjective = new GameObject("Mixer Objective");
        bl_MiniMapItem icon = mixer.previousObjective.AddComponent<bl_MiniMapItem>();
        // One rightward swipe, then a step so the RPM slider and the progress bar update.
        Swipe();
        EngineHost.Step();

        Assert.Equal(6f, mixer.mixerRPMSlider.value, 0.02f);
        Assert.True(mixer.progressImageParent.activeSelf);
        // Keeping RPM in the window for 15.5 s has not finished the task yet, and the mixer is
        // still the player.
        EngineHost.Run(15.5f);
        Assert.Same(gc.controllers[5], gc.playerRef);
        // Within one more second the task completes: the player returns to controller 0, the mixer
        // is disabled, objectives are swapped and the driving UI is restored.
        EngineHost.Run(1f);
        Assert.Same(gc.controllers[0], gc.playerRef);
        Assert.False(mixer.enabled);
        Assert.False(gc.controllers[5].activeSelf);
        Assert.True(mixer.nextObjective.activeSelf);
        Assert.False(mixer.previousObjective.activeSelf || icon.isIconVisible);
        Assert.False(gc.infoPanelObjects.gameIncompleteImages[0].activeSelf);
        Assert.True(mixer.rccControls.activeSelf && mixer.topMenu.activeSelf);
        Assert.False(mixer.mixerRPMSlider.gameObject.activeSelf);
    }

    [Fact]
    public void MixerAboveMaxRpmResetsItsProgress()
    {
        mixerControllerScript mixer = Mixer(out GameControllerScript gc);
        Swipe();
        EngineHost.Run(5f);
        // One swipe held in the window for 5 s fills a quarter of the progress image.
        Assert.Equal(0.25f, mixer.mixerProgressImage.fillAmount, 0.01f);
        // A second swipe pushes the RPM above maxRPM, which empties the progress and hides its
        // bar.
        Swipe();
        EngineHost.Step();

        Assert.True(mixer.mixerRPMSlider.value > mixer.maxRPM);
        Assert.True(mixer.mixerProgressImage.fillAmount < 0.01f);
        Assert.False(mixer.progressImageParent.activeSelf);
    }

    [Fact]
    public void WheelBarrowTiltsDrivesSteeredByTheAccelerometerAndSetsDown()
    {
        wheelBarrowController wb = null;
        EngineHost.Build(() =>
        {
            wb = new GameObject("WheelBarrow Script").AddComponent<wheelBarrowController>();
            wb.player = Part("WheelBarrow", null);
            wb.body = Part("Body", wb.player.transform);
            wb.wheel = Part("Wheel", wb.player.transform);
            new GameObject("Tilt").AddComponent<TiltControl>();
        });
        Rigidbody rb = wb.player.GetComponent<Rigidbody>();
        // An x acceleration of 0.5 is read by the controller as xinput.
        EngineHost.Acceleration = new Vector3(0.5f, 0, 0);
        // rotationStart tilts the barrow to 15–20 degrees about x within 1 s while its rigidbody
        // stays kinematic.
        wb.rotationStart(1);
        EngineHost.Run(1f);

        Assert.Equal(0.5f, wb.xinput);
        Assert.InRange(wb.player.transform.eulerAngles.x, 15f, 20f);
        Assert.True(rb.isKinematic);
        // Driving frees the rigidbody, turns the barrow to about 60 degrees of yaw and moves it
        // past x 1.
        wb.movementStart(1);
        EngineHost.Run(1f);
        Assert.False(rb.isKinematic);
        Assert.InRange(wb.player.transform.eulerAngles.y, 59f, 60.1f);
        Assert.True(wb.player.transform.position.x > 1f);
        // A single step after movementStop makes it kinematic again.
        wb.movementStop();
        EngineHost.Step();
        Assert.True(rb.isKinematic);
        // rotationEnd brings the tilt back to about 0 and keeps the yaw it reached.
        wb.rotationEnd();
        EngineHost.Run(1f);
        Assert.InRange(wb.player.transform.eulerAngles.x, 0f, 0.5f);
        Assert.InRange(wb.player.transform.eulerAngles.y, 59f, 60.1f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WheelBarrowLiftsAndFreezesThreeSecondsAfterSettingDownUnlessLiftedAgain(bool final)
    {
        var heard = new List<bool>();
        wheelBarrowFinalController.wheelBarrowButtonPublisher += heard.Add;
        GameObject player = Part("WheelBarrow", null), body = Part("Body", player.transform), gas = new GameObject("Gas");
        gas.SetActive(false);
        var holder = new GameObject("WheelBarrow Script");
        // lift and release hide the signature difference: the final controller's rotationStart
        // takes an argument, while the RCC one takes none.
        System.Action lift, release;
        if (final)
        {
            var f = holder.AddComponent<wheelBarrowFinalController>();
            f.player = player; f.body = body; f.rccCanvasButtons = new[] { gas };
            lift = () => f.rotationStart(1);
            release = f.rotationEnd;
        }
        else
        {
            var r = holder.AddComponent<wheelBarrowControllerRCC>();
            r.player = player; r.body = body; r.rccCanvasButtons = new[] { gas };
            lift = r.rotationStart;
            release = r.rotationEnd;
        }
        Rigidbody rb = player.GetComponent<Rigidbody>();
        // Starting kinematic shows that lifting is what frees the rigidbody.
        rb.isKinematic = true;
        lift();
        EngineHost.Run(1f);

        Assert.False(rb.isKinematic);
        Assert.True(gas.activeSelf);
        Assert.InRange(body.transform.localEulerAngles.x, 7f, 8f);
        // Release zeroes the body tilt and hides the gas button at once, without a step.
        release();
        Assert.Equal(0f, body.transform.localEulerAngles.x);
        Assert.False(gas.activeSelf);
        // 1.5 s after release the barrow brakes with drag 5 and still moves; by 3.5 s it is
        // kinematic and drag is back at 0.05.
        EngineHost.Run(1.5f);
        Assert.Equal(5f, rb.drag);
        Assert.False(rb.isKinematic);
        EngineHost.Run(2f);
        Assert.True(rb.isKinematic);
        Assert.Equal(0.05f, rb.drag);

        // Lifting again 1.5 s after a release cancels the pending freeze, so 3.5 s after that
        // release it is still free with normal drag.
        lift();
        release();
        EngineHost.Run(1.5f);
        lift();
        EngineHost.Run(2f);
        Assert.False(rb.isKinematic);
        Assert.Equal(0.05f, rb.drag);
        // Only the final controller publishes: true on each of the three lifts and false on each
        // of the two releases, in call order.
        Assert.Equal(final ? new[] { true, false, true, false, true } : new bool[0], heard);
    }

    [Fact]
    public void RightSwipesSpinBodyAndWheelAndTheSpeedTurnsRedAboveFour()
    {
        SwipeDetector swipe = null;
        EngineHost.Build(() =>
        {
            swipe = Part("Barrel", null).AddComponent<SwipeDetector>();
            swipe.maxSwipeTime = 1;
            swipe.speedText = new GameObject("Speed").AddComponent<Text>();
            swipe.steeringWheel = Part("Wheel", null);
        });
        Rigidbody body = swipe.GetComponent<Rigidbody>(), wheel = swipe.steeringWheel.GetComponent<Rigidbody>();
        // A left swipe, then a right one; after a step the body spins at -0.2 about z and the
        // steering wheel at twice that.
        Swipe(-200);
        Swipe();
        EngineHost.Step();

        Assert.Equal(-0.2f, body.angularVelocity.z, 0.001f);
        Assert.Equal(-0.4f, wheel.angularVelocity.z, 0.001f);
        Assert.Equal(Color.black, swipe.speedText.color);
        // Twenty-four more right swipes push the speed above 4, so the text turns red and shows
        // the absolute z angular velocity.
        for (int i = 0; i < 24; i++) Swipe();
        EngineHost.Step();
        Assert.Equal(Color.red, swipe.speedText.color);
        Assert.Equal(Mathf.Abs(body.angularVelocity.z).ToString(), swipe.speedText.text);
    }
}
