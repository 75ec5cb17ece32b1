/*
 * When a collider with the configured tag enters the trigger, each enabled action runs in turn:
 * one array is activated, another deactivated, the car camera is switched, and the object removes
 * itself after two seconds. Each flag guards its own step, so an array is read only when its flag
 * is set.
 */
using UnityEngine;

public class colliderCollisionOperation : MonoBehaviour
{
    [Header(" --- Object Tag To Look For --- ")]
    public string gameObjectTag;

    [Header(" --- Objects To Activate --- ")]
    public bool isObjectsToActivate;

    public GameObject[] objectsToActivate;
    [Header(" --- Objects To Deactivate --- ")]
    public bool isObjectsToDeactivate;

    public GameObject[] objectsToDeactivate;
    [Header(" --- Orbit Camera Activator --- ")]
    public bool isActivateOrbitCamera;

    public RCC_Camera rccCameraManager;
    [Header(" --- Self Termination --- ")]
    public bool shouldITerminateMyself;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(gameObjectTag))
        {
            if (isObjectsToActivate)
            {
                for (int counter = 0, len = objectsToActivate.Length; counter < len; counter++)
                {
                    objectsToActivate[counter].SetActive(true);
                }
            }
            if (isObjectsToDeactivate)
            {
                for (int counter = 0, len = objectsToDeactivate.Length; counter < len; counter++)
                {
                    objectsToDeactivate[counter].SetActive(false);
                }
            }
            if (isActivateOrbitCamera)
            {
                // If no camera was assigned, it is looked up once and kept in the field for later
                // entries.
                if (!rccCameraManager)
                {
                    rccCameraManager = FindObjectOfType<RCC_Camera>();
                }
                rccCameraManager.cameraSwitchCount = 5;
                rccCameraManager.ChangeCamera();
            }
            if (shouldITerminateMyself)
            {
                // Removal waits two seconds, so any entry during that window runs every enabled
                // step again.
                Destroy(gameObject, 2);
            }
        }
    }
}
