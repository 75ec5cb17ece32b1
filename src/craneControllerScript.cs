/*
 * Drives a physics crane from on-screen buttons. startOperating stores a button code from 1 to 10,
 * unlocks the matching rigidbodies and sets their constraints. While a flag is set, FixedUpdate
 * applies that code's rotation, torque, force or rope change on each physics step. stopOperating
 * clears the flag, freezes the parts again half a second later, and raises a static event the
 * first time each code is released. The selected part is highlighted by swapping in a shared
 * outline material and later restoring the saved one, and feet codes 7 and 8 also swap between
 * crane and driving button sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class craneControllerScript : MonoBehaviour
{
    [Header(" ----- Controller Objects ------ ")]
    public GameObject body;

    public GameObject arm1;
    public GameObject arm2;
    public GameObject arm3;
    public GameObject arm4;
    public GameObject feet1;
    public GameObject feet2;
    public GameObject hook;
    public GameObject rope;
    public GameObject coil;
    public GameObject player;

    [Header(" --------- Forces ------------- ")]
    public float bodyTorqueValue;

    public float arm1TorqueValue;
    public float arm4AddForceValue;
    public float feetAddForceValue;

    [Header(" ----- Controller Canvas -----------")]
    public GameObject controllerCanvas;

    public GameObject[] controllerCanvasButtons;

    [Header(" ----- Rcc Canvas Buttons ----------")]
    public GameObject[] rccCanvasControllerButtons;

    [Header(" ---- Material To Be Changed With - ")]
    public Material materialToBeChangeWith;

    /// <summary>
    /// Holds the part's material from before the highlight; there is one slot, so only the most
    /// recent selection can be restored.
    /// </summary>
    private Material tempMaterial;

    /// <summary>
    /// Codes already released through stopOperating; each code raises craneButtonEventPublisher
    /// once until the tutorial empties this list.
    /// </summary>
    private List<int> CanvasbuttonsPressed = new List<int>();
    /// <summary>
    /// Holds at most one code, the last one pressed, so a new press first restores the previous
    /// highlight.
    /// </summary>
    private List<int> materialsChangedList = new List<int>();

    private Rigidbody bodyRigidBody;
    private Rigidbody arm1RigidBody;
    private Rigidbody arm2RigidBody;
    private Rigidbody arm3RigidBody;
    private Rigidbody arm4RigidBody;
    private Rigidbody feet1RigidBody;
    private Rigidbody feet2RigidBody;

    /// <summary>
    /// The active code read by FixedUpdate and the material switches: 1-2 body, 3-4 first arm, 5-6
    /// fourth arm, 7-8 feet, 9-10 rope.
    /// </summary>
    private int canvasButtonValue;
    /// <summary>
    /// True from a button press until its release; while it is false, FixedUpdate does nothing.
    /// </summary>
    private bool playerNeedsSomething;

    private LogicRopeWithCoil coilScript;

    public delegate void craneButtonEventHandler();

    /// <summary>
    /// Raised from stopOperating the first time each code is released; the null check covers the
    /// case with no subscribers.
    /// </summary>
    public static event craneButtonEventHandler craneButtonEventPublisher;

    private AudioSource feetLiftSound;

    private void Awake()
    {
        // The events are static, so these subscriptions hold this instance until the tutorial's
        // unsubscribe event removes them.
        tutorialController.emptyListEventPublisher += makingListEmpty;
        tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
        // Sets the outline width once on the shared highlight material, so every part that wears
        // it shows the same outline.
        materialToBeChangeWith.SetFloat("_Outline", 0.05f);
    }

    private void Start()
    {
        playerNeedsSomething = false;

        bodyRigidBody = body.GetComponent<Rigidbody>();
        arm1RigidBody = arm1.GetComponent<Rigidbody>();
        arm2RigidBody = arm2.GetComponent<Rigidbody>();
        arm3RigidBody = arm3.GetComponent<Rigidbody>();
        arm4RigidBody = arm4.GetComponent<Rigidbody>();
        feet1RigidBody = feet1.GetComponent<Rigidbody>();
        feet2RigidBody = feet2.GetComponent<Rigidbody>();

        coilScript = FindObjectOfType<LogicRopeWithCoil>();

        //changing mass of each rope link
        for (int counter = 0, len = rope.transform.childCount; counter < len; counter++)
        {
            // Every rope and coil child must carry a Rigidbody, and all of them get the same mass
            // of 0.3.
            rope.transform.GetChild(counter).GetComponent<Rigidbody>().mass = 0.3f;
        }

        for (int counter = 0, len = coil.transform.childCount; counter < len; counter++)
        {
            coil.transform.GetChild(counter).GetComponent<Rigidbody>().mass = 0.3f;
        }

        // The inspector array is replaced by the canvas children in hierarchy order, so fixed
        // indices used later, such as 0 and 1, depend on that order.
        controllerCanvasButtons = new GameObject[controllerCanvas.transform.childCount];

        for (int counter = 0, len = controllerCanvasButtons.Length; counter < len; counter++)
        {
            controllerCanvasButtons[counter] = controllerCanvas.transform.GetChild(counter).gameObject;
        }

        // This AudioSource is played on presses of feet codes 7 and 8.
        feetLiftSound = GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {
        // Acts on every physics step while the button is held, because only stopOperating clears
        // the flag.
        if (playerNeedsSomething)
        {
            switch (canvasButtonValue)
            {
                case 1:
                    // Body turning moves the transform directly by bodyTorqueValue degrees per
                    // second around Y instead of adding torque; code 2 turns the other way.
                    bodyRigidBody.transform.Rotate(0, -bodyTorqueValue * Time.deltaTime, 0);
                    break;

                case 2:
                    bodyRigidBody.transform.Rotate(0, bodyTorqueValue * Time.deltaTime, 0);
                    break;

                case 3:
                    // All four arm parts receive the same relative Z torque on each step, while
                    // code 4 applies a fixed -4 to the first arm alone.
                    arm1RigidBody.AddRelativeTorque(0, 0, arm1TorqueValue);
                    arm2RigidBody.AddRelativeTorque(0, 0, arm1TorqueValue);
                    arm3RigidBody.AddRelativeTorque(0, 0, arm1TorqueValue);
                    arm4RigidBody.AddRelativeTorque(0, 0, arm1TorqueValue);
                    break;

                case 4:
                    arm1RigidBody.AddRelativeTorque(0, 0, -4);
                    break;

                case 5:
                    // The fourth-arm push is stronger once the hook is lowered: with the hook's
                    // local y below -1.66 the force is 70, otherwise 40, so the inspector value is
                    // overwritten on every step.
                    if (hook.transform.localPosition.y < -1.66f)
                    {
                        arm4AddForceValue = 70;
                    }
                    else
                    {
                        arm4AddForceValue = 40;
                    }

                    arm4RigidBody.AddRelativeForce(arm4AddForceValue, 0, 0);
                    break;

                case 6:
                    // Picks a world-space push from the body's local yaw: 45-160 gives -X, 160-235
                    // +Z, 235-332 +X, and 332-360 or 0-45 gives -Z. Because eulerAngles lie in 0
                    // to 360, a yaw of 100 pushes along -X.
                    if ((body.transform.localRotation.eulerAngles.y >= 45 && body.transform.localRotation.eulerAngles.y < 160)) // forward
                    {
                        arm4RigidBody.AddForce(-2, 0, 0);
                    }
                    else if ((body.transform.localRotation.eulerAngles.y >= 160 && body.transform.localRotation.eulerAngles.y < 235)) // left
                    {
                        arm4RigidBody.AddForce(0, 0, 2);
                    }
                    else if ((body.transform.localRotation.eulerAngles.y >= 235 && body.transform.localRotation.eulerAngles.y < 332)) // backward
                    {
                        arm4RigidBody.AddForce(2, 0, 0);
                    }
                    else if ((body.transform.localRotation.eulerAngles.y >= 332 && body.transform.localRotation.eulerAngles.y <= 360) || (body.transform.localRotation.eulerAngles.y > -10 && body.transform.localRotation.eulerAngles.y < 45)) // right
                    {
                        arm4RigidBody.AddForce(0, 0, -2);
                    }

                    break;

                case 7:
                    // Pushes both feet down with the same force; startOperating sets code 7 only
                    // when the vehicle speed is below 2.
                    feet1RigidBody.AddForce(0, -feetAddForceValue, 0);
                    feet2RigidBody.AddForce(0, -feetAddForceValue, 0);
                    break;

                case 8:
                    // Lifts both feet until feet1's local y reaches 0.5, then makes them kinematic
                    // so they hold; at 0.3 force is still added, at 0.6 they freeze.
                    if (feet1.transform.localPosition.y < 0.5f)
                    {
                        feet1RigidBody.AddForce(0, feetAddForceValue, 0);
                        feet2RigidBody.AddForce(0, feetAddForceValue, 0);
                    }
                    else
                    {
                        feet1RigidBody.isKinematic = true;
                        feet2RigidBody.isKinematic = true;
                    }
                    break;

                case 9:
                    // Changes the coil's rope length by its own speed per second; code 9 extends
                    // the rope and code 10 shortens it.
                    coilScript.m_fRopeExtension += Time.deltaTime * coilScript.RopeExtensionSpeed;
                    break;

                case 10:
                    coilScript.m_fRopeExtension -= Time.deltaTime * coilScript.RopeExtensionSpeed;
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Runs half a second after a release through Invoke. If another button was pressed in that
    /// time, the flag is true and the crane stays free. Otherwise every part and every rope and
    /// coil link becomes kinematic, and the fourth arm's drag goes back to 1.
    /// </summary>
    private void checkingPlayerStatus()
    {
        if (!playerNeedsSomething)
        {
            body.GetComponent<Rigidbody>().isKinematic = true;
            arm1.GetComponent<Rigidbody>().isKinematic = true;
            arm2.GetComponent<Rigidbody>().isKinematic = true;
            arm3.GetComponent<Rigidbody>().isKinematic = true;
            arm4.GetComponent<Rigidbody>().isKinematic = true;
            feet1.GetComponent<Rigidbody>().isKinematic = true;
            feet2.GetComponent<Rigidbody>().isKinematic = true;
            arm4RigidBody.drag = 1;

            for (int counter = 0, len = rope.transform.childCount; counter < len; counter++)
            {
                rope.transform.GetChild(counter).GetComponent<Rigidbody>().isKinematic = true;
            }

            for (int counter = 0, len = coil.transform.childCount; counter < len; counter++)
            {
                coil.transform.GetChild(counter).GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }

    /// <summary>
    /// Called with a button code on press. It selects the part, unlocks its physics and highlights
    /// it, and it refuses code 7 while the vehicle is moving.
    /// </summary>
    public void startOperating(int val)
    {
        //this handles buttons from getting enlighted again
        if (materialsChangedList.Count == 0)
        {
            materialsChangedList.Add(val);
        }
        else
        {
            // Runs before canvasButtonValue is replaced, so it restores the part that was
            // highlighted before this press.
            changeMaterialToOld();
            materialsChangedList.Clear();
            materialsChangedList.Add(val);
        }

        if (val == 7)
        {
            // Feet can only be lowered below a speed of 2. Otherwise the game controller's
            // objective panel shows a message, and canvasButtonValue keeps its old code.
            if (player.GetComponent<RCC_CarControllerV3>().speed < 2)
            {
                //this for operating feet
                canvasButtonValue = val;
                playerNeedsSomething = true;
                applyingConstraints(val);
            }
            else
            {
                // objectiveElements index 0 is activated, and index 1 must carry a Text component.
                FindObjectOfType<GameControllerScript>().objectiveElements[0].SetActive(true);
                FindObjectOfType<GameControllerScript>().objectiveElements[1].GetComponent<Text>().text = "Speed Must Be Lower Than 2 km/h";
            }
        }
        else
        {
            canvasButtonValue = val;
            playerNeedsSomething = true;
            applyingConstraints(val);
        }

        // The sound plays on every press of 7 or 8, including a code 7 refused for speed.
        if (val == 7 || val == 8)
        {
            feetLiftSound.Play();
        }

        // Highlights by canvasButtonValue, so after a refused code 7 the part of the previous code
        // is highlighted again.
        changeMaterialToNew();
    }

    /// <summary>
    /// Called on button release. The freeze waits 0.5 seconds, so pressing another button within
    /// that time keeps the crane unlocked.
    /// </summary>
    public void stopOperating()
    {
        changeMaterialToOld();
        playerNeedsSomething = false;
        Invoke("checkingPlayerStatus", 0.5f);

        // Only a code not seen before is recorded and announces the event, so releasing the same
        // code again raises nothing.
        if (CanvasbuttonsPressed.Contains(canvasButtonValue))
        {
        }
        else
        {
            CanvasbuttonsPressed.Add(canvasButtonValue);
            if (craneButtonEventPublisher != null)
            {
                craneButtonEventPublisher();
            }
        }

        //feet only
        if (canvasButtonValue == 8)
        {
            // Once feet1 is above 0.4 the feet count as lifted: driving buttons return, crane
            // buttons except the last three hide, driving is re-enabled and button 1 is shown.
            if (feet1.transform.localPosition.y > 0.4f)
            {
                for (int counter = 0, len = rccCanvasControllerButtons.Length; counter < len; counter++)
                {
                    rccCanvasControllerButtons[counter].SetActive(true);
                }

                // childCount - 3 leaves the last three canvas children untouched; with 10
                // children, indices 0 to 6 are hidden.
                for (int counter = 0, len = controllerCanvas.transform.childCount - 3; counter < len; counter++)
                {
                    controllerCanvasButtons[counter].gameObject.SetActive(false);
                }
                player.GetComponent<RCC_CarControllerV3>().canControl = true;
                controllerCanvasButtons[1].SetActive(true);
            }
        }
        else if (canvasButtonValue == 7)
        {
            // In scene index 21 the crane buttons unlock step by step, showing one more than the
            // number of codes used, starting at index 0; after two used codes, indices 0 to 2 are
            // shown.
            if (Application.loadedLevel == 21)
            {
                for (int counter = 0, len = rccCanvasControllerButtons.Length; counter < len; counter++)
                {
                    rccCanvasControllerButtons[counter].SetActive(false);
                }

                for (int counter = 0, len = CanvasbuttonsPressed.Count; counter <= len; counter++)
                {
                    controllerCanvasButtons[counter].SetActive(true);
                }
                controllerCanvasButtons[0].SetActive(true);
                controllerCanvasButtons[1].SetActive(false);
            }
            else if (feet1.transform.localPosition.y < 0.17f && player.GetComponent<RCC_CarControllerV3>().speed < 2)
            {
                for (int counter = 0, len = controllerCanvasButtons.Length; counter < len; counter++)
                {
                    controllerCanvasButtons[counter].SetActive(true);
                }

                for (int counter = 0, len = rccCanvasControllerButtons.Length; counter < len; counter++)
                {
                    rccCanvasControllerButtons[counter].SetActive(false);
                }
                player.GetComponent<RCC_CarControllerV3>().canControl = false;
                // In both feet-down branches, button 0 is shown and button 1 hidden after the
                // other buttons are set.
                controllerCanvasButtons[0].SetActive(true);
                controllerCanvasButtons[1].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Saves the selected part's material, copies its main texture onto the shared highlight
    /// material and puts that material on the part. For feet, both sides get the highlight, but
    /// only feet1's material is saved.
    /// </summary>
    private void changeMaterialToNew()
    {
        switch (canvasButtonValue)
        {
            case 1:
                tempMaterial = body.GetComponent<Renderer>().material;
                // The highlight material is one shared asset, so its texture is overwritten on
                // every selection.
                materialToBeChangeWith.mainTexture = body.GetComponent<Renderer>().material.mainTexture;
                body.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 2:
                tempMaterial = body.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = body.GetComponent<Renderer>().material.mainTexture;
                body.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 3:
                tempMaterial = arm1.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = arm1.GetComponent<Renderer>().material.mainTexture;
                arm1.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 4:
                tempMaterial = arm1.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = arm1.GetComponent<Renderer>().material.mainTexture;
                arm1.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 5:
                tempMaterial = arm4.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = arm4.GetComponent<Renderer>().material.mainTexture;
                arm4.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 6:
                tempMaterial = arm4.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = arm4.GetComponent<Renderer>().material.mainTexture;
                arm4.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 7:
                tempMaterial = feet1.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = feet1.GetComponent<Renderer>().material.mainTexture;
                feet1.GetComponent<Renderer>().material = materialToBeChangeWith;
                feet2.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 8:
                tempMaterial = feet1.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = feet1.GetComponent<Renderer>().material.mainTexture;
                feet1.GetComponent<Renderer>().material = materialToBeChangeWith;
                feet2.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 9:
                tempMaterial = hook.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = hook.GetComponent<Renderer>().material.mainTexture;
                hook.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;

            case 10:
                tempMaterial = hook.GetComponent<Renderer>().material;
                materialToBeChangeWith.mainTexture = hook.GetComponent<Renderer>().material.mainTexture;
                hook.GetComponent<Renderer>().material = materialToBeChangeWith;
                break;
        }
    }

    /// <summary>
    /// Puts tempMaterial back on the part of the current code; for feet, both sides get feet1's
    /// saved material, and codes outside 1 to 10 change nothing.
    /// </summary>
    private void changeMaterialToOld()
    {
        switch (canvasButtonValue)
        {
            case 1:
                body.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 2:
                body.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 3:
                arm1.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 4:
                arm1.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 5:
                arm4.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 6:
                arm4.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 7:
                feet1.GetComponent<Renderer>().material = tempMaterial;
                feet2.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 8:
                feet1.GetComponent<Renderer>().material = tempMaterial;
                feet2.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 9:
                hook.GetComponent<Renderer>().material = tempMaterial;
                break;

            case 10:
                hook.GetComponent<Renderer>().material = tempMaterial;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Unlocks the bodies a code needs and sets freeze flags on the others: codes 1-6 free the body
    /// and arms, 7-8 only the feet, and 9-10 only the rope.
    /// </summary>
    private void applyingConstraints(int val)
    {
        if (val != 9 && val != 10)
        {
            if (val != 7 && val != 8)
            {
                body.GetComponent<Rigidbody>().isKinematic = false;

                arm1.GetComponent<Rigidbody>().isKinematic = false;
                arm2.GetComponent<Rigidbody>().isKinematic = false;
                arm3.GetComponent<Rigidbody>().isKinematic = false;
                arm4.GetComponent<Rigidbody>().isKinematic = false;
            }
            else
            {
                feet1.GetComponent<Rigidbody>().isKinematic = false;
                feet2.GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        // Rope links are unlocked for every code; coil links keep their state.
        for (int counter = 0; counter < rope.transform.childCount; counter++)
        {
            rope.transform.GetChild(counter).GetComponent<Rigidbody>().isKinematic = false;
        }

        if (val == 6)
        {
            // Code 6 raises the fourth arm's drag to 5, and checkingPlayerStatus resets it to 1
            // after release.
            arm4RigidBody.drag = 5;
        }

        switch (val)
        {
            // Turning the body: arms 2-4 are held in X and Z position, and arm1 in Y position and
            // rotation, while the body is left free.
            case 1:
                //To Rotate Body
                arm1RigidBody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionY;
                arm2RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm3RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm4RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                bodyRigidBody.constraints = RigidbodyConstraints.None;
                break;
            case 2:
                arm1RigidBody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionY;
                arm2RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm3RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm4RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                bodyRigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 3:
                // For arm lifting, the body is made kinematic again right after being freed above,
                // so only the arms move.
                body.GetComponent<Rigidbody>().isKinematic = true;
                bodyRigidBody.constraints = RigidbodyConstraints.FreezePositionY;
                arm2RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm3RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm4RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm1RigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 4:
                body.GetComponent<Rigidbody>().isKinematic = true;
                bodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                arm2RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm3RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm4RigidBody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                arm1RigidBody.constraints = RigidbodyConstraints.None;
                break;

            // Extending the fourth arm: arms 2-4 are freed, while the body and arm1 cannot turn
            // around Y.
            case 5:
                bodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                arm1RigidBody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionY;
                arm2RigidBody.constraints = RigidbodyConstraints.None;
                arm3RigidBody.constraints = RigidbodyConstraints.None;
                arm4RigidBody.constraints = RigidbodyConstraints.None;
                break;

            case 6:
                bodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                arm1RigidBody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionY;
                arm2RigidBody.constraints = RigidbodyConstraints.None;
                arm3RigidBody.constraints = RigidbodyConstraints.None;
                arm4RigidBody.constraints = RigidbodyConstraints.None;
                arm4RigidBody.drag = 5;
                break;
        }
    }

    /// <summary>
    /// Empties the list of used codes when the tutorial asks, so each code raises the crane event
    /// once more.
    /// </summary>
    public void makingListEmpty()
    {
        CanvasbuttonsPressed.Clear();
    }

    public void delegateUnsubscriber()
    {
        tutorialController.emptyListEventPublisher -= makingListEmpty;
        tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;
    }

    public void mainMenu()
    {
        Application.LoadLevel(0);
    }
}
