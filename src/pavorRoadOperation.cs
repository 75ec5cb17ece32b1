/*
 * Paints a road patch when the paver distributor enters it. It swaps in a reveal material, slides
 * that material's "_Alpha" offset from 0.45 down to 0 and then restores the original material. At
 * the same time it shrinks the paver's crush pile a little and lowers it. Each patch counts once
 * toward a static total shared by every patch, and objectives switch on when that total reaches
 * the configured counts. The total returns to 0 on each level load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pavorRoadOperation : MonoBehaviour
{
	[Header(" --- Crush Pile In Pavor ----- ")]
	public GameObject crushPileInPavor;
	[Header(" --- Material To Change With --")]
	public Material materialToChangeWith;
	private Material orignalMaterial;
	private bool isDone;
	[Header(" --- level Specific tasks --- ")]
	static public int pilesDone;
	public int numberOfPatches;
	public int[] afterWhenToActivateObjective;
	public GameObject[] toActivateObjective;
	public GameObject[] toDeactivateObjects;

	void OnLevelWasLoaded (int level)
	{
		pilesDone = 0;
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag ("PavorDistributor")) {
			if (!isDone) {
				orignalMaterial = GetComponent <MeshRenderer> ().material;
				GetComponent <MeshRenderer> ().material = materialToChangeWith;
				// Starting at 0.45 and stepping down by 0.03 per frame, the reveal takes about 15
				// frames.
				GetComponent <MeshRenderer> ().material.SetTextureOffset ("_Alpha", new Vector2 (0.45f, 0f));
				GetComponent <MeshRenderer> ().enabled = true;
				StartCoroutine (startChangingOffset ());
				StartCoroutine (startChangingPileSize ());
				isDone = true;
				pilesDone++;
				for (int i = 0; i < afterWhenToActivateObjective.Length; i++) {
					// Entries pair up by index: with {3, 6}, toActivateObjective[0] turns on at
					// the third patch and [1] at the sixth.
					if (pilesDone == afterWhenToActivateObjective [i]) {
						toActivateObjective [i].SetActive (true);
					}
				}
				// Every newly painted patch deactivates the whole list again.
				for (int j = 0; j < toDeactivateObjects.Length; j++) {
					toDeactivateObjects [j].SetActive (false);
				}
			}
		}
	}

	IEnumerator startChangingOffset ()
	{
		while (GetComponent <MeshRenderer> ().material.GetTextureOffset ("_Alpha").x > 0f) {
			GetComponent <MeshRenderer> ().material.SetTextureOffset ("_Alpha", new Vector2 (GetComponent <MeshRenderer> ().material.GetTextureOffset ("_Alpha").x - 0.03f, 0f));
			yield return null;
		}
		GetComponent <MeshRenderer> ().material = orignalMaterial;
	}

	IEnumerator startChangingPileSize ()
	{
		// The target is 0.005 below the current x scale, and x drops 0.001 per frame, so the
		// shrink lasts about 5 frames while z drops four times as fast.
		float tempSize = crushPileInPavor.transform.localScale.x - 0.005f;
		while (crushPileInPavor.transform.localScale.x > tempSize) {
			crushPileInPavor.transform.localScale = new Vector3 (crushPileInPavor.transform.localScale.x - 0.001f, crushPileInPavor.transform.localScale.y - 0.001f, crushPileInPavor.transform.localScale.z - 0.004f);
			yield return null;
		}
		// After shrinking, the pile is lowered by 0.08 local units.
		crushPileInPavor.transform.localPosition = new Vector3 (crushPileInPavor.transform.localPosition.x, crushPileInPavor.transform.localPosition.y - 0.08f, crushPileInPavor.transform.localPosition.z);
	}
}
