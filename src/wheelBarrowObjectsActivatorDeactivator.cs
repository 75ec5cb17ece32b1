/*
 * After a collider tagged "playerCollider" has spent over 3 seconds inside this trigger, shows the
 * fade image and listed objects and moves the minimap objective from one object to the other.
 */
using UnityEngine;

public class wheelBarrowObjectsActivatorDeactivator : MonoBehaviour {

    public GameObject toActivateObjective, toDeactivateObjective;
    public GameObject[] toActivateGameObjects;
    public GameObject fadeInImage, rccControls;

    float timer = 0f;
	
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("playerCollider"))
        {
            timer += Time.deltaTime;
            // Nothing here resets timer, so time from separate visits adds up, and once it is past
            // 3 seconds every later stay step repeats these calls.
            if (timer > 3f)
            {
                fadeInImage.SetActive(true);
                for (int i = 0, j = toActivateGameObjects.Length; i < j; i++)
                {
                    toActivateGameObjects[i].SetActive(true);
                }
                toActivateObjective.SetActive(true);
                toActivateObjective.GetComponent<bl_MiniMapItem>().enabled = true;
                toActivateObjective.GetComponent<bl_MiniMapItem>().ShowItem();
                toDeactivateObjective.SetActive(false);
                toDeactivateObjective.GetComponent<bl_MiniMapItem>().HideItem();
            }
        }
    }
}
