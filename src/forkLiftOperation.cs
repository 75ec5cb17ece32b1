/*
 * Either hands its own GameObject to the forklift controller as the load to lift, when something
 * carrying the assigner tag hits it, or, when it is not an assigner, turns on the first
 * objective's minimap item once the game controller raises its engine-started event. Both static
 * subscriptions are made in Awake and removed when the controller raises its deactivate-all event.
 */
using UnityEngine;

public class forkLiftOperation : MonoBehaviour
{
	[Header(" forkLift Controller Script ")]
	public forkLiftControllerScript forkliftController;
	[Header(" All Objects To Lift ")]
	public GameObject[] objectsToLift;
	[Header(" Object Assigner, No Other Functionality Of This Script Wil Be Utilized, Just This GameObject Will Be Assigned To ForkLift")]
	public bool isObjectAssigner;
	public string objectAssignerTag;
	[Header(" Game Objectives For MiniMap ")]
	public GameObject[] objectiveSpots;
	[Header(" FadeIn Image ")]
	public GameObject fadeIn;
	[Header(" Starts Array Pos 0 ")]
	public int objectsToDeactivate;
	[Header(" Starts after above value ")]
	public int objectsToActivate;
	private float timer;
	[Header("Update Info Panel")]
	public bool updateInfoPanel;
	public int infoPanelImageNumber;

	void Awake ()
	{
		GameControllerScript.engineHasStartedPublisher += activateMinimapObjective;
		GameControllerScript.deactivateAllDelegatesEventPublisher += delegateUnsubscriber;
	}

	void delegateUnsubscriber ()
	{
		GameControllerScript.engineHasStartedPublisher -= activateMinimapObjective;
		GameControllerScript.deactivateAllDelegatesEventPublisher -= delegateUnsubscriber;
	}

	void OnCollisionEnter (Collision other)
	{
		if (isObjectAssigner) {
			if (other.gameObject.CompareTag (objectAssignerTag)) {
				forkliftController.GetComponent <forkLiftControllerScript> ().objectToLift = this.gameObject;
				// This replaces the detach height, so the fork must go below 0.2 local units
				// before this load is released.
				forkliftController.GetComponent <forkLiftControllerScript> ().objectToLiftFixedJointRemoveHeight = 0.2f;
			}
		}
	}

	void activateMinimapObjective ()
	{
		if (!isObjectAssigner) {
			// Only the first entry of objectiveSpots is used.
			objectiveSpots [0].GetComponent <bl_MiniMapItem> ().enabled = true;
		}
	}
}
