/*
 * Tests the objective scripts: bulldozer cleaning, excavator crushing, crane piles, forklift
 * assigning, truck loading, roller and paver roads, parking, timed stays, warnings and task
 * skipping. Trigger and collision callbacks are sent directly with SendMessage, and time is
 * advanced through EngineHost. The constructor zeroes three static counters that would otherwise
 * carry over between tests. Helpers build tagged collider objects, minimap-marked objects, and
 * GameEvent counters that each increment one slot of a shared int array. Crush, Scoop and Tip
 * share the ex, pile, heap and parts fields, so Crush must run before the other two.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectiveTests : Scene
{
    excavatorControllerWithoutPhysics ex;
    excavatorCrushOperation pile, heap;
    vehiclesFuntionalityControllerScript.excavatorObjects parts;

    /// <summary>
    /// xUnit creates a new instance for each test, so these statics are reset before every test.
    /// </summary>
    public ObjectiveTests()
    {
        excavatorCrushOperation.pilesCollisionCount = 0;
        rollerRoadOperation.progress = 0;
        pavorRoadOperation.pilesDone = 0;
    }

    /// <summary>
    /// The tag doubles as the name; the collider is added before the active state is set, so
    /// inactive objects still carry one.
    /// </summary>
    static GameObject Go(string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(tag) { tag = tag };
        go.AddComponent<Collider>();
        go.SetActive(active);
        return go;
    }

    static GameObject Off() { return Go("Untagged", false); }
    static Collider C(string tag) { return Go(tag).GetComponent<Collider>(); }
    static T Make<T>(bool active = true) where T : Component { return Go("Untagged", active).AddComponent<T>(); }
    static void Enter(Component c, Collider other) { c.SendMessage("OnTriggerEnter", other); }
    static void Exit(Component c, Collider other) { c.SendMessage("OnTriggerExit", other); }
    /// <summary>
    /// The info panel counts as popped up when its tween's isBackwards flag is set.
    /// </summary>
    static bool Popped(GameControllerScript gc) { return gc.infoPanel.GetComponent<DOTweenAnimation>().isBackwards; }
    static bool Incomplete(GameControllerScript gc, int i) { return gc.infoPanelObjects.gameIncompleteImages[i].activeSelf; }
    static bool Icon(GameObject go) { return go.GetComponent<bl_MiniMapItem>().isIconVisible; }

    static GameObject Marked(GameObject go, bool on = true) { go.AddComponent<bl_MiniMapItem>().enabled = on; return go; }

    /// <summary>
    /// The listener increments n[i] each time the event is raised; for example, a GameEvent built
    /// with Counter(n, 1) and raised four times leaves n[1] at 4.
    /// </summary>
    static GameEvent Counter(int[] n, int i = 0) { var e = ScriptableObject.CreateInstance<GameEvent>(); e.RegisterListener(() => n[i]++); return e; }

    /// <summary>
    /// Each stay message is followed by a step, so time-based scripts see time pass between stays.
    /// </summary>
    static void Stay(Component c, Collider other, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            c.SendMessage("OnTriggerStay", other);
            EngineHost.Step();
        }
    }

    [Fact]
    public void ALoadedLevelCountsPilesAndPatchesFromZero()
    {
        // The counters are seeded with nonzero values to show that loading the level sets them
        // back to 0.
        excavatorCrushOperation.pilesCollisionCount = 4;
        rollerRoadOperation.progress = 2;
        pavorRoadOperation.pilesDone = 3;
        EngineHost.AddScene(3, "Crush Level", () =>
        {
            Make<excavatorCrushOperation>();
            Make<rollerRoadOperation>().backgroundImage = Off();
            Make<pavorRoadOperation>();
        });
        Application.LoadLevel(3);
        EngineHost.Step();

        Assert.True(excavatorCrushOperation.pilesCollisionCount == 0 && rollerRoadOperation.progress == 0 && pavorRoadOperation.pilesDone == 0);
    }

    /// <summary>
    /// The area expects 4 rubble objects, so each one pushed out adds 0.25 to the progress. n[0],
    /// n[1] and n[2] count entries, removals and completion.
    /// </summary>
    static bullDozerCleaningProcess Area(int[] n)
    {
        bullDozerCleaningProcess a = null;
        EngineHost.Build(() =>
        {
            a = Make<bullDozerCleaningProcess>();
            a.tagToBeDetected = "rubble";
            a.totalObjects = 4;
            a.backgroundImage = Off();
            a.imageToShowProgress = Make<Image>();
            a.isObjectsBeActivated = a.isObjectsToBeDeactivated = a.isInfoPanelToPopedup = a.isSelfTerminated = true;
            a.objectsToBeActivated = new[] { Off() };
            a.objectsToBeDeactivated = new[] { Go() };
            a.infoPanelImageNumber = 1;
            a.selfTerminateAfter = 1;
            a.BullDozerEnterArea = Counter(n, 0);
            a.BullDozerRemovedOne = Counter(n, 1);
            a.BullDozerCompleteTask = Counter(n, 2);
        });
        EngineHost.Step();
        return a;
    }

    [Fact]
    public void BullDozerClearsTheAreaByPushingEveryObjectOut()
    {
        var gc = Playing(0, 6);
        int[] n = new int[3];
        bullDozerCleaningProcess a = Area(n);
        // A Player entering the area shows the progress background.
        Enter(a, C("Player"));
        Assert.True(a.backgroundImage.activeSelf);

        Exit(a, C("rubble"));
        Assert.Equal(0.25f, a.imageToShowProgress.fillAmount, 4);
        for (int i = 0; i < 3; i++) Exit(a, C("rubble"));

        // Four removals raise removed-one four times and complete-task once, while the player's
        // single entry raised enter-area once.
        Assert.Equal(new[] { 1, 4, 1 }, n);
        Assert.Equal(1f, a.imageToShowProgress.fillAmount, 4);
        Assert.True(a.objectsToBeActivated[0].activeSelf && Popped(gc));
        Assert.False(a.objectsToBeDeactivated[0].activeSelf || Incomplete(gc, 1));
        EngineHost.Run(1.1f);
        // A destroyed Unity object compares as false, so this checks the area destroyed itself
        // after its one-second delay.
        Assert.False(a);
    }

    [Fact]
    public void BullDozerAreaCountsObjectsPushedBackInAndShowsTheBarOnlyWhileHiddenAndUncleared()
    {
        Playing(0, 6);
        int[] n = new int[3];
        bullDozerCleaningProcess a = Area(n);
        Collider rubble = C("rubble"), player = C("Player");
        Exit(a, rubble);
        // A second exit of the same collider leaves the progress at 0.25, so one object is counted
        // once; entering again takes it back to 0.
        Exit(a, rubble);
        Assert.Equal(0.25f, a.imageToShowProgress.fillAmount, 4);
        Enter(a, rubble);
        Assert.True(a.imageToShowProgress.fillAmount == 0 && rubble.CompareTag("rubble"));

        Enter(a, player);
        // The second player entry does not raise the enter event again.
        Enter(a, player);
        Assert.Equal(1, n[0]);
        // With the bar hidden and all four objects out, a further player entry neither shows the
        // bar nor raises the event.
        a.backgroundImage.SetActive(false);
        for (int i = 0; i < 4; i++) Exit(a, C("rubble"));
        Enter(a, player);
        Assert.False(a.backgroundImage.activeSelf || n[0] > 1);
    }

    void Crush()
    {
        EngineHost.Build(() =>
        {
            parts = Make<vehiclesFuntionalityControllerScript>().excavatorFunctionalityObjects;
            parts.excavatorParticleSystem = Off();
            parts.crushPileExcavatorBucket = Make<Animator>(false).gameObject;
            ex = Make<excavatorControllerWithoutPhysics>();
            // playerRef is taken from the game controller already in the scene.
            ex.player = Object.FindObjectOfType<GameControllerScript>().playerRef;
            ex.toBeChangeWith = new Material("Outline");
            ex.excavatorBucket = Go("excavatorBucket");
            ex.excavatorBucket.AddComponent<MeshRenderer>().material = new Material("Bucket");
            pile = Make<excavatorCrushOperation>();
            heap = Make<excavatorCrushOperation>();
            // The heap needs three drops; each one enlarges its child, which the test asserts by
            // local scale.
            heap.totalNumberOfCollisionCounts = 3;
            heap.backgroundImage = Go();
            heap.imageToShowProgress = Make<Image>();
            new GameObject("Heap").transform.parent = heap.transform;
        });
        EngineHost.Step();
    }

    /// <summary>
    /// Resets the bucket, puts it in the pile, turns it with button 5 for the given number of
    /// steps, then sends a stay so the pile sees the turned bucket.
    /// </summary>
    void Scoop(int frames)
    {
        Collider bucket = ex.excavatorBucket.GetComponent<Collider>();
        bucket.transform.localRotation = Quaternion.identity;
        Enter(pile, bucket);
        ex.startRotating(5);
        EngineHost.Step(frames);
        ex.stopRotating();
        pile.SendMessage("OnTriggerStay", bucket);
    }

    /// <summary>
    /// Tips the bucket with button 6 for 60 steps and returns whatever Animator exists: the dropped
    /// pile if one fell, otherwise null.
    /// </summary>
    Animator Tip()
    {
        ex.excavatorBucket.transform.localRotation = Quaternion.identity;
        ex.startRotating(6);
        EngineHost.Step(60);
        ex.stopRotating();
        return Object.FindObjectOfType<Animator>();
    }

    [Fact]
    public void ExcavatorScoopsTipsAndDropsThePileUntilTheTaskIsDone()
    {
        var gc = Playing(1, 6);
        Crush();
        // In each round a scoop fills the bucket and a tip drops a pile, which the heap destroys
        // while the particles start.
        for (int i = 1; i <= 3; i++)
        {
            Scoop(40);
            Assert.True(parts.crushPileExcavatorBucket.activeSelf);
            Animator drop = Tip();
            Assert.True(drop.CompareTag("excavatorCrushPile") && drop.GetComponent<Rigidbody>());
            Assert.False(parts.crushPileExcavatorBucket.activeSelf);
            Enter(heap, drop.GetComponent<Collider>());
            EngineHost.Step();
            Assert.False(drop);
            Assert.True(parts.excavatorParticleSystem.activeSelf);
            // Progress reads 1/3 and then 2/3; on the third drop the task completes and the bar
            // resets to 0.
            Assert.Equal(i < 3 ? i / 3f : 0f, heap.imageToShowProgress.fillAmount, 4);
            Assert.True(heap.transform.GetChild(0).localScale.x > 1.15f);
            // The source pile stays active for the first two rounds and is turned off on the
            // third.
            Assert.Equal(i < 3, pile.gameObject.activeSelf);
        }

        Assert.Equal(1.2f, heap.transform.GetChild(0).localScale.z, 4);
        Assert.False(heap.backgroundImage.activeSelf);
        Assert.True(gc.playerRef == gc.controllers[6] && Popped(gc));
    }

    [Fact]
    public void ScoopNeedsABucketTurnAndAnEmptyBucketAndOnlyAFullBucketDrops()
    {
        Playing(1, 6);
        Crush();
        // With an empty bucket, tipping drops nothing, so no Animator is found.
        Assert.Null(Tip());
        // Ten steps of turning are too few to load the bucket or shrink the pile.
        Scoop(10);
        Assert.False(parts.crushPileExcavatorBucket.activeSelf);
        Assert.Equal(1f, pile.transform.localScale.x, 4);
        Scoop(40);
        // Two 40-step scoops are made in a row; the second one starts with the bucket already
        // full.
        Scoop(40);
        Assert.Equal(0.9f, pile.transform.localScale.x, 4);

        Animator drop = Tip();
        // A drop landing back on its own pile is neither counted nor destroyed.
        Enter(pile, drop.GetComponent<Collider>());
        EngineHost.Step();
        Assert.True(drop && excavatorCrushOperation.pilesCollisionCount == 0);

        excavatorControllerScript arm = null;
        EngineHost.Build(() =>
        {
            arm = Make<excavatorControllerScript>();
            arm.player = ex.player;
            arm.toBeChangeWith = ex.toBeChangeWith;
            arm.excavatorBucketTorqueValue = 20;
            arm.excavatorBody = arm.excavatorArm = arm.excavatorForeArm = arm.excavatorBucket = ex.excavatorBucket;
            // The physics excavator uses the same bucket object, now with a gravity-free
            // rigidbody.
            ex.excavatorBucket.AddComponent<Rigidbody>().useGravity = false;
        });
        Scoop(40);
        // After a fresh scoop, turning this excavator's bucket with button 5 for 20 steps is
        // expected to hide the loaded pile.
        arm.startRotating(5);
        EngineHost.Step(20);
        Assert.False(parts.crushPileExcavatorBucket.activeSelf);
    }

    [Fact]
    public void CranePileSwapsObjectsAndCameraAndEndsItsObjectiveOnlyWithAParkingObjective()
    {
        var gc = Playing(0, 6);
        cranePileOperation c = null, b = null;
        GameObject holder = Go(), keep = Go();
        EngineHost.Build(() =>
        {
            c = Marked(Go()).AddComponent<cranePileOperation>();
            b = Make<cranePileOperation>();
            c.transform.parent = holder.transform;
            b.transform.parent = keep.transform;
            c.colliderTagName = b.colliderTagName = "cranePile";
            c.toActivateObject = b.toActivateObject = Off();
            c.toDeactivateObject = b.toDeactivateObject = Go();
            b.updateInfoPanel = true;
            c.parkingObjectiveToBeActivated = Off();
            c.updateInfoPanel = c.isInfoPanelToPopedup = c.isToDeactivate = c.isToActivate = c.isRccCameraToActivate = true;
            c.infoPanelImageNumber = 1;
            c.toDeactivateObjects = new[] { Go() };
            c.toActivateObjects = new[] { Off() };
        });
        RCC_Camera cam = gc.cameraObj.GetComponent<RCC_Camera>();
        // The camera starts in ORBIT so the switch to TPS can be seen.
        cam.cameraMode = RCC_Camera.CameraMode.ORBIT;
        EngineHost.Step();
        // A Player collider does nothing, since only colliderTagName cranePile counts.
        Enter(c, C("Player"));
        Assert.False(c.toActivateObject.activeSelf);
        Enter(c, C("cranePile"));

        Assert.True(c.toActivateObject.activeSelf && c.toActivateObjects[0].activeSelf && c.parkingObjectiveToBeActivated.activeSelf);
        Assert.False(c.toDeactivateObject.activeSelf || c.toDeactivateObjects[0].activeSelf);
        Assert.False(Icon(c.gameObject) || Incomplete(gc, 1));
        Assert.True(Popped(gc) && cam.cameraMode == RCC_Camera.CameraMode.TPS);
        // Unlike c, b has no parking objective: its parent stays and incomplete image 0 appears,
        // whereas c's parent holder is destroyed after the step.
        Enter(b, C("cranePile"));
        EngineHost.Step();
        Assert.False(holder);
        Assert.True(keep && Incomplete(gc, 0));
    }

    [Fact]
    public void ForkLiftObjectAssignerHandsItselfToTheForkLift()
    {
        var gc = Level(0, 6);
        forkLiftOperation box = null, spot = null;
        forkLiftControllerScript fork = null;
        EngineHost.Build(() =>
        {
            (fork = Make<forkLiftControllerScript>()).enabled = false;
            box = Make<forkLiftOperation>();
            box.forkliftController = fork;
            box.isObjectAssigner = true;
            box.objectAssignerTag = "forkLift";
            box.objectiveSpots = new[] { Marked(Go(), false) };
            spot = Make<forkLiftOperation>();
            spot.objectiveSpots = new[] { Marked(Go(), false) };
        });
        // An untagged collision is ignored; only objectAssignerTag forkLift hands the box over and
        // sets a joint removal height of 0.2.
        box.SendMessage("OnCollisionEnter", new Collision(Go()));
        Assert.Null(fork.objectToLift);
        box.SendMessage("OnCollisionEnter", new Collision(Go("forkLift")));
        Assert.Same(box.gameObject, fork.objectToLift);
        Assert.Equal(0.2f, fork.objectToLiftFixedJointRemoveHeight);

        // Selecting controls 0 and toggling the engine enables the minimap item of the
        // non-assigner spot only.
        gc.selectControls(0);
        gc.toggleEngine();
        Assert.True(spot.objectiveSpots[0].GetComponent<bl_MiniMapItem>().enabled);
        Assert.False(box.objectiveSpots[0].GetComponent<bl_MiniMapItem>().enabled);
    }

    [Fact]
    public void LoadsOnTheTruckAreFixedInPlaceAndTheLastHandsOver()
    {
        var gc = Playing(0, 6);
        heavyTruckObjects first = null, last = null;
        GameObject truck = Go();
        EngineHost.Build(() =>
        {
            first = Make<heavyTruckObjects>();
            last = Make<heavyTruckObjects>(false);
            first.transform.parent = last.transform.parent = truck.transform;
            last.transform.localPosition = new Vector3(1, 2, 3);
            first.tagName = last.tagName = "load";
            first.objectToActivate = last.gameObject;
            last.previousObjective = Marked(Go());
            last.nextObjective = Off();
            last.iskinematicsObjects = new[] { Make<Rigidbody>().gameObject };
            last.updateInfoPanel = last.isInfoPanelToPopedup = last.isObjectsToDeactivate = last.activateNewPlayer = true;
            last.infoPanelImageNumber = 1;
            last.objectsToDeactivate = new[] { Go() };
        });
        EngineHost.Step();
        // The first load activates the next slot, keeps the player on controller 0 and makes the
        // listed bodies kinematic.
        Enter(first, C("load"));
        EngineHost.Step();
        Rigidbody body = last.iskinematicsObjects[0].GetComponent<Rigidbody>();
        Assert.True(last.gameObject.activeSelf && gc.playerRef == gc.controllers[0] && body.isKinematic);

        GameObject load = Go("load");
        load.AddComponent<Rigidbody>();
        load.AddComponent<FixedJoint>();
        // The load is reparented under the truck and takes the slot's local height of 2.
        Enter(last, load.GetComponent<Collider>());
        Assert.Same(truck.transform, load.transform.parent);
        Assert.Equal(2f, load.transform.localPosition.y, 4);
        // After a step the load is stripped of its tag, rigidbody and joint and its collider is
        // disabled, and the objective hands over to controller 6.
        EngineHost.Step();
        Assert.True(load.CompareTag("Untagged") && load.GetComponent<Rigidbody>() == null && load.GetComponent<FixedJoint>() == null && !load.GetComponent<Collider>().enabled);
        Assert.True(gc.playerRef == gc.controllers[6] && last.nextObjective.activeSelf && Popped(gc));
        Assert.False(last.previousObjective.activeSelf || Icon(last.previousObjective) || last.objectsToDeactivate[0].activeSelf || Incomplete(gc, 1));
        // Within 10 s the kinematic bodies are released again.
        EngineHost.Run(10f);
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void RollerRoadIsDoneExactlyAtNumberOfPatches()
    {
        var gc = Playing(0, 6);
        int[] n = new int[1];
        GameObject done = Off(), bar = Off();
        Image fill = Off().AddComponent<Image>();
        Material road = new Material("Road"), wet = new Material("Wet");
        var patches = new rollerRoadOperation[3];
        EngineHost.Build(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                rollerRoadOperation p = patches[i] = Make<rollerRoadOperation>();
                p.gameObject.AddComponent<MeshRenderer>().material = road;
                p.toChangeWith = wet;
                p.numberOfPatches = 2;
                p.toActivateObjective = done;
                p.tagToBeDetected = "roller";
                p.backgroundImage = bar;
                p.imageToShowProgress = fill;
                p.infoPanelImageNumber = 1;
                p.isInfoPanelToPopedup = true;
                p.PaverProcessDone = Counter(n);
            }
        });
        // After 3.1 s the shared progress bar and fill are shown.
        EngineHost.Run(3.1f);
        Assert.True(bar.activeSelf && fill.gameObject.activeSelf);
        Collider roller = C("roller");
        Enter(patches[0], roller);
        // A second entry into the same patch is not counted: 1 of numberOfPatches 2 gives 0.5.
        Enter(patches[0], roller);
        Assert.Equal(0.5f, fill.fillAmount, 4);
        Assert.Same(wet, patches[0].GetComponent<MeshRenderer>().material);
        // The wet material is swapped back after a second and the patch's collider stays off.
        EngineHost.Run(1f);
        Assert.Same(road, patches[0].GetComponent<MeshRenderer>().material);
        Assert.False(patches[0].GetComponent<Collider>().enabled || done.activeSelf);

        // The second patch reaches 2 of 2, so the objective opens and the bar is hidden and reset.
        Enter(patches[1], roller);
        Assert.True(done.activeSelf && Popped(gc));
        Assert.False(bar.activeSelf || fill.gameObject.activeSelf || Incomplete(gc, 1) || fill.fillAmount > 0);
        done.SetActive(false);
        // A third patch after completion neither reopens the objective nor raises PaverProcessDone
        // again.
        Enter(patches[2], roller);
        Assert.False(done.activeSelf || n[0] > 1);
    }

    [Fact]
    public void PaverOpensEachObjectiveAfterItsNumberOfPiles()
    {
        GameObject first = Off(), second = Off(), hint = Go(), load = Go();
        Material road = new Material("Road"), paved = new Material("Paved");
        var piles = new pavorRoadOperation[2];
        EngineHost.Build(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                pavorRoadOperation p = piles[i] = Make<pavorRoadOperation>();
                p.gameObject.AddComponent<MeshRenderer>().material = road;
                p.crushPileInPavor = load;
                p.materialToChangeWith = paved;
                p.afterWhenToActivateObjective = new[] { 1, 2 };
                p.toActivateObjective = new[] { first, second };
                p.toDeactivateObjects = new[] { hint };
            }
        });
        EngineHost.Step();
        Collider paver = C("PavorDistributor");
        Enter(piles[0], paver);
        // The double entry counts once: pilesDone 1 meets the first threshold, opening first and
        // hiding the hint.
        Enter(piles[0], paver);
        Assert.True(pavorRoadOperation.pilesDone == 1 && first.activeSelf);
        Assert.False(second.activeSelf || hint.activeSelf);
        Assert.Same(paved, piles[0].GetComponent<MeshRenderer>().material);
        EngineHost.Run(1f);
        Assert.Same(road, piles[0].GetComponent<MeshRenderer>().material);
        // The distributor's load has dropped to local y -0.08 after the pile.
        Assert.Equal(-0.08f, load.transform.localPosition.y, 4);
        // The second pile brings pilesDone to 2, which meets the second threshold.
        Enter(piles[1], paver);
        Assert.True(second.activeSelf);
    }

    [Fact]
    public void ParkingThreeSecondsInPlaceHandsOverToTheNextVehicle()
    {
        var gc = Playing(0, 6);
        changePlayerObjectiveCompleted spot = null;
        GameObject next = Off();
        EngineHost.Build(() => spot = Marked(Go()).AddComponent<changePlayerObjectiveCompleted>());
        spot.nextObjective = next;
        bl_MiniMapItem item = spot.GetComponent<bl_MiniMapItem>();
        EngineHost.Step();
        Collider player = C("playerCollider");
        Enter(spot, player);
        spot.SendMessage("OnTriggerStay", player);
        // Leaving the spot resets its timer, so 3.1 s later there is still no handover.
        Exit(spot, player);
        EngineHost.Run(3.1f);
        Assert.Same(gc.controllers[0], gc.playerRef);

        Enter(spot, player);
        spot.SendMessage("OnTriggerStay", player);
        // Staying 2.9 s is short of the three seconds; 0.2 s more hands over to controller 6, then
        // the icon hides and the spot destroys itself.
        EngineHost.Run(2.9f);
        Assert.Same(gc.controllers[0], gc.playerRef);
        EngineHost.Run(0.2f);
        Assert.True(gc.playerRef == gc.controllers[6] && next.activeSelf);
        Assert.False(item.isIconVisible || spot);
    }

    [Fact]
    public void ColliderOperationSwapsObjectsAndTurnsOnTheOrbitCamera()
    {
        var gc = Playing(0, 6);
        colliderCollisionOperation c = null;
        GameObject on = Off(), off = Go();
        EngineHost.Build(() =>
        {
            c = Make<colliderCollisionOperation>();
            c.gameObjectTag = "Player";
            c.isObjectsToActivate = c.isObjectsToDeactivate = c.isActivateOrbitCamera = c.shouldITerminateMyself = true;
            c.objectsToActivate = new[] { on };
            c.objectsToDeactivate = new[] { off };
        });
        EngineHost.Step();
        // A playerCollider tag does not match gameObjectTag Player, so nothing changes.
        Enter(c, C("playerCollider"));
        Assert.False(on.activeSelf);
        Enter(c, C("Player"));

        Assert.True(on.activeSelf && gc.cameraNameText.activeSelf && !off.activeSelf);
        Assert.Equal(RCC_Camera.CameraMode.ORBIT, gc.cameraObj.GetComponent<RCC_Camera>().cameraMode);
        // Within 2.1 s the operation destroys itself.
        EngineHost.Run(2.1f);
        Assert.False(c);
    }

    [Fact]
    public void CollisionStayActsOnceAfterTheStayTimeAndLeavingResetsTheTimer()
    {
        collisionStay s = null;
        GameObject on = Off(), off = Go();
        EngineHost.Build(() =>
        {
            s = Make<collisionStay>();
            s.tagToBeDetected = "truck";
            s.stayTimeInCollider = 1;
            s.isObjectsBeActivated = s.isObjectsToBeDeactivated = s.isSelfTerminated = true;
            s.objectsToBeActivated = new[] { on };
            s.objectsToBeDeactivated = new[] { off };
            s.selfTerminateAfter = 2;
        });
        Collider truck = C("truck");
        // Forty truck stays fall short, and the exit restarts the timer.
        Stay(s, truck, 40);
        Exit(s, truck);
        Stay(s, truck, 40);
        // Player stays neither trigger the action nor restart the truck timer, so 11 more truck
        // stays after 40 cross stayTimeInCollider.
        Stay(s, C("Player"), 20);
        Assert.False(on.activeSelf);
        Stay(s, truck, 11);
        Assert.True(on.activeSelf && !off.activeSelf);

        // The action runs only once: with on turned off, sixty more stays leave it off.
        on.SetActive(false);
        Stay(s, truck, 60);
        Assert.False(on.activeSelf);
        // Destruction happens two seconds after the action, so by now it has passed.
        EngineHost.Run(1f);
        Assert.False(s);
    }

    [Fact]
    public void WheelBarrowStopSwapsObjectivesAfterThreeSecondsOfStaysInTotal()
    {
        wheelBarrowObjectsActivatorDeactivator w = null;
        EngineHost.Build(() =>
        {
            w = Make<wheelBarrowObjectsActivatorDeactivator>();
            w.toActivateObjective = Marked(Off(), false);
            w.toActivateObjective.GetComponent<bl_MiniMapItem>().HideItem();
            w.toDeactivateObjective = Marked(Go());
            w.toActivateGameObjects = new[] { Off() };
            w.fadeInImage = Off();
        });
        Collider player = C("playerCollider");
        // Stays add up across interruptions: 100 plus 50 player stays are not enough even with
        // Player stays between them, and one more is.
        Stay(w, player, 100);
        Stay(w, C("Player"), 100);
        Stay(w, player, 50);
        Assert.False(w.fadeInImage.activeSelf);
        Stay(w, player, 1);

        bl_MiniMapItem item = w.toActivateObjective.GetComponent<bl_MiniMapItem>();
        Assert.True(w.fadeInImage.activeSelf && w.toActivateGameObjects[0].activeSelf && w.toActivateObjective.activeSelf);
        Assert.True(item.enabled && item.isIconVisible);
        Assert.False(w.toDeactivateObjective.activeSelf || Icon(w.toDeactivateObjective));
    }

    [Fact]
    public void ExcavatorBucketHittingTheVehicleShowsTheWarningForTwoSeconds()
    {
        var gc = Playing(0, 6);
        displayWarning d = null;
        EngineHost.Build(() => d = Make<displayWarning>());
        EngineHost.Step();
        d.SendMessage("OnCollisionEnter", new Collision(Go("Player")));
        Assert.False(gc.objectiveElements[0].activeSelf);
        d.SendMessage("OnCollisionEnter", new Collision(Go("bucketColliders")));
        Assert.True(gc.objectiveElements[0].activeSelf);
        Assert.Equal("Don't Damage The Excavator, Avoid Blue Outline", gc.objectiveElements[1].GetComponent<Text>().text);
        EngineHost.Run(2.1f);
        Assert.False(gc.objectiveElements[0].activeSelf);
    }

    [Fact]
    public void SkipTaskAppliesEveryChangeAndStartsTheWheelBarrow()
    {
        var gc = Playing(0, 6);
        taskSkipController s = null;
        wheelBarrowFinalController wb = null;
        EngineHost.Build(() =>
        {
            wb = Make<wheelBarrowFinalController>();
            wb.body = Go();
            wb.player = Go();
            wb.player.AddComponent<Rigidbody>().isKinematic = true;
            wb.rccCanvasButtons = new[] { Off() };
            s = Make<taskSkipController>();
            s.vehicleFuntionalityManager = Make<vehiclesFuntionalityControllerScript>();
            s.gameManager = gc;
            s.panel = Off();
            s.willMiniMapBeChanged = s.willObjectiveObjectBeChanged = s.willVehicleBeChanged = s.willObjectsBeActivated = s.willObjectsBeDeactivated = true;
            s.willInfoPanelBeUpdated = s.willWheelBarrowBeUsed = true;
            s.miniMapToBeActivated = new[] { Marked(Go(), false) };
            s.miniMapToBeDeactivated = new[] { Marked(Go()) };
            s.objectiveObjectToBeActivated = s.objectsToBeActivated = new[] { Off() };
            s.objectiveObjectToBeDeactivated = s.objectsToBeDeactivated = new[] { Go() };
            s.infoNumber = 1;
        });
        EngineHost.Step();
        // With every flag set, skipping applies all the changes, switches to controller 6 and pops
        // up the info panel.
        s.skipTask();

        Assert.True(s.panel.activeSelf && s.miniMapToBeActivated[0].GetComponent<bl_MiniMapItem>().enabled && s.objectsToBeActivated[0].activeSelf);
        Assert.False(Icon(s.miniMapToBeDeactivated[0]) || s.objectsToBeDeactivated[0].activeSelf || Incomplete(gc, 1));
        Assert.True(gc.playerRef == gc.controllers[6] && Popped(gc));
        // After 1.1 s the wheelbarrow has been lifted: it is free, the gas button shows and the
        // body is tilted, while the panel is still up; it hides by 3.1 s.
        EngineHost.Run(1.1f);
        Assert.False(wb.player.GetComponent<Rigidbody>().isKinematic);
        Assert.True(wb.rccCanvasButtons[0].activeSelf && wb.body.transform.localEulerAngles.x > 0f && s.panel.activeSelf);
        EngineHost.Run(2f);
        Assert.False(s.panel.activeSelf);
    }

    [Fact]
    public void KeySAndTheAdButtonSkipPassingOverEmptyEntries()
    {
        var gc = Playing(0, 6);
        taskSkipController s = null;
        GameObject on = Off(), off = Go();
        Transform car = Go().transform, place = Go().transform;
        place.position = new Vector3(0, 0, 7);
        EngineHost.Build(() =>
        {
            s = Make<taskSkipController>();
            s.gameManager = gc;
            s.panel = Off();
            s.willMiniMapBeChanged = s.willObjectiveObjectBeChanged = s.willObjectsBeActivated = s.willObjectsBeDeactivated = true;
            s.willVehiclePositionBeChanged = s.willObjectPositionBeChanged = true;
            // Null entries are skipped: only index 1 of the object arrays is set, and car moves
            // via the vehicle list.
            s.miniMapToBeActivated = s.miniMapToBeDeactivated = new GameObject[] { null };
            s.objectiveObjectToBeActivated = s.objectiveObjectToBeDeactivated = new GameObject[] { null };
            s.objectsToBeActivated = new[] { null, on };
            s.objectsToBeDeactivated = new[] { null, off };
            s.vehiclesWhosePositionToBeChanged = new[] { null, car };
            s.vehiclesWhosePositionToBeChangedWith = s.objectsWhosePositionToBeChangedWith = new[] { place, place };
            s.objectsWhosePositionToBeChanged = new[] { car, null };
        });
        // Holding S for one step triggers the skip, moving car to place at z 7.
        EngineHost.KeyDown(KeyCode.S);
        EngineHost.Step();
        Assert.True(s.panel.activeSelf && on.activeSelf);
        Assert.False(off.activeSelf);
        Assert.Equal(7f, car.position.z, 4);
        EngineHost.KeyUp(KeyCode.S);
        EngineHost.Run(3.1f);
        Assert.False(s.panel.activeSelf);

        // The ad path shows the panel again and pops up the info panel.
        s.WatchAdToSkip();
        Assert.True(s.panel.activeSelf && Popped(gc));
    }
}
