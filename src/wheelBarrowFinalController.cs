/*
 * Works like the RCC wheelbarrow controller, but the caller passes the state value and a static
 * event reports tilt start (true) and end (false). Only a value of 1 lets rotateUp tilt the body
 * and lets rotationEnd act, which then moves the state to 2 and schedules a one-second drag rise
 * to 5. Two seconds after that, drag returns to 0.05 and the player's rigidbody becomes kinematic,
 * unless the state changed meanwhile.
 */
using UnityEngine;
using System.Collections;

public class wheelBarrowFinalController : MonoBehaviour {

    public GameObject body;
    public GameObject player;
    int canvasButtonValue = 0;
    public GameObject[] rccCanvasButtons;

    public delegate void wheelBarrowButtonHandler(bool rotationStatus);
    /// <summary>
    /// Static, so subscribers hear every instance's button events; it is raised only when someone
    /// has subscribed.
    /// </summary>
    public static event wheelBarrowButtonHandler wheelBarrowButtonPublisher;


    public void rotationStart(int value)
    {
        // A value other than 1 still raises the event, frees the rigidbody and shows the buttons,
        // but no tilt follows and rotationEnd ignores the release.
        canvasButtonValue = value;
        if (wheelBarrowButtonPublisher != null)
        {
            wheelBarrowButtonPublisher(true);
        }
        player.GetComponent<Rigidbody>().isKinematic = false;
        for (int i = 0, j = rccCanvasButtons.Length; i < j; i++)
        {
            rccCanvasButtons[i].SetActive(true);
        }
        StartCoroutine(rotateUp());
    }

    public void rotationEnd()
    {
        if (canvasButtonValue == 1)
        {
            canvasButtonValue = 2;
            if (wheelBarrowButtonPublisher != null)
            {
                wheelBarrowButtonPublisher(false);
            }
            for (int i = 0, j = rccCanvasButtons.Length; i < j; i++)
            {
                rccCanvasButtons[i].SetActive(false);
            }
            body.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            Invoke("makeWheelBarrowDragHigh", 1.0f);
        }
    }
    void makeWheelBarrowDragHigh()
    {
        if (canvasButtonValue == 2)
        {
            player.GetComponent<Rigidbody>().drag = 5f;
            Invoke("applyIskinematic", 2f);
        }
    }
    void applyIskinematic()
    {
        // If a new press changed the state during the delays, only the drag is restored and the
        // rigidbody stays non-kinematic.
        if (canvasButtonValue == 2)
        {
            player.GetComponent<Rigidbody>().drag = 0.05f;
            player.GetComponent<Rigidbody>().isKinematic = true;
        }
        else
        {
            player.GetComponent<Rigidbody>().drag = 0.05f;
        }
    }

    IEnumerator rotateUp()
    {
        print("wheel barrow rotation up couroutine ");
        // Stops past 7 degrees because the lerp only approaches 8, or once a release sets the
        // state to 2.
        while (body.transform.localEulerAngles.x < 7f && canvasButtonValue == 1)
        {
            body.transform.localRotation = Quaternion.Lerp(body.transform.localRotation, Quaternion.Euler(8f, 0f, 0f), Time.deltaTime * 3f);
            yield return null;
        }
    }

    IEnumerator rotateDown()
    {
        while (body.transform.localEulerAngles.x > 0f)
        {
            body.transform.localRotation = Quaternion.Lerp(body.transform.localRotation, Quaternion.Euler(0f, 0f, 0f), Time.deltaTime * 8f);
            yield return null;
        }
    }
    public void mainMenu()
    {
        Application.LoadLevel(0);
    }
}
