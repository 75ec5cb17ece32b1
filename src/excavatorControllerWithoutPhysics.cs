/*
 * Drives an excavator's body, arm, forearm and bucket by rotating their transforms directly from
 * UI button presses, and scrolls the track texture while the player vehicle moves. startRotating
 * records which of eight button values is held, swaps that part's material for an outline
 * highlight, and sets the flag that FixedUpdate reads to rotate the part each fixed step within
 * limits. stopRotating clears the flag, restores the saved material and raises a static event the
 * first time each button value is released. Static events on tutorialController clear the list of
 * released buttons and drop the subscriptions. Tilting the bucket down past twenty degrees raises
 * a second static event once per press.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;



public class excavatorControllerWithoutPhysics : MonoBehaviour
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
    public GameObject excavatorBucket;
    [Header(" - Excavator Track as Wheels -- ")]
    public GameObject excavatorTrack;
    bool isForwardMoving = false;
    [Header("- Material To Be Changed With - ")]
    public Material toBeChangeWith;
    /// <summary>
    /// Holds the part's own material while the highlight is shown, so changeMaterialToOld can put
    /// it back; there is only one slot, so only one part can be highlighted at a time.
    /// </summary>
    Material tempMaterial;
    /// <summary>
    /// Which part and direction is active, set by startRotating: 1 and 2 body, 3 and 4 arm, 5 and 6
    /// bucket, 7 and 8 forearm; FixedUpdate, changeMaterialToNew and changeMaterialToOld all switch
    /// on it.
    /// </summary>
    int canvasButtonValue;
    /// <summary>
    /// Set by startRotating and cleared by stopRotating; while true, FixedUpdate rotates the part
    /// chosen by canvasButtonValue every step.
    /// </summary>
    bool playerNeedsRotation;
    public GameObject player;
    int collisionValue;
    [Header(" ----- Torque Values ---------- ")]
    public float excavatorBodyTorqueValue = 20;
    public float excavatorArmTorqueValue = 10;
    public float excavatorForeArmTorqueValue = 15;
    public float excavatorBucketTorqueValue = 20;
    [Header(" ---- Limiting Contraints ----- ")]
    public float armUpLimit = 0.125f;
    public float armDownLimit = -0.235f;
    public float foreArmCloseLimit = 0.270f;
    public float foreArmFarLimit = -0.716f;
    public float bucketUpLimit = 0.822f;
    public float bucketDownLimit = -0.269f;
    /// <summary>
    /// Button values already released at least once, so the button event fires only on the first
    /// release of each value until makingListEmpty clears the list.
    /// </summary>
    List<int> CanvasbuttonsPressed = new List<int>();
    /// <summary>
    /// Holds at most one entry, the last value passed to startRotating; a non-empty list tells
    /// startRotating that a previous highlight must be undone first.
    /// </summary>
    List<int> materialsChangedList = new List<int>();
    /// <summary>
    /// Lets the bucket event in FixedUpdate fire only once per press; stopRotating sets it back to
    /// true.
    /// </summary>
    bool bucketControllerDelegateCallOnce = true;


    public delegate void excavatorBucketControllerEventHandler();

    /// <summary>
    /// Raised from FixedUpdate case 6 when the bucket is tilted down past -20 degrees.
    /// </summary>
    public static event excavatorBucketControllerEventHandler excavatorBucketControllerEventPublisher;
    

    /// <summary>
    /// Subscribes in Awake so the handlers are attached before Start; delegateUnsubscriber removes
    /// both again.
    /// </summary>
    void Awake()
    {
        tutorialController.emptyListEventPublisher += makingListEmpty;
        tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;

    }

    // Use this for initialization
    void Start()
    {
        
        // Sets the outline width on the highlight material that changeMaterialToNew puts on
        // whichever part is selected.
        toBeChangeWith.SetFloat("_Outline", 0.002f);
        playerNeedsRotation = false;
       }


    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each torque value is
    /// degrees per second; e.g. body torque 20 at a 0.02 s step turns the body 0.4 degrees per
    /// step.
    /// </summary>
    void FixedUpdate()
    {
        if(playerNeedsRotation)
        {
            switch (canvasButtonValue)
            {

               case 1:
                    // Cases 1 and 2 turn the body about its local y axis with no limit, so it can
                    // spin through a full circle.
                    excavatorBody.transform.Rotate(0, -excavatorBodyTorqueValue * Time.deltaTime, 0);

                    break;

                case 2:

                    excavatorBody.transform.Rotate(0, excavatorBodyTorqueValue * Time.deltaTime, 0);
                    break;

                case 3:
                    // The limits compare against localRotation.x, the x component of the
                    // quaternion, not an angle; for a pure x rotation it equals sin(angle/2), so
                    // armUpLimit 0.125 is about 14.4 degrees. The check runs before rotating, so a
                    // part can pass its limit by up to one step.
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

                    // The bucket uses <= and >= where the arm and forearm use strict comparisons,
                    // so it still moves when sitting exactly on a limit.
                    if (excavatorBucket.transform.localRotation.x <= bucketUpLimit)
                    {

                        excavatorBucket.transform.Rotate(excavatorBucketTorqueValue * Time.deltaTime, 0, 0);
                    }
                    break;

                case 6:
                    if (excavatorBucket.transform.localRotation.x >= bucketDownLimit)
                    {

                        excavatorBucket.transform.Rotate(-excavatorBucketTorqueValue * Time.deltaTime, 0, 0);
                    }

                    // localEulerAngles reports 0 to 360, so a downward tilt shows as a value above
                    // 180; subtracting 360 gives the signed angle, e.g. 335 becomes -25, which is
                    // below -20 and raises the bucket event.
                    if (excavatorBucket.transform.localEulerAngles.x > 180f)
                    {
                        print("bucket angle is greater than 180 ");

                        if ((excavatorBucket.transform.localEulerAngles.x - 360f) < -20f)
                        {
                            print("checking whether to call the delegate or not ");

                            // Without this flag the event would fire on every step while the
                            // button stays held past the threshold.
                            if (bucketControllerDelegateCallOnce == true)
                            {

                                print("calling delegate ");

                                if (excavatorBucketControllerEventPublisher != null)
                                {
                                    excavatorBucketControllerEventPublisher();
                                }
                                bucketControllerDelegateCallOnce = false;
                            }
                        }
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

        // Runs every step whatever button is held: above speed 2 the track texture scrolls to
        // follow the direction of travel.
        if (player.GetComponent<RCC_CarControllerV3>().speed > 2)
        {
            // A direction of 0 leaves isForwardMoving as it was, so the scroll keeps its last
            // direction.
            if (player.GetComponent<RCC_CarControllerV3>().direction > 0)
                isForwardMoving = true;
            else if (player.GetComponent<RCC_CarControllerV3>().direction < 0)
                isForwardMoving = false;


            if (isForwardMoving)
            {

                // Shifts the track texture's vertical offset by 0.01 per fixed step, down when
                // moving forward and up in reverse; the horizontal offset is set to 0 each time.
                excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset.y - 0.01f);

            }
            else
            {

                excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset.y + 0.01f);
            }
        }
    }

    /// <summary>
    /// Called with a button value when a control is pressed; a value outside 1 to 8 still sets the
    /// flag but matches no case, so nothing rotates or is highlighted.
    /// </summary>
    public void startRotating(int value)
    {

        if (materialsChangedList.Count == 0)
        {
            materialsChangedList.Add(value);
        }
        else
        {
            // Restores the previous part's material before canvasButtonValue changes, because
            // changeMaterialToOld picks the part from canvasButtonValue; in the other order the
            // saved material would land on the new part.
            changeMaterialToOld();
            materialsChangedList.Clear();
            materialsChangedList.Add(value);
        }
        canvasButtonValue = value;
        playerNeedsRotation = true;
        // Must follow the assignment of canvasButtonValue so that it saves and highlights the new
        // part.
        changeMaterialToNew();

    }

    /// <summary>
    /// Called when a control is released; stops the rotation, restores the highlighted part's
    /// material, and raises excavatorButtonEventPublisher only on the first release of this value.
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
        // Re-arms the bucket event so the next press can raise it again.
        bucketControllerDelegateCallOnce = true;
    }





    /// <summary>
    /// Saves the selected part's current material in tempMaterial, copies its main texture onto the
    /// shared highlight material so the part keeps its look, then assigns the highlight material.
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
                // The arm's renderer is read from its first child, not from the arm object itself.
                tempMaterial = excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture;
                excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = toBeChangeWith;
                break;
            case 4:
                tempMaterial = excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture;
                excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 5:
                tempMaterial = excavatorBucket.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorBucket.GetComponent<Renderer>().material.mainTexture;
                excavatorBucket.GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 6:

                tempMaterial = excavatorBucket.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorBucket.GetComponent<Renderer>().material.mainTexture;
                excavatorBucket.GetComponent<Renderer>().material = toBeChangeWith;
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
    /// Puts tempMaterial back on the part selected by canvasButtonValue, so it depends on
    /// changeMaterialToNew having run for the same value.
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
                excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = tempMaterial;
                break;

            case 4:
                excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = tempMaterial;
                break;


            case 5:
                excavatorBucket.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 6:
                excavatorBucket.GetComponent<Renderer>().material = tempMaterial;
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
    /// Handler for tutorialController.emptyListEventPublisher; clearing the list lets every button
    /// raise excavatorButtonEventPublisher again on its next release.
    /// </summary>
    public void makingListEmpty()
    {
        CanvasbuttonsPressed.Clear();

    }

    /// <summary>
    /// Removes both handlers, including this one, from tutorialController's static events, which
    /// hold a reference to this instance while subscribed.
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
