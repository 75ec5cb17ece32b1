using UnityEngine;

public class forkLiftAttachObject : MonoBehaviour {

    //this script is a collider which is placed around the bottom of the forf lift's forearm and restricts
    //the rotation of the forearm if anything hits it. Reference to the containing script is provided and a
    //message is sent regarding any collision to prohibit the completion of the rotation.

    public GameObject forkLiftController;

    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.CompareTag("objectToLift"))
        {
            forkLiftController.SendMessage("collisionTookPlace", 1);
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("objectToLift"))
        {
            forkLiftController.SendMessage("collisionTookPlace", 2);
        }
    }
}
