using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dumpTruckControllerScript : MonoBehaviour
{
    //holds the references to all the controller objects, shecks which canvas button has been pressed
    //and performs the rotations according to it.

    [Header(" ----- Controller Objects -----")]

    public GameObject truckPlatform;
    public GameObject truckPlatformDoor;

    private bool activateRotateUp;

    private int canvasButtonValue;


    private List<int> CanvasbuttonsPressed = new List<int>();

    public delegate void dumperTruckButtonEventHandler();
    public static event dumperTruckButtonEventHandler dumperTruckButtonEventPublisher;


    public delegate void dumperTruckFunctionalityScriptEventHandler(bool rotationStatus);
    public static event dumperTruckFunctionalityScriptEventHandler dumperTruckFuntionalityScriptEventPublisher;


    void Awake()
    {
        tutorialController.emptyListEventPublisher += makingListEmpty;
        tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
    }

    //Function is called from the canvas when up triangle is presed
    public void rotateUp()
    {
        activateRotateUp = true;
        StartCoroutine("platformRotateUp");

        if (dumperTruckFuntionalityScriptEventPublisher != null)
        {
            dumperTruckFuntionalityScriptEventPublisher(true);
        }


        if (!CanvasbuttonsPressed.Contains(canvasButtonValue))
        {

            CanvasbuttonsPressed.Add(canvasButtonValue);


            if (dumperTruckButtonEventPublisher != null)
            {
                dumperTruckButtonEventPublisher();
            }

        }


    }

    //Function is called from the canvas when down triangle is presed
    public void rotateDown()
    {
        activateRotateUp = false;

        if (dumperTruckFuntionalityScriptEventPublisher != null)
        {
            dumperTruckFuntionalityScriptEventPublisher(false);
        }

        StopCoroutine("platformRotateUp");
        StartCoroutine("platformRotateDown");

    }

    //coroutine which rotates the platform to dump the load
    IEnumerator platformRotateUp()
    {
        //rotate up the platform to dump the load
        while (truckPlatform.transform.eulerAngles.x > -44.0f && activateRotateUp)
        {
            truckPlatform.transform.localRotation = Quaternion.Lerp(truckPlatform.transform.localRotation, Quaternion.Euler(-48.0f, 0.0f, 0.0f), Time.deltaTime * 0.5f);
            truckPlatformDoor.transform.localRotation = Quaternion.Lerp(truckPlatformDoor.transform.localRotation, Quaternion.Euler(90.0f, 0.0f, 0.0f), Time.deltaTime * 0.5f);
            yield return null;

        }
    }

    //coroutine which rotates the platform to its original position after dumping is completed
    IEnumerator platformRotateDown()
    {
        //rotate the platform back down to its resting position
        while (truckPlatform.transform.eulerAngles.x - 360f < 1.0f && !activateRotateUp)
        {
            truckPlatform.transform.localRotation = Quaternion.Lerp(truckPlatform.transform.localRotation, Quaternion.Euler(0.0f, 0.0f, 0.0f), Time.deltaTime * 0.5f);
            truckPlatformDoor.transform.localRotation = Quaternion.Lerp(truckPlatformDoor.transform.localRotation, Quaternion.Euler(0.0f, 0.0f, 0.0f), Time.deltaTime * 0.5f);
            yield return null;

        }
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

}
