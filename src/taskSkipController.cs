/*
 * Completes a task by applying scene changes set up in the inspector instead of having the player
 * do it. skipTask runs each group only if its bool flag is set, in a fixed order: minimap items,
 * objective objects, player change, object activation, object deactivation, vehicle repositioning,
 * object repositioning, info panel update, then the wheelbarrow start. panel is shown at the start
 * and hidden by a delayed call 3 seconds later. The wheelbarrow start is delayed by 1 second.
 * skipTask is reached through WatchAdToSkip or the S key.
 */
using UnityEngine;

public class taskSkipController : MonoBehaviour {


	[Header(" ------ MiniMap Control  ----- ")]
	public bool willMiniMapBeChanged;
	public GameObject[] miniMapToBeActivated;
	public GameObject[] miniMapToBeDeactivated;
	[Header(" ----- Objective Control ----- ")]
	public bool willObjectiveObjectBeChanged;
	public GameObject[] objectiveObjectToBeActivated;
	public GameObject[] objectiveObjectToBeDeactivated;
	[Header(" ------ Vehicle Change  ------ ")]
	public bool willVehicleBeChanged;
	[Header(" --- Objects To Activate  ---- ")]
	public bool willObjectsBeActivated;
	public GameObject[] objectsToBeActivated;
	[Header(" --- Objects To Deactivate --- ")]
	public bool willObjectsBeDeactivated;
	public GameObject[] objectsToBeDeactivated;
	[Header(" ------ Vehicle Position ----- ")]
	public bool willVehiclePositionBeChanged;
	/// <summary>
	/// Paired by index with the array below, which must be at least as long, because the loop runs
	/// over this array's length.
	/// </summary>
	public Transform[] vehiclesWhosePositionToBeChanged;
	public Transform[] vehiclesWhosePositionToBeChangedWith;
	[Header(" ----- Objects Position ------ ")]
	public bool willObjectPositionBeChanged;
	public Transform[] objectsWhosePositionToBeChanged;
	public Transform[] objectsWhosePositionToBeChangedWith;
	[Header(" ----- Info Panel Update ---- ")]
	public bool willInfoPanelBeUpdated;
	/// <summary>
	/// Index into gameManager.infoPanelObjects.gameIncompleteImages. The image at this index is
	/// hidden when the task is skipped.
	/// </summary>
	public int infoNumber;
	[Header(" --- Only For Wheel Barrow ---")]
	public bool willWheelBarrowBeUsed;

	public vehiclesFuntionalityControllerScript vehicleFuntionalityManager;



	[Header(" ---- GameController Script --")]
	public GameControllerScript gameManager;

	[Header(" -- Panel To Hide Background Process --")]

	public GameObject panel;


	/// <summary>
	/// Calls infoPanelFunction before applying the skip. The S-key path in Update skips this call.
	/// </summary>
	public void WatchAdToSkip()
	{
		gameManager.infoPanelFunction();
		skipTask();
	}


	/// <summary>
	/// In every group, null array entries are skipped, so empty slots in the inspector are allowed.
	/// </summary>
	public void skipTask()
	{
		panel.SetActive(true);
		if(willMiniMapBeChanged)
		{
			for ( int element = 0 , p = miniMapToBeActivated.Length ; element < p; element++)
			{
				if (miniMapToBeActivated[element] != null)
				{
					// Minimap items are shown by enabling the bl_MiniMapItem component and hidden
					// through its HideItem call.
					miniMapToBeActivated[element].GetComponent<bl_MiniMapItem>().enabled = true;
				}
			}

			for ( int element = 0 , p = miniMapToBeDeactivated.Length ; element < p; element++)
			{
				if(miniMapToBeDeactivated[element] != null)
				{
					miniMapToBeDeactivated[element].GetComponent<bl_MiniMapItem>().HideItem();
				}
			}
		}

		if(willObjectiveObjectBeChanged)
		{
			for ( int element = 0 , p = objectiveObjectToBeActivated.Length ; element < p; element++)
			{
				if (objectiveObjectToBeActivated[element] != null)
				{
					objectiveObjectToBeActivated[element].SetActive(true);
				}
			}

			for ( int element = 0 , p = objectiveObjectToBeDeactivated.Length ; element < p; element++)
			{
				if(objectiveObjectToBeDeactivated[element] != null)
				{
					objectiveObjectToBeDeactivated[element].SetActive(false);
				}
			}
		}

		if(willVehicleBeChanged)
		{
			gameManager.changingPlayer();
		}


		if(willObjectsBeActivated)
		{
			for ( int element = 0 , p = objectsToBeActivated.Length ; element < p; element++)
			{
				if (objectsToBeActivated[element] != null)
				{
					objectsToBeActivated[element].SetActive(true);
				}
			}
		}



		if(willObjectsBeDeactivated)
		{
			for ( int element = 0 , p = objectsToBeDeactivated.Length ; element < p; element++)
			{
				if (objectsToBeDeactivated[element] != null)
				{
					objectsToBeDeactivated[element].SetActive(false);
				}
			}
		}

		if(willVehiclePositionBeChanged)
		{
			// Each target takes both the position and the rotation of its paired Transform. A pair
			// with null on either side is left unchanged.
			for (int element = 0, p =  vehiclesWhosePositionToBeChanged.Length; element < p; element++ )
			{
				if(vehiclesWhosePositionToBeChanged[element] != null && 
					vehiclesWhosePositionToBeChangedWith[element] != null)
				{
					vehiclesWhosePositionToBeChanged[element].position = vehiclesWhosePositionToBeChangedWith[element].position;
					vehiclesWhosePositionToBeChanged[element].rotation = vehiclesWhosePositionToBeChangedWith[element].rotation;
				}
			}							
		}

		if(willObjectPositionBeChanged)
		{
			for(int element = 0, p = objectsWhosePositionToBeChanged.Length;element < p; element++)
			{
				if(objectsWhosePositionToBeChanged[element] != null &&
					objectsWhosePositionToBeChangedWith[element] != null)
				{
					objectsWhosePositionToBeChanged[element].position = objectsWhosePositionToBeChangedWith[element].position;
					objectsWhosePositionToBeChanged[element].rotation = objectsWhosePositionToBeChangedWith[element].rotation;
				}
			}
		}

		if(willInfoPanelBeUpdated)
		{
			gameManager.infoPanelObjects.gameIncompleteImages[infoNumber].SetActive(false);
			gameManager.infoPanelActivationObjectiveComplete();
		}

		if(willWheelBarrowBeUsed)
		{
			// Invoke looks up the method by its string name, so renaming startWheelBarrowOperation
			// or deactivatePanel breaks these delayed calls without a compile error.
			Invoke("startWheelBarrowOperation",1f);
		}
		Invoke("deactivatePanel",3f);
	}

	void startWheelBarrowOperation()
	{
		vehicleFuntionalityManager.wheelBarrowStartOperation();
	}

	void deactivatePanel()
	{
		panel.SetActive(false);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.S))
		{
			skipTask();
		}
	}
}
