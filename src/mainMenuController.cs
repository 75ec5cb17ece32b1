using UnityEngine;

public class mainMenuController : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void loadLevel (int level)
	{
		Application.LoadLevel (level);
	}
}
