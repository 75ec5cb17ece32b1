/*
 * Counts how many objects with a configured tag have left a trigger area, shows that count over a
 * total as an image fill, and runs a completion sequence once the count reaches the total. Objects
 * that leave are retagged, so one pushed back inside lowers the count and gets its detected tag
 * back. A player entering while the task is unfinished shows the progress background. Completion
 * raises events, toggles object lists, can destroy this object and updates the info panel through
 * the game controller found in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;


public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type) { }
}

public class bullDozerCleaningProcess : MonoBehaviour {

	[Header(" ----- Tag To Be Detected ------ ")]
	public string tagToBeDetected;

	[Header(" --------- Total Objects ------- ")]
	public float totalObjects;

	/// <summary>
	/// Number of objects now outside the area; it rises on exit and falls on re-entry, so progress
	/// can go back.
	/// </summary>
	private float objectsExitedCollider;

	[Header(" --- Objects To Be Activated --- ")]
	public bool isObjectsBeActivated;
	public GameObject[] objectsToBeActivated;

	[Header(" -- Objects To Be Deactivated -- ")]
	public bool isObjectsToBeDeactivated;
	public GameObject[] objectsToBeDeactivated;

	[Header(" ---- Images To Show Progress -- ")]
	public GameObject backgroundImage;
	public Image imageToShowProgress;
	public int infoPanelImageNumber;

	[Header(" --- Will Info Panel Be Activated ---- ")]
	public bool updateInfoPanel = true;

	[Header(" --- Should Info Panel be Poped Up --- ")]
	public bool isInfoPanelToPopedup = false;

	[Header(" -------- Self Terminaiton ----- ")]
	public bool isSelfTerminated = false;
	public float selfTerminateAfter;

	private GameControllerScript gameManagerScript;

	public GameEvent BullDozerEnterArea;
	public GameEvent BullDozerCompleteTask;
	public GameEvent BullDozerRemovedOne;

	void Start(){
		gameManagerScript = FindObjectOfType<GameControllerScript> ();
	}

	void OnTriggerEnter(Collider other){

		if (other.gameObject.CompareTag ("objectExitedCollider")) {
			objectsExitedCollider--;
			// Fill is the plain ratio, since the *100 and /100 cancel: 3 of 4 objects out gives
			// 0.75.
			imageToShowProgress.fillAmount = (objectsExitedCollider / totalObjects * 100) / 100;
			other.tag = tagToBeDetected;

		}

		// Runs only while the background is hidden and the task is unfinished, so the event is
		// raised once per showing.
		if (other.gameObject.CompareTag ("Player") && backgroundImage.activeSelf == false && objectsExitedCollider < totalObjects ) {
			if(BullDozerEnterArea)
			{
				BullDozerEnterArea.Raise ();
			}

			backgroundImage.SetActive (true);
		}

	}




	void OnTriggerExit(Collider other){
		if (other.gameObject.CompareTag (tagToBeDetected)) {
			
			objectsExitedCollider++;
			other.tag = "objectExitedCollider";


			if(BullDozerRemovedOne)
				BullDozerRemovedOne.Raise();
			
			imageToShowProgress.fillAmount = (objectsExitedCollider / totalObjects * 100) / 100;

			print ((objectsExitedCollider / totalObjects * 100) / 100);

			// Uses >= and can run again if an object re-enters and leaves once more, repeating
			// every completion step.
			if (objectsExitedCollider >= totalObjects) {

				if(BullDozerCompleteTask)
				{
					BullDozerCompleteTask.Raise ();
				}

				if (isObjectsBeActivated) {
					for (int i = 0; i < objectsToBeActivated.Length; i++) {
						objectsToBeActivated [i].SetActive (true);
					}
				}

				if (isObjectsToBeDeactivated) {
					for (int i = 0; i < objectsToBeDeactivated.Length; i++) {
						objectsToBeDeactivated [i].SetActive(false);
					}
				}

				if (isSelfTerminated) {
					Destroy (this.gameObject, selfTerminateAfter);
				}

				if (updateInfoPanel) {
					// Relies on Start having found a controller, and infoPanelImageNumber must be
					// a valid index into gameIncompleteImages.
					gameManagerScript.infoPanelObjects.gameIncompleteImages [infoPanelImageNumber].SetActive (false);
				}

				if (isInfoPanelToPopedup) {
					gameManagerScript.infoPanelActivationObjectiveComplete ();
				}
			}
		}
	}

}
