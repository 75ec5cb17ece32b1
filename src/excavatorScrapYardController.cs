/*
 * Drives a scrap-yard excavator with a five-part claw by rotating transforms directly from UI
 * button presses, and scrolls the track texture while the player vehicle moves. startRotating
 * stores the held button value, highlights the matching part with a shared outline material, and
 * sets the flag that FixedUpdate reads to turn that part each fixed step within limits.
 * stopRotating clears the flag, restores the saved material and raises a static event on the first
 * release of each value. tutorialController's static events clear the release list and remove the
 * subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;



public class excavatorScrapYardController : MonoBehaviour
{

    public delegate void excavatorButtonEventHandler();

    /// <summary>
    /// Raised from stopRotating the first time a given button value is released since
    /// CanvasbuttonsPressed was last cleared.
    /// </summary>
    public static event excavatorButtonEventHandler excavatorButtonEventPublisher;


    [Header(" ----- Controller Objects ------ ")]
    public GameObject excavatorBody;
    public GameObject excavatorArm;
    public GameObject excavatorForeArm;
    public GameObject clawParent;
    public GameObject claw1;
    public GameObject claw2;
    public GameObject claw3;
    public GameObject claw4;
    public GameObject claw5;
    [Header(" - Excavator Track as Wheels -- ")]
    public GameObject excavatorTrack;
    bool isForwardMoving = false;
    [Header("- Material To Be Changed With - ")]
    public Material toBeChangeWith;
    /// <summary>
    /// The single saved material of the highlighted part; changeMaterialToOld restores it, so only
    /// one part can be highlighted at once.
    /// </summary>
    Material tempMaterial;
    /// <summary>
    /// Button value set by startRotating: 1 and 2 body, 3 and 4 arm, 5 and 6 claws, 7 and 8
    /// forearm.
    /// </summary>
    int canvasButtonValue;
    /// <summary>
    /// True between startRotating and stopRotating; FixedUpdate only rotates while it is set.
    /// </summary>
    bool playerNeedsRotation;
    public GameObject player;
    int collisionValue;
    [Header(" ----- Torque Values ---------- ")]
    public float excavatorBodyTorqueValue = 20;
    public float excavatorArmTorqueValue = 10;
    public float excavatorForeArmTorqueValue = 15;
    public float excavatorClawTorqueValue = 20;
    [Header(" ---- Limiting Contraints ----- ")]
    public float armUpLimit = 0.125f;
    public float armDownLimit = -0.235f;
    public float foreArmCloseLimit = 0.270f;
    public float foreArmFarLimit = -0.716f;
    public float clawClosingLimit = 0.822f;
    public float clawOpeningLimit = -0.269f;
    /// <summary>
    /// Values already released once; only a value missing from this list raises
    /// excavatorButtonEventPublisher, until makingListEmpty clears it.
    /// </summary>
    List<int> CanvasbuttonsPressed = new List<int>();
    /// <summary>
    /// Holds at most one value; when non-empty, startRotating first restores the previously
    /// highlighted part.
    /// </summary>
    List<int> materialsChangedList = new List<int>();
    bool bucketControllerDelegateCallOnce = true;


    public delegate void excavatorBucketControllerEventHandler();

    public static event excavatorBucketControllerEventHandler excavatorBucketControllerEventPublisher;



    /// <summary>
    /// Attaches both tutorialController handlers in Awake; delegateUnsubscriber detaches them.
    /// </summary>
    void Awake()
    {
        tutorialController.emptyListEventPublisher += makingListEmpty;
        tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;

    }

    // Use this for initialization
    void Start()
    {
        // Sets the outline width of the shared highlight material used by changeMaterialToNew.
        toBeChangeWith.SetFloat("_Outline", 0.0005f);
        playerNeedsRotation = false;
    }


    /// <summary>
    /// Time.deltaTime here returns the fixed timestep, so torque values act as degrees per second;
    /// e.g. arm torque 10 at a 0.02 s step gives 0.2 degrees per step.
    /// </summary>
    void FixedUpdate()
    {
        if (playerNeedsRotation)
        {
            switch (canvasButtonValue)
            {

                case 1:
                    // This body turns about its local z axis, with no limit, so it can rotate a
                    // full circle.
                    excavatorBody.transform.Rotate(0, 0, -excavatorBodyTorqueValue * Time.deltaTime);

                    break;

                case 2:

                    excavatorBody.transform.Rotate(0, 0, excavatorBodyTorqueValue * Time.deltaTime);
                    break;

                case 3:
                    // Limits are checked against the quaternion's x component before each step, so
                    // a part can overshoot by up to one step; armUpLimit 0.125 is about 14.4
                    // degrees for a pure x rotation.
                    if (excavatorArm.transform.localRotation.x < armUpLimit)
                    {
                        excavatorArm.transform.Rotate((excavatorArmTorqueValue * Time.deltaTime), 0, 0);
                    }
                    break;

                case 4:
                    if (excavatorArm.transform.localRotation.x > armDownLimit)
                    {
                        excavatorArm.transform.Rotate(-(excavatorArmTorqueValue * Time.deltaTime), 0, 0);
                    }


                    break;

                case 5:

                    // Only claw1's quaternion y component is checked and all five claws turn by
                    // the same amount, so they keep their relative angles; clawClosingLimit 0.822
                    // is about 110.6 degrees for a pure y rotation.
                    if (claw1.transform.localRotation.y < clawClosingLimit)
                    {

                        claw1.transform.Rotate(0, (excavatorClawTorqueValue * Time.deltaTime), 0);
                        claw2.transform.Rotate(0, (excavatorClawTorqueValue * Time.deltaTime), 0);
                        claw3.transform.Rotate(0, (excavatorClawTorqueValue * Time.deltaTime), 0);
                        claw4.transform.Rotate(0, (excavatorClawTorqueValue * Time.deltaTime), 0);
                        claw5.transform.Rotate(0, (excavatorClawTorqueValue * Time.deltaTime), 0);
                    }
                    break;

                case 6:
                    // Opening stops at the negative limit; -0.269 is about -31.2 degrees for a
                    // pure y rotation of claw1.
                    if (claw1.transform.localRotation.y > clawOpeningLimit)
                    {

                        claw1.transform.Rotate(0, -(excavatorClawTorqueValue * Time.deltaTime), 0);
                        claw2.transform.Rotate(0, -(excavatorClawTorqueValue * Time.deltaTime), 0);
                        claw3.transform.Rotate(0, -(excavatorClawTorqueValue * Time.deltaTime), 0);
                        claw4.transform.Rotate(0, -(excavatorClawTorqueValue * Time.deltaTime), 0);
                        claw5.transform.Rotate(0, -(excavatorClawTorqueValue * Time.deltaTime), 0);
                    }



                    break;

                case 7:

                    if (excavatorForeArm.transform.localRotation.x < foreArmCloseLimit)
                    {
                        excavatorForeArm.transform.Rotate((excavatorForeArmTorqueValue * Time.deltaTime), 0, 0);
                    }
                    break;
                case 8:
                    if (excavatorForeArm.transform.localRotation.x > foreArmFarLimit)
                    {
                        excavatorForeArm.transform.Rotate((-excavatorForeArmTorqueValue * Time.deltaTime), 0, 0);
                    }


                    break;
            }
        }

        // Independent of any button: above speed 2 the track texture scrolls to follow the
        // direction of travel.
        if (player.GetComponent<RCC_CarControllerV3>().speed > 2)
        {
            // When direction is 0, isForwardMoving keeps its previous value and the scroll
            // continues the same way.
            if (player.GetComponent<RCC_CarControllerV3>().direction > 0)
                isForwardMoving = true;
            else if (player.GetComponent<RCC_CarControllerV3>().direction < 0)
                isForwardMoving = false;


            if (isForwardMoving)
            {

                // Steps the vertical texture offset by 0.001 per fixed step, a tenth of the other
                // excavator's rate; the horizontal offset is set to 0.
                excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset.y - 0.001f);

            }
            else
            {

                excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset.y + 0.001f);
            }
        }
    }

    /// <summary>
    /// Called with a button value on press; a value outside 1 to 8 sets the flag but matches no
    /// case, so nothing moves or changes material.
    /// </summary>
    public void startRotating(int value)
    {

        if (materialsChangedList.Count == 0)
        {
            materialsChangedList.Add(value);
        }
        else
        {
            // Must run before canvasButtonValue is overwritten, since changeMaterialToOld chooses
            // the part from it; otherwise the old saved material would go onto the new part.
            changeMaterialToOld();
            materialsChangedList.Clear();
            materialsChangedList.Add(value);
        }
        canvasButtonValue = value;
        playerNeedsRotation = true;
        // Runs after the new value is stored so it saves and highlights the newly selected part.
        changeMaterialToNew();
    }

    /// <summary>
    /// Called on release; stops rotation, restores the material and raises
    /// excavatorButtonEventPublisher only if this value has not been released before.
    /// </summary>
    public void stopRotating()
    {
        playerNeedsRotation = false;
        changeMaterialToOld();
        if (CanvasbuttonsPressed.Contains(canvasButtonValue))
        {

        }
        else
        {
            CanvasbuttonsPressed.Add(canvasButtonValue);
            if (excavatorButtonEventPublisher != null)
            {
                excavatorButtonEventPublisher();
            }
        }
        bucketControllerDelegateCallOnce = true;
    }





    /// <summary>
    /// Saves the part's current material, copies its main texture onto the highlight material so
    /// the texture stays, then assigns the highlight material.
    /// </summary>
    void changeMaterialToNew()
    {

        switch (canvasButtonValue)
        {
            case 1:

                tempMaterial = excavatorBody.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorBody.GetComponent<Renderer>().material.mainTexture;
                excavatorBody.GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 2:

                tempMaterial = excavatorBody.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorBody.GetComponent<Renderer>().material.mainTexture;
                excavatorBody.GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 3:
                // Here the arm's renderer is taken from the arm object itself.
                tempMaterial = excavatorArm.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorArm.GetComponent<Renderer>().material.mainTexture;
                excavatorArm.GetComponent<Renderer>().material = toBeChangeWith;
                break;
            case 4:
                tempMaterial = excavatorArm.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorArm.GetComponent<Renderer>().material.mainTexture;
                excavatorArm.GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 5:
                // Both claw cases highlight clawParent, not the five claws that actually rotate.
                tempMaterial = clawParent.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = clawParent.GetComponent<Renderer>().material.mainTexture;
                clawParent.GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 6:

                tempMaterial = clawParent.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = clawParent.GetComponent<Renderer>().material.mainTexture;
                clawParent.GetComponent<Renderer>().material = toBeChangeWith;
                break;


            case 7:
                tempMaterial = excavatorForeArm.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorForeArm.GetComponent<Renderer>().material.mainTexture;
                excavatorForeArm.GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 8:
                tempMaterial = excavatorForeArm.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorForeArm.GetComponent<Renderer>().material.mainTexture;
                excavatorForeArm.GetComponent<Renderer>().material = toBeChangeWith;
                break;

        }
    }

    /// <summary>
    /// Reassigns tempMaterial to the part chosen by canvasButtonValue, so it must pair with
    /// changeMaterialToNew for the same value.
    /// </summary>
    void changeMaterialToOld()
    {
        switch (canvasButtonValue)
        {
            case 1:

                excavatorBody.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 2:

                excavatorBody.GetComponent<Renderer>().material = tempMaterial;
                break;


            case 3:
                excavatorArm.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 4:
                excavatorArm.GetComponent<Renderer>().material = tempMaterial;
                break;


            case 5:
                clawParent.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 6:
                clawParent.GetComponent<Renderer>().material = tempMaterial;
                break;
            case 7:

                excavatorForeArm.GetComponent<Renderer>().material = tempMaterial;

                break;

            case 8:

                excavatorForeArm.GetComponent<Renderer>().material = tempMaterial;

                break;



        }

    }

    /// <summary>
    /// Stores the given value in collisionValue.
    /// </summary>
    public void collisionTookPlace(int val)
    {
        collisionValue = val;
    }

    /// <summary>
    /// Handler for tutorialController.emptyListEventPublisher; after clearing, every button raises
    /// the button event again on its next release.
    /// </summary>
    public void makingListEmpty()
    {
        CanvasbuttonsPressed.Clear();

    }

    /// <summary>
    /// Detaches both handlers, this one included, from the static events that otherwise keep this
    /// instance referenced.
    /// </summary>
    public void delegateUnsubscriber()
    {
        tutorialController.emptyListEventPublisher -= makingListEmpty;
        tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;
    }

    /// <summary>
    /// Loads the scene at build index 0.
    /// </summary>
    public void mainMenu()
    {
        Application.LoadLevel(0);
    }
}
