/*
 * Handles reaching a crane-pile trigger. When a collider with the set tag enters, it activates and
 * deactivates the configured objects and advances the parking objective. It can also open the game
 * controller's objective-complete panel and switch the car camera back. The game controller is
 * looked up in Start, replacing any inspector value.
 */
using UnityEngine;

public class cranePileOperation : MonoBehaviour
{
    [Header(" -- Collider To Watch For -- ")]
    public string colliderTagName;

    [Header(" --- GameObjects --- ")]
    public GameObject toActivateObject;

    public GameObject toDeactivateObject;
    [Header(" --- Objectives --- ")]
    public GameObject parkingObjectiveToBeActivated;

    public GameObject parkingObjectiveToBeDeactivated;
    [Header(" --- Info Panel --- ")]
    public bool updateInfoPanel;

    public int infoPanelImageNumber;
    [Header(" --- Should Info Panel be Poped Up --- ")]
    public bool isInfoPanelToPopedup;

    public GameControllerScript gameManagerScript;
    [Header("--- To Deactivate Objects --- ")]
    public bool isToDeactivate;

    public GameObject[] toDeactivateObjects;
    [Header(" --- To Activate Objects ---- ")]
    public bool isToActivate;

    public GameObject[] toActivateObjects;
    public float afterWhenToActivate;
    [Header(" --- Camera Back To RCC --- ")]
    public bool isRccCameraToActivate;

    public RCC_Camera rccCameraManager;
    [Header(" --- Is Ads To Be Used --- ")]
    public bool isAdsToBeUsed;


    public bool miniMapAttachedWithThisObject = true;

    private void Start()
    {
        gameManagerScript = FindObjectOfType<GameControllerScript>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(colliderTagName))
        {
            if (isAdsToBeUsed)
            {
            }

            if (isToActivate)
            {
                for (int counter = 0, len = toActivateObjects.Length; counter < len; counter++)
                {
                    toActivateObjects[counter].SetActive(true);
                }
            }
            // These two single objects are used without a check, so both must be assigned for the
            // steps below to run.
            toActivateObject.SetActive(true);
            toDeactivateObject.gameObject.SetActive(false);

            // Only when a next objective is set: it hides the matching minimap marker, either this
            // object's or the one on the objective being retired, and schedules the parent object
            // for removal.
            if (parkingObjectiveToBeActivated != null)
            {
                parkingObjectiveToBeActivated.SetActive(true);

                if (miniMapAttachedWithThisObject)
                {
                    GetComponent<bl_MiniMapItem>().HideItem();
                }
                else
                {
                    parkingObjectiveToBeDeactivated.GetComponent<bl_MiniMapItem>().HideItem();
                }

                // Destroy takes effect at the end of the frame, so the steps below still run in
                // this call.
                Destroy(gameObject.transform.parent.gameObject);

                if (updateInfoPanel)
                {
                    // infoPanelImageNumber must be a valid index into gameIncompleteImages; this
                    // image is hidden only on this path, after a next objective was set.
                    gameManagerScript.infoPanelObjects.gameIncompleteImages[infoPanelImageNumber].SetActive(false);
                }
            }

            if (isInfoPanelToPopedup)
            {
                gameManagerScript.infoPanelActivationObjectiveComplete();
            }

            if (isToDeactivate)
            {
                for (int counter = 0, len = toDeactivateObjects.Length; counter < len; counter++)
                {
                    toDeactivateObjects[counter].SetActive(false);
                }
            }

            if (isRccCameraToActivate)
            {
                if (!rccCameraManager)
                {
                    rccCameraManager = FindObjectOfType<RCC_Camera>();
                }
                // The count is written before ChangeCamera is called; colliderCollisionOperation
                // writes 5 here instead.
                rccCameraManager.cameraSwitchCount = -1;
                rccCameraManager.ChangeCamera();
            }
        }
    }
}
