using UnityEngine;

public class LogicGlobal : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public static void GlobalGUI()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Keys 1 to 4 load scenes 0 to 3 by build index, so those indices must exist in the build.
		if (Input.GetKeyDown(KeyCode.Alpha1)==true)
		{
			Application.LoadLevel(0);
		}
		if (Input.GetKeyDown(KeyCode.Alpha2)==true)
		{
			Application.LoadLevel(1);
		}
		if (Input.GetKeyDown(KeyCode.Alpha3)==true)
		{
			Application.LoadLevel(2);
		}
		if (Input.GetKeyDown(KeyCode.Alpha4)==true)
		{
			Application.LoadLevel(3);
		}

	}
}
