/*
 * Each frame puts this object at a fixed offset from the player, with x and z subtracted and y
 * added, without smoothing or rotation.
 */
using UnityEngine;

public class cameraScript : MonoBehaviour
{
    public GameObject player;
    private Vector3 followPosition;
    public float x;
    public float y;
    public float z;

    private void Start()
    {
    }

    private void Update()
    {
        followPosition = new Vector3();
        followPosition.z = player.transform.position.z - z;
        followPosition.x = player.transform.position.x - x;
        followPosition.y = player.transform.position.y + y;


        transform.position = followPosition;
    }
}
