/*
 * Runs a vehicle tutorial scene. A list panel passes a vehicle index to controllerSelection, which
 * activates that vehicle and its button panel, sets up the camera and steering for it, and builds
 * that panel's step buttons. Vehicle scripts raise static button events that advance a per-vehicle
 * counter and reveal the next step button. activateControllerPanel hides the vehicle, resets every
 * counter and returns to the list. Handlers are attached in Awake and removed only in mainMenu,
 * just before scene 0 loads.
 */
using RCC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tutorialController : MonoBehaviour
{

	/// <summary>
	/// Raised by activateControllerPanel each time the player goes back to the vehicle list.
	/// </summary>
	public delegate void emptyListEventHandler();

	public static event emptyListEventHandler emptyListEventPublisher;

	/// <summary>
	/// Raised by mainMenu after this class has removed its own handlers and before the scene
	/// changes.
	/// </summary>
	public delegate void unsubscribeTutorialEventHandler();

	public static event unsubscribeTutorialEventHandler unsubscribeTutorialEventPublisher;

	[Header(" ---  RCC Cavas GameObject --")]
	public GameObject rccCanvas;
	[Header(" - Controller List Panel ----")]
	public GameObject controllerListPanel;
	[Header("- RCC Controller Buttons Panel -")]
	public GameObject rccControllerButtonPanel;
	[Header(" ------ Controllers -------- ")]
	public GameObject[] controllers;
	[Header(" ---- Controller Panels -----")]
	public GameObject[] controllerPanel;
	[Header(" - Controller Panel Buttons -")]
	public Transform[] bullDozerControllerPanelButtons;
	public Transform[] excavatorControllerPanelButtons;
	public Transform[] wheelBarrowControllerPanelButtons;
	public Transform[] craneControllerPanelButtons;
	public Transform[] forkLiftControllerPanelButtons;
	public Transform[] dumperTruckControllerPanelButtons;

	/// <summary>
	/// Each counter is the index of the furthest step button revealed for that vehicle. Subscribers
	/// advance it, it never passes Length - 1, and activateControllerPanel resets it to 0.
	/// </summary>
	int bullDozerControllerPanelButtonPressedCount;
	int excavatorControllerPanelButtonPressedCount;
	int wheelBarrowControllerPanelButtonPressedCount;
	int craneControllerPanelButtonPressedCount;
	int forkLiftControllerPanelButtonPressedCount;
	int dumperTruckControllerPanelButtonPressedCount;

	bl_CameraOrbit cameraOrbit;

	[Header(" ----- Normal Camera -------")]
	public GameObject normalCamera;
	public GameObject mixerCameraTransform;

	/// <summary>
	/// Stored so that activateControllerPanel can deactivate the same controller and panel that
	/// were turned on.
	/// </summary>
	int vehicleSelectedValue;


	[Header(" ---- Camera Instructions --")]
	public GameObject swipeInstruction;
	public GameObject zoomInstruction;
	/// <summary>
	/// The events are static, so each subscription holds this instance. Two bulldozer scripts,
	/// three excavator scripts and two crane scripts share one handler per vehicle type.
	/// </summary>
	void Awake()
	{
		cameraOrbit = FindObjectOfType<bl_CameraOrbit>();

		bullDozerController.bullDozerButtonEventPublisher += bullDozerButtonEventSubsriber;
		bullDozerControllerWithoutPhysics.bullDozerButtonEventPublisher += bullDozerButtonEventSubsriber;
		excavatorControllerScript.excavatorButtonEventPublisher += excavatorButtonEventSubsriber;
		excavatorControllerWithoutPhysics.excavatorButtonEventPublisher += excavatorButtonEventSubsriber;
		excavatorScrapYardController.excavatorButtonEventPublisher += excavatorButtonEventSubsriber;
		craneControllerScript.craneButtonEventPublisher += craneButtonEventSubsriber;
		craneControllerWithoutPhysics.craneButtonEventPublisher += craneButtonEventSubsriber;
		forkLiftControllerScript.forkLiftButtonEventPublisher += forkLiftButtonEventSubsriber;
		dumpTruckControllerScript.dumperTruckButtonEventPublisher += dumperTruckButtonEventSubsriber;

	}

	/// <summary>
	/// vehicleSelected indexes controllers and controllerPanel directly, so it must lie within both
	/// arrays. The step buttons are built first, using the counter's current value, which is 0 at
	/// scene start and after activateControllerPanel.
	/// </summary>
	public void controllerSelection(int vehicleSelected)
	{
		vehicleSelectedValue = vehicleSelected;
		//To activate the respective controllers button panel
		activateControllerPanelButtons(vehicleSelected);
		controllerListPanel.SetActive(false);
		if(vehicleSelected == 6)
		{
			rccControllerButtonPanel.SetActive(true);
		}
		controllers[vehicleSelected].SetActive(true);
		controllerPanel[vehicleSelected].SetActive(true);

		// Every index except 5 needs an RCC_CarControllerV3. The mobile buttons receive a new
		// one-element array, so they drive only the selected vehicle, and that vehicle's delayed
		// engine start is launched.
		if (vehicleSelected != 5) 
		{
			rccCanvas.GetComponent<RCC_MobileButtons> ().carControllers = new RCC_CarControllerV3[1];
			rccCanvas.GetComponent<RCC_MobileButtons> ().carControllers [0] = controllers [vehicleSelected].GetComponent<RCC_CarControllerV3>();
			StartCoroutine(controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().StartEngineDelayed());
		}

		// Indexes other than 5 and 2 use the orbit camera, which targets the vehicle, and show the
		// camera hints. Index 5 gets the normal camera fixed at mixerCameraTransform's pose with
		// SmoothFollow disabled. Index 2 gets the normal camera following at distance 2.36 and
		// height 1.26.
		if(vehicleSelected != 5 && vehicleSelected != 2)
		{
			cameraOrbit.transform.root.gameObject.SetActive(true);
			cameraOrbit.Target = controllers[vehicleSelected].transform;
			normalCamera.SetActive(false);
			StartCoroutine(cameraInstructions());
		}
		else
		{
			if(vehicleSelected == 5)
			{
				normalCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = false;
				normalCamera.transform.position = mixerCameraTransform.transform.position;
				normalCamera.transform.eulerAngles = mixerCameraTransform.transform.eulerAngles;
			}
			else
			{
				normalCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = true;
				normalCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 2.36f;
				normalCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 1.26f;
			}
			normalCamera.SetActive(true);
			cameraOrbit.transform.root.gameObject.SetActive(false);
		}

		// Index 2 steers with the accelerometer. Every other RCC vehicle has both accelerometer
		// and steering-wheel steering turned off.
		if (vehicleSelected != 5) 
		{
			if(vehicleSelected != 2)
			{
				controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().RCCSettingsInstance.useAccelerometerForSteering = false;
				controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().RCCSettingsInstance.useSteeringWheelForSteering = false;
			}
			else
			{
				controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().RCCSettingsInstance.useAccelerometerForSteering = true;
				controllers[vehicleSelected].GetComponent<RCC_CarControllerV3>().RCCSettingsInstance.useSteeringWheelForSteering = false;
			}
		} 
		else 
		{
			// For index 5, the first child of normalCamera's first child is shown.
			// activateControllerPanel hides it again.
			normalCamera.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
		}

		// Sets the orbit distance pair for each orbit-camera vehicle. For example, index 0 gets
		// (13, 24). Indexes 2 and 5 have no case because they use the normal camera.
		switch (vehicleSelected) {
		case 0:
			cameraOrbit.DistanceClamp = new Vector2 (13f, 24f);
			break;
		case 1:
			cameraOrbit.DistanceClamp = new Vector2 (16f, 30f);
			break;
		case 3:
			cameraOrbit.DistanceClamp = new Vector2 (18f, 40f);
			break;
		case 4:
			cameraOrbit.DistanceClamp = new Vector2 (8f, 18f);
			break;
		case 6:
			cameraOrbit.DistanceClamp = new Vector2 (10f, 18f);
			break;
		}

	
	}

	/// <summary>
	/// The event is null-checked because it has no delegate when nothing is subscribed.
	/// </summary>
	public void activateControllerPanel()
	{
		if(emptyListEventPublisher!=null)
		{
			emptyListEventPublisher();
		}
		controllerListPanel.SetActive(true);
		rccControllerButtonPanel.SetActive(false);
		controllers[vehicleSelectedValue].SetActive(false);
		controllerPanel[vehicleSelectedValue].SetActive(false);
		// Resetting every counter makes the next controllerSelection start at the first step
		// button.
		bullDozerControllerPanelButtonPressedCount = 0;
		excavatorControllerPanelButtonPressedCount = 0;
		wheelBarrowControllerPanelButtonPressedCount = 0;
		craneControllerPanelButtonPressedCount = 0;
		forkLiftControllerPanelButtonPressedCount = 0;
		dumperTruckControllerPanelButtonPressedCount = 0;
		
		normalCamera.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
		// p is the list panel's child count minus 2. With 9 children, panels 0 to 6 have their
		// last child (the summary object) shown again. controllerPanel must therefore hold at
		// least p entries.
		for (int i = 0, p = controllerListPanel.transform.childCount - 2 ;i < p; i++)
		{
			controllerPanel[i].transform.GetChild(controllerPanel[i].transform.childCount - 1).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Rebuilds the chosen vehicle's button array from the panel's first childCount - 3 children on
	/// every call. For example, a panel with 8 children gives buttons 0 to 4, and the last three
	/// children are never steps. Index 5 has no case, so no buttons change.
	/// </summary>
	public void activateControllerPanelButtons(int selectedVehicle)
	{
		switch (selectedVehicle) 
		{
		case 0:
			bullDozerControllerPanelButtons = new Transform[controllerPanel [selectedVehicle].transform.childCount - 3];
			for (int i = 0, p = bullDozerControllerPanelButtons.Length ; i < p ; i++) 
			{
				bullDozerControllerPanelButtons [i] = controllerPanel[selectedVehicle].transform.GetChild (i);
				bullDozerControllerPanelButtons [i].gameObject.SetActive (false);
			}
			// Only the button at the current counter stays visible. For the bulldozer it is also
			// tinted cyan and scaled to 1.2.
			bullDozerControllerPanelButtons [bullDozerControllerPanelButtonPressedCount].gameObject.SetActive (true);

			bullDozerControllerPanelButtons [bullDozerControllerPanelButtonPressedCount].gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.cyan;
			bullDozerControllerPanelButtons [bullDozerControllerPanelButtonPressedCount].localScale = new Vector3(1.2f, 1.2f, 1.2f);
			break;
		case 1:
			excavatorControllerPanelButtons = new Transform[controllerPanel [selectedVehicle].transform.childCount - 3];
			for (int i = 0, p = excavatorControllerPanelButtons.Length ; i < p ; i++) 
			{
				excavatorControllerPanelButtons [i] = controllerPanel[selectedVehicle].transform.GetChild (i);
				excavatorControllerPanelButtons [i].gameObject.SetActive (false);
			}
			excavatorControllerPanelButtons [excavatorControllerPanelButtonPressedCount].gameObject.SetActive (true);
			break;
		case 2:
			wheelBarrowControllerPanelButtons = new Transform[controllerPanel [selectedVehicle].transform.childCount - 3];
			for (int i = 0, p = wheelBarrowControllerPanelButtons.Length ; i < p ; i++) 
			{
				wheelBarrowControllerPanelButtons [i] = controllerPanel[selectedVehicle].transform.GetChild (i);
				// Unlike the other cases, the wheelbarrow shows all of its buttons at once.
				wheelBarrowControllerPanelButtons [i].gameObject.SetActive (true);
			}
			wheelBarrowControllerPanelButtons [wheelBarrowControllerPanelButtonPressedCount].gameObject.SetActive (true);
			break;
		case 3:
			craneControllerPanelButtons = new Transform[controllerPanel [selectedVehicle].transform.childCount - 3];
			for (int i = 0, p = craneControllerPanelButtons.Length ; i < p ; i++) 
			{
				craneControllerPanelButtons [i] = controllerPanel[selectedVehicle].transform.GetChild (i);
				craneControllerPanelButtons [i].gameObject.SetActive (false);
			}
			craneControllerPanelButtons [craneControllerPanelButtonPressedCount].gameObject.SetActive (true);
			break;
		case 4:
			forkLiftControllerPanelButtons = new Transform[controllerPanel [selectedVehicle].transform.childCount - 3];
			for (int i = 0, p = forkLiftControllerPanelButtons.Length ; i < p ; i++) 
			{
				forkLiftControllerPanelButtons [i] = controllerPanel[selectedVehicle].transform.GetChild (i);
				forkLiftControllerPanelButtons [i].gameObject.SetActive (false);
			}
			forkLiftControllerPanelButtons [forkLiftControllerPanelButtonPressedCount].gameObject.SetActive (true);
			break;
		case 6:
			dumperTruckControllerPanelButtons = new Transform[controllerPanel [selectedVehicle].transform.childCount - 3];
			for (int i = 0, p = dumperTruckControllerPanelButtons.Length ; i < p ; i++) 
			{
				dumperTruckControllerPanelButtons [i] = controllerPanel[selectedVehicle].transform.GetChild (i);
				dumperTruckControllerPanelButtons [i].gameObject.SetActive (false);
			}
			dumperTruckControllerPanelButtons [dumperTruckControllerPanelButtonPressedCount].gameObject.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// The Length - 1 guard keeps the pre-increment in range. With 5 buttons and the counter at 3,
	/// it moves to 4, and later events are ignored. The previous button returns to white at scale 1
	/// but stays visible.
	/// </summary>
	public void bullDozerButtonEventSubsriber()
	{
		if(bullDozerControllerPanelButtonPressedCount < bullDozerControllerPanelButtons.Length - 1)
		{

			bullDozerControllerPanelButtons [++bullDozerControllerPanelButtonPressedCount].gameObject.SetActive (true);
			bullDozerControllerPanelButtons [bullDozerControllerPanelButtonPressedCount - 1].gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.white;
			bullDozerControllerPanelButtons [bullDozerControllerPanelButtonPressedCount - 1].localScale = new Vector3(1, 1, 1);
			bullDozerControllerPanelButtons [bullDozerControllerPanelButtonPressedCount].gameObject.GetComponent<UnityEngine.UI.Image>().color = Color.cyan;
			bullDozerControllerPanelButtons [bullDozerControllerPanelButtonPressedCount].localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}
	}

	/// <summary>
	/// Same advance as the bulldozer, with no highlight, so revealed buttons build up.
	/// </summary>
	public void excavatorButtonEventSubsriber()
	{
		if(excavatorControllerPanelButtonPressedCount < excavatorControllerPanelButtons.Length - 1)
		{
			excavatorControllerPanelButtons [++excavatorControllerPanelButtonPressedCount].gameObject.SetActive (true);
		}
	}

	public void craneButtonEventSubsriber()
	{
		if(craneControllerPanelButtonPressedCount < craneControllerPanelButtons.Length - 1)
		{
			craneControllerPanelButtons [++craneControllerPanelButtonPressedCount].gameObject.SetActive (true);
		}
	}

	public void forkLiftButtonEventSubsriber()
	{
		if(forkLiftControllerPanelButtonPressedCount < forkLiftControllerPanelButtons.Length - 1)
		{
			forkLiftControllerPanelButtons [++forkLiftControllerPanelButtonPressedCount].gameObject.SetActive (true);
		}
	}

	public void dumperTruckButtonEventSubsriber()
	{
		if(dumperTruckControllerPanelButtonPressedCount < dumperTruckControllerPanelButtons.Length - 1)
		{
			dumperTruckControllerPanelButtons [++dumperTruckControllerPanelButtonPressedCount].gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Removes all nine subscriptions so the static events stop holding this instance. Then it
	/// notifies listeners and loads scene 0.
	/// </summary>
	public void mainMenu ()
	{
		bullDozerController.bullDozerButtonEventPublisher -= bullDozerButtonEventSubsriber;
		bullDozerControllerWithoutPhysics.bullDozerButtonEventPublisher -= bullDozerButtonEventSubsriber;
		excavatorControllerScript.excavatorButtonEventPublisher -= excavatorButtonEventSubsriber;
		excavatorControllerWithoutPhysics.excavatorButtonEventPublisher -= excavatorButtonEventSubsriber;
		excavatorScrapYardController.excavatorButtonEventPublisher -= excavatorButtonEventSubsriber;
		craneControllerScript.craneButtonEventPublisher -= craneButtonEventSubsriber;
		craneControllerWithoutPhysics.craneButtonEventPublisher -= craneButtonEventSubsriber;
		forkLiftControllerScript.forkLiftButtonEventPublisher -= forkLiftButtonEventSubsriber;
		dumpTruckControllerScript.dumperTruckButtonEventPublisher -= dumperTruckButtonEventSubsriber;

		if(unsubscribeTutorialEventPublisher!=null)
		{
			unsubscribeTutorialEventPublisher();
		}
		Application.LoadLevel (0);
	}

	/// <summary>
	/// Hides the last child of panel val. activateControllerPanel shows it again.
	/// </summary>
	public void deactivateTutorialSummary(int val)
	{
		controllerPanel [val].transform.GetChild (controllerPanel [val].transform.childCount - 1).gameObject.SetActive (false);
	}


	/// <summary>
	/// Shows the swipe hint for 4 seconds and then the zoom hint for 4 seconds, 8 seconds in total.
	/// </summary>
	IEnumerator cameraInstructions()
	{
		swipeInstruction.SetActive(true);
		yield return new WaitForSeconds(4);
		swipeInstruction.SetActive(false);
		zoomInstruction.SetActive(true);
		yield return new WaitForSeconds(4);
		zoomInstruction.SetActive(false);
	}
}
