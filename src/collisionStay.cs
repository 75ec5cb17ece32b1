/*
 * Times how long an object with the chosen tag stays inside this trigger. Once that time is
 * exceeded, it activates and deactivates the configured objects and can destroy itself after a
 * delay. This happens at most once per component, and leaving the trigger resets the count.
 */
using UnityEngine;
using DG.Tweening;

public class collisionStay : MonoBehaviour {
	[Header (" ----- Tag To Be Detected ------ ")]
	public string tagToBeDetected;
	[Header (" --- Stay Time In The Collider --")]
	public float stayTimeInCollider;
	[Header (" --- Objects To Be Activated --- ")]
	public bool isObjectsBeActivated;
	public GameObject[] objectsToBeActivated;
	[Header (" -- Objects To Be Deactivated -- ")]
	public bool isObjectsToBeDeactivated;
	public GameObject[] objectsToBeDeactivated;
	[Header (" -------- Self Terminaiton ----- ")]
	public bool isSelfTerminated;
	public float selfTerminateAfter;
	float timer;
	bool runOnce;

	void Start () {
	}

	void OnTriggerStay (Collider other) {
		if (other.gameObject.CompareTag (tagToBeDetected)) {
			// OnTriggerStay runs each physics step for every overlapping collider, so several
			// tagged colliders add to the timer together.
			timer += Time.deltaTime;
			if (timer > stayTimeInCollider) {
				timer = 0;
				// runOnce stays true afterwards, so later timeouts only reset the timer.
				if (!runOnce) {
					runOnce = true;
					if (isObjectsBeActivated) {
						for (int i = 0, num = objectsToBeActivated.Length; i < num; i++) {
							objectsToBeActivated [i].SetActive (true);
						}
					}
					if (isObjectsToBeDeactivated) {
						for (int i = 0, num = objectsToBeDeactivated.Length; i < num; i++) {
							objectsToBeDeactivated [i].SetActive (false);
						}
					}
					if (isSelfTerminated) {
						// The object is removed selfTerminateAfter seconds later, not at once.
						Destroy (gameObject, selfTerminateAfter);
					}
				}
			}
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject.CompareTag (tagToBeDetected)) {
			timer = 0;
		}
	}
}
