/*
 * Shows a warning in the game controller's objective panel when an excavator bucket or one of its
 * colliders hits this object. The panel is hidden again two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class displayWarning : MonoBehaviour {

    public GameControllerScript gameManager;

	void Start () {
        gameManager = FindObjectOfType<GameControllerScript>();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("excavatorBucket") || other.gameObject.CompareTag("bucketColliders"))
        {
            print("excavator bucket collision took place blue outline");
            FindObjectOfType<GameControllerScript>().objectiveElements[0].SetActive(true);
            FindObjectOfType<GameControllerScript>().objectiveElements[1].GetComponent<Text>().text = "Don't Damage The Excavator, Avoid Blue Outline";
            // Invoke finds deactiveWarning by its name string, so renaming that method stops the
            // panel from hiding.
            Invoke("deactiveWarning", 2);
          
        }
    }

    void deactiveWarning()
    {
        // Hides only the panel element; the text set on element 1 stays until the next message.
        FindObjectOfType<GameControllerScript>().objectiveElements[0].SetActive(false);
    }
}
