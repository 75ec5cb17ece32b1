/*
 * Rolls a road patch when an object with the configured tag enters it. It swaps in a reveal
 * material and slides that material's "_Alpha" offset from 0 to -0.45, then restores the original
 * material and disables the patch's collider. A static progress count shared by all patches fills
 * a progress image. When the count equals numberOfPatches, it raises the done event, activates the
 * next objective, optionally updates and pops up the info panel, and hides the bar. The bar is
 * shown 3 seconds after the patch is enabled and resets to 0 on each level load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class rollerRoadOperation : MonoBehaviour
{
	[Header(" ---- To Change With Material ---- ")]
	public Material toChangeWith;
	private Material tempMaterial;
	[Header(" --- Number Of Patches Till Objective Complete --- ")]
	public static float progress;
	public float numberOfPatches;
	[Header(" --- Next Objective --- ")]
	public GameObject toActivateObjective;
	[Header(" --- Tag To Be Detected --- ")]
	public string tagToBeDetected;
	[Header(" ---- Images To Show Progress -- ")]
	public GameObject backgroundImage;
	public Image imageToShowProgress;
	public int infoPanelImageNumber;

	[Header(" --- Will Info Panel Be Activated ---- ")]
	public bool updateInfoPanel = true;

	[Header(" --- Should Info Panel be Poped Up --- ")]
	public bool isInfoPanelToPopedup;
	public GameEvent PaverProcessDone;

	private GameControllerScript gameManagerScript;

	private Vector3 currentPosition;
	private Vector3 dynamicPosition;
	private bool isDone;
	private bool startOperation = true;


	void OnEnable ()
	{
		Invoke ("activateProgressBar", 3f);
		gameManagerScript = FindObjectOfType (typeof(GameControllerScript)) as GameControllerScript;
	}

	void OnLevelWasLoaded (int level)
	{
		progress = 0f;
	}

	void activateProgressBar ()
	{
		// Only an inactive bar is shown and zeroed, so enabling more patches does not wipe a bar
		// already in progress.
		if (!backgroundImage.activeSelf) {
			backgroundImage.SetActive (true);
			imageToShowProgress.fillAmount = 0f;
			imageToShowProgress.gameObject.SetActive (true);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		
		if (other.gameObject.CompareTag (tagToBeDetected)) {
			if (!isDone) {
				tempMaterial = GetComponent <MeshRenderer> ().material;
				GetComponent <MeshRenderer> ().material = toChangeWith;
				GetComponent <MeshRenderer> ().material.SetTextureOffset ("_Alpha", new Vector2 (0f, 0f));
				GetComponent <MeshRenderer> ().enabled = true;
				currentPosition = other.transform.position;
				StartCoroutine (changeOffsetValue ());
				isDone = true;
				progress++;
				// Multiplying by 100 and dividing by 100 leaves progress over numberOfPatches: 3
				// of 12 patches gives a fill of 0.25.
				imageToShowProgress.fillAmount = (progress / numberOfPatches) * 100f / 100f;
				// Progress only grows by whole steps, so this matches on the single patch that
				// brings the count to numberOfPatches.
				if (progress == numberOfPatches) {
					if (PaverProcessDone) {
						PaverProcessDone.Raise ();
					}
					toActivateObjective.SetActive (true);
					if (updateInfoPanel) {
						gameManagerScript.infoPanelObjects.gameIncompleteImages [infoPanelImageNumber].SetActive (false);
					}
					if (isInfoPanelToPopedup) {
						gameManagerScript.infoPanelActivationObjectiveComplete ();
					}
					backgroundImage.SetActive (false);
					imageToShowProgress.fillAmount = 0f;
					imageToShowProgress.gameObject.SetActive (false);
				}
			}
		}
	}

	private IEnumerator changeOffsetValue ()
	{
		while (GetComponent <MeshRenderer> ().material.GetTextureOffset ("_Alpha").x > -0.45f) {
			// The expression equals the current offset minus 0.01, so the slide from 0 to -0.45
			// takes about 45 frames.
			GetComponent <MeshRenderer> ().material.SetTextureOffset ("_Alpha", -(new Vector2 (-GetComponent <MeshRenderer> ().material.GetTextureOffset ("_Alpha").x + 0.01f, 0f)));
			yield return null;
		}
		transform.gameObject.GetComponent <MeshRenderer> ().material = tempMaterial;
		// The collider is turned off after the animation, and the isDone flag already keeps the
		// patch from counting twice.
		GetComponent <Collider> ().enabled = false;
	}
}
