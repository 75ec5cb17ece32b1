/*
 * Runs a mixer drum task, in which rightward swipes add torque to the drum and its steering wheel.
 * The drum's absolute angular velocity on the chosen axis drives an RPM slider, with x checked
 * before z. Once that speed passes a threshold, a progress fill accumulates over time and is reset
 * whenever the speed leaves the minRPM to maxRPM window. When the fill passes its mark, the task
 * completes once. It switches player, raises the completion event, swaps the mixer UI for the
 * normal controls, advances objectives and deactivates its parent. A tutorial event resets the
 * drum and slider.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Rigidbody))]
public class mixerControllerScript : MonoBehaviour
{
	[Header("--------- Touch Properties ---------")]
	public float comfortZoneHorizontalSwipe = 100;
	public float minSwipeDistance = 5;
	public float maxSwipeTime = 5;
	private float startTime;
	private Vector2 startPos;
	[Header("------- Rigidbody Properties -------")]
	public float wheelTorqueMultiplier = 20f;
	public float mixerTorqueMultiplier = 10f;
	public float minRPM = 1f;
	/// <summary>
	/// minRPM, maxRPM and the start threshold are all compared with the rigidbody's angular
	/// velocity magnitude, which is in radians per second.
	/// </summary>
	public float maxRPM = 8f;
	[Header ("----- UI Slider For Mixer RPM -----")]
	public Slider mixerRPMSlider;
	public float fromWhenToStartCheckingRPMValue = 4f;
	public bool startCheckingRPMValue;
	[Header (" ----- Angular Velocity Direction ------ ")]
	public bool x;
	public bool z = true;
	public GameObject steeringWheel;
	private Rigidbody rigidBody;
	[Header (" --- Progress Image --- ")]
	public GameObject progressImageParent;
	public Image mixerProgressImage;
	private GameControllerScript gameManager;
	private float timer;
	/// <summary>
	/// Guards the completion block so it runs a single time.
	/// </summary>
	private bool runOnce = true;
	[Header (" --- level specific stuff --- ")]
	public bool activateNextObjective;
	public GameObject nextObjective;
	public GameObject previousObjective;
	public GameObject fadeInImage;
	public GameObject rccControls;
	public GameObject topMenu;
	public GameEvent MixerCompleteTask;

	void Awake ()
	{
		tutorialController.emptyListEventPublisher += mixerIsDeactivatedInTutorialScene;
		tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
		GameControllerScript.deactivateAllDelegatesEventPublisher += delegateUnsubscriber;
	}

	// Use this for initialization
	void Start ()
	{
		steeringWheel.SetActive (true);
		rigidBody = GetComponent <Rigidbody> ();
		startCheckingRPMValue = false;
		gameManager = FindObjectOfType (typeof(GameControllerScript)) as GameControllerScript;
	}

	void FixedUpdate ()
	{
		if (x) {
			print ("crossed x barrier");
			mixerRPMSlider.value = Mathf.Abs (rigidBody.angularVelocity.x);
			if (Mathf.Abs (rigidBody.angularVelocity.x) > fromWhenToStartCheckingRPMValue) {
				print ("progress image shoudl be activated, crossed x barrier");
				startCheckingRPMValue = true;
				progressImageParent.SetActive (true);
			}
		} else if (z) {
			mixerRPMSlider.value = Mathf.Abs (rigidBody.angularVelocity.z);
			if (Mathf.Abs (rigidBody.angularVelocity.z) > fromWhenToStartCheckingRPMValue) {
				startCheckingRPMValue = true;
				progressImageParent.SetActive (true);
			}
		}
		if (startCheckingRPMValue) {
			
			if (x) {
				// Leaving the speed window clears the fill, timer and checking flag, but the
				// increment below still runs in this step, so the fill restarts from one step's
				// worth.
				if (Mathf.Abs (rigidBody.angularVelocity.x) > maxRPM || Mathf.Abs (rigidBody.angularVelocity.x) < minRPM) {
					mixerProgressImage.fillAmount = 0f;
					progressImageParent.SetActive (false);
					startCheckingRPMValue = false;
					timer = 0f;
				}
				print ("already started cehcking rotation speed");
				timer += Time.deltaTime;
				// Inside FixedUpdate Time.deltaTime is the fixed step, so with fill equal to timer
				// divided by 20, the 0.6 mark is reached after 12 seconds in the window, and the z
				// path's 0.8 mark after 16.
				mixerProgressImage.fillAmount = timer / 20f;
				if (mixerProgressImage.fillAmount > 0.6f && runOnce) {
					runOnce = false;
					if (fadeInImage != null) {
						fadeInImage.SetActive (true);
					}
					gameManager.changingPlayer ();
					if (MixerCompleteTask) {
						MixerCompleteTask.Raise ();
					}
					mixerRPMSlider.gameObject.SetActive (false);
					progressImageParent.SetActive (false);
					mixerProgressImage.fillAmount = 0f;
					steeringWheel.SetActive (false);
					topMenu.SetActive (true);
					gameManager.infoPanelActivationObjectiveComplete ();
					if (activateNextObjective) {
						nextObjective.SetActive (true);
						previousObjective.GetComponent <bl_MiniMapItem> ().HideItem ();
						previousObjective.SetActive (false);
					}
					rccControls.SetActive (true);
					// Deactivating the parent also stops this component's FixedUpdate.
					transform.parent.gameObject.SetActive (false);

				}
			} else if (z) {
				if (Mathf.Abs (rigidBody.angularVelocity.z) > maxRPM || Mathf.Abs (rigidBody.angularVelocity.z) < minRPM) {
					mixerProgressImage.fillAmount = 0f;
					progressImageParent.SetActive (false);
					startCheckingRPMValue = false;
					timer = 0f;
				}
				timer += Time.deltaTime;
				mixerProgressImage.fillAmount = timer / 20f;
				if (mixerProgressImage.fillAmount > 0.8f && runOnce) {
					runOnce = false;
					if (fadeInImage != null) {
						fadeInImage.SetActive (true);
					}
					gameManager.changingPlayer ();
					if (MixerCompleteTask) {
						MixerCompleteTask.Raise ();
					}
					mixerRPMSlider.gameObject.SetActive (false);
					progressImageParent.SetActive (false);
					steeringWheel.SetActive (false);
					topMenu.SetActive (true);
					gameManager.updateInfoPanel ();
					if (activateNextObjective) {
						nextObjective.SetActive (true);
						previousObjective.GetComponent <bl_MiniMapItem> ().HideItem ();
						previousObjective.SetActive (false);
					}
					rccControls.SetActive (true);
					transform.parent.gameObject.SetActive (false);
				}
			}
		}

		//Get All the touches from the screen and add a force corrospodning to the finger movement
		if (Input.touchCount > 0) {
			
			// Only the first touch is read.
			var touch = Input.GetTouch (0);
			// Handle specific touch input phases
			switch (touch.phase) {
			case TouchPhase.Began:
				startPos = touch.position;
				startTime = Time.time;
				break;

			case TouchPhase.Ended:
				float swipeTime = Time.time - startTime;
				float swipeDistance = (touch.position - startPos).magnitude;

				// For example, a touch from (100,200) to (300,250) has a vertical drift of 50 and
				// a length of about 206, so it is accepted with the defaults if it takes under 5
				// seconds.
				if (Mathf.Abs (touch.position.y - startPos.y) < comfortZoneHorizontalSwipe &&
				   swipeTime < maxSwipeTime &&
				   swipeDistance > minSwipeDistance) {
					// Unity's Mathf.Sign returns 1 for 0, so a purely vertical swipe inside the
					// comfort zone also counts, while leftward swipes add nothing.
					if (Mathf.Sign (touch.position.x - startPos.x) > 0) {
						GetComponent<Rigidbody> ().AddRelativeTorque (Vector3.up * mixerTorqueMultiplier);
						// The drum turns about its local up axis and the wheel about its local
						// back axis.
						steeringWheel.GetComponent<Rigidbody> ().AddRelativeTorque (Vector3.back * wheelTorqueMultiplier);
					}

				}
				break;

			}
		}
	}

	private void mixerIsDeactivatedInTutorialScene ()
	{
		startCheckingRPMValue = false;
		// Both bodies are briefly made kinematic and then dynamic again, and the slider reads 0
		// afterwards.
		GetComponent <Rigidbody> ().isKinematic = true;
		steeringWheel.GetComponent <Rigidbody> ().isKinematic = true;
		GetComponent <Rigidbody> ().AddTorque (0f, 0f, 0f);
		steeringWheel.GetComponent <Rigidbody> ().AddRelativeTorque (0f, 0f, 0f);
		mixerRPMSlider.value = 0f;
		GetComponent <Rigidbody> ().isKinematic = false;
		steeringWheel.GetComponent <Rigidbody> ().isKinematic = false;
	}

	public void delegateUnsubscriber ()
	{
		// Removes all three subscriptions and can be reached from either event that calls it.
		tutorialController.emptyListEventPublisher -= mixerIsDeactivatedInTutorialScene;
		tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;
		GameControllerScript.deactivateAllDelegatesEventPublisher -= delegateUnsubscriber;
	}

	public void mainMenu ()
	{
		Application.LoadLevel (0);
	}
}
