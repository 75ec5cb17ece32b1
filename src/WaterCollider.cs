/*
 * Ends the game through the scene's GameControllerScript when a collider tagged playerCollider or
 * Player enters this trigger.
 */
using UnityEngine;

public class waterCollider : MonoBehaviour {

	private GameControllerScript gameManager;
	// Use this for initialization
	void Start () 
	{
		gameManager = FindObjectOfType<GameControllerScript>();
	}
	
	private void OnTriggerEnter(Collider other) 
	{
	
		if(other.gameObject.CompareTag("playerCollider") || other.gameObject.CompareTag("Player"))
		{
			gameManager.gameOver();
		}

	}
	
}
