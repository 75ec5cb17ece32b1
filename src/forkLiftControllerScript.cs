/*
 * Moves a forklift's fork up or down while a lift direction is held, and attaches or detaches the
 * assigned load with a FixedJoint depending on heights. liftForK sets the direction and a movement
 * flag, Update pushes the fork's rigidbody each frame while that flag is set, and stopForkLift
 * clears it and raises the button event the first time each direction is released. A repeating
 * poll, checkingPlayerStatus, makes the fork kinematic when idle, removes the load's joint once
 * the fork is low enough, and adds one when contact is reported and the load is high enough.
 * collisionTookPlace stores the contact state that this poll reads and drives the objective
 * prompt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class forkLiftControllerScript : MonoBehaviour
{
	[Header(" ----- Controller Objects -----")]
	public GameObject forkLifter;
	[Header(" ----- AddForce Value ---------")]
	public float addForceValue;
	/// <summary>
	/// Compared against the load's local y, not the fork's: with the default 3 the load must be
	/// raised above 3 local units before it is jointed.
	/// </summary>
	public float objectToLiftfixedJointAttachedHeight = 3f;
	/// <summary>
	/// Compared against the fork's local y; forkLiftOperation overwrites it with 0.2 when its
	/// assigner object is hit.
	/// </summary>
	public float objectToLiftFixedJointRemoveHeight = -0.02f;
	[Header(" ----- Objects Needed For GamePlay ---- ")]
	public GameObject objectToLift;
	public GameObject objectWithWhichToConnect;
	private FixedJoint objectToLiftFixedJoint;
	private bool playerNeedsSomething;
	/// <summary>
	/// 1 pushes up and 2 pushes down; any other value applies no force, though the fork is still
	/// made non-kinematic.
	/// </summary>
	private int directionOfLift;

	private Rigidbody forkLifterRigidBody;
	private int collisionValue;
	private bool objectLocked;
	public GameControllerScript gameManager;

	public delegate void forkLiftButtonEventHandler ();

	public static event forkLiftButtonEventHandler forkLiftButtonEventPublisher;

	/// <summary>
	/// Directions already released at least once, so the button event fires only on the first
	/// release per direction until makingListEmpty clears the list.
	/// </summary>
	private List<int> CanvasbuttonsPressed = new List<int> ();

	void Awake(){
		// These are static events, so the subscriptions outlive this instance until
		// delegateUnsubscriber removes them.
		tutorialController.emptyListEventPublisher += makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
	}

	// Use this for initialization
	void Start ()
	{
		playerNeedsSomething = false;
		forkLifterRigidBody = forkLifter.GetComponent<Rigidbody> ();
		gameManager = FindObjectOfType (typeof(GameControllerScript)) as GameControllerScript;
		// The poll starts after 3 seconds and repeats every second, so attaching, detaching and
		// the return to kinematic lag by up to a second.
		InvokeRepeating ("checkingPlayerStatus", 3f, 1f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (playerNeedsSomething) {
			forkLifterRigidBody.isKinematic = false;
			switch (directionOfLift) {

			case 1:
				forkLifterRigidBody.AddRelativeForce (0f, addForceValue, 0f);
				break;
			case 2:
				forkLifterRigidBody.AddRelativeForce (0f, -addForceValue, 0f);
				break;
			default:
				break;
			}
		}
	}

	public void liftForK (int direction)
	{
		directionOfLift = direction;
		playerNeedsSomething = true;
	}

	public void stopForkLift ()
	{
		playerNeedsSomething = false;
		// A repeated direction does nothing more: releasing up twice and then down once raises the
		// event twice.
		if (CanvasbuttonsPressed.Contains (directionOfLift)) {

		} else {
			CanvasbuttonsPressed.Add (directionOfLift);
			if (forkLiftButtonEventPublisher != null) {
				forkLiftButtonEventPublisher ();

			}
		}

	}

	public void collisionTookPlace (int val)
	{
		collisionValue = val;
		// 1 means contact; repeated 1 calls while already locked leave the prompt text alone.
		if (val == 1) {
			if (!objectLocked) {
				objectLocked = true;
				gameManager.objectiveElements [0].SetActive (true);
				gameManager.objectiveElements [1].GetComponent <Text> ().text = "Lift Up To Lock The Object";
			}
		} else {
			gameManager.objectiveElements [0].SetActive (false);
			objectLocked = false;
		}
	}

	private void checkingPlayerStatus ()
	{
		if (!playerNeedsSomething) {
			forkLifterRigidBody.isKinematic = true;
		}
		// There is nothing to attach or detach until forkLiftOperation assigns a load.
		if (objectToLift == null) {
			return;
		}
		// Destroying the joint and restoring gravity below the remove height lets the load drop
		// free of the fork.
		if (forkLifter.transform.localPosition.y < objectToLiftFixedJointRemoveHeight && objectToLift.GetComponent <FixedJoint> () != null) {
			objectToLiftFixedJoint = objectToLift.gameObject.GetComponent<FixedJoint> ();
			Destroy (objectToLiftFixedJoint);
			objectToLift.GetComponent <Rigidbody> ().useGravity = true;
		}
		if (collisionValue == 1) {
			// Requiring no existing joint ensures at most one joint is added per load.
			if (forkLifter.transform.localPosition.y > objectToLiftFixedJointRemoveHeight && objectToLift.GetComponent<FixedJoint> () == null) {
				if (objectToLift.transform.localPosition.y > objectToLiftfixedJointAttachedHeight) {
					// Constraints are cleared so the joint can carry the load on every axis, and
					// gravity is turned off so it does not sag.
					objectToLift.GetComponent <Rigidbody> ().constraints = RigidbodyConstraints.None;
					objectToLift.GetComponent <Rigidbody> ().useGravity = false;
					objectToLift.gameObject.AddComponent<FixedJoint> ();
					objectToLift.GetComponent<FixedJoint> ().connectedBody = forkLifter.gameObject.GetComponent<Rigidbody> ();
					objectLocked = true;
					gameManager.objectiveElements [0].SetActive (true);
					gameManager.objectiveElements [1].GetComponent <Text> ().text = "Object Locked, Good To Go";
					Invoke ("disableInstructions", 3f);
				}
			}
		}
	}

	void disableInstructions ()
	{
		objectLocked = false;
		FindObjectOfType<GameControllerScript> ().objectiveElements [0].SetActive (false);
	}

	public void makingListEmpty ()
	{
		CanvasbuttonsPressed.Clear ();
	}

	public void delegateUnsubscriber ()
	{
		// Removes both static subscriptions and is itself run by the tutorial's unsubscribe event.
		tutorialController.emptyListEventPublisher -= makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;
	}

	public void mainMenu ()
	{
		// Loads the scene at build index 0.
		Application.LoadLevel (0);
	}

}
