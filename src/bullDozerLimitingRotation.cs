/*
 * Keeps this object glued to a target transform each frame and reports contacts with objects
 * tagged bullDozerCup to a controller object, sending 1 when a contact starts and 2 when it ends.
 */
using UnityEngine;

public class bullDozerLimitingRotation : MonoBehaviour
{
    public Transform limitingRotationPosition;
    public GameObject bulldozerController;

    private void Start()
    {
    }

    private void Update()
    {
        transform.position = limitingRotationPosition.position;
        transform.rotation = limitingRotationPosition.rotation;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("bullDozerCup"))
        {
            // The controller object needs a collisionTookPlace method that takes an int.
            bulldozerController.SendMessage("collisionTookPlace", 1);
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("bullDozerCup"))
        {
            bulldozerController.SendMessage("collisionTookPlace", 2);
        }
    }
}
