using UnityEngine;

public class fixedPosition : MonoBehaviour {

    public GameObject toFollowObject;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.position = toFollowObject.transform.position;
	}
}
