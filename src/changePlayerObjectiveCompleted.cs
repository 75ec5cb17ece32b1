/*
 * Marks a hand-over point for the player. When the player collider enters the trigger, a check
 * runs three seconds later. If the player is still inside, it switches player through the game
 * controller, hides the minimap marker, enables the next objective and destroys itself. The marker
 * itself is enabled only when the controller raises its engine-started event, and both
 * subscriptions are removed when the deactivate-all event fires.
 */
using UnityEngine;

public class changePlayerObjectiveCompleted : MonoBehaviour
{
    private GameControllerScript gameController;
    public GameObject nextObjective;
    private bool inPlace;

    private void Awake()
    {
        GameControllerScript.engineHasStartedPublisher += activateMinimapObjective;
        GameControllerScript.deactivateAllDelegatesEventPublisher += delegateUnsubscriber;
    }

    private void delegateUnsubscriber()
    {
        GameControllerScript.engineHasStartedPublisher -= activateMinimapObjective;
        GameControllerScript.deactivateAllDelegatesEventPublisher -= delegateUnsubscriber;
    }

    private void Start()
    {
        gameController = FindObjectOfType<GameControllerScript>();
    }


    private void changingPlayer()
    {
        if (inPlace)
        {
            gameController.changingPlayer();
            GetComponent<bl_MiniMapItem>().HideItem();
            nextObjective.SetActive(true);
            Destroy(gameObject);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("playerCollider"))
        {
            // Each entry schedules its own delayed check, so leaving and re-entering within three
            // seconds can queue more than one call.
            Invoke("changingPlayer", 3f);
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("playerCollider"))
        {
            inPlace = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("playerCollider"))
        {
            inPlace = false;
        }
    }


    private void activateMinimapObjective()
    {
        GetComponent<bl_MiniMapItem>().enabled = true;
    }
}
