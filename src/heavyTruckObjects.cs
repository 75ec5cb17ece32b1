/*
 * Acts as a slot on a truck that takes in a tagged load: it strips the load's joint and rigidbody,
 * reparents it beside the slot, disables its collider and snaps it onto the slot's local pose.
 * Slots are chained, with an intermediate slot switching on the next through objectToActivate. The
 * last slot, which has objectToActivate left empty, hides the previous objective, can switch
 * player, shows the next objective and updates the info panel. Ten seconds after that, it makes
 * the listed bodies dynamic again, after Start held them kinematic.
 */
using UnityEngine;

public class heavyTruckObjects : MonoBehaviour
{
	[Header(" -- Tag To Detect -- ")]
	public string tagName;

	[Header(" Next Objective point On Truck, For Last One Keep It Null ")]
	public GameObject objectToActivate;
	private GameControllerScript gameManager;

	[Header(" GameObjectives , Assign For Last Objective On Truck ")]
	public GameObject nextObjective;
	public GameObject previousObjective;
	[Header("Iskinematics Objects, Assign For Last Objective On Truck")]
	public GameObject[] iskinematicsObjects;
	[Header("Update Info Panel, Assign For Last Objective On Truck")]
	public bool updateInfoPanel;
	public int infoPanelImageNumber;

	[Header(" --- Should Info Panel be Poped Up --- ")]
	public bool isInfoPanelToPopedup;

	[Header(" ---- Objects To Deactivate ---- ")]
	public bool isObjectsToDeactivate;
	public GameObject[] objectsToDeactivate;

	[Header(" --- Activate New Player --- ")]
	public bool activateNewPlayer;

	private FixedJoint objectToLiftFixedJoint;

	void Start ()
	{
		gameManager = FindObjectOfType (typeof(GameControllerScript)) as GameControllerScript;
		for (int i = 0; i < iskinematicsObjects.Length; i++) {
			iskinematicsObjects [i].GetComponent <Rigidbody> ().isKinematic = true;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag (tagName)) {
			// Retagging first stops this slot, or any other slot using the same tag, from taking
			// the same load again.
			other.gameObject.tag = "Untagged";
			if (other.GetComponent <FixedJoint> () != null) {
				objectToLiftFixedJoint = other.gameObject.GetComponent<FixedJoint> ();
				Destroy (objectToLiftFixedJoint);
			}
			// Without a rigidbody the load moves with its new parent instead of being simulated.
			Destroy (other.gameObject.GetComponent <Rigidbody> ());
			other.gameObject.transform.parent = this.gameObject.transform.parent;
			other.GetComponent<Collider> ().enabled = false;
			if (objectToActivate == null) {
				if (activateNewPlayer) {
					gameManager.changingPlayer ();
				}
				previousObjective.GetComponent <bl_MiniMapItem> ().HideItem ();
				previousObjective.SetActive (false);
				// The kinematic bodies are released only after the last slot is filled, with a 10
				// second delay.
				Invoke ("disableIsKinematics", 10f);
				if (nextObjective != null) {
					nextObjective.SetActive (true);
				}
				if (updateInfoPanel){
					gameManager.infoPanelObjects.gameIncompleteImages [infoPanelImageNumber].SetActive (false);
				}
			} else {
				objectToActivate.SetActive (true);
				
			}
			if (isObjectsToDeactivate) {
				for (int i = 0; i < objectsToDeactivate.Length; i++) {
					objectsToDeactivate [i].SetActive (false);
				}
			}
			if (isInfoPanelToPopedup) {
				gameManager.infoPanelActivationObjectiveComplete ();
			}
			// The load now shares the slot's parent, so copying the slot's local position and
			// rotation places it exactly on the slot.
			other.transform.localPosition = this.transform.localPosition;
			other.transform.localRotation = this.transform.localRotation;
		}
	}

	void disableIsKinematics ()
	{
		for (int i = 0; i < iskinematicsObjects.Length; i++) {
			iskinematicsObjects [i].GetComponent <Rigidbody> ().isKinematic = false;
		}
	}
}
