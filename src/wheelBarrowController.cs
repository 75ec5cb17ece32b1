/*
 * Moves and tilts the player wheelbarrow from button state codes set by rotationStart,
 * rotationEnd, movementStart and movementStop, plus the xinput steering value. Update reads these
 * codes every frame. With rotation code 1, the body is lerped to a 20° x tilt. Movement code 1
 * drives forward at speed 2 and steers from xinput, and code 2 drives backward. Any other
 * combination makes the rigidbody kinematic. When operation stops, the tilt eases back to 0 while
 * the last steered yaw and roll are kept.
 */
using UnityEngine;

public class wheelBarrowController : MonoBehaviour
{


	public GameObject player;
	public GameObject body;
	public GameObject wheel;

	public float xinput;
	public float zinput;

	bool firstTime = true;
	bool playerNeedsOperation;

	int rotationValue;
	int movementValue;

	Vector3 steeredEulerAngles;
	
	// Update is called once per frame
	void Update ()
	{

		if(playerNeedsOperation)
		{
			// The tilt-up runs only until x passes 15°. Clearing playerNeedsOperation resets
			// firstTime.
			if(rotationValue == 1 && firstTime == true)
			{
				player.GetComponent<Rigidbody>().rotation = Quaternion.Lerp(player.transform.rotation, 
				Quaternion.Euler(20, steeredEulerAngles.y, steeredEulerAngles.z) , 
				Time.deltaTime * 5);

				if(player.transform.rotation.eulerAngles.x > 15)
				{
					firstTime = false;
				}
			}


			switch (movementValue) {
			case 1:
				if(rotationValue == 1)
				{
					player.GetComponent<Rigidbody>().isKinematic = false;
					player.GetComponent<Rigidbody>().velocity = player.transform.forward*2;
					wheel.transform.Rotate (2f,0,0);
					// The target is absolute, not added to the current heading. For example,
					// xinput 0.5 aims at yaw 60° and roll 10°. The result is saved so the lerps
					// above and below keep it.
					player.GetComponent<Rigidbody>().rotation = Quaternion.Lerp(player.transform.rotation, 
					Quaternion.Euler(20, (xinput * 120), (xinput * 20)) , 
					Time.deltaTime * 5);
					steeredEulerAngles.y = player.transform.rotation.eulerAngles.y;
					steeredEulerAngles.z = player.transform.rotation.eulerAngles.z;
				}
				else
				{
					player.GetComponent<Rigidbody> ().isKinematic = true;
				}
				break;
			case 2:
				if(rotationValue == 1)
				{
					player.GetComponent<Rigidbody>().isKinematic = false;
					player.GetComponent<Rigidbody>().velocity = -player.transform.forward * 2;
					wheel.transform.Rotate (2f,0,0);
				}
				else
				{
					player.GetComponent<Rigidbody> ().isKinematic = true;
				}
				break;
			default:
				player.GetComponent<Rigidbody>().isKinematic = true;
				break;
			}
		}
		else
		{
			player.GetComponent<Rigidbody>().rotation = Quaternion.Lerp(player.transform.rotation, 
				Quaternion.Euler(0, steeredEulerAngles.y, steeredEulerAngles.z) , 
				Time.deltaTime * 5);
			player.GetComponent<Rigidbody>().isKinematic = true;
			firstTime = true;
		}
		
	}

	public void rotationStart(int val)
	{
		rotationValue = val;
		playerNeedsOperation = true;
	}

	public void rotationEnd()
	{
		rotationValue = 2;
		playerNeedsOperation = false;
	}

	public void movementStart(int val)
	{
		movementValue = val;
		playerNeedsOperation = true;
	}

	public void movementStop()
	{
		// Code 3 matches no case, so the default branch makes the rigidbody kinematic.
		movementValue = 3;
	}
}
