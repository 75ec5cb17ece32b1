/*
 * Drives single gameplay scripts through the engine host. Each test builds bare GameObjects with
 * the component under test, usually inside EngineHost.Build. It then steps frames, fakes key
 * presses or sends messages, and checks positions, GUI labels or object state. The timing numbers
 * in the traces below assume 0.02 s per step. That fits both the FPS reading of 50 after 0.2 s and
 * the die timer dying on its sixth scaled step.
 */
using System.Collections.Generic;
using Obi;
using UnityEngine;
using Xunit;

public class SmallScriptTests : Scene
{
    /// <summary>
    /// Creates a new GameObject with T as its only added component and returns that component, so
    /// callers reach the object through .gameObject or .transform.
    /// </summary>
    static T Make<T>(string name = "Object") where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Compares by the length of the difference vector rather than per component, with a 1e-3
    /// tolerance, so float drift from transform and Euler round trips still passes; the failure
    /// message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }

    /// <summary>
    /// Sets up a coil whose rope has a full extensible length of 1, starts at the given extension
    /// and extends at speed 10; the rope is returned so tests can read m_fCurrentExtension after
    /// key input.
    /// </summary>
    static UltimateRope Coil(float extension)
    {
        UltimateRope rope = null;
        EngineHost.Build(() =>
        {
            rope = Make<UltimateRope>("Rope");
            rope.ExtensibleLength = 1f;
            rope.m_fCurrentExtension = extension;
            LogicRopeWithCoil coil = Make<LogicRopeWithCoil>("Coil");
            coil.Rope = rope;
            coil.RopeExtensionSpeed = 10f;
        });
        return rope;
    }

    [Fact]
    public void KeyOExtendsTheRope()
    {
        UltimateRope rope = Coil(0.5f);
        EngineHost.KeyDown(KeyCode.O);
        EngineHost.Step();

        // One step with O held takes the extension from 0.5 to 0.7, so it moves 0.2 per step at
        // this speed and length.
        Assert.Equal(0.7f, rope.m_fCurrentExtension, 4);
    }

    [Fact]
    public void RopeStartsFromItsExtensionAndStaysWithinItsLength()
    {
        UltimateRope rope = Coil(0.5f);
        // With no key held the extension keeps its starting 0.5 and is not reset by the first
        // frames.
        EngineHost.Step(3);
        Assert.Equal(0.5f, rope.m_fCurrentExtension, 4);

        EngineHost.KeyDown(KeyCode.O);
        // Ten steps at 0.2 would reach 2.5, so the expected 1 shows the extension clamped at
        // ExtensibleLength.
        EngineHost.Step(10);
        Assert.Equal(1f, rope.m_fCurrentExtension, 4);

        EngineHost.KeyUp(KeyCode.O);
        EngineHost.KeyDown(KeyCode.I);
        EngineHost.Step();
        Assert.Equal(0.8f, rope.m_fCurrentExtension, 4);
        EngineHost.Step(10);
        Assert.Equal(0f, rope.m_fCurrentExtension, 4);
    }

    [Fact]
    public void RopeDemosDrawTheirThreeLabels()
    {
        EngineHost.Build(() =>
        {
            // Each demo draws three labels, hence six in all; only one title from each is pinned
            // by its text.
            Make<LogicLamp>();
            Make<LogicSimpleRopes>();
        });
        EngineHost.Step();

        Assert.Equal(6, EngineHost.GuiLabels.Count);
        Assert.Contains("Lamp rope physics test (procedural rope linked to a dynamic object)", EngineHost.GuiLabels);
        Assert.Contains("Simple persistent rope test (procedural rope and linkedobjects rope)", EngineHost.GuiLabels);
    }

    [Theory]
    [InlineData(KeyCode.Alpha1, 0)]
    [InlineData(KeyCode.Alpha2, 1)]
    [InlineData(KeyCode.Alpha3, 2)]
    [InlineData(KeyCode.Alpha4, 3)]
    public void NumberKeysLoadTheFirstFourScenes(KeyCode key, int index)
    {
        // -1 means no scene's build callback ran.
        int built = -1;
        for (int i = 0; i < 4; i++)
        {
            // Copies the loop variable, because a C# for loop shares one i across iterations;
            // without the copy every callback would record 4.
            int scene = i;
            EngineHost.AddScene(i, "Scene" + i, () => built = scene);
        }
        EngineHost.Build(() => Make<LogicGlobal>());
        EngineHost.KeyDown(key);
        EngineHost.Step();

        // Both the build callback and Application.loadedLevel must show the pressed key's scene:
        // Alpha1 maps to 0, up to Alpha4 mapping to 3.
        Assert.Equal(index, built);
        Assert.Equal(index, Application.loadedLevel);
    }

    [Fact]
    public void RopeHelperLaysTheRopeFromStartToEndAndPinsItsEnds()
    {
        ObiSolver solver = null;
        ObiRope rope = null;
        EngineHost.Build(() =>
        {
            solver = Make<ObiSolver>("Solver");
            // The solver already holds three particles, so the rope's particles must be appended
            // from index 3 without replacing them.
            solver.invMasses.AddRange(new[] { 1f, 1f, 1f });
            ObiRopeHelper helper = Make<ObiRopeHelper>("Rope");
            // Helper and start share (0,1,0), so the expected points are local to the helper:
            // start maps to the origin and end (0,1,3) maps to (0,0,3).
            helper.transform.position = new Vector3(0, 1, 0);
            helper.solver = solver;
            helper.material = new Material();
            helper.start = new GameObject("Start").transform;
            helper.start.position = new Vector3(0, 1, 0);
            helper.end = new GameObject("End").transform;
            helper.end.position = new Vector3(0, 1, 3);
            rope = helper.GetComponent<ObiRope>();
        });
        EngineHost.Step(3);

        // Four control points: the two rope ends plus one extra point a unit beyond each end along
        // the rope, (0,0,-1) and (0,0,4).
        List<Vector3> points = rope.ropePath.controlPoints;
        Assert.Equal(4, points.Count);
        Near(new Vector3(0, 0, -1), points[0]);
        Near(Vector3.zero, points[1]);
        Near(new Vector3(0, 0, 3), points[2]);
        Near(new Vector3(0, 0, 4), points[3]);
        Near(Vector3.zero, rope.particlePositions[0]);
        Near(new Vector3(0, 0, 3), rope.particlePositions[rope.particlePositions.Count - 1]);
        // 13 = 3 earlier particles + 10 for the rope. The rope's first particle (index 3) and last
        // (index 12) get inverse mass 0, which pins them. The three earlier entries keep 1.
        Assert.Equal(13, solver.invMasses.Count);
        Assert.Equal(new[] { 1f, 1f, 1f, 0f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0f }, solver.invMasses);
    }

    [Fact]
    public void AnimationEventsStopEachPartWhereItStands()
    {
        Animator anim = null;
        EngineHost.Build(() =>
        {
            GameObject excavator = new GameObject("Excavator");
            anim = excavator.AddComponent<Animator>();
            excavator.AddComponent<ResetSpeed>().excav = excavator.AddComponent<ExcavatorScript>();
        });
        foreach (string part in new[] { "BigArm", "SmallArm", "Shovel" })
        {
            // Speed is set nonzero first so the event's reset to 0 can be seen; the event argument
            // 2 must land in the matching Position integer.
            anim.SetFloat(part + "Speed", 1f);
            anim.gameObject.SendMessage(part + "Position", 2);
            Assert.Equal(2, anim.GetInteger(part + "Position"));
            Assert.Equal(0f, anim.GetFloat(part + "Speed"));
        }
    }

    [Fact]
    public void ResetExcavatorPutsItAtThePositionToChangeWith()
    {
        resetExcavator reset = Make<resetExcavator>();
        reset.excavator = new GameObject("Excavator").transform;
        reset.positionToChangeWith = new GameObject("Spawn").transform;
        reset.positionToChangeWith.position = new Vector3(5, 1, -2);
        reset.positionToChangeWith.eulerAngles = new Vector3(0, 90, 0);
        // Called directly, with no Build or Step, so the move must take effect at once.
        reset.resetPosition();

        // Both the spawn point's position and its Euler rotation end up on the excavator.
        Near(new Vector3(5, 1, -2), reset.excavator.position);
        Near(new Vector3(0, 90, 0), reset.excavator.eulerAngles);
    }

    [Fact]
    public void DieTimerDestroysItsObjectInScaledTime()
    {
        DieTimer timer = null;
        EngineHost.Build(() => timer = Make<DieTimer>());
        // The object has 0.11 s to live; while timeScale is 0, the twenty steps must not count
        // toward it.
        timer.SecondsToDie = 0.11f;
        Time.timeScale = 0f;
        EngineHost.Step(20);
        Time.timeScale = 1f;
        // Five scaled steps total 0.10 s, still short of 0.11, so the object survives; the sixth
        // reaches 0.12 and destroys it.
        EngineHost.Step(5);
        Assert.True(timer.gameObject);
        EngineHost.Step();
        // Unity's bool conversion of a destroyed component is false, which is how destruction is
        // detected here.
        Assert.False(timer);
    }

    [Fact]
    public void FollowersTrackTheirTargets()
    {
        GameObject target = new GameObject("Target");
        cameraScript cam = null;
        fixedPosition fix = null;
        bullDozerLimitingRotation limiter = null;
        EngineHost.Build(() =>
        {
            cam = Make<cameraScript>();
            cam.player = target;
            cam.x = 1;
            cam.y = 2;
            cam.z = 3;
            fix = Make<fixedPosition>();
            fix.toFollowObject = target;
            limiter = Make<bullDozerLimitingRotation>();
            limiter.limitingRotationPosition = target.transform;
        });
        // The target moves only after the build, so the followers must pick up its new pose on the
        // next step.
        target.transform.position = new Vector3(10, 10, 10);
        target.transform.eulerAngles = new Vector3(0, 30, 0);
        EngineHost.Step();

        // The camera sits at the target offset by (-x, +y, -z), so (10,10,10) gives (9,12,7).
        // fixedPosition and the limiter sit on the target, and the limiter also takes its 30
        // degree yaw.
        Near(new Vector3(9, 12, 7), cam.transform.position);
        Near(target.transform.position, fix.transform.position);
        Near(target.transform.position, limiter.transform.position);
        Near(new Vector3(0, 30, 0), limiter.transform.eulerAngles);
    }

    [Fact]
    public void ImageSliderSwingsAlongItsAxis()
    {
        imageSlider[] sliders = new imageSlider[3];
        EngineHost.Build(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                sliders[i] = Make<imageSlider>();
                sliders[i].transform.position = Vector3.one;
                // directionH and directionZ choose the axis: H without Z gives x, H with Z gives
                // z, and neither gives y.
                sliders[i].directionH = i < 2;
                sliders[i].directionZ = i == 1;
                sliders[i].sliderSpeed = (float)System.Math.PI;
                sliders[i].sliderLimit = 2f;
            }
        });
        // After 26 steps each slider is expected at sliderLimit 2 beyond its start of 1 on its own
        // axis, with the other two coordinates unchanged.
        EngineHost.Step(26);

        Near(new Vector3(3, 1, 1), sliders[0].transform.position);
        Near(new Vector3(1, 1, 3), sliders[1].transform.position);
        Near(new Vector3(1, 3, 1), sliders[2].transform.position);
    }

    [Fact]
    public void ExcavatorLimiterFreesTheForearmWhileTouched()
    {
        excavatorControllerScript ex = null;
        excavatorLimitingRotation limiter = null;
        GameObject other = new GameObject("Stop");
        EngineHost.Build(() =>
        {
            ex = Make<excavatorControllerScript>("Excavator");
            ex.toBeChangeWith = new Material();
            ex.player = Make<RCC_CarControllerV3>("Player").gameObject;
            ex.excavatorBody = Make<Rigidbody>().gameObject;
            ex.excavatorArm = Make<Rigidbody>().gameObject;
            ex.excavatorForeArm = Make<Rigidbody>().gameObject;
            ex.excavatorBucket = Make<Rigidbody>().gameObject;
            MeshRenderer arm = Make<MeshRenderer>();
            arm.material = new Material();
            arm.transform.parent = ex.excavatorArm.transform;
            limiter = Make<excavatorLimitingRotation>();
            limiter.excavatorController = ex.gameObject;
        });
        Rigidbody foreArm = ex.excavatorForeArm.GetComponent<Rigidbody>();
        EngineHost.Step();
        ex.startRotating(3);

        // Contact with an untagged object leaves the forearm frozen after rotation 3 has started.
        limiter.SendMessage("OnCollisionStay", new Collision(other));
        EngineHost.Step();
        Assert.Equal(RigidbodyConstraints.FreezeAll, foreArm.constraints);

        // Only after the other object is tagged excavatroLimitingRotation does the same contact
        // free the forearm.
        other.tag = "excavatroLimitingRotation";
        limiter.SendMessage("OnCollisionStay", new Collision(other));
        EngineHost.Step();
        Assert.Equal(RigidbodyConstraints.None, foreArm.constraints);

        // Ending the contact freezes it again.
        limiter.SendMessage("OnCollisionExit", new Collision(other));
        EngineHost.Step();
        Assert.Equal(RigidbodyConstraints.FreezeAll, foreArm.constraints);
    }

    [Fact]
    public void FpsShowsFramesPerSecondOrPause()
    {
        EngineHost.Build(() => Make<fps>());
        EngineHost.Run(0.2f);
        // After 0.2 s of steps the script reports 50 frames per second, and that is the only label
        // drawn.
        Assert.Equal(new[] { "FPS :50" }, EngineHost.GuiLabels);

        // The mid-test reset gives the paused case a fresh engine and fps object, so no label from
        // the first run is left.
        EngineHost.Reset();
        EngineHost.Build(() => Make<fps>());
        // With time scale 0 the label reads Pause instead of a rate.
        Time.timeScale = 0f;
        EngineHost.Step();
        Assert.Equal(new[] { "Pause" }, EngineHost.GuiLabels);
    }

    [Fact]
    public void MainMenuLoadsTheChosenLevel()
    {
        bool built = false;
        EngineHost.AddScene(3, "Level3", () => built = true);
        Make<mainMenuController>().loadLevel(3);
        // The load takes effect on the next step, which runs the scene's build callback and
        // updates loadedLevel.
        EngineHost.Step();

        Assert.True(built);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void GameEventCallsItsListenersLastRegisteredFirst()
    {
        GameEvent e = ScriptableObject.CreateInstance<GameEvent>();
        string calls = "";
        System.Action a = () => calls += "a";
        System.Action b = () => calls += "b";
        // c is declared before its lambda so the lambda can refer to itself when unregistering.
        System.Action c = null;
        c = () => { calls += "c"; e.UnregisterListener(c); };
        e.RegisterListener(a);
        e.RegisterListener(b);
        e.RegisterListener(c);
        // b is removed before any raise, so only a and c remain.
        e.UnregisterListener(b);
        e.Raise();
        e.Raise();

        // First raise: c, the last registered, runs and removes itself, and a still runs after it.
        // Second raise: only a. Hence "caa".
        Assert.Equal("caa", calls);
    }

    [Fact]
    public void IndicatorsToggleAndExcludeEachOther()
    {
        // No Build or Step here: the light methods act at once on the plain objects assigned
        // below.
        LightController lights = Make<LightController>();
        lights.leftIndicator = new GameObject("Left");
        lights.rightIndicator = new GameObject("Right");
        lights.frontLights = new GameObject("Front");
        lights.leftIndicator.SetActive(false);
        lights.rightIndicator.SetActive(false);
        // Shows indicator state as two characters: L or R when active, - when off.
        System.Func<string> state = () => (lights.leftIndicator.activeSelf ? "L" : "-") + (lights.rightIndicator.activeSelf ? "R" : "-");

        lights.leftIndOn();
        Assert.Equal("L-", state());
        // Turning one indicator on turns the other off, and pressing the same one again turns it
        // off.
        lights.rightIndOn();
        Assert.Equal("-R", state());
        lights.rightIndOn();
        Assert.Equal("--", state());
        lights.leftIndOn();
        // doubleIndicators lights both; pressing one indicator then clears both, and two
        // doubleIndicators calls starting from off end off.
        lights.doubleIndicators();
        Assert.Equal("LR", state());
        lights.leftIndOn();
        Assert.Equal("--", state());
        lights.doubleIndicators();
        lights.doubleIndicators();
        Assert.Equal("--", state());
        // frontLights starts active because new GameObjects are active, so one toggle switches it
        // off.
        lights.frontLightsToggle();
        Assert.False(lights.frontLights.activeSelf);
    }
}
