/*
 * Operates a crane by moving its parts' transforms directly while a UI button is held. It also
 * swaps the UI between crane controls and the RCC vehicle controls depending on the stabilizer
 * feet. startOperating records the held button (1–10), highlights the matching part and sets a
 * flag, and FixedUpdate moves that part each physics step within configured limits. stopOperating
 * clears the flag, restores the material and raises craneButtonEventPublisher on each value's
 * first release; after the feet buttons it switches panels and the vehicle's canControl. Rope
 * buttons change the LogicRopeWithCoil extension instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class craneControllerWithoutPhysics : MonoBehaviour {
	[Header (" -------- Drag Player Here -------- ")]
	public GameObject player;
	[Header (" -------- Controller Objects ------ ")]
	public GameObject body;
	public GameObject arm1;
	public GameObject arm2;
	public GameObject arm3;
	public GameObject arm4;
	public GameObject feet1;
	public GameObject feet2;
	public GameObject hook;
	public GameObject rope;
    public GameObject coil;
    [Header (" ----- Controller Canvas -----------")]
	public GameObject controllerCanvas;
	/// <summary>
	/// Replaced in Start by the controller canvas's children in hierarchy order, so indices 0 and 1
	/// mean the first two children there.
	/// </summary>
	public GameObject[] controllerCanvasButtons;
	[Header (" ----- Rcc Canvas Buttons ----------")]
	public GameObject[] rccCanvasControllerButtons;
	[Header (" ---- Material To Be Changed With - ")]
	public Material materialToBeChangeWith;
	Material tempMaterial;
	/// <summary>
	/// Held button: 1/2 body, 3/4 arm1, 5/6 telescoping arms, 7 lower feet, 8 raise feet, 9/10
	/// rope.
	/// </summary>
	int canvasButtonValue;
	bool playerNeedsSomething;
	public delegate void craneButtonEventHandler ();
	public static event craneButtonEventHandler craneButtonEventPublisher;
	AudioSource feetLiftSound;
    LogicRopeWithCoil coilScript;
	[Header (" ------------- Forces ------------- ")]
    public float bodyTorqueValue = 20f;
	public float arm1TorqueValue = 6f;
	public float arm4AddForceValue = 10f;
	public float feetAddForceValue = 10f;
	[Header (" ------- Limiting Constraints ----- ")]
	public float arm1UpLimit = 60f;
	public float arm1DownLimit = 6f;
	public float arm2ForwardLimit = 11.53f;
	public float arm2BackwardLimit = 4.61f;
	public float arm3ForwardLimit = 7.66f;
	public float arm3BackwardLimit = 0.66f;
	public float arm4ForwardLimit = 7f;
	public float arm4BackwardLimit = 0.51f;
	public float feetUpLimit = 0.5f;
	public float feetDownLimit = 0.08f;
	/// <summary>
	/// A button value is added only on its first release, so craneButtonEventPublisher fires once
	/// per value until makingListEmpty clears the list.
	/// </summary>
	List<int> CanvasbuttonsPressed = new List<int> ();
	List<int> materialsChangedList = new List<int> ();

	void Awake () {
		tutorialController.emptyListEventPublisher += new tutorialController.emptyListEventHandler (makingListEmpty);
		tutorialController.unsubscribeTutorialEventPublisher += new tutorialController.unsubscribeTutorialEventHandler (delegateUnsubscriber);
		// Sets the outline width on the shared highlight material before any part uses it.
		materialToBeChangeWith.SetFloat ("_Outline", 0.05f);
	}

	void Start () {
		playerNeedsSomething = false;
		// Any array assigned in the inspector is discarded; the size follows the canvas's child
		// count.
		controllerCanvasButtons = new GameObject[controllerCanvas.transform.childCount];
		for (int i = 0, num = controllerCanvasButtons.Length; i < num; i++) {
			controllerCanvasButtons [i] = controllerCanvas.transform.GetChild (i).gameObject;
		}
		feetLiftSound = gameObject.GetComponent <AudioSource> ();
        // Takes the first LogicRopeWithCoil found in the scene; the rope buttons depend on one
        // being present.
        coilScript = FindObjectOfType<LogicRopeWithCoil>();
	}

	void FixedUpdate () {
		if (playerNeedsSomething) {
			switch (canvasButtonValue) {
			case 1:
				// Body yaw has no limit, so it turns freely in either direction.
				body.transform.Rotate (0, -bodyTorqueValue * Time.deltaTime, 0);
				break;
			case 2:
				body.transform.Rotate (0, bodyTorqueValue * Time.deltaTime, 0);
				break;
			case 3:
				// localEulerAngles.z is read in degrees between 0 and 360. With the defaults, arm1
				// raises while below 60 and lowers while above 6.
				if (arm1.transform.localEulerAngles.z < arm1UpLimit) {
					arm1.transform.Rotate (0, 0, arm1TorqueValue * Time.deltaTime);
				}
				break;
			case 4:
				if (arm1.transform.localEulerAngles.z > arm1DownLimit) {
					arm1.transform.Rotate (0, 0, -arm1TorqueValue * Time.deltaTime);
				}
				break;
			case 5:
				// Each of the three sections extends by 0.01 per step and stops at its own limit,
				// so they move together until each stops in turn. For example, arm2 needs about
				// 692 steps to go from 4.61 to 11.53.
				if (arm2.transform.localPosition.x < arm2ForwardLimit) {
					arm2.transform.localPosition = new Vector3 (arm2.transform.localPosition.x + 0.01f, arm2.transform.localPosition.y, arm2.transform.localPosition.z);
				}
				if (arm3.transform.localPosition.x < arm3ForwardLimit) {
					arm3.transform.localPosition = new Vector3 (arm3.transform.localPosition.x + 0.01f, arm3.transform.localPosition.y, arm3.transform.localPosition.z);
				}
				if (arm4.transform.localPosition.x < arm4ForwardLimit) {
					arm4.transform.localPosition = new Vector3 (arm4.transform.localPosition.x + 0.01f, arm4.transform.localPosition.y, arm4.transform.localPosition.z);
				}
				break;
			case 6:
				if (arm2.transform.localPosition.x > arm2BackwardLimit) {
					arm2.transform.localPosition = new Vector3 (arm2.transform.localPosition.x - 0.01f, arm2.transform.localPosition.y, arm2.transform.localPosition.z);
				}
				if (arm3.transform.localPosition.x > arm3BackwardLimit) {
					arm3.transform.localPosition = new Vector3 (arm3.transform.localPosition.x - 0.01f, arm3.transform.localPosition.y, arm3.transform.localPosition.z);
				}
				if (arm4.transform.localPosition.x > arm4BackwardLimit) {
					arm4.transform.localPosition = new Vector3 (arm4.transform.localPosition.x - 0.01f, arm4.transform.localPosition.y, arm4.transform.localPosition.z);
				}
				break;
			case 7:
				// Only feet1's height is checked, and feet2 is moved by the same amount so both
				// stay level.
				if (feet1.transform.localPosition.y > feetDownLimit) {
					feet1.transform.localPosition = new Vector3 (feet1.transform.localPosition.x, feet1.transform.localPosition.y - 0.01f, feet1.transform.localPosition.z);
					feet2.transform.localPosition = new Vector3 (feet2.transform.localPosition.x, feet2.transform.localPosition.y - 0.01f, feet2.transform.localPosition.z);
				}
				break;
			case 8:
				if (feet1.transform.localPosition.y < feetUpLimit) {
					// Raising moves 0.05 per step, five times the lowering step.
					feet1.transform.localPosition = new Vector3 (feet1.transform.localPosition.x, feet1.transform.localPosition.y + 0.05f, feet1.transform.localPosition.z);
					feet2.transform.localPosition = new Vector3 (feet2.transform.localPosition.x, feet2.transform.localPosition.y + 0.05f, feet2.transform.localPosition.z);
				}
				break;
			case 9:
                // Extension changes by RopeExtensionSpeed per second, with no bound checked here.
                coilScript.m_fRopeExtension += Time.deltaTime *coilScript.RopeExtensionSpeed;                
				break;
			case 10:
                coilScript.m_fRopeExtension -= Time.deltaTime * coilScript.RopeExtensionSpeed;
				break;
			}
		} 
	}

	public void startOperating (int val) {
		// On later presses the previous part's material is restored first, using canvasButtonValue
		// before it is overwritten.
		if (materialsChangedList.Count == 0) {
			materialsChangedList.Add (val);
		} else {
			changeMaterialToOld ();
			materialsChangedList.Clear ();
			materialsChangedList.Add (val);
		}
        
        // Lowering the feet is only accepted while the vehicle speed is under 4. Otherwise the
        // warning panel is shown, and canvasButtonValue and playerNeedsSomething keep their
        // previous values.
        if (val == 7) {
            if (player.GetComponent<RCC_CarControllerV3>().speed < 4)
            {
                canvasButtonValue = val;
                playerNeedsSomething = true;
            }
            else
            {
                FindObjectOfType<GameControllerScript>().objectiveElements[0].SetActive(true);
                FindObjectOfType<GameControllerScript>().objectiveElements[1].GetComponent<Text>().text = "Speed Must Be Lower Than 2 km/h";
            }
        } else {
            canvasButtonValue = val;
            playerNeedsSomething = true;
        }            
		// The feet sound plays for both feet buttons, even when a lowering request was refused
		// above.
		if (val == 7 || val == 8) {
			feetLiftSound.Play ();
		}
		// Highlights the part named by canvasButtonValue, which after a refused request is still
		// the earlier value.
		changeMaterialToNew ();
	}

	public void stopOperating () {
		changeMaterialToOld ();
		playerNeedsSomething = false;
		// Only the first release of each value reaches the event.
		if (CanvasbuttonsPressed.Contains (canvasButtonValue)) {
		} else {
			CanvasbuttonsPressed.Add (canvasButtonValue);
			if (craneButtonEventPublisher != null) {
				craneButtonEventPublisher ();
			}
		}
		// After raising, the crane returns to driving once feet1 is above 0.4. The RCC buttons
		// reappear, controller children hide except the last three, control returns to the
		// vehicle, and child 1 is shown again.
		if (canvasButtonValue == 8) {
			if (feet1.transform.localPosition.y > 0.4f) {
				for (int i = 0, num = rccCanvasControllerButtons.Length; i < num; i++) {
					rccCanvasControllerButtons [i].SetActive (true);
				}
				// Stops at the child count minus three, so the last three children keep their
				// state.
				for (int i = 0, num = controllerCanvas.transform.childCount - 3; i < num; i++) {
					controllerCanvasButtons [i].gameObject.SetActive (false);
				}
				player.GetComponent<RCC_CarControllerV3> ().canControl = true;
				controllerCanvasButtons [1].SetActive (true);
			}
		} else if (canvasButtonValue == 7) {
            // Scene build index 21 takes its own path, with no height or speed check and no change
            // to canControl.
            if(Application.loadedLevel == 21)
            {
                for (int i = 0, num = rccCanvasControllerButtons.Length; i < num; i++)
                {
                    rccCanvasControllerButtons[i].SetActive(false);
                }
                // Shows the first CanvasbuttonsPressed.Count + 1 children. The count grows as
                // distinct buttons are released for the first time; for example, after two
                // distinct first releases, children 0 through 2 show.
                for (int i = 0, num = CanvasbuttonsPressed.Count; i <= num; i++)
                {
                    controllerCanvasButtons[i].SetActive(true);
                }
                controllerCanvasButtons[0].SetActive(true);
                controllerCanvasButtons[1].SetActive(false);
            }
			else if (feet1.transform.localPosition.y < 0.17f && player.GetComponent<RCC_CarControllerV3> ().speed < 4) {
				for (int i = 0, num = controllerCanvasButtons.Length; i < num; i++) {
					controllerCanvasButtons [i].SetActive (true);
				}
				for (int i = 0, num = rccCanvasControllerButtons.Length; i < num; i++) {
					rccCanvasControllerButtons [i].SetActive (false);
				}
				player.GetComponent<RCC_CarControllerV3> ().canControl = false;
				// Child 0 is shown and child 1 hidden here, the reverse of the raise branch above.
				controllerCanvasButtons [0].SetActive (true);
				controllerCanvasButtons [1].SetActive (false);
			}
		}
	}

	void changeMaterialToNew () {
		// Stores the part's material in tempMaterial, copies its texture onto the highlight
		// material and applies it. The feet cases highlight both feet but store only feet1's
		// material, which changeMaterialToOld then puts on both. Rope values 9 and 10 leave
		// materials and tempMaterial untouched.
		switch (canvasButtonValue) {
		case 1:
			tempMaterial = body.GetComponent<Renderer> ().material;
			materialToBeChangeWith.mainTexture = body.GetComponent<Renderer> ().material.mainTexture;
			body.GetComponent<Renderer> ().material = materialToBeChangeWith;
			break;
		case 2:
			tempMaterial = body.GetComponent<Renderer> ().material;
			materialToBeChangeWith.mainTexture = body.GetComponent<Renderer> ().material.mainTexture;
			body.GetComponent<Renderer> ().material = materialToBeChangeWith;
			break;
		case 3:
			tempMaterial = arm1.GetComponent<Renderer> ().material;
			materialToBeChangeWith.mainTexture = arm1.GetComponent<Renderer> ().material.mainTexture;
			arm1.GetComponent<Renderer> ().material = materialToBeChangeWith;
			break;
		case 4:
			tempMaterial = arm1.GetComponent<Renderer> ().material;
			materialToBeChangeWith.mainTexture = arm1.GetComponent<Renderer> ().material.mainTexture;
			arm1.GetComponent<Renderer> ().material = materialToBeChangeWith;
			break;
		case 5:
			tempMaterial = arm4.GetComponent<Renderer> ().material;
			materialToBeChangeWith.mainTexture = arm4.GetComponent<Renderer> ().material.mainTexture;
			arm4.GetComponent<Renderer> ().material = materialToBeChangeWith;
			break;
		case 6:
			tempMaterial = arm4.GetComponent<Renderer> ().material;
			materialToBeChangeWith.mainTexture = arm4.GetComponent<Renderer> ().material.mainTexture;
			arm4.GetComponent<Renderer> ().material = materialToBeChangeWith;
			break;
		case 7:
			tempMaterial = feet1.GetComponent<Renderer> ().material;
			materialToBeChangeWith.mainTexture = feet1.GetComponent<Renderer> ().material.mainTexture;
			feet1.GetComponent<Renderer> ().material = materialToBeChangeWith;
			feet2.GetComponent<Renderer> ().material = materialToBeChangeWith;
			break;
		case 8:
			tempMaterial = feet1.GetComponent<Renderer> ().material;
			materialToBeChangeWith.mainTexture = feet1.GetComponent<Renderer> ().material.mainTexture;
			feet1.GetComponent<Renderer> ().material = materialToBeChangeWith;
			feet2.GetComponent<Renderer> ().material = materialToBeChangeWith;
			break;
		case 9:
			break;
		case 10:
			break;
		}
	}

	void changeMaterialToOld () {
		// Restores tempMaterial to the part chosen by the current canvasButtonValue, so it must
		// run before that value changes.
		switch (canvasButtonValue) {
		case 1:
			body.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 2:
			body.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 3:
			arm1.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 4:
			arm1.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 5:
			arm4.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 6:
			arm4.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 7:
			feet1.GetComponent<Renderer> ().material = tempMaterial;
			feet2.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 8:
			feet1.GetComponent<Renderer> ().material = tempMaterial;
			feet2.GetComponent<Renderer> ().material = tempMaterial;
			break;
		case 9:
			break;
		case 10:
			break;
		}
	}

	public void makingListEmpty () {
		CanvasbuttonsPressed.Clear ();
	}

	public void delegateUnsubscriber () {
		// Removal matches by method and target, so these new delegate instances detach the
		// handlers added in Awake.
		tutorialController.emptyListEventPublisher -= new tutorialController.emptyListEventHandler (makingListEmpty);
		tutorialController.unsubscribeTutorialEventPublisher -= new tutorialController.unsubscribeTutorialEventHandler (delegateUnsubscriber);
	}

	public void mainMenu () {
		// Loads the scene at build index 0.
		Application.LoadLevel (0);
	}
}
