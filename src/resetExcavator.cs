/*
 * Snaps the excavator transform to a target transform's world position and rotation.
 */
using UnityEngine;

public class resetExcavator : MonoBehaviour
{
    public Transform positionToChangeWith;
    public Transform excavator;

    public void resetPosition()
    {
        excavator.position = positionToChangeWith.position;
        excavator.eulerAngles = positionToChangeWith.eulerAngles;
    }

}
