using UnityEngine;

public class excavatorLimitingRotation : MonoBehaviour {

    //this script is a collider which is placed around the rear area of excavator forearm and restricts
    //the rotation of the forearm if anything hits it. Reference to the containing script is provided and a
    //message is sent regarding any collision to prohibit the completion of the rotation.

    public GameObject excavatorController;

    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.CompareTag("excavatroLimitingRotation"))
        {
            excavatorController.SendMessage("collisionTookPlace", 1);
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("excavatroLimitingRotation"))
        {
            excavatorController.SendMessage("collisionTookPlace", 2);
        }
    }
}
