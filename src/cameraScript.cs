using UnityEngine;

public class cameraScript : MonoBehaviour
{
    public GameObject player;
    private Vector3 checking;
    public float x;
    public float y;
    public float z;

    private void Start()
    {
    }

    private void Update()
    {
        checking = new Vector3();
        checking.z = player.transform.position.z - z;
        checking.x = player.transform.position.x - x;
        checking.y = player.transform.position.y + y;


        transform.position = checking;
    }
}
