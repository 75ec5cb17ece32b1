using UnityEngine;

public class vehiclesFuntionalityControllerScript : MonoBehaviour
{
    [Header(" ------ Excavator Objects ------ ")]
    public excavatorObjects excavatorFunctionalityObjects;

    private GameControllerScript gameManager;

    void Awake()
    {
        // Static fields survive scene loads, so the bucket starts empty in each scene.
        excavatorFunctionality.bucketIsFull = false;

        excavatorControllerScript.excavatorBucketControllerEventPublisher += excavatorBucketTipped;
        excavatorControllerWithoutPhysics.excavatorBucketControllerEventPublisher += excavatorBucketTipped;
        GameControllerScript.deactivateAllDelegatesEventPublisher += delegateUnsubscriber;
    }

    void Start()
    {
        gameManager = FindObjectOfType<GameControllerScript>();
    }

    // The bucket was tipped past 20 degrees: a full bucket drops its load as a falling pile,
    // which excavatorCrushOperation counts and destroys.
    void excavatorBucketTipped()
    {
        if (!excavatorFunctionality.bucketIsFull)
        {
            return;
        }

        GameObject bucketPile = excavatorFunctionalityObjects.crushPileExcavatorBucket;
        GameObject droppedPile = Instantiate(bucketPile, bucketPile.transform.position, bucketPile.transform.rotation);
        droppedPile.tag = "excavatorCrushPile";
        droppedPile.AddComponent<Rigidbody>();

        bucketPile.SetActive(false);
        excavatorFunctionality.bucketIsFull = false;
    }

    public void taskCompleted(string vehicle)
    {
        print(vehicle + " task completed");
        gameManager.changingPlayer();
        gameManager.infoPanelActivationObjectiveComplete();
    }

    // Called after a skipped task to start the wheelbarrow.
    public void wheelBarrowStartOperation()
    {
        FindObjectOfType<wheelBarrowFinalController>().rotationStart(1);
    }

    //removing from multiple delegates
    public void delegateUnsubscriber()
    {
        excavatorControllerScript.excavatorBucketControllerEventPublisher -= excavatorBucketTipped;
        excavatorControllerWithoutPhysics.excavatorBucketControllerEventPublisher -= excavatorBucketTipped;
        GameControllerScript.deactivateAllDelegatesEventPublisher -= delegateUnsubscriber;
    }

    public static class excavatorFunctionality
    {
        public static bool bucketIsFull;
    }

    [System.Serializable]
    public class excavatorObjects
    {
        public GameObject excavatorParticleSystem;
        public GameObject crushPileExcavatorBucket;
    }
}
