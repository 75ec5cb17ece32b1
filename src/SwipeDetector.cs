using UnityEngine;
using UnityEngine.UI;

public class SwipeDetector : MonoBehaviour {

	public float comfortZoneHorizontalSwipe=100;//so the user dont have to swipe exact horizontla and still it works
	public float minSwipeDistance = 5;
	
	public float startTime;
	
	public Vector2 startPos;
	
	public float maxSwipeTime ;

	public Text speedText;
	public GameObject steeringWheel;

		
		private Rigidbody rigidBody;
		
		void Start()
		{
			rigidBody = GetComponent<Rigidbody>();
			
		}
		
		private void Update()
		{
			if(rigidBody.angularVelocity.z < -4)
			{
				speedText.color = Color.red;
				speedText.text = Mathf.Abs(rigidBody.angularVelocity.z).ToString();
			}
			else
			{
				speedText.color = Color.black;
				speedText.text = Mathf.Abs(rigidBody.angularVelocity.z).ToString();
			}
        	if (Input.touchCount > 0)
	        {
	            Touch touch = Input.GetTouch(0);
	
	            // Handle finger movements based on touch phase.
	            switch (touch.phase) {
	                // Record initial touch position.
	                case TouchPhase.Began:
	                    startPos = touch.position;
	                    startTime = Time.time;
	                    break;
	
	                // Determine direction by comparing the current touch position with the initial one.
	                case TouchPhase.Ended:
	                    float swipeTime = Time.time - startTime;
						float swipeDist;
						swipeDist = (touch.position - startPos).magnitude;
						
						if( (Mathf.Abs(touch.position.y - startPos.y) < comfortZoneHorizontalSwipe) && (swipeTime < maxSwipeTime) && (swipeDist > minSwipeDistance) )
						{
							float swipeValue = Mathf.Sign(touch.position.x - startPos.x);
							if(swipeValue > 0)
							{
									GetComponent<Rigidbody>().AddTorque(Vector3.back * 10);
									steeringWheel.gameObject.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.back * 20);
							}
						}
	
	                    break;
        		}
    		}
		}
}
