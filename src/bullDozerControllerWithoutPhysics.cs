/*
 * Drives a bulldozer's arm and cup by turning their transforms directly while a UI button is held,
 * with no physics forces. startRotating records which button (1–4) is held and swaps that part's
 * material for an outlined highlight. FixedUpdate then turns that part each physics step until
 * stopRotating clears the flag and puts the saved material back. The first release of each button
 * value raises bullDozerButtonEventPublisher. tutorialController events can clear that record or
 * detach both subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class bullDozerControllerWithoutPhysics : MonoBehaviour {
	[Header (" ------------ Player --------------- ")]
	public GameObject player;
	[Header (" ------- Controller Objects -------- ")]
	public GameObject bullDozerArm;
	public GameObject bullDozerCup;
	public float armDownLimit;
	/// <summary>
	/// Selected part and direction: 1 and 2 move the arm, 3 and 4 the cup. The material methods
	/// also use it to pick which renderer they touch.
	/// </summary>
	int canvasButtonValue;
	bool playerNeedsRotation;
	int collisionValue;
	[Header (" ---- Material To Be Changed With - ")]
	public Material toBeChangeWith;
	/// <summary>
	/// Holds the part's material from before highlighting so changeMaterialToOld can put it back;
	/// only one is kept at a time.
	/// </summary>
	Material tempMaterial;
	public delegate void bullDozerButtonEventHandler ();
	public static event bullDozerButtonEventHandler bullDozerButtonEventPublisher;
	[Header (" ------ Torque Values  ------------- ")]
	public float bullDozerArmTorqueValue = 10f;
	public float bullDozerCupTorqueValue = 10f;
	[Header (" ----- Limiting Contraints --------- ")]
	public float armUpLimit = -0.5f;
	public float cupUpLimit = -0.5f;
	public float cupDownLimit = 0.3f;
	/// <summary>
	/// A button value is added here only on its first release, so the event fires once per value
	/// until makingListEmpty clears the list.
	/// </summary>
	List<int> CanvasbuttonsPressed = new List<int> ();
	/// <summary>
	/// Non-empty after the first press, so every later press restores the previous part's material
	/// first.
	/// </summary>
	List<int> materialsChangedList = new List<int> ();

	void Awake () {
		tutorialController.unsubscribeTutorialEventPublisher += new tutorialController.unsubscribeTutorialEventHandler (deactivateDelegate);
		tutorialController.emptyListEventPublisher += new tutorialController.emptyListEventHandler (makingListEmpty);
        // Sets the outline width on the shared highlight material once, before any part uses it.
        toBeChangeWith.SetFloat("_Outline", 0.05f);
	}

	void Start () {
		playerNeedsRotation = false;
	}

	void FixedUpdate () {
		if (playerNeedsRotation) {
			switch (canvasButtonValue) {
			case 1:
				// Limits are compared with localRotation.x, the x component of the rotation
				// quaternion, so armUpLimit and armDownLimit are in those units rather than
				// degrees.
				if (bullDozerArm.transform.localRotation.x > armUpLimit) {
					// Rotate takes degrees. With the default 10 and a 0.02 s fixed step, the arm
					// turns 0.2 degrees per step.
					bullDozerArm.transform.Rotate (-bullDozerArmTorqueValue * Time.deltaTime, 0, 0);
				}
				break;
			case 2:
				if (bullDozerArm.transform.localRotation.x < armDownLimit) {
					bullDozerArm.transform.Rotate (bullDozerArmTorqueValue * Time.deltaTime, 0, 0);
				}
				break;
			case 3:
				if (bullDozerCup.transform.localRotation.x < cupDownLimit) {
					bullDozerCup.transform.Rotate (bullDozerCupTorqueValue * Time.deltaTime, 0, 0);
				}
				break;
			case 4:
				if (bullDozerCup.transform.localRotation.x > cupUpLimit) {
					bullDozerCup.transform.Rotate (-bullDozerCupTorqueValue * Time.deltaTime, 0, 0);
				}
				break;
			}
		}
	}

	public void startRotating (int val) {
		if (materialsChangedList.Count == 0) {
			materialsChangedList.Add (val);
		} else {
			// Must run before canvasButtonValue is overwritten below, because changeMaterialToOld
			// picks the part from that field; it restores the previously pressed part.
			changeMaterialToOld ();
			materialsChangedList.Clear ();
			materialsChangedList.Add (val);
		}
		canvasButtonValue = val;
		playerNeedsRotation = true;
		// Runs after canvasButtonValue is set, so the newly selected part is the one highlighted.
		changeMaterialToNew ();
	}

	public void stopRotating () {
		playerNeedsRotation = false;
		changeMaterialToOld ();
		if (CanvasbuttonsPressed.Contains (canvasButtonValue)) {
			return;
		} else {
			CanvasbuttonsPressed.Add (canvasButtonValue);
			if (bullDozerButtonEventPublisher != null) {
				bullDozerButtonEventPublisher ();
			}
		}
	}

	void changeMaterialToNew () {
		// Copies the part's texture onto the highlight material so the outline keeps the part's
		// look. Cases 1 and 2 share the arm, 3 and 4 the cup; any other value changes nothing and
		// leaves tempMaterial as it was.
		switch (canvasButtonValue) {
		case 1:
			tempMaterial = bullDozerArm.GetComponent<Renderer> ().material;
			toBeChangeWith.mainTexture = bullDozerArm.GetComponent<Renderer> ().material.mainTexture;
			bullDozerArm.GetComponent<Renderer> ().material = toBeChangeWith;
			break;
		case 2:
			tempMaterial = bullDozerArm.GetComponent<Renderer> ().material;
			toBeChangeWith.mainTexture = bullDozerArm.GetComponent<Renderer> ().material.mainTexture;
			bullDozerArm.GetComponent<Renderer> ().material = toBeChangeWith;
			break;
		case 3:
			tempMaterial = bullDozerCup.GetComponent<Renderer> ().material;
			toBeChangeWith.mainTexture = bullDozerCup.GetComponent<Renderer> ().material.mainTexture;
			bullDozerCup.GetComponent<Renderer> ().material = toBeChangeWith;
			break;
		case 4:
			tempMaterial = bullDozerCup.GetComponent<Renderer> ().material;
			toBeChangeWith.mainTexture = bullDozerCup.GetComponent<Renderer> ().material.mainTexture;
			bullDozerCup.GetComponent<Renderer> ().material = toBeChangeWith;
			break;
		}
	}

	void changeMaterialToOld () {
		switch (canvasButtonValue) {
		case 1:
			bullDozerArm.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 2:
			bullDozerArm.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 3:
			bullDozerCup.GetComponent<Renderer> ().material = tempMaterial;
			break;	
		case 4:
			bullDozerCup.GetComponent<Renderer> ().material = tempMaterial;
			break;
		}
	}

	public void collisionTookPlace (int val) {
		collisionValue = val;
	}

	public void makingListEmpty () {
		CanvasbuttonsPressed.Clear ();
	}

	public void mainMenu () {
		// Loads the scene at build index 0.
		Application.LoadLevel (0);
	}

	public void deactivateDelegate () {
		// Removal matches handlers by method and target, so these new delegate instances detach
		// the ones added in Awake.
		tutorialController.unsubscribeTutorialEventPublisher -= new tutorialController.unsubscribeTutorialEventHandler (deactivateDelegate);
		tutorialController.emptyListEventPublisher -= new tutorialController.emptyListEventHandler (makingListEmpty);
	}
}
