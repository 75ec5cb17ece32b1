/*
 * Tips a wheelbarrow body up while a canvas button is held and settles it afterwards, with
 * buttonState shared by the button handlers, a coroutine and delayed Invoke callbacks.
 * rotationStart sets state 1, frees the player's rigidbody and starts rotateUp; rotationEnd acts
 * only in state 1, moving to 2. One second later drag rises to 5, and two seconds after that the
 * rigidbody turns kinematic again, unless a new press has meanwhile set state 1.
 */
using UnityEngine;
using System.Collections;

public class wheelBarrowControllerRCC : MonoBehaviour {

    public GameObject body;
    public GameObject player;
    public GameObject[] rccCanvasButtons;
    int buttonState = 0;

	public void rotationStart () 
    {
        buttonState = 1;
        player.GetComponent<Rigidbody>().isKinematic = false;
        for (int i = 0, j = rccCanvasButtons.Length; i < j; i++)
        {
            rccCanvasButtons[i].SetActive(true);
        }
        StartCoroutine(rotateUp());
	}

    public void rotationEnd () {
        // Guards against a release with no matching press, so the delayed callbacks are scheduled
        // at most once per press.
        if (buttonState == 1)
        {
            buttonState = 2;
            for (int i = 0, j = rccCanvasButtons.Length; i < j; i++)
            {
                rccCanvasButtons[i].SetActive(false);
            }
            body.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            Invoke("makeWheelBarrowKinematic", 1.0f);
        }
	}

    void makeWheelBarrowKinematic()
    {
        if (buttonState == 2)
        {
            player.GetComponent<Rigidbody>().drag = 5f;
            Invoke("reverseKinematic", 2f);
        }
    }
    void reverseKinematic()
    {
        // If the buttons were pressed again during the delays, buttonState is 1 and only the drag
        // is restored.
        if (buttonState == 2)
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
        // Each frame lerps 3*deltaTime of the way toward 8 degrees (about 0.05 at 60 fps), so it
        // stops once past 7 degrees or on release.
        while (body.transform.localEulerAngles.x < 7f && buttonState == 1)
        {
            print("over here");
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
