/*
 * Tracks excavator digging and dumping through trigger contacts, driving a progress image and task
 * completion. OnTriggerStay takes a load from a source when the bucket's rotation differs from the
 * one recorded on entry, setting the static bucketIsFull flag shared through
 * vehiclesFuntionalityControllerScript and shrinking the source. OnTriggerEnter consumes objects
 * tagged "excavatorCrushPile" while that flag is false, grows the first child and advances the
 * shared progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class excavatorCrushOperation : MonoBehaviour
{

    private vehiclesFuntionalityControllerScript vehiclesFuntionalityInstance;

    int triggerCount;

    private Vector3 initialRotation;
    private Vector3 dynamicRotation;

    private int collisionCount;


    [Header(" --- Pile Drops To Complete Task, Will be Used By PileToDrop --- ")]
    public float totalNumberOfCollisionCounts;
    /// <summary>
    /// Static, so every instance adds to one running total; it is reset when a level loads.
    /// </summary>
    public static float pilesCollisionCount;

    [Header(" ---- Progress Images ---- ")]
    public GameObject backgroundImage;
    public Image imageToShowProgress;
    public GameEvent ExcavatorLiftUpEvent;
    public GameEvent ExcavatorDropDownEvent;
    public GameEvent FirstExcavPickup;
    
    void Start()
    {
        vehiclesFuntionalityInstance = FindObjectOfType(typeof(vehiclesFuntionalityControllerScript)) as vehiclesFuntionalityControllerScript;
    }

    void OnLevelWasLoaded(int level)
    {
        pilesCollisionCount = 0;
    }

    void deactivateParticleSystem()
    {
        vehiclesFuntionalityInstance.excavatorFunctionalityObjects.excavatorParticleSystem.SetActive(false);
    }


    void OnTriggerEnter(Collider other)
    {
        // Stores the quaternion x component, not an Euler angle, for any collider entering, before
        // the child check below.
        initialRotation.x = other.transform.localRotation.x;

        // Child 0 is rescaled below, so objects without children ignore every pile.
        if (transform.childCount == 0)
        {
            return;
        }
        if (other.gameObject.CompareTag("excavatorCrushPile"))
        {
            if (!vehiclesFuntionalityControllerScript.excavatorFunctionality.bucketIsFull)
            {
                vehiclesFuntionalityInstance.excavatorFunctionalityObjects.excavatorParticleSystem.SetActive(true);
                // Each trigger schedules its own deactivation three seconds later.
                Invoke("deactivateParticleSystem", 3.0f);

                collisionCount++;
                pilesCollisionCount++;
                // Reduces to count divided by total: 3 drops out of 10 gives a fill of 0.3.
                imageToShowProgress.fillAmount = (pilesCollisionCount / totalNumberOfCollisionCounts * 100.0f)/100.0f;                
                print("----------------- " + (pilesCollisionCount / totalNumberOfCollisionCounts * 100.0f) / 100.0f);
                if (ExcavatorDropDownEvent) ExcavatorDropDownEvent.Raise(); //raise Excavator down event

                // This per-instance count sets the final 1.2 scale and hides the progress image,
                // while the static count below decides task completion.
                if (collisionCount >= totalNumberOfCollisionCounts)
                {
                     transform.GetChild(0).transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    backgroundImage.SetActive(false);
                    imageToShowProgress.fillAmount = 0;
                    Destroy(other.gameObject);
                }
                else

                {

                    transform.GetChild(0).transform.localScale = new Vector3(transform.GetChild(0).localScale.x + Random.Range(0.2f, 0.4f), transform.GetChild(0).localScale.y + Random.Range(0.2f, 0.4f), 1.0f);
                    Destroy(other.gameObject);


                }

                if (pilesCollisionCount >= totalNumberOfCollisionCounts)
                {

                    vehiclesFuntionalityInstance.taskCompleted("Excavator");
                }
            }
        }
    }    
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("excavatorBucket"))
        {
            if (!vehiclesFuntionalityControllerScript.excavatorFunctionality.bucketIsFull)
            {
                dynamicRotation.x = other.transform.localRotation.x;

                // Compares absolute quaternion x components; a change above 0.1 counts as one
                // pickup.
                if (Mathf.Abs(Mathf.Abs(initialRotation.x) - Mathf.Abs(dynamicRotation.x)) > 0.1f)
                {
                    triggerCount++;

                    if (triggerCount == 1)
                    {
                        if (FirstExcavPickup) FirstExcavPickup.Raise();
                    }

                    vehiclesFuntionalityInstance.excavatorFunctionalityObjects.excavatorParticleSystem.SetActive(true);
                    Invoke("deactivateParticleSystem", 3.0f);
                    if (ExcavatorLiftUpEvent) ExcavatorLiftUpEvent.Raise(); //raise excavtor event

                    // The third pickup zeroes the scale and deactivates this object; earlier ones
                    // shrink x and y by 0.1 each, leaving z unchanged.
                    if (triggerCount == 3)
                    {
                        transform.localScale = new Vector3(0f, 0f, 0f);
                        this.gameObject.SetActive(false);

                    }
                    else
                    {

                        transform.localScale = new Vector3(transform.localScale.x - 0.1f, transform.localScale.y - 0.1f, transform.localScale.z);

                    }

                    vehiclesFuntionalityInstance.excavatorFunctionalityObjects.crushPileExcavatorBucket.SetActive(true);
                    // Setting the flag stops further pickups here until other code clears it.
                    vehiclesFuntionalityControllerScript.excavatorFunctionality.bucketIsFull = true;
                }
            }
        }
    }
    
}
