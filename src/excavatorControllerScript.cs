using UnityEngine;
using System.Collections.Generic;


public class excavatorControllerScript : MonoBehaviour
{
    //holds the references to all the controller objects and performs the rotation of the excavator as required

    [Header(" ----- Controller Objects ------ ")]

    public GameObject excavatorBody;            //the body of the bucket which holds the rest of the parts
    public GameObject excavatorArm;             //the first arm or the arm which is connected to the body at one end
    public GameObject excavatorForeArm;         //the second arm or the arm which is attached to the first arm
    public GameObject excavatorBucket;          //the bucket which picks the load to be dumped

    [Header(" ----- Torque Values ---------- ")]

    //the torque values which are applied to the respective slabs for the purpose of rotation
    public float excavatorBodyTorqueValue;
    public float excavatorArmTorqueValue;
    public float excavatorForeArmTorqueValue;
    public float excavatorBucketTorqueValue;


    [Header(" - Excavator Track as Wheels -- ")]

    public GameObject excavatorTrack;           //the truck's track which is used to play it in reverse of forward direction to give
                                                //illusion of forward or reverse movement

    private bool isForwardMoving;               //holds the value true or false on the basis of vehicle moving forward or backward

    //materials control
    [Header("- Material To Be Changed With - ")]
    public Material toBeChangeWith;             //the material to be changed for the slabs of the bucket which are being rotated

    private Material tempMaterial;
 
    //the rigidbodies of the excavator slabs
    private Rigidbody excavatorBodyRigidBody;
    private Rigidbody excavatorArmRigidBody;
    private Rigidbody excavatorForeArmRigidBody;
    private Rigidbody excavatorBucketRigidBody;

    //this value is receive from the canvas to check which button is pressed, switch statements use this value
    private int canvasButtonValue;

    //checks whether the player needs rotation or not
    private bool playerNeedsRotation;

    //the main player object amongst the objects carried by the player
    public GameObject player;

    //this value is receive if there is a collision between the vehicle and the crushing object
    //-------------------------------------------------------------------------------

    //this value is being used to block the way back to reach the excavator as it being destroyed..
    //releasing the constraints in the torque application will cause the forceArm to spring off
    //------------------------------------------------------------------------------------------

    private int collisionValue;

    //lists to save materials 
    private List<int> CanvasbuttonsPressed = new List<int>();
    private List<int> materialsChangedList = new List<int>();

    //delegates to provide the notification for completion of tasks

    public delegate void excavatorButtonEventHandler();
    public static event excavatorButtonEventHandler excavatorButtonEventPublisher;


    public delegate void excavatorBucketControllerEventHandler();
    public static event excavatorBucketControllerEventHandler excavatorBucketControllerEventPublisher;


    //boolean type variable to use the delegate once
    bool bucketControllerDelegateCallOnce = true;


    void Awake()
    {
        tutorialController.emptyListEventPublisher += makingListEmpty;
        tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;

        //setting the highlight or outline color on awake
        toBeChangeWith.SetFloat("_Outline", 0.002f);
    }

    void Start()
    {
        //setting playerNeedsRotation to false by default

        playerNeedsRotation = false;

        //getting the component of each part respectively
        excavatorBodyRigidBody = excavatorBody.GetComponent<Rigidbody>();
        excavatorArmRigidBody = excavatorArm.GetComponent<Rigidbody>();
        excavatorForeArmRigidBody = excavatorForeArm.GetComponent<Rigidbody>();
        excavatorBucketRigidBody = excavatorBucket.GetComponent<Rigidbody>();

        //invoking the sleep checker function to make the parts to sleep if not needed, 
        //in order to reduce physics complexities
        InvokeRepeating("checkingPlayerStatus", 5f, 1f);


        //invoking the speed checker function to make the parts kinematic while the vehicle is driven
        InvokeRepeating("vehicleSpeed", 5f, 1.0f);
    }

    void FixedUpdate()
    {
        

        if (playerNeedsRotation && player.GetComponent<RCC_CarControllerV3>().speed <5f)
        {
            excavatorBodyRigidBody.isKinematic = false;
            excavatorArmRigidBody.isKinematic = false;
            excavatorForeArmRigidBody.isKinematic = false;
            excavatorBucketRigidBody.isKinematic = false;

            excavatorBodyRigidBody.WakeUp();
            excavatorArmRigidBody.WakeUp();
            excavatorForeArmRigidBody.WakeUp();
            excavatorBucketRigidBody.WakeUp();

            switch (canvasButtonValue)
            {
                //rotation around left
                case 1:
                    excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeAll;

                    excavatorBodyRigidBody.constraints = RigidbodyConstraints.None;
                    excavatorBodyRigidBody.AddRelativeTorque(0.0f, -excavatorBodyTorqueValue * 20.0f, 0.0f);
                    break;

                //rotation around right
                case 2:
                    excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeAll;

                    excavatorBodyRigidBody.constraints = RigidbodyConstraints.None;
                    excavatorBodyRigidBody.AddRelativeTorque(0.0f, excavatorBodyTorqueValue * 20.0f, 0.0f);
                    break;

                //rotation of arm up
                case 3:

                    excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;


                    if (collisionValue == 1)
                    {
                        excavatorForeArmRigidBody.constraints = RigidbodyConstraints.None;
                    }
                    else
                    {
                        excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    }

                    excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeAll;

                    excavatorArmRigidBody.constraints = RigidbodyConstraints.None;
                    excavatorArmRigidBody.AddRelativeTorque(-excavatorArmTorqueValue, 0.0f, 0.0f);
                    break;

                //rotation of arm down
                case 4:

                    excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;

                    if (collisionValue == 1)
                    {
                        excavatorForeArmRigidBody.constraints = RigidbodyConstraints.None;
                    }
                    else
                    {
                        excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    }


                    excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeAll;

                    excavatorArmRigidBody.constraints = RigidbodyConstraints.None;
                    excavatorArmRigidBody.AddRelativeTorque(excavatorArmTorqueValue, 0.0f, 0.0f);
                    break;

                //the pickup operation, on which the crash object will be handled as follows
                //tip of the bucket will have a gamobject which will act as crash collider
                //--------------------------------------------------------------------

                //once anything is picked up using the normal collider only, it will be destroyed and replaced with another collider...
                //or the same obecjt if the bucket is empty and is just going to pick up. similar will go for the excavator platform,
                //anything inside the bucket will have a collider in the end which will seek the crash collider when needed

                case 5:

                    excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                    excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorBucketRigidBody.constraints = RigidbodyConstraints.None;
                    excavatorBucketRigidBody.AddRelativeTorque(-excavatorBucketTorqueValue, 0.0f, 0.0f);

                    Vector3 currentBucketRotation = excavatorBucket.transform.localEulerAngles;

                    if (currentBucketRotation.x > 180.0f)
                    {
                        if ((excavatorBucket.transform.localEulerAngles.x - 360f) < -20.0f && bucketControllerDelegateCallOnce)
                        {
                            if (excavatorBucketControllerEventPublisher != null)
                            {
                                excavatorBucketControllerEventPublisher();
                            }

                            bucketControllerDelegateCallOnce = false;

                        }
                    }



                    break;

                case 6:
                    excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                    excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorBucketRigidBody.constraints = RigidbodyConstraints.None;
                    excavatorBucketRigidBody.AddRelativeTorque(excavatorBucketTorqueValue, 0.0f, 0.0f);

                    break;

                //rotation of the forearm down
                case 7:
                    excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                    excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorForeArmRigidBody.constraints = RigidbodyConstraints.None;
                    excavatorForeArmRigidBody.AddRelativeTorque(excavatorForeArmTorqueValue, 0.0f, 0.0f);

                    break;

                //rotation of the forearm up
                case 8:
                    excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
                    excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeAll;
                    excavatorForeArmRigidBody.constraints = RigidbodyConstraints.None;
                    excavatorForeArmRigidBody.AddRelativeTorque(-excavatorForeArmTorqueValue, 0.0f, 0.0f);

                    break;
            }
        }

        //the code block below controls the direction of the running track on the base of the bucket so as to give the illusion of 
        //constant forward movement
        if (player.GetComponent<RCC_CarControllerV3>().speed > 2.0f)
        {
            //setting the value of boolean isForwardMovement
            if (player.GetComponent<RCC_CarControllerV3>().direction > 0)
            {
                isForwardMoving = true;
            }
            else if (player.GetComponent<RCC_CarControllerV3>().direction < 0)
            {
                isForwardMoving = false;
            }

            //if forward is moving play the way as it is 
            if (isForwardMoving)
            {
                excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset.y - 0.01f);
            }
            //else play in reverse direction
            else
            {
                excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0, excavatorTrack.GetComponent<Renderer>().material.mainTextureOffset.y + 0.01f);
            }
        }


    }

    //this function makes the excavator parts kinematic while the vehicle is being driven
    void vehicleSpeed()
    {
        if (player.GetComponent<RCC_CarControllerV3>().gasInput > 0f || player.GetComponent<RCC_CarControllerV3>().brakeInput > 0f)
        {
            excavatorBodyRigidBody.isKinematic = true;
            excavatorArmRigidBody.isKinematic = true;
            excavatorForeArmRigidBody.isKinematic = true;
            excavatorBucketRigidBody.isKinematic = true;
        }
    }

    //putting the rigidbodies in the meanwhile sleep
    void checkingPlayerStatus()
    {
        if (!playerNeedsRotation)
        {
            excavatorArmRigidBody.Sleep();
            excavatorForeArmRigidBody.Sleep();
            excavatorBucketRigidBody.Sleep();
            excavatorBodyRigidBody.Sleep();

            excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
            excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeAll;
            excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeAll;
            excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
        }
    }
    //-------------------------------------------END------------------------------------


    //this function when called will start the rotation
    public void startRotating(int value)
    {
        if (materialsChangedList.Count == 0)
        {
            materialsChangedList.Add(value);
        }
        else
        {
            changeMaterialToOld();
            materialsChangedList.Clear();
            materialsChangedList.Add(value);
        }

        canvasButtonValue = value;
        playerNeedsRotation = true;
        changeMaterialToNew();
    }


    //this function stops the rotation and the torque application
    public void stopRotating()
    {
        playerNeedsRotation = false;
        changeMaterialToOld();

        if (!CanvasbuttonsPressed.Contains(canvasButtonValue))
        {
            CanvasbuttonsPressed.Add(canvasButtonValue);


            if (excavatorButtonEventPublisher != null)
            {
                excavatorButtonEventPublisher();
            }

        }

        bucketControllerDelegateCallOnce = true;
    }

    void changeMaterialToNew()
    {
        switch (canvasButtonValue)
        {
            //case1 rotation around left
            case 1:
                tempMaterial = excavatorBody.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorBody.GetComponent<Renderer>().material.mainTexture;
                excavatorBody.GetComponent<Renderer>().material = toBeChangeWith;
                break;
            //case2 rotation around lright
            case 2:
                tempMaterial = excavatorBody.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorBody.GetComponent<Renderer>().material.mainTexture;
                excavatorBody.GetComponent<Renderer>().material = toBeChangeWith;
                break;
            //case3 rotation of arm up
            case 3:
                tempMaterial = excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture;
                excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = toBeChangeWith;

                break;
            //case4 rotation of arm down
            case 4:
                tempMaterial = excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture;
                excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = toBeChangeWith;

                break;
            //case5 the pickup operation

            //----------------------------------------------------------------------
            //the pickup operation of the excavator, as soon as it is picked up inside the bucket...
            //the material on the icon of the bucket will change to completed and then merge down
            //-----------------------------------------------------------------------
            case 5:
                tempMaterial = excavatorBucket.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorBucket.GetComponent<Renderer>().material.mainTexture;
                excavatorBucket.GetComponent<Renderer>().material = toBeChangeWith;
                break;
            //case6 the pickup operation
            case 6:
                tempMaterial = excavatorBucket.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorBucket.GetComponent<Renderer>().material.mainTexture;
                excavatorBucket.GetComponent<Renderer>().material = toBeChangeWith;
                break;
            //case7 rotation of the forearm down
            case 7:
                tempMaterial = excavatorForeArm.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorForeArm.GetComponent<Renderer>().material.mainTexture;
                excavatorForeArm.GetComponent<Renderer>().material = toBeChangeWith;
                break;
            //case8 rotation of the forearm up
            case 8:
                tempMaterial = excavatorForeArm.GetComponent<Renderer>().material;
                toBeChangeWith.mainTexture = excavatorForeArm.GetComponent<Renderer>().material.mainTexture;
                excavatorForeArm.GetComponent<Renderer>().material = toBeChangeWith;
                break;
        }
    }
    void changeMaterialToOld()
    {

        switch (canvasButtonValue)
        {
            //case1 rotation around left
            case 1:
                excavatorBody.GetComponent<Renderer>().material = tempMaterial;
                break;
            //case2 rotation around lright
            case 2:
                excavatorBody.GetComponent<Renderer>().material = tempMaterial;
                break;
            //case3 rotation of arm up
            case 3:
                excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = tempMaterial;

                break;
            //case4 rotation of arm down
            case 4:
                excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = tempMaterial;

                break;
            //case5 the pickup operation
            case 5:
                excavatorBucket.GetComponent<Renderer>().material = tempMaterial;
                break;
            //case6 the pickup operation
            case 6:
                excavatorBucket.GetComponent<Renderer>().material = tempMaterial;
                break;
            //case7 rotation of the forearm down
            case 7:
                excavatorForeArm.GetComponent<Renderer>().material = tempMaterial;
                break;
            //case8 rotation of the forearm up
            case 8:
                excavatorForeArm.GetComponent<Renderer>().material = tempMaterial;
                break;

        }
    }

    //this function is called from the collisionChecker script attached with the excavatorForearm as a trigger which has a child 
    //that detects a crash if any.
    //crash tells the reason so as to block the entry from this side.
    public void collisionTookPlace(int val)
    {
        collisionValue = val;
    }

    //making list empty
    public void makingListEmpty()
    {
        CanvasbuttonsPressed.Clear();
    }

    //removing from multiple delegates
    public void delegateUnsubscriber()
    {
        tutorialController.emptyListEventPublisher -= makingListEmpty;
        tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;
    }

    //function to trigger methods to load main menu on button click
    public void mainMenu()
    {
        Application.LoadLevel(0);
    }

}
