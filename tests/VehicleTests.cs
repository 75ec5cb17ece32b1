/*
 * Tests the construction-vehicle controllers by driving their public button methods and checking
 * part rotation, rigidbody locking, material highlighting, track scrolling and bucket events.
 * Build creates a player car plus a controller whose GameObject fields are filled reflectively
 * with test parts, and keeps that car in a field so tests can set its speed, direction and inputs.
 * Part, Field and Renderer locate those parts, and Limit holds a button for eight seconds and
 * checks the resting rotation. Tests advance time only through EngineHost, so every assertion
 * depends on how many steps or seconds have passed.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class VehicleTests : Scene
{
    /// <summary>
    /// Assigned to every built controller's toBeChangeWith field; highlight tests compare part
    /// materials to this exact instance.
    /// </summary>
    readonly Material hi = new Material("Highlight");
    /// <summary>
    /// Set by each Build call, so it always refers to the car created for the most recently built
    /// controller.
    /// </summary>
    RCC_CarControllerV3 car;

    /// <summary>
    /// Each part gets a gravity-free Rigidbody and its own material and texture, so restored
    /// materials and copied textures can be compared by reference. The child named "&lt;name&gt;
    /// Mesh" has a separate renderer for parts whose mesh sits one level down.
    /// </summary>
    static GameObject Part(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<MeshRenderer>().material = new Material(name) { mainTexture = new Texture() };
        var child = new GameObject(name + " Mesh");
        child.transform.parent = go.transform;
        child.AddComponent<MeshRenderer>().material = new Material(child.name) { mainTexture = new Texture() };
        return go;
    }

    /// <summary>A controller with the fields its scene gives it: a part per GameObject field,
    /// the player car, the highlight material and torque values of 20.</summary>
    MonoBehaviour Build(System.Type type)
    {
        MonoBehaviour c = null;
        EngineHost.Build(() =>
        {
            car = new GameObject("Car").AddComponent<RCC_CarControllerV3>();
            c = (MonoBehaviour)new GameObject(type.Name).AddComponent(type);
            // Every public GameObject field gets a fresh Part except one named "player", which
            // receives the car; fields ending in TorqueValue are set to 20.
            foreach (FieldInfo f in type.GetFields())
            {
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, f.Name == "player" ? car.gameObject : Part(f.Name));
                if (f.Name.EndsWith("TorqueValue")) f.SetValue(c, 20f);
            }
            type.GetField("toBeChangeWith").SetValue(c, hi);
        });
        // One step after construction, before the controller is handed to the test.
        EngineHost.Step();
        return c;
    }

    T Build<T>() where T : MonoBehaviour
    {
        return (T)Build(typeof(T));
    }

    static GameObject Field(object c, string name)
    {
        return (GameObject)c.GetType().GetField(name).GetValue(c);
    }

    /// <summary>
    /// A part path such as "excavatorArm/0" splits into two pieces, so the renderer comes from the
    /// field's first child; the text after the slash is not read as an index, and "excavatorArm"
    /// alone uses the field's own renderer.
    /// </summary>
    static Renderer Renderer(object c, string part)
    {
        string[] p = part.Split('/');
        Transform t = Field(c, p[0]).transform;
        return (p.Length > 1 ? t.GetChild(0) : t).GetComponent<Renderer>();
    }

    /// <summary>
    /// Eight seconds of holding the button should drive the part fully to its stop. The check reads
    /// the raw quaternion component (x, or y when y is true), not an Euler angle, and allows 0.01
    /// either way.
    /// </summary>
    static void Limit(MonoBehaviour c, int button, GameObject part, float limit, bool y = false)
    {
        c.SendMessage("startRotating", button);
        EngineHost.Run(8f);
        c.SendMessage("stopRotating");
        Quaternion q = part.transform.localRotation;
        Assert.InRange((y ? q.y : q.x) - limit, -0.01f, 0.01f);
    }

    [Fact]
    public void BullDozerButtonTurnsTheArmInTheLevel()
    {
        // Uses the level's own bulldozer rather than a built one, so the arm keeps its level
        // material, named "Arm".
        Playing();
        EngineHost.Step();
        bullDozerController dozer = Object.FindObjectOfType<bullDozerController>();
        dozer.startRotating(2);
        EngineHost.Step(5);
        dozer.stopRotating();

        Assert.InRange(dozer.bullDozerArm.transform.localEulerAngles.x, 1f, 90f);
        Assert.Equal("Arm", dozer.bullDozerArm.GetComponent<Renderer>().material.name);
    }

    [Theory]
    [InlineData(typeof(bullDozerController), "bullDozerArm")]
    [InlineData(typeof(excavatorControllerScript), "excavatorBody")]
    public void PhysicsPartsTurnOnlyBelowSpeedFive(System.Type type, string part)
    {
        MonoBehaviour c = Build(type);
        Transform t = Field(c, part).transform;
        // At speed 5 a press leaves the part untouched; at 4.9 it turns. A small negative turn
        // wraps into 0–360, so -5 degrees reads 355 and must sum into 270–359.9.
        car.speed = 5;
        c.SendMessage("startRotating", 1);
        EngineHost.Step(2);
        Assert.Equal(Vector3.zero, t.localEulerAngles);

        car.speed = 4.9f;
        EngineHost.Step(2);
        Vector3 e = t.localEulerAngles;
        Assert.InRange(e.x + e.y + e.z, 270f, 359.9f);
    }

    [Theory]
    [InlineData(typeof(bullDozerController), 1, "bullDozerArm", 3, "bullDozerCup")]
    [InlineData(typeof(bullDozerControllerWithoutPhysics), 2, "bullDozerArm", 4, "bullDozerCup")]
    [InlineData(typeof(excavatorControllerScript), 3, "excavatorArm/0", 7, "excavatorForeArm")]
    [InlineData(typeof(excavatorControllerWithoutPhysics), 4, "excavatorArm/0", 6, "excavatorBucket")]
    [InlineData(typeof(excavatorScrapYardController), 3, "excavatorArm", 5, "clawParent")]
    public void PressedPartWearsTheHighlightUntilReleased(System.Type type, int first, string firstPart, int second, string secondPart)
    {
        MonoBehaviour c = Build(type);
        Renderer a = Renderer(c, firstPart), b = Renderer(c, secondPart);
        Material oldA = a.material, oldB = b.material;

        // Pressing a part puts the shared highlight material on it, and the highlight takes that
        // part's old texture. Pressing another button restores the first part's original instance,
        // and stopRotating restores the second.
        c.SendMessage("startRotating", first);
        Assert.Same(hi, a.material);
        Assert.Same(oldA.mainTexture, hi.mainTexture);
        Assert.True(hi.GetFloat("_Outline") > 0);
        c.SendMessage("startRotating", second);
        Assert.Same(oldA, a.material);
        Assert.Same(hi, b.material);
        Assert.Same(oldB.mainTexture, hi.mainTexture);
        c.SendMessage("stopRotating");
        Assert.Same(oldB, b.material);
    }

    /// <summary>
    /// A locked part is kinematic, frozen only on X rotation and has no angular velocity.
    /// </summary>
    static void Locked(Rigidbody r)
    {
        Assert.True(r.isKinematic);
        Assert.Equal(RigidbodyConstraints.FreezeRotationX, r.constraints);
        Assert.Equal(Vector3.zero, r.angularVelocity);
    }

    [Fact]
    public void GasOrBrakeLocksBothBullDozerPartsOnceChecked()
    {
        bullDozerController d = Build<bullDozerController>();
        Rigidbody arm = d.bullDozerArm.GetComponent<Rigidbody>(), cup = d.bullDozerCup.GetComponent<Rigidbody>();
        d.startRotating(1);
        EngineHost.Step(3);
        d.stopRotating();
        car.brakeInput = 1;
        // Under braking the arm stays free and spinning at 4.8 seconds but is locked at 5.0, so
        // the check happens on a timer rather than on every frame.
        EngineHost.Run(4.8f);
        Assert.False(arm.isKinematic);
        Assert.NotEqual(0f, arm.angularVelocity.x);

        EngineHost.Run(0.2f);
        Locked(arm);
        Locked(cup);
        // A new press unlocks both parts within one step; afterwards gas alone relocks them within
        // a second.
        d.startRotating(1);
        EngineHost.Step();
        Assert.False(arm.isKinematic || cup.isKinematic);
        d.stopRotating();
        car.brakeInput = 0;
        car.gasInput = 1;
        EngineHost.Run(1f);
        Locked(arm);
        Locked(cup);
    }

    [Fact]
    public void CupIsFreeWhileTheArmMovesOnlyWhileTheLimiterTouchesIt()
    {
        bullDozerController d = Build<bullDozerController>();
        bullDozerLimitingRotation limiter = null;
        GameObject cupCollider = null;
        EngineHost.Build(() =>
        {
            limiter = new GameObject("Limiter").AddComponent<bullDozerLimitingRotation>();
            limiter.limitingRotationPosition = d.bullDozerArm.transform;
            limiter.bulldozerController = d.gameObject;
            // Only a collider tagged bullDozerCup counts, so the untagged "Rock" contact leaves
            // the cup frozen on X.
            cupCollider = new GameObject("Cup Collider") { tag = "bullDozerCup" };
        });
        Rigidbody cup = d.bullDozerCup.GetComponent<Rigidbody>();
        d.startRotating(1);
        limiter.SendMessage("OnCollisionEnter", new Collision(new GameObject("Rock")));
        EngineHost.Step();
        Assert.Equal(RigidbodyConstraints.FreezeRotationX, cup.constraints);
        // While the arm moves, the limiter's x rotation follows the arm's.
        Assert.Equal(d.bullDozerArm.transform.rotation.x, limiter.transform.rotation.x);

        limiter.SendMessage("OnCollisionEnter", new Collision(cupCollider));
        EngineHost.Step();
        // Contact with the tagged collider frees the cup completely, and leaving contact refreezes
        // its X rotation.
        Assert.Equal(RigidbodyConstraints.None, cup.constraints);
        limiter.SendMessage("OnCollisionExit", new Collision(cupCollider));
        EngineHost.Step();
        Assert.Equal(RigidbodyConstraints.FreezeRotationX, cup.constraints);
    }

    [Fact]
    public void BullDozerWithoutPhysicsStopsArmAndCupAtTheirLimits()
    {
        bullDozerControllerWithoutPhysics d = Build<bullDozerControllerWithoutPhysics>();
        Limit(d, 1, d.bullDozerArm, d.armUpLimit);
        Limit(d, 2, d.bullDozerArm, d.armDownLimit);
        Limit(d, 3, d.bullDozerCup, d.cupDownLimit);
        Limit(d, 4, d.bullDozerCup, d.cupUpLimit);
    }

    [Fact]
    public void ExcavatorButtonTurnsItsPartAndFreezesTheOthers()
    {
        excavatorControllerScript e = Build<excavatorControllerScript>();
        e.startRotating(3);
        EngineHost.Step(2);

        // Button 3 turns the arm slightly negative and leaves it unconstrained, while the body is
        // frozen on Y and the forearm and bucket on all axes.
        Assert.InRange(e.excavatorArm.transform.localEulerAngles.x, 270f, 359.9f);
        Assert.Equal(RigidbodyConstraints.None, e.excavatorArm.GetComponent<Rigidbody>().constraints);
        Assert.Equal(RigidbodyConstraints.FreezeRotationY, e.excavatorBody.GetComponent<Rigidbody>().constraints);
        Assert.Equal(RigidbodyConstraints.FreezeAll, e.excavatorForeArm.GetComponent<Rigidbody>().constraints);
        Assert.Equal(RigidbodyConstraints.FreezeAll, e.excavatorBucket.GetComponent<Rigidbody>().constraints);
    }

    [Fact]
    public void ExcavatorPartsSleepWhenIdleAndTurnKinematicOnGas()
    {
        excavatorControllerScript e = Build<excavatorControllerScript>();
        Rigidbody arm = e.excavatorArm.GetComponent<Rigidbody>(), body = e.excavatorBody.GetComponent<Rigidbody>();
        Rigidbody[] all = { arm, body, e.excavatorForeArm.GetComponent<Rigidbody>(), e.excavatorBucket.GetComponent<Rigidbody>() };
        e.startRotating(3);
        // At 5.1 seconds of holding, the arm is still unconstrained and spinning, so idle locking
        // only begins after release.
        EngineHost.Run(5.1f);
        Assert.Equal(RigidbodyConstraints.None, arm.constraints);
        Assert.NotEqual(0f, arm.angularVelocity.x);

        e.stopRotating();
        EngineHost.Run(1f);
        // One idle second stops the arm and freezes it fully, yet no part is kinematic until gas
        // is applied.
        Assert.Equal(Vector3.zero, arm.angularVelocity);
        Assert.Equal(RigidbodyConstraints.FreezeAll, arm.constraints);
        Assert.Equal(RigidbodyConstraints.FreezeRotationY, body.constraints);
        Assert.All(all, r => Assert.False(r.isKinematic));
        car.gasInput = 1;
        EngineHost.Run(1f);
        Assert.All(all, r => Assert.True(r.isKinematic));
    }

    [Fact]
    public void ExcavatorBucketPastMinusTwentyRaisesTheEventOncePerPress()
    {
        excavatorControllerScript e = Build<excavatorControllerScript>();
        int raised = 0;
        excavatorControllerScript.excavatorBucketControllerEventPublisher += () => raised++;
        e.startRotating(5);
        // Three steps of button 5 are not enough to pass minus twenty; by step 23 the event has
        // fired once, not once per step. Releasing and pressing again fires it again on the next
        // step because the bucket is already past the threshold.
        EngineHost.Step(3);
        Assert.Equal(0, raised);

        EngineHost.Step(20);
        Assert.Equal(1, raised);
        e.stopRotating();
        e.startRotating(5);
        EngineHost.Step();
        Assert.Equal(2, raised);
    }

    [Theory]
    [InlineData(typeof(excavatorControllerScript), 0.01f)]
    [InlineData(typeof(excavatorControllerWithoutPhysics), 0.01f)]
    [InlineData(typeof(excavatorScrapYardController), 0.001f)]
    public void TrackTextureScrollsWithDirectionAboveSpeedTwo(System.Type type, float step)
    {
        Material track = Field(Build(type), "excavatorTrack").GetComponent<Renderer>().material;
        // A speed of exactly 2 does not scroll; 3 does, by step per frame times direction. Two
        // forward steps give -2*step, then four reverse steps undo those two and add two more,
        // giving +2*step, compared to five decimals.
        car.speed = 2;
        EngineHost.Step();
        Assert.Equal(0f, track.mainTextureOffset.y);

        car.speed = 3;
        EngineHost.Step(2);
        Assert.Equal(-2 * step, track.mainTextureOffset.y, 5);
        car.direction = -1;
        EngineHost.Step(4);
        Assert.Equal(2 * step, track.mainTextureOffset.y, 5);
    }

    [Fact]
    public void ExcavatorWithoutPhysicsStopsPartsAtLimitsAndRaisesTheBucketEventOncePerPress()
    {
        excavatorControllerWithoutPhysics e = Build<excavatorControllerWithoutPhysics>();
        int raised = 0;
        excavatorControllerWithoutPhysics.excavatorBucketControllerEventPublisher += () => raised++;
        e.startRotating(1);
        // One step of button 1 turns the body just below 360 on Y, a small negative turn.
        EngineHost.Step();
        e.stopRotating();
        Assert.InRange(e.excavatorBody.transform.localEulerAngles.y, 359f, 359.9f);

        Limit(e, 3, e.excavatorArm, e.armUpLimit);
        Limit(e, 4, e.excavatorArm, e.armDownLimit);
        Limit(e, 7, e.excavatorForeArm, e.foreArmCloseLimit);
        Limit(e, 8, e.excavatorForeArm, e.foreArmFarLimit);
        Limit(e, 5, e.excavatorBucket, e.bucketUpLimit);
        // Raising the bucket fires nothing; each drive to the down limit fires exactly once,
        // giving a count of 1 and then 2.
        Assert.Equal(0, raised);
        Limit(e, 6, e.excavatorBucket, e.bucketDownLimit);
        Assert.Equal(1, raised);
        Limit(e, 6, e.excavatorBucket, e.bucketDownLimit);
        Assert.Equal(2, raised);
    }

    [Fact]
    public void ScrapYardClawsTurnTogetherWithinTheirLimits()
    {
        excavatorScrapYardController s = Build<excavatorScrapYardController>();
        GameObject[] claws = { s.claw2, s.claw3, s.claw4, s.claw5 };
        // Claws use the y component of the quaternion; claws 2 to 5 must match claw1's rotation
        // exactly after each move.
        Limit(s, 5, s.claw1, s.clawClosingLimit, true);
        Assert.All(claws, c => Assert.Equal(s.claw1.transform.localRotation, c.transform.localRotation));
        Limit(s, 6, s.claw1, s.clawOpeningLimit, true);
        Assert.All(claws, c => Assert.Equal(s.claw1.transform.localRotation, c.transform.localRotation));

        Limit(s, 3, s.excavatorArm, s.armUpLimit);
        Limit(s, 4, s.excavatorArm, s.armDownLimit);
        Limit(s, 7, s.excavatorForeArm, s.foreArmCloseLimit);
        Limit(s, 8, s.excavatorForeArm, s.foreArmFarLimit);
        s.startRotating(2);
        EngineHost.Step();
        // One step of button 2 turns the scrap-yard body between 0.1 and 1 degree on Z rather than
        // on Y.
        Assert.InRange(s.excavatorBody.transform.localEulerAngles.z, 0.1f, 1f);
    }
}
