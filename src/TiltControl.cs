/*
 * Each frame copies the device accelerometer's x reading into the scene's wheelBarrowController as
 * its steering input.
 */
using UnityEngine;

public class TiltControl : MonoBehaviour {


	public	wheelBarrowController wheelController;

	void Start()
	{
		wheelController = FindObjectOfType<wheelBarrowController>();
	}

	// Update is called once per frame
	void Update () 
	{

		float accelerometerX = Input.acceleration.x;

			wheelController.xinput = accelerometerX;

	}


}
