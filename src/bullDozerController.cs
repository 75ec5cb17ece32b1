/*
 * Drives a bulldozer's arm and cup with physics torque while a UI button is held and the player's
 * car is nearly stopped. It also highlights the chosen part with a swapped material. startRotating
 * picks the part and direction, FixedUpdate applies torque, and stopRotating restores the
 * material. stopRotating raises a static event only the first time each button value is released.
 * A repeating check freezes both bodies whenever the car has gas or brake input. Two
 * tutorialController events clear the record of pressed buttons and remove this object's
 * subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;

public class bullDozerController : MonoBehaviour
{

    [Header(" ------- Controller Objects -------- ")]
    public GameObject bullDozerArm;
    public GameObject bullDozerCup;

    [Header(" ------ Torque Values  -------------")]
    public float bullDozerArmTorqueValue;
    public float bullDozerCupTorqueValue;

    public GameObject player;

    private Rigidbody bullDozerArmRigidBody;
    private Rigidbody bullDozerCupRigidBody;

    /// <summary>
    /// Values 1 and 2 drive the arm in opposite directions, and 3 and 4 drive the cup. Any other
    /// value matches no case, so it applies no torque and changes no material.
    /// </summary>
    private int canvasButtonValue;
    private bool playerNeedsRotation;
    /// <summary>
    /// Only the value 1 is tested: it frees the cup while the arm moves, and any other value
    /// freezes the cup's X rotation.
    /// </summary>
    private int collisionValue;
    [Header(" ---- Material To Be Changed With - ")]

    public Material toBeChangeWith;

    /// <summary>
    /// A single slot holding the part's material from before the highlight, so only one part can be
    /// restored at a time.
    /// </summary>
    private Material tempMaterial;

    /// <summary>
    /// Button values whose release has already raised the event. The Contains check in stopRotating
    /// keeps duplicates out.
    /// </summary>
    private List<int> CanvasbuttonsPressed = new List<int>();

    /// <summary>
    /// Holds at most one value, the last button passed to startRotating.
    /// </summary>
    private List<int> materialsChangedList = new List<int>();

    //Bridge bullDozer
    public delegate void bullDozerButtonEventHandler();
    public static event bullDozerButtonEventHandler bullDozerButtonEventPublisher; // PUBLISHER

    void Awake()
    {
        tutorialController.unsubscribeTutorialEventPublisher += new tutorialController.unsubscribeTutorialEventHandler(deactivateDelegate);
        tutorialController.emptyListEventPublisher += new tutorialController.emptyListEventHandler(makingListEmpty);
        //Target Material Outline Value
        toBeChangeWith.SetFloat("_Outline", 0.05f);
    }

    void Start()
    {

        bullDozerArmRigidBody = bullDozerArm.GetComponent<Rigidbody>();
        bullDozerCupRigidBody = bullDozerCup.GetComponent<Rigidbody>();
        playerNeedsRotation = false;
        // The first check runs after 5 seconds, then once every second.
        InvokeRepeating("checkingPlayerStatus", 5, 1);

    }

    void FixedUpdate()
    {

        // The bodies are woken and made non-kinematic here because checkingPlayerStatus may have
        // left them asleep and kinematic.
        if (playerNeedsRotation && player.GetComponent<RCC_CarControllerV3>().speed < 5)
        {
            bullDozerArmRigidBody.isKinematic = false;
            bullDozerArmRigidBody.WakeUp();

            bullDozerCupRigidBody.isKinematic = false;
            bullDozerCupRigidBody.WakeUp();
            switch (canvasButtonValue)
            {

                case 1:
                    bullDozerArmRigidBody.constraints = RigidbodyConstraints.None;
                    // The torque acts about local X. With a torque value of 100, case 1 applies
                    // (-100,0,0) and case 2 applies (100,0,0).
                    bullDozerArmRigidBody.AddRelativeTorque(-bullDozerArmTorqueValue, 0, 0);
                    //collision is taking place then cup shouldnt freeze , else it should freeze!
                    if (collisionValue == 1)
                    {
                        bullDozerCupRigidBody.constraints = RigidbodyConstraints.None;
                    }
                    else
                    {
                        bullDozerCupRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
                    }

                    break;

                case 2:
                    bullDozerArmRigidBody.constraints = RigidbodyConstraints.None;
                    bullDozerArmRigidBody.AddRelativeTorque(bullDozerArmTorqueValue, 0, 0);
                    if (collisionValue == 1)
                    {
                        bullDozerCupRigidBody.constraints = RigidbodyConstraints.None;
                    }
                    else
                    {
                        bullDozerCupRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
                    }
                    break;

                case 3:
                    // Cases 3 and 4 leave the arm's constraints as they already were.
                    bullDozerCupRigidBody.AddRelativeTorque(bullDozerCupTorqueValue, 0, 0);
                    bullDozerCupRigidBody.constraints = RigidbodyConstraints.None;
                    break;

                case 4:
                    bullDozerCupRigidBody.AddRelativeTorque(-bullDozerCupTorqueValue, 0, 0);
                    bullDozerCupRigidBody.constraints = RigidbodyConstraints.None;
                    break;
            }
        }

    }

    void checkingPlayerStatus()
    {
        // Any gas or brake input above zero puts both parts to sleep, freezes their X rotation and
        // makes them kinematic, so they hold still while the car moves.
        if (player.GetComponent<RCC_CarControllerV3>().gasInput > 0 || player.GetComponent<RCC_CarControllerV3>().brakeInput > 0)
        {
            bullDozerArmRigidBody.Sleep();
            bullDozerCupRigidBody.Sleep();
            bullDozerArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
            bullDozerCupRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
            bullDozerArmRigidBody.isKinematic = true;
            bullDozerCupRigidBody.isKinematic = true;
        }
    }

    public void startRotating(int val)
    {
        //CHANGE COMPONENTS MATERIAL JUST ONE TIME.
        if (materialsChangedList.Count == 0)
        {
            // When the list is not empty, the earlier highlight is restored first, while
            // canvasButtonValue still names the previous part. Overwriting the value first would
            // restore the wrong part.
            materialsChangedList.Add(val);
        }
        else
        {
            changeMaterialToOld();
            materialsChangedList.Clear();
            materialsChangedList.Add(val);
        }
        canvasButtonValue = val;
        playerNeedsRotation = true;
        changeMaterialToNew();
    }

    public void stopRotating()
    {
        playerNeedsRotation = false;
        changeMaterialToOld();
        // Press and release 1 twice, and the event fires only once, until makingListEmpty clears
        // the list.
        if (CanvasbuttonsPressed.Contains(canvasButtonValue))
        {           //Tutorial controller's event shall be published only when the sequence is targeted once!
        }
        else
        {
            CanvasbuttonsPressed.Add(canvasButtonValue);
            if (bullDozerButtonEventPublisher != null) // if there are subscribers.
            {
                bullDozerButtonEventPublisher(); // EVENT TRIGGERED HERE
            }
        }
    }

    void changeMaterialToNew()
    {
        switch (canvasButtonValue)
        {
            case 1:
                // The texture is copied onto the highlight material so the part keeps its look.
                // Cases 1 and 2 both target the arm, and cases 3 and 4 both target the cup.
                tempMaterial = bullDozerArm.GetComponent<Renderer>().material;

                toBeChangeWith.mainTexture = bullDozerArm.GetComponent<Renderer>().material.mainTexture;
                bullDozerArm.GetComponent<Renderer>().material = toBeChangeWith;

                break;

            case 2:
                tempMaterial = bullDozerArm.GetComponent<Renderer>().material;

                toBeChangeWith.mainTexture = bullDozerArm.GetComponent<Renderer>().material.mainTexture;
                bullDozerArm.GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 3:
                tempMaterial = bullDozerCup.GetComponent<Renderer>().material;

                toBeChangeWith.mainTexture = bullDozerCup.GetComponent<Renderer>().material.mainTexture;
                bullDozerCup.GetComponent<Renderer>().material = toBeChangeWith;
                break;

            case 4:
                tempMaterial = bullDozerCup.GetComponent<Renderer>().material;

                toBeChangeWith.mainTexture = bullDozerCup.GetComponent<Renderer>().material.mainTexture;
                bullDozerCup.GetComponent<Renderer>().material = toBeChangeWith;
                break;
        }
    }

    void changeMaterialToOld()
    {
        // Chooses the part from the current canvasButtonValue, so it must run before that value
        // changes.
        switch (canvasButtonValue)
        {
            case 1:

                bullDozerArm.GetComponent<Renderer>().material = tempMaterial;

                break;

            case 2:

                bullDozerArm.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 3:

                bullDozerCup.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 4:

                bullDozerCup.GetComponent<Renderer>().material = tempMaterial;
                break;
        }
    }

    public void collisionTookPlace(int val)
    {
        collisionValue = val;
    }

    public void makingListEmpty()
    {
        CanvasbuttonsPressed.Clear();//whole list now empty!
    }

    public void mainMenu()
    {
        // Loads the scene at build index 0.
        Application.LoadLevel(0);
    }

    public void deactivateDelegate()
    {
        // A new delegate with the same method and target compares equal to the one added in Awake,
        // so this removes that subscription.
        tutorialController.unsubscribeTutorialEventPublisher -= new tutorialController.unsubscribeTutorialEventHandler(deactivateDelegate);
        tutorialController.emptyListEventPublisher -= new tutorialController.emptyListEventHandler(makingListEmpty);
    }

}
